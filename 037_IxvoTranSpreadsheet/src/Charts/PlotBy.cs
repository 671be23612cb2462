namespace IxvoTran.Spreadsheet.Charts
{
    /// <summary>
    ///  Vertical axis breakdown grouping.
    /// </summary>
    public enum PlotBy
    {
        /// <summary>
        /// By rows.
        /// </summary>
        Row,

        /// <summary>
        /// By columns.
        /// </summary>
        Column
    }
}
