namespace APE.model
{
    /// <summary>
    /// An operation on the nodes: each node's accept hands itself to the visit for its kind.
    /// </summary>
    public abstract class AbstractVisitor
    {
        public abstract void visit(RootNode node);
        public abstract void visit(DriveNode node);
        public abstract void visit(DirectoryNode node);
        public abstract void visit(FileNode node);
    }
}
