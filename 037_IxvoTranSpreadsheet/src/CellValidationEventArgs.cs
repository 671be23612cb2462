namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events that allow the change of a cell value to
    /// be canceled.
    /// </summary>
    public class CellValidationEventArgs : CellEventArgs
    {
        /// <summary>
        /// Cancel keeps its false default, so the new value is accepted unless a handler sets it.
        /// Handlers cannot replace NewData.
        /// </summary>
        internal CellValidationEventArgs(Cell cell, object newData)
            : base(cell)
        {
            this.NewData = newData;
        }

        /// <summary>
        /// Indicates if the cell should keep its current value.
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Contains the new value for the cell.
        /// </summary>
        public object NewData { get; private set; }
    }
}
