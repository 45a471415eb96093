/*
 * A folder below a drive or another folder; its full path is its parent's full path joined with
 * its name.
 */
namespace APE.model
{
    public class DirectoryNode : AbstractNode
    {
        #region constructors
        public DirectoryNode(string name_in, AbstractNode parent_in)
        {
            Name = name_in;
            parent = parent_in;
        }
        #endregion

        #region public methods
        public override void accept(AbstractVisitor visitor)
        {
            visitor.visit(this);
        }
        #endregion
    }
}
