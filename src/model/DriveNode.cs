using System.IO;

namespace APE.model
{
    /// <summary>
    /// A drive, named without its trailing backslash ("C:"), so that it matches a segment of the
    /// start path. Its full path is the drive's root ("C:\").
    /// </summary>
    public class DriveNode : AbstractNode
    {
        #region fields
        private string rootPath;
        #endregion

        #region constructors
        public DriveNode(DriveInfo drive)
        {
            rootPath = drive.Name;
            Name = rootPath.TrimEnd('\\');
        }
        #endregion

        #region public methods
        public override void accept(AbstractVisitor visitor)
        {
            visitor.visit(this);
        }

        public override string getFullPath()
        {
            return rootPath;
        }
        #endregion
    }
}
