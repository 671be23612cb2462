namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Specifies whether pages should be printed on columns first or rows first.
    /// </summary>
    public enum PageOrder
    {
        /// <summary>
        /// Worksheet pages are printed by columns starting from the top, then by rows to the left.
        /// </summary>
        OverThenDown,

        /// <summary>
        /// Worksheet pages are printed by rows starting from the left, then by columns to the bottom.
        /// </summary>
        DownThenOver
    }
}
