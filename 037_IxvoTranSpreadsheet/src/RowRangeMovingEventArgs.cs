namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data when a row range has been moved and the process of moving rows is interrupted.
    /// </summary>
    public class RowRangeMovingEventArgs : RowRangeEventArgs
    {
        internal RowRangeMovingEventArgs(RowRange rowRange, bool initial)
            : base(rowRange)
        {
            // Allow starts as true, so a handler that ignores it permits the move. Abort stays
            // false, so nothing is cancelled unless a handler sets it.
            this.Allow = true;
            this.Initial = initial;
        }

        /// <summary>
        /// Indicates if the row range is moved for the first time.
        /// </summary>
        public bool Initial { get; private set; }

        /// <summary>
        /// Gets or sets whether to cancel this row moving operation.
        /// </summary>
        public bool Abort { get; set; }

        /// <summary>
        /// Gets or sets whether to allow insertion of rows as specified.
        /// </summary>
        public bool Allow { get; set; }
    }
}
