namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Specifies the type of predefined mouse cursors.
    /// </summary>
    public enum CursorHint
    {
        /// <summary>
        /// Indicates that a selected object is moved.
        /// </summary>
        Move,

        /// <summary>
        /// Indicates that an object is rotated.
        /// </summary>
        Rotate,

        /// <summary>
        /// Indicates horizontal resize operation.
        /// </summary>
        HorizontalResize,

        /// <summary>
        /// Indicates vertical resize operation.
        /// </summary>
        VerticalResize,

        /// <summary>
        /// Indicates diagonal resize operation.
        /// </summary>
        DiagonalResize,

        /// <summary>
        /// Indicates counter-diagonal resize operation.
        /// </summary>
        CounterDiagonalResize,

        /// <summary>
        /// Indicates a mouse pointer.
        /// </summary>
        Pointer,

        /// <summary>
        /// Indicates that the operation by the mouse is restricted.
        /// </summary>
        Disallow,

        /// <summary>
        /// Indicates that the mouse cursor is not changed.
        /// </summary>
        DontChange
    }
}
