namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for an event indicating that a cell's value has changed.
    /// </summary>
    public class CellChangedEventArgs : CellEventArgs
    {
        /// <summary>
        /// Both values are read-only to handlers. This reports a change already made and offers no
        /// Cancel, unlike CellValidationEventArgs.
        /// </summary>
        internal CellChangedEventArgs(Cell cell, object oldData, object newData)
            : base(cell)
        {
            this.OldData = oldData;
            this.NewData = newData;
        }

        /// <summary>
        /// Gets the initial value of the cell.
        /// </summary>
        public object OldData { get; private set; }

        /// <summary>
        /// Gets the new value of the cell.
        /// </summary>
        public object NewData { get; private set; }
    }
}
