/*
 * Shows one folder as a tab. It owns a FileStructure holding the path from Root to the current
 * folder, and fills fileList with one ListItem per child of its leaf. Every navigation step
 * changes the FileStructure first, then rebuilds the list from the new leaf, then renames the
 * header.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using APE.model;
using System.Windows.Input;
using System.Windows;

namespace APE.presentation
{
    public partial class Tab : TabItem
    {
        #region fields
        string currentDirectory;
        FileStructure fs;
        #endregion

        #region constructor
        public Tab(string dir)
        {
            currentDirectory = dir;
            fs = new FileStructure(currentDirectory);
            // The requested path is replaced by the leaf's name. An invalid path therefore lands
            // on Root, and the header shows a folder name rather than a full path.
            currentDirectory = fs.leaf.Name;
            InitializeComponent();

            initTabInterface();

            HeaderTemplate = Resources["Header"] as DataTemplate;
            Header = convertDirNameForHeader(currentDirectory);
        }
        #endregion

        #region initialize presentation
        private void initTabInterface()
        {
            populateList();
            initBreadcrumb();
        }



        private void populateList()
        {
            // Cleared first because every navigation step calls this again.
            fileList.Items.Clear();

            foreach (AbstractNode node in fs.leaf.children)
                fileList.Items.Add(new ListItem(node, List.ViewingModes.Tiles));
        }

        private void initBreadcrumb()
        {
        }
        #endregion

        #region refresh method
        public void refresh()
        {
            // fs.refresh cuts the path short when a folder on it is no longer among its parent's
            // children, so the name is read back from the new leaf.
            fs.refresh();
            populateList();
            currentDirectory = fs.leaf.Name;
            Header = convertDirNameForHeader(currentDirectory);
        }
        #endregion

        #region handlers for events
        private void OnNodeSelected(object sender, RoutedEventArgs e)
        {
            AbstractNode node = (e as ListItem.NodeSelectedEventArgs).selectedNode;

            // goDeeper loads the node's contents before populateList reads its children.
            fs.goDeeper(node);
            populateList();
            currentDirectory = node.Name;
            Header = convertDirNameForHeader(currentDirectory);
        }

        private void OnBack(object sender, RoutedEventArgs e)
        {
            fs.goBack();
            populateList();
            currentDirectory = fs.leaf.Name;
            Header = convertDirNameForHeader(currentDirectory);
        }

        private void OnPaste(object sender, RoutedEventArgs e)
        {
            (e as List.PasteEventArgs).DestinationNode = fs.leaf;
        }
        #endregion

        #region event handler for selecting tab with mouse
        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            this.IsSelected = true;
        }
        #endregion

        #region auxiliary methods
        private string convertDirNameForHeader(string dir)
        {
            // Root is shown as Computer. Names over 25 characters are cut, so a 30-character name
            // becomes its first 25 characters plus "...".
            if (dir == "Root")
                return "Computer";
            if (dir.Length > 25)
                return dir.Substring(0, 25) + "...";
            return dir;
        }
        #endregion

    }
}
