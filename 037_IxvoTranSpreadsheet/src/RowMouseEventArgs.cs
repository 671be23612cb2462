namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events related to mouse clicks over rows.
    /// </summary>
    public class RowMouseEventArgs : RowEventArgs
    {
        /// <summary>
        /// Only the library constructs these. All values are stored as passed. X and Y are not
        /// checked against the row's bounds, and clicks is not limited to one or two.
        /// </summary>
        internal RowMouseEventArgs(Row row, System.Windows.Forms.MouseButtons button, int x, int y, int clicks)
            : base(row)
        {
            this.Button = button;
            this.X = x;
            this.Y = y;
            this.Clicks = clicks;
        }

        /// <summary>
        /// Indicates which mouse button was used.
        /// </summary>
        public System.Windows.Forms.MouseButtons Button { get; private set; }

        /// <summary>
        /// The horizontal position of the click in client coordinates.
        /// </summary>
        public int X { get; private set; }

        /// <summary>
        /// The vertical position of the click in client coordinates.
        /// </summary>
        public int Y { get; private set; }

        /// <summary>
        /// Indicates if the click was a single or a double one.
        /// </summary>
        public int Clicks { get; private set; }
    }
}
