namespace IxvoTran.Diagramming.WinForms
{
    /// <summary>
    /// Specifies the units of measurement used by the Ruler control.
    /// </summary>
    public enum RulerUnit
    {
        /// <summary>
        /// Indicates point unit.
        /// </summary>
        Point = 0,
        /// <summary>
        /// Indicates pixel unit.
        /// </summary>
        Pixel = 1,
        /// <summary>
        /// Indicates a millimeter unit.
        /// </summary>
        Millimeter = 2,
        /// <summary>
        /// Indicates an inch unit.
        /// </summary>
        Inch = 3,
        /// <summary>
        /// Indicates a percent unit.
        /// </summary>
        Percent = 4
    }
}
