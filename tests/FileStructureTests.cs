/*
 * Each test makes a small tree of folders and files under the work folder, then reaches it from
 * the root through FileStructure, as a user clicking down would. It then checks both the disk and
 * the loaded children after loading, deleting, refreshing or pasting. The tests run on the
 * machine's real drives and file system.
 */
using System;
using System.IO;
using System.Linq;
using APE.model;
using Xunit;

namespace APE.Tests
{
    /// <summary>
    /// Runs FileStructure and the visitors as the tabs join them, on folders that each test makes
    /// under the tests' own output folder.
    /// </summary>
    public class FileStructureTests
    {
        #region auxiliary methods
        private static string makeFolder(string name)
        {
            // Deleting and recreating gives every run an empty folder, so leftovers from an
            // earlier run can't change the counts below.
            string dir = Path.Combine(AppContext.BaseDirectory, "work", name);
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static AbstractNode child(AbstractNode node, string name)
        {
            // Single throws unless exactly one child has the name, so a missing or duplicated
            // entry fails the test at once.
            return node.children.Single(c => c.Name == name);
        }

        /// <summary>
        /// Opens at the root and goes deeper as a double-click does: the drive, then a folder a
        /// segment.
        /// </summary>
        private static FileStructure openAt(string dir)
        {
            FileStructure fs = new FileStructure("");
            // For C:\x\work\browse this is C:\, which matches a DriveNode's full path but not its
            // name, C:.
            string drive = Path.GetPathRoot(dir);
            fs.goDeeper(fs.root.children.First(d => d.getFullPath() == drive));
            // Dropping the root leaves x\work\browse, one goDeeper per segment; a trailing
            // separator would give an empty segment that matches no child.
            foreach (string segment in dir.Substring(drive.Length).Split(Path.DirectorySeparatorChar))
                fs.goDeeper(child(fs.leaf, segment));
            return fs;
        }
        #endregion

        [Fact]
        public void startOpensAtTheRootOfTheDrivesUnlessThePathIsValid()
        {
            // C:\Users lacks the trailing separator that isCorrectPath accepts below, so both
            // paths leave the root as the only node on the path.
            foreach (string path in new[] { "", "C:\\Users" })
            {
                FileStructure fs = new FileStructure(path);
                Assert.Same(fs.root, Assert.Single(fs.nodesOnPath));
                Assert.Same(fs.root, fs.leaf);
                Assert.All(fs.root.children, c => Assert.IsType<DriveNode>(c));
                // Full paths keep the trailing backslash and follow the order GetDrives returns.
                Assert.Equal(DriveInfo.GetDrives().Select(d => d.Name), fs.root.children.Select(c => c.getFullPath()));
            }
            Assert.True(FileStructure.isCorrectPath("C:\\Users\\"));
            Assert.False(FileStructure.isCorrectPath("c:\\"));
            Assert.True(FileStructure.hasCorrectChars("notes.txt"));
            Assert.False(FileStructure.hasCorrectChars("a?b"));
        }

        [Fact]
        public void browseListsFoldersThenFilesAndGoesBackToTheRoot()
        {
            string dir = makeFolder("browse");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "file.txt"), "x");

            FileStructure fs = openAt(dir);
            // Folders come before files because loadFolder adds the GetDirectories results first.
            Assert.Equal(new[] { "sub", "file.txt" }, fs.leaf.children.Select(c => c.Name));
            Assert.IsType<DirectoryNode>(fs.leaf.children[0]);
            Assert.IsType<FileNode>(fs.leaf.children[1]);
            Assert.Equal(Path.Combine(dir, "file.txt"), fs.leaf.children[1].getFullPath());

            // One step back makes the work folder the leaf, and its children include browse.
            fs.goBack();
            Assert.Equal("work", fs.leaf.Name);
            Assert.Contains(fs.leaf.children, c => c.Name == "browse");

            while (fs.nodesOnPath.Count > 1)
                fs.goBack();
            // With only the root left, a further goBack still leaves the root as the single node.
            fs.goBack();
            Assert.Same(fs.root, Assert.Single(fs.nodesOnPath));
        }

        [Fact]
        public void deleteRemovesFilesAndFoldersAndRefreshCutsTheDeletedFolder()
        {
            string dir = makeFolder("delete");
            // The nested folder and file make full non-empty, so its deletion has to be recursive.
            Directory.CreateDirectory(Path.Combine(dir, "full", "inner"));
            File.WriteAllText(Path.Combine(dir, "full", "inner", "a.txt"), "x");
            File.WriteAllText(Path.Combine(dir, "file.txt"), "x");
            Directory.CreateDirectory(Path.Combine(dir, "current"));

            FileStructure fs = openAt(dir);
            // FSDeleteVisitor changes only the disk; fs.leaf.children keeps its entries until a
            // load.
            child(fs.leaf, "file.txt").accept(new FSDeleteVisitor());
            child(fs.leaf, "full").accept(new FSDeleteVisitor());
            Assert.False(File.Exists(Path.Combine(dir, "file.txt")));
            Assert.False(Directory.Exists(Path.Combine(dir, "full")));

            AbstractNode current = child(fs.leaf, "current");
            fs.goDeeper(current);
            // The folder shown as the leaf is removed from under the path, so refresh has to drop
            // it and stop at delete, which by now holds nothing.
            current.accept(new FSDeleteVisitor());
            fs.refresh();
            Assert.Equal("delete", fs.leaf.Name);
            Assert.Same(fs.leaf, fs.nodesOnPath.Last());
            Assert.Empty(fs.leaf.children);

            // A folder that is gone is loaded with no children rather than throwing.
            current.accept(new FSLoadVisitor());
            Assert.Empty(current.children);
        }

        [Fact]
        public void pasteCopiesOrMovesFilesAndFoldersButNoTakenName()
        {
            string dir = makeFolder("paste");
            string from = Path.Combine(dir, "from");
            Directory.CreateDirectory(Path.Combine(from, "folder"));
            File.WriteAllText(Path.Combine(from, "folder", "inner.txt"), "inner");
            File.WriteAllText(Path.Combine(from, "file.txt"), "file");
            // taken.txt exists in both folders with different text, so the surviving text shows
            // whether it was skipped.
            File.WriteAllText(Path.Combine(from, "taken.txt"), "new");
            string to = Path.Combine(dir, "to");
            Directory.CreateDirectory(to);
            File.WriteAllText(Path.Combine(to, "taken.txt"), "old");
            string moved = Path.Combine(dir, "moved");
            Directory.CreateDirectory(moved);

            // One tab holds the copied nodes, another the destination.
            FileStructure source = openAt(from);
            // The copy uses from's children as loaded: folder, file.txt and taken.txt.
            openAt(to).leaf.accept(new FSPasteVisitor(source.leaf.children, true));
            Assert.Equal("file", File.ReadAllText(Path.Combine(to, "file.txt")));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(to, "folder", "inner.txt")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(to, "taken.txt")));
            Assert.True(File.Exists(Path.Combine(from, "file.txt")));

            // The root takes nothing, so this move leaves all three entries in from.
            source.root.accept(new FSPasteVisitor(source.leaf.children, false));
            Assert.Equal(3, Directory.GetFileSystemEntries(from).Length);

            // The moved folder is empty, so nothing is skipped: from ends empty and moved gets the
            // new taken.txt.
            openAt(moved).leaf.accept(new FSPasteVisitor(source.leaf.children, false));
            Assert.Empty(Directory.GetFileSystemEntries(from));
            Assert.Equal("inner", File.ReadAllText(Path.Combine(moved, "folder", "inner.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(moved, "taken.txt")));
        }
    }
}
