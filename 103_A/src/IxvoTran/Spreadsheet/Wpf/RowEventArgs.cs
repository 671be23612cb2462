namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Provides data for the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.RowInserted" /> and <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.RowDeleted" /> events.
    /// </summary>
    public class RowEventArgs : System.EventArgs
    {
        /// <summary>
        /// Internal, so only the library raises this event with a row.
        /// </summary>
        internal RowEventArgs(Row row)
        {
            // The row is stored as given, without a null check.
            this.Row = row;
        }

        /// <summary>
        ///   Gets the row that was inserted or deleted.
        /// </summary>
        public Row Row { get; private set; }
    }
}
