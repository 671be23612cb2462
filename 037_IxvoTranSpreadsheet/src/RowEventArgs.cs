namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events whose handling depends on which row fired the event.
    /// </summary>
    public class RowEventArgs : System.EventArgs
    {
        /// <summary>
        /// Only the library constructs these. The row is stored as given, with no null check.
        /// </summary>
        internal RowEventArgs(Row row)
        {
            this.Row = row;
        }

        /// <summary>
        /// Specifies the row that fired the event.
        /// </summary>
        public Row Row { get; private set; }
    }
}
