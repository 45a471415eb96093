using System.Windows;
using APE.model;
using APE.presentation;

namespace APE
{
    /// <summary>
    /// Holds the tabs and the clipboard that copy and cut fill and that paste reads.
    /// </summary>
    public partial class MainWindow : Window
    {
        #region fields
        FSClipboard clipboard = null;
        #endregion

        #region constructor
        /// <summary>
        /// The handlers are added in code: ClearClipboard is registered under MainWindow, so an
        /// attribute that names it on List would not find it.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            AddHandler(List.CopyMoveEvent, new RoutedEventHandler(OnCopyMove));
            AddHandler(List.ClearClipboardEvent, new RoutedEventHandler(OnClearClipboard));
            AddHandler(List.PasteEvent, new RoutedEventHandler(OnPaste));
            AddHandler(List.RefreshEvent, new RoutedEventHandler(OnRefresh));
        }
        #endregion

        #region handlers for events
        private void OnCopyMove(object sender, RoutedEventArgs e)
        {
            clipboard = (e as List.CopyMoveEventArgs).clippy;
        }

        private void OnClearClipboard(object sender, RoutedEventArgs e)
        {
            if (clipboard != null)
                clipboard.clear();
        }

        /// <summary>
        /// Tab has set DestinationNode to its current folder by now. Before any copy it does
        /// nothing; after a move the clipboard is cleared.
        /// </summary>
        private void OnPaste(object sender, RoutedEventArgs e)
        {
            if (clipboard == null || clipboard.isEmpty())
                return;

            bool copy = clipboard.operation == DragDropEffects.Copy;
            (e as List.PasteEventArgs).DestinationNode.accept(new FSPasteVisitor(clipboard.nodes, copy));
            if (!copy)
                clipboard.clear();
            tabPanel.refresh();
        }

        private void OnRefresh(object sender, RoutedEventArgs e)
        {
            tabPanel.refresh();
        }
        #endregion
    }
}
