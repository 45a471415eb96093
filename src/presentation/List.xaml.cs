/*
 * Extends ListView with the keyboard and selection logic for a folder's ListItems. Each item has
 * two kinds of selection, the ListView IsSelected and its own IsHardSelected, and two marks, one
 * for copy and one for move. Key presses mark, collect and delete the nodes behind the chosen
 * items and put file paths on the system clipboard. The results are reported through bubbling
 * routed events (Back, CopyMove, Paste, ClearClipboard, Refresh) that an ancestor acts on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using APE.model;
using System.Windows.Input;
using System.Collections.Specialized;
using System.IO;

namespace APE.presentation
{
    public partial class List : ListView
    {
        /// <summary>
        /// Carries the FSClipboard built by RaiseCopyMoveEvent. Setting RoutedEvent in the
        /// constructor is what makes RaiseEvent route these args as CopyMoveEvent.
        /// </summary>
        public class CopyMoveEventArgs : RoutedEventArgs
        {
            public FSClipboard clippy;

            public CopyMoveEventArgs(FSClipboard clippy_in)
            {
                clippy = clippy_in;
                RoutedEvent = CopyMoveEvent;
            }
        }

        /// <summary>
        /// Raised with no destination. A handler on the route, such as Tab.OnPaste, fills
        /// DestinationNode with its current folder, so handlers reached later can read where to
        /// paste.
        /// </summary>
        public class PasteEventArgs : RoutedEventArgs
        {
            AbstractNode destinationNode;
            public AbstractNode DestinationNode
            {
                get
                {
                    return destinationNode;
                }

                set
                {
                    destinationNode = value;
                }
            }

            public PasteEventArgs()
            {
                RoutedEvent = PasteEvent;
            }
        }

        public class ClearClipboardEventArgs : RoutedEventArgs
        {
            public ClearClipboardEventArgs()
            {
                RoutedEvent = ClearClipboardEvent;
            }
        }

        public class RefreshEventArgs : RoutedEventArgs
        {
            public RefreshEventArgs()
            {
                RoutedEvent = RefreshEvent;
            }
        }

        #region fields and custom events
        /// <summary>
        /// Lets callers subscribe to the routed Back event with +=. The same add/remove pattern
        /// repeats for each event below.
        /// </summary>
        public event RoutedEventHandler Back
        {
            add { AddHandler(BackEvent, value); }
            remove { RemoveHandler(BackEvent, value); }
        }
        void RaiseBackEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(BackEvent);
            RaiseEvent(args);
        }

        public event RoutedEventHandler CopyMove
        {
            add { AddHandler(CopyMoveEvent, value); }
            remove { RemoveHandler(CopyMoveEvent, value); }
        }
        /// <summary>
        /// Wraps the nodes in a new FSClipboard whose operation is Copy when copy is true and Move
        /// otherwise, then sends it up the tree.
        /// </summary>
        void RaiseCopyMoveEvent(List<AbstractNode> nodes_in, bool copy)
        {
            DragDropEffects mode = copy ? DragDropEffects.Copy : DragDropEffects.Move;

            FSClipboard clip = new FSClipboard(nodes_in, mode);
            CopyMoveEventArgs args = new CopyMoveEventArgs(clip);
            RaiseEvent(args);
        }

        public event RoutedEventHandler Paste
        {
            add { AddHandler(PasteEvent, value); }
            remove { RemoveHandler(PasteEvent, value); }
        }
        /// <summary>
        /// Uses PasteEventArgs rather than plain RoutedEventArgs, so a handler can attach the
        /// destination node to the same args object.
        /// </summary>
        void RaisePasteEvent()
        {
            RoutedEventArgs args = new PasteEventArgs();
            RaiseEvent(args);
        }

        public event RoutedEventHandler ClearClipboard
        {
            add { AddHandler(ClearClipboardEvent, value); }
            remove { RemoveHandler(ClearClipboardEvent, value); }
        }
        void RaiseClearClipboardEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(ClearClipboardEvent);
            RaiseEvent(args);
        }

        public event RoutedEventHandler Refresh
        {
            add { AddHandler(RefreshEvent, value); }
            remove { RemoveHandler(RefreshEvent, value); }
        }
        void RaiseRefreshEvent()
        {
            RoutedEventArgs args = new RoutedEventArgs(RefreshEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Every event bubbles, so it travels from this List up through its ancestors, and any of
        /// them can handle it.
        /// </summary>
        public static readonly RoutedEvent BackEvent = EventManager.RegisterRoutedEvent("Back",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(List));
        public static readonly RoutedEvent CopyMoveEvent = EventManager.RegisterRoutedEvent("Copy",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(List));
        public static readonly RoutedEvent PasteEvent = EventManager.RegisterRoutedEvent("Paste",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(List));
        public static readonly RoutedEvent ClearClipboardEvent = EventManager.RegisterRoutedEvent("ClearClipboard",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainWindow));
        public static readonly RoutedEvent RefreshEvent = EventManager.RegisterRoutedEvent("Refresh",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(List));

        private ViewingModes modes;

        public enum ViewingModes { Tiles, List, Details };
        private StackPanel panel = new StackPanel();
        #endregion

        #region constructor
        public List(): base()
        {
            InitializeComponent();

            // FindResource throws if no TileView resource is found. The list starts in tile view,
            // and modes records that.
            View = FindResource("TileView") as ViewBase;
            modes = ViewingModes.Tiles;

            // Focusing on mouse enter lets key presses reach keyDown without a click first.
            MouseEnter += mouseEnter;
            MouseDown += mouseDown;
            KeyDown += keyDown;
        }
        #endregion

        #region handler on key pressed
        private void keyDown(object sender, KeyEventArgs e)
        {
            // While F4 is held the key is left unhandled, so Alt+F4 still reaches the window.
            // Otherwise any key pressed with left Alt is marked handled and ignored.
            if (Keyboard.IsKeyDown(Key.F4)) return;
            if (Keyboard.IsKeyDown(Key.LeftAlt))
            {
                e.Handled = true;
                return;
            }

            // Escape clears only hard selection; copy and move marks stay.
            if (e.Key == Key.Escape)
            {
                unselectItems(Items);
                return;
            }

            // Tab and Backspace both raise Back; navigation is left to the handler.
            if (e.Key == Key.Tab || e.Key == Key.Back)
            {
                RaiseBackEvent();
                return;
            }

            if ((e.Key == Key.C || e.Key == Key.X) &&
                Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // areHardSelected is read before marking because markItems uses it to decide which
                // items count. With A hard-selected and B only ListView-selected, only A is
                // marked; with no hard selection, B is marked. Old marks are cleared first, so the
                // new set replaces the previous one.
                bool copy = e.Key == Key.C;
                bool areHardSelected = existHardSelectedItems(Items);
                unmarkItems(Items);
                markItems(Items, copy, areHardSelected);
                List<AbstractNode> ergo = chooseMarkedNodes(Items);
                // With an empty list, putFilesIntoClipboard leaves the system clipboard unchanged,
                // but CopyMove is still raised, carrying an empty FSClipboard.
                putFilesIntoClipboard(ergo, copy);
                RaiseCopyMoveEvent(ergo, copy);
                return;
            }

            if (e.Key == Key.V && Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                // If this list still shows marked items, Ctrl+V drops the marks and raises
                // ClearClipboard instead of Paste.
                if (existMarkedItems(Items))
                {
                    unmarkItems(Items);
                    RaiseClearClipboardEvent();
                }
                else
                    RaisePasteEvent();
                return;
            }

            if (e.Key == Key.Delete)
            {
                // Delete uses the same rule as copy: hard-selected items win over plain ListView
                // selection. Each file or folder node goes to FSDeleteVisitor, then Refresh is
                // raised so an ancestor can reload the contents.
                bool areHardSelected = existHardSelectedItems(Items);
                List<AbstractNode> toDelete = chooseSelectedNodes(Items, areHardSelected);
                foreach (AbstractNode node in toDelete)
                    node.accept(new FSDeleteVisitor());
                RaiseRefreshEvent();
            }
        }
        #endregion

        #region handler for range selection
        /// <summary>
        /// Extends hard selection from the clicked item to the nearest hard-selected item on each
        /// side. The sentinels mean that no such item was found on that side. Example: items 1 and
        /// 4 are hard-selected and item 3 is clicked, so down is 1 and up is 4, and items 1 through
        /// 4 end up hard-selected.
        /// </summary>
        private void OnRangeSelected(object sender, RoutedEventArgs e)
        {
            ListItem.RangeSelectedEventArgs args = e as ListItem.RangeSelectedEventArgs;

            int down = int.MinValue;
            int up = int.MaxValue;
            int selected = Items.IndexOf(args.item);

            for (int i = 0; i < selected; ++i)
                if ((Items[i] as ListItem).IsHardSelected)
                    down = i;
            for (int i = Items.Count - 1; i > selected; --i)
                if ((Items[i] as ListItem).IsHardSelected)
                    up = i;

            if (down > int.MinValue)
                for (int i = down; i <= selected; ++i)
                    (Items[i] as ListItem).IsHardSelected = true;

            if (up < int.MaxValue)
                for (int i = up; i >= selected; --i)
                    (Items[i] as ListItem).IsHardSelected = true;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// A mouse press on the list clears all hard selection.
        /// </summary>
        private void mouseDown(object sender, RoutedEventArgs e)
        {
            unselectItems(Items);
        }

        private void mouseEnter(object sender, RoutedEventArgs e)
        {
            Focus();
        }
        #endregion

        #region selection auxiliaries
        private bool existHardSelectedItems(ItemCollection col)
        {
            foreach (ListItem li in col)
                if (li.IsHardSelected)
                    return true;
            return false;
        }
        private bool existMarkedItems(ItemCollection col)
        {
            foreach (ListItem li in col)
                if (li.MarkedForCopy || li.MarkedForMove)
                    return true;
            return false;
        }

        private void unselectItems(ItemCollection col)
        {
            foreach (ListItem li in col)
                li.IsHardSelected = false;
        }

        private void unmarkItems(ItemCollection col)
        {
            foreach (ListItem li in col)
                li.MarkedForCopy = li.MarkedForMove = false;
        }

        /// <summary>
        /// watch out than when selecting 3 folders for deleting
        /// one of them was hardSelected and two - naturally - selected
        /// when you will move this hard hardSelected selection then
        /// one of selected will become hardSelected and then all 3 of them
        /// are not really nodes...
        /// </summary>
        /// <param name="col"></param>
        /// <param name="areHardSelected"></param>
        /// <returns></returns>
        private List<AbstractNode> chooseSelectedNodes(ItemCollection col, bool areHardSelected)
        {
            List<AbstractNode> ergo = new List<AbstractNode>();
            
            // Skips items with neither kind of selection. When any item is hard-selected, it also
            // skips items that are only ListView-selected. Only FileNode and DirectoryNode are
            // collected, and each collected item loses its hard selection.
            foreach (ListItem li in col)
            {
                if (!li.IsHardSelected && !li.IsSelected)
                    continue;
                if (areHardSelected && li.IsSelected && !li.IsHardSelected)
                    continue;
                AbstractNode node = li.node;
                if (node is FileNode || node is DirectoryNode)
                {
                    ergo.Add(node);
                    li.IsHardSelected = false;
                }
            }

            return ergo;
        }
        private void markItems(ItemCollection col, bool copy, bool areHardSelected)
        {
            // Uses the same filter as chooseSelectedNodes, but marks every passing item whatever
            // its node type; chooseMarkedNodes applies the type filter later.
            foreach (ListItem li in col)
            {
                if (!li.IsHardSelected && !li.IsSelected)
                    continue;
                if (li.IsSelected && areHardSelected && !li.IsHardSelected)
                    continue;
                if (copy)
                    li.MarkedForCopy = true;
                else
                    li.MarkedForMove = true;
            }
        }

        private List<AbstractNode> chooseMarkedNodes(ItemCollection col)
        {
            List<AbstractNode> ergo = new List<AbstractNode>();

            // Selection plays no part here: any item with either mark whose node is a FileNode or
            // DirectoryNode is collected, in item order.
            foreach (ListItem li in col)
            {
                AbstractNode node = li.node;
                if ((li.MarkedForCopy || li.MarkedForMove) &&
                    (node is FileNode || node is DirectoryNode))
                {
                    ergo.Add(node);
                }
            }

            return ergo;
        }

        #endregion

        private void putFilesIntoClipboard(List<AbstractNode> items_in, bool copy)
        {
            // An empty list returns before SetDataObject, so whatever the clipboard held before
            // stays there.
            if (items_in.Count == 0) return;

            List<string> paths = new List<string>();
            foreach (AbstractNode node in items_in)
                paths.Add(node.getFullPath());
            
            DataObject data = new DataObject();

            StringCollection files = new StringCollection();
            files.AddRange(paths.ToArray());
            data.SetFileDropList(files);

            MemoryStream memo = new MemoryStream();
            // "Preferred Dropeffect" carries a four-byte DWORD with the DragDropEffects value (Copy
            // 1, Move 2), so a shell paste knows whether to copy or move.
            memo.Write(BitConverter.GetBytes(copy == true ? (int)DragDropEffects.Copy : (int)DragDropEffects.Move), 0, 4);
            data.SetData("Preferred Dropeffect", memo);

            Clipboard.SetDataObject(data);
        }
    }
}
