namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events which are raised for a particular cell.
    /// </summary>
    public class CellEventArgs : System.EventArgs
    {
        /// <summary>
        /// Initializes a new <see cref="CellEventArgs"/> instance.
        /// </summary>
        public CellEventArgs(Cell cell)
        {
            // Unlike the internal constructors nearby, this one is public, so outside code can
            // create these. The cell is not null-checked.
            this.Cell = cell;
        }

        /// <summary>
        /// The cell that fired the event.
        /// </summary>
        public Cell Cell { get; private set; }
    }
}
