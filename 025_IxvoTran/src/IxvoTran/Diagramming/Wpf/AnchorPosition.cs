namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Specifies how node edges connect to diagram links.
    /// </summary>
    internal enum AnchorPosition : int
    {
        /// <summary>
        /// The edge automatically determines how link ends connect to it.
        /// </summary>
        NoAnchor = 0,

        /// <summary>
        /// The edge's horizontal center always intersects the link.
        /// </summary>
        HorzCenter,

        /// <summary>
        /// The edge's vertical center always intersects the link.
        /// </summary>
        VertCenter,

        /// <summary>
        /// The edge's left side always intersects the link.
        /// </summary>
        LeftCenter,

        /// <summary>
        /// The edge's right side always intersects the link.
        /// </summary>
        RightCenter,

        /// <summary>
        /// The edge's top side always intersects the link.
        /// </summary>
        TopCenter,

        /// <summary>
        /// The edge's bottom side always intersects the link.
        /// </summary>
        BottomCenter,
    }
}
