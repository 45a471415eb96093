/*
 * Carries one node list and a copy-or-move flag into whichever node accepts it. A drive or a
 * directory passes its full path to pasteInto, which walks the list, skips any name already taken
 * there, and picks one of four VisualBasic FileSystem calls by node kind and flag.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.VisualBasic.FileIO;

namespace APE.model
{
    /// <summary>
    /// Copies or moves the clipboard's nodes into the drive or directory that accepts it. The root
    /// and files take nothing. A node whose name is already taken in the destination is left out.
    /// </summary>
    public class FSPasteVisitor : AbstractVisitor
    {
        #region fields
        /// <summary>
        /// The caller's list itself; each source path is worked out from the node's parent chain
        /// only when pasting.
        /// </summary>
        private List<AbstractNode> nodes;
        private bool copy;
        #endregion

        #region constructors
        public FSPasteVisitor(List<AbstractNode> nodes_in, bool copy_in)
        {
            nodes = nodes_in;
            copy = copy_in;
        }
        #endregion

        #region visits
        public override void visit(RootNode node)
        {
        }

        public override void visit(DriveNode node)
        {
            pasteInto(node.getFullPath());
        }

        public override void visit(DirectoryNode node)
        {
            pasteInto(node.getFullPath());
        }

        public override void visit(FileNode node)
        {
        }
        #endregion

        #region auxiliary methods
        private void pasteInto(string destination)
        {
            foreach (AbstractNode node in nodes)
            {
                string source = node.getFullPath();
                // The target keeps the source's name: pasting C:\a\file.txt into D:\b gives
                // D:\b\file.txt.
                string target = Path.Combine(destination, node.Name);
                // Both kinds are checked, so neither a file nor a folder is pasted onto a name the
                // other kind already holds.
                if (File.Exists(target) || Directory.Exists(target))
                {
                    Debug.WriteLine("'" + target + "' already exists; '" + source + "' is not pasted.");
                    continue;
                }

                // Any node other than a DirectoryNode takes the file calls.
                if (node is DirectoryNode)
                {
                    if (copy)
                        FileSystem.CopyDirectory(source, target);
                    else
                        FileSystem.MoveDirectory(source, target);
                }
                else if (copy)
                    FileSystem.CopyFile(source, target);
                else
                    FileSystem.MoveFile(source, target);
            }
        }
        #endregion
    }
}
