namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data when a row range was removed.
    /// </summary>
    public class RowRangeEventArgs : System.EventArgs
    {
        /// <summary>
        /// Only the library constructs these. The range is stored as given, with no null check.
        /// </summary>
        internal RowRangeEventArgs(RowRange rowRange)
        {
            this.RowRange = rowRange;
        }

        /// <summary>
        /// The row range that fired the event.
        /// </summary>
        public RowRange RowRange { get; private set; }
    }
}
