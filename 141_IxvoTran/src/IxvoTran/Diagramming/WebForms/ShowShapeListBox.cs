namespace IxvoTran.Diagramming.WebForms
{
    /// <summary>
    /// Specifies the location of the shape list in a <see cref="Diagram" />.
    /// </summary>
    /// <see cref="Diagram.ShowShapeList"/>
    /// <see cref="Diagram.ShapeListBoxLocation"/>
    public enum ShowShapeListBox
    {
        /// <summary>
        /// Deprecated value.
        /// <remarks>
        /// This value is obsolete. Use the <see cref="Diagram.ShowShapeList"/> property instead.
        /// </remarks>
        /// </summary>
        None = 0,

        /// <summary>
        /// Shape list will be shown on the left side of the <see cref="Diagram"/>.
        /// </summary>
        Left = 1,

        /// <summary>
        /// Shape list will be shown on the right side of the <see cref="Diagram"/>.
        /// </summary>
        Right = 2
    }
}
