namespace IxvoTran.Spreadsheet.Charts
{
    /// <summary>
    ///  Defines the shape of data points that represent jumps in line charts.
    /// </summary>
    public enum MarkShape
    {
        /// <summary>
        /// Circle.
        /// </summary>
        Circle,

        /// <summary>
        /// Rhombus.
        /// </summary>
        Rhombus,

        /// <summary>
        /// Square.
        /// </summary>
        Square,

        /// <summary>
        /// Triangle.
        /// </summary>
        Triangle,
    }
}
