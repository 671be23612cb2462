namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Defines the way a Picture or Shape is positioned on a worksheet.
    /// </summary>
    public enum ObjectAnchor
    {
        /// <summary>
        /// The object is positioned on the page.
        /// </summary>
        ToPage,

        /// <summary>
        /// The object is anchored to a worksheet cell and moves or resizes with it.
        /// </summary>
        ToCell
    }

    /// <summary>
    /// Defines edges of the cell anchored object that can be aligned with the origin of a sheet picture or shape.
    /// </summary>
    public enum ObjectAnchorPosition
    {
        /// <summary>
        /// The top left corner of the cell anchored object is aligned with the origin of a sheet picture or shape.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The top right corner of the cell anchored object is aligned with the origin of a sheet picture or shape.
        /// </summary>
        TopRight,

        /// <summary>
        /// The bottom left corner of the cell anchored object is aligned with the origin of a sheet picture or shape.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The bottom right corner of the cell anchored object is aligned with the origin of a sheet picture or shape.
        /// </summary>
        BottomRight
    }
}
