using System.Collections.Generic;
using System.IO;

namespace APE.model
{
    /// <summary>
    /// One place in the tree from the root "Computer" down: the root, a drive, a directory or a
    /// file. children holds what the last FSLoadVisitor found in it.
    /// </summary>
    public abstract class AbstractNode
    {
        #region properties
        public string Name
        {
            get;
            protected set;
        }
        #endregion

        #region fields
        public List<AbstractNode> children = new List<AbstractNode>();
        public bool isOnCurrentPath = false;
        protected AbstractNode parent = null;
        #endregion

        #region public methods
        public abstract void accept(AbstractVisitor visitor);

        /// <summary>
        /// The parent's full path combined with the name. The root and the drives have their own.
        /// </summary>
        public virtual string getFullPath()
        {
            return Path.Combine(parent.getFullPath(), Name);
        }

        /// <summary>
        /// Loads the children of each child, so that the children know theirs too.
        /// </summary>
        public void loadChildren()
        {
            foreach (AbstractNode child in children)
                child.accept(new FSLoadVisitor());
        }
        #endregion
    }
}
