namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Enumerates handling options for intersecting or overlapping merge cells
    /// </summary>
    /// <remarks>This enumeration is used when opening an existing Excel document.
    /// It enables the user to decide whether merge cells ranges that intersect other ranges
    /// should be ignored or be corrected so all cells are handled by a single merge cell range.</remarks>
    public enum IntersectingMergeCellsHandling
    {
        /// <summary>
        /// No special handling
        /// </summary>
        Default = 0,
        /// <summary>
        /// Fully ignore intersecting ranges
        /// </summary>
        Ignore,
        /// <summary>
        /// Correct the ranges so no intersections remain
        /// </summary>
        Fix
    }
}
