namespace A 
{
    /// <summary>
    /// Provides common implementation for expression tree visitors.
    /// </summary>
    /// <typeparam name="T">The type of tree node to visit.</typeparam>
    abstract class VisitorBase<T> : IVisitor<T>
    {
        /// <summary>
        /// When overriden in a derived class, determines if the given node
        /// hierarchy is importnat to visit for this specific visitor instance.
        /// </summary>
        /// <param name="node">The node to examine for traversal.</param>
        /// <returns><b>true</b> if the sub-tree rooted by the given node must
        /// be visited; otherwise <b>false</b>.</returns>
        public abstract bool AllowTraversal(T node);

        /// <summary>
        /// Visits the specified T.
        /// </summary>
        /// <param name="node">The node to visit.</param>
        public abstract void Visit(T node);
    }
}
