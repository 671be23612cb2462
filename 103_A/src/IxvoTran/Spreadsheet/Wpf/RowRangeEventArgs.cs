namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Provides data for the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.RowsInserted" /> and <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.RowsDeleted" /> events.
    /// </summary>
    public class RowRangeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Internal, so only the library creates it; one range carries a whole multi-row insert or
        /// delete.
        /// </summary>
        internal RowRangeEventArgs(RowRange rowRange)
        {
            // The range is stored as given, with no check that it is non-empty.
            this.RowRange = rowRange;
        }

        /// <summary>
        ///   Gets the rows that were inserted or deleted.
        /// </summary>
        public RowRange RowRange { get; private set; }
    }
}
