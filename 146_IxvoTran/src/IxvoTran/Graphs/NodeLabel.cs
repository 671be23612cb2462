namespace IxvoTran.Graphs
{

    /// <summary>
    /// Tells how well a node is labeled with the specified label.
    /// </summary>
    public enum NodeLabel
    {
        /// <summary>
        /// The node's label is empty.
        /// </summary>
        Empty = 0,

        /// <summary>
        /// The node's label is partially correct.
        /// </summary>
        Partial,

        /// <summary>
        /// The node's label is exactly the same as the specified.
        /// </summary>
        Full
    }

}
