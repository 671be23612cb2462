namespace IxvoTran.Graphs
{

    /// <summary>
    /// Type of a spqr-tree node.
    /// </summary>
    public enum NodeType
    {
        /// <summary>
        /// A polygon node. Such nodes represent series connected components.
        /// </summary>
        PNode = 0,

        /// <summary>
        /// A line node. Such nodes represent pairs.
        /// </summary>
        QNode,

        /// <summary>
        /// An auxillary vertex that indicates the direction of an edge in a P node.
        /// </summary>
        DirectionIndicator
    }

}
