using System.IO;

namespace APE.model
{
    /// <summary>
    /// Deletes a file, or a directory with all that it holds. Drives and the root are left alone.
    /// </summary>
    public class FSDeleteVisitor : AbstractVisitor
    {
        public override void visit(RootNode node)
        {
        }

        public override void visit(DriveNode node)
        {
        }

        public override void visit(DirectoryNode node)
        {
            Directory.Delete(node.getFullPath(), true);
        }

        public override void visit(FileNode node)
        {
            File.Delete(node.getFullPath());
        }
    }
}
