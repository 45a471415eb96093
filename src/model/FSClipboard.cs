/*
 * Holds a list of nodes together with whether they are to be copied or moved, so one copy or move
 * request can be passed between controls as a single object.
 */
using System.Collections.Generic;
using System.Windows;

namespace APE.model
{
    public class FSClipboard
    {
        #region properties
        public List<AbstractNode> nodes
        {
            get;
            private set;
        }

        public DragDropEffects operation
        {
            get;
            private set;
        }
        #endregion

        #region constructors
        public FSClipboard(List<AbstractNode> nodes_in, DragDropEffects operation_in)
        {
            nodes = nodes_in;
            operation = operation_in;
        }
        #endregion

        #region public methods
        public bool isEmpty()
        {
            // A null list counts as empty, the same as a list with no entries.
            return nodes == null || nodes.Count == 0;
        }

        public void clear()
        {
            nodes.Clear();
        }
        #endregion
    }
}
