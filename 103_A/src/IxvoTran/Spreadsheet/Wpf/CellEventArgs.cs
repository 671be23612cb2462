namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Provides data for <see cref="IxvoTran.Spreadsheet.Wpf.CellAnnotation.TextChanged" /> event.
    /// </summary>
    public class CellEventArgs : System.EventArgs
    {
        /// <summary>
        ///   Creates a new instance of <see cref="CellEventArgs" /> class.
        /// </summary>
        public CellEventArgs(Cell cell)
        {
            // The cell is stored as given; the constructor is public, so any caller can raise the
            // event with any cell.
            this.Cell = cell;
        }

        /// <summary>
        ///   Gets the cell that raised the event.
        /// </summary>
        public Cell Cell { get; private set; }
    }
}
