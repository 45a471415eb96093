namespace APE.model
{
    /// <summary>
    /// The top of the tree, whose children are the drives. Tab shows it as "Computer".
    /// </summary>
    public class RootNode : AbstractNode
    {
        #region constructors
        public RootNode()
        {
            Name = "Root";
        }
        #endregion

        #region public methods
        public override void accept(AbstractVisitor visitor)
        {
            visitor.visit(this);
        }

        public override string getFullPath()
        {
            return "";
        }
        #endregion
    }
}
