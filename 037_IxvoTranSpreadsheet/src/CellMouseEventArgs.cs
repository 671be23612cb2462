using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events related to mouse clicks over cells.
    /// </summary>
    public class CellMouseEventArgs : CellEventArgs
    {
        /// <summary>
        /// Only the library constructs these. All values are stored as passed. X and Y are not
        /// checked against the cell's bounds, and clicks is not limited to one or two.
        /// </summary>
        internal CellMouseEventArgs(Cell cell, MouseButtons button, int x, int y, int clicks)
            : base(cell)
        {
            this.Button = button;
            this.X = x;
            this.Y = y;
            this.Clicks = clicks;
        }

        /// <summary>
        /// Indicates which mouse button was used.
        /// </summary>
        public MouseButtons Button { get; private set; }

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
