namespace IxvoTran.Charting
{
    /// <summary>
    /// Specifies the position of a control on the screen.
    /// </summary>
    public enum VisualizationPosition
    {
        /// <summary>
        /// Members are in left, right, top, bottom order.
        /// </summary>
        Left,
        Right,
        Top,
        Bottom
    }
}
