using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace APE.model
{
    /// <summary>
    /// Fills a node's children anew: the drives for the root; the subfolders, then the files, for
    /// a drive or a directory. A file has none.
    /// </summary>
    public class FSLoadVisitor : AbstractVisitor
    {
        #region visits
        public override void visit(RootNode node)
        {
            node.children = new List<AbstractNode>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                node.children.Add(new DriveNode(drive));
        }

        public override void visit(DriveNode node)
        {
            loadFolder(node);
        }

        public override void visit(DirectoryNode node)
        {
            loadFolder(node);
        }

        public override void visit(FileNode node)
        {
        }
        #endregion

        #region auxiliary methods
        /// <summary>
        /// A folder that can't be read (access denied, not ready, or gone) is logged and keeps no
        /// children.
        /// </summary>
        private void loadFolder(AbstractNode node)
        {
            List<AbstractNode> loaded = new List<AbstractNode>();
            try
            {
                string path = node.getFullPath();
                foreach (string dir in Directory.GetDirectories(path))
                    loaded.Add(new DirectoryNode(Path.GetFileName(dir), node));
                foreach (string file in Directory.GetFiles(path))
                    loaded.Add(new FileNode(Path.GetFileName(file), node));
            }
            catch (UnauthorizedAccessException exc)
            {
                Debug.WriteLine(exc.Message);
                loaded.Clear();
            }
            catch (IOException exc)
            {
                Debug.WriteLine(exc.Message);
                loaded.Clear();
            }
            node.children = loaded;
        }
        #endregion
    }
}
