using System.Drawing;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Class passed to the drawRow event of the <see cref="Worksheet"/> class.
    /// </summary>
    public class DrawRowEventArgs : RowEventArgs
    {
        /// <summary>
        /// Internal, so only this assembly creates it; values are set only here.
        /// </summary>
        internal DrawRowEventArgs(Row row, Graphics graphics, Rectangle bounds) 
           : base(row)
       {
            // Kept by reference, so handlers paint on the caller's surface.
            Graphics = graphics;
            HeaderBounds = bounds;
        }

        /// <summary>
        /// Gets the graphics object the row is drawn on.
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// Gets the bounding rectangle of the row header.
        /// </summary>
        public Rectangle HeaderBounds { get; private set; } 
    }
}
