using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using APE.model;

namespace APE.presentation
{
    /// <summary>
    /// One node in a List, shown by its name. A double-click opens a drive or a directory; a
    /// right-button press toggles the hard selection, and with Shift it selects a range.
    /// </summary>
    public class ListItem : ListViewItem
    {
        /// <summary>
        /// Each args class sets its own RoutedEvent, as List's do.
        /// </summary>
        public class NodeSelectedEventArgs : RoutedEventArgs
        {
            public AbstractNode selectedNode;

            public NodeSelectedEventArgs(AbstractNode selectedNode_in)
            {
                selectedNode = selectedNode_in;
                RoutedEvent = NodeSelectedEvent;
            }
        }

        public class RangeSelectedEventArgs : RoutedEventArgs
        {
            public ListItem item;

            public RangeSelectedEventArgs(ListItem item_in)
            {
                item = item_in;
                RoutedEvent = RangeSelectedEvent;
            }
        }

        #region fields and custom events
        public event RoutedEventHandler NodeSelected
        {
            add { AddHandler(NodeSelectedEvent, value); }
            remove { RemoveHandler(NodeSelectedEvent, value); }
        }

        public event RoutedEventHandler RangeSelected
        {
            add { AddHandler(RangeSelectedEvent, value); }
            remove { RemoveHandler(RangeSelectedEvent, value); }
        }

        public static readonly RoutedEvent NodeSelectedEvent = EventManager.RegisterRoutedEvent("NodeSelected",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListItem));
        public static readonly RoutedEvent RangeSelectedEvent = EventManager.RegisterRoutedEvent("RangeSelected",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListItem));

        private bool isHardSelected = false;
        private bool markedForCopy = false;
        private bool markedForMove = false;
        #endregion

        #region properties
        public AbstractNode node
        {
            get;
            private set;
        }

        /// <summary>
        /// A hard-selected item has red text.
        /// </summary>
        public bool IsHardSelected
        {
            get { return isHardSelected; }
            set
            {
                isHardSelected = value;
                if (value)
                    Foreground = Brushes.Red;
                else
                    ClearValue(ForegroundProperty);
            }
        }

        /// <summary>
        /// An item marked for copy is in italics.
        /// </summary>
        public bool MarkedForCopy
        {
            get { return markedForCopy; }
            set
            {
                markedForCopy = value;
                FontStyle = value ? FontStyles.Italic : FontStyles.Normal;
            }
        }

        /// <summary>
        /// An item marked for move is half transparent.
        /// </summary>
        public bool MarkedForMove
        {
            get { return markedForMove; }
            set
            {
                markedForMove = value;
                Opacity = value ? 0.5 : 1.0;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Every viewing mode shows the node's name.
        /// </summary>
        public ListItem(AbstractNode node_in, List.ViewingModes mode)
        {
            node = node_in;
            Content = node.Name;
        }
        #endregion

        #region mouse handlers
        /// <summary>
        /// A file is not opened, since going deeper into it would show an empty list.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && (node is DriveNode || node is DirectoryNode))
                RaiseEvent(new NodeSelectedEventArgs(node));
        }

        /// <summary>
        /// The press is marked handled, because List.mouseDown clears the hard selection on every
        /// press that reaches the list.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
            {
                IsHardSelected = true;
                RaiseEvent(new RangeSelectedEventArgs(this));
            }
            else
                IsHardSelected = !IsHardSelected;
            e.Handled = true;
        }
        #endregion
    }
}
