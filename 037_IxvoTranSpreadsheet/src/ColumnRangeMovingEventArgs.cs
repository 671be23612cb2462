namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data when a column range has been moved and the process
    /// of moving columns is interrupted.
    /// </summary>
    public class ColumnRangeMovingEventArgs : ColumnRangeEventArgs
    {
        internal ColumnRangeMovingEventArgs(ColumnRange columnRange, bool initial)
            : base(columnRange)
        {
            // Allow starts as true, so a handler that leaves it alone permits the move. Abort
            // keeps its false default, so the move continues unless a handler sets it.
            this.Allow = true;
            this.Initial = initial;
        }

        /// <summary>
        /// Indicates if the column range is moved for the first time.
        /// </summary>
        public bool Initial { get; private set; }

        /// <summary>
        /// Gets or sets whether to cancel this column moving operation.
        /// </summary>
        public bool Abort { get; set; }

        /// <summary>
        /// Gets or sets whether to allow insertion of columns as specified.
        /// </summary>
        public bool Allow { get; set; }
    }
}
