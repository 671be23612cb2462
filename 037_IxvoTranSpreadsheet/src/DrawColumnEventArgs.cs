using System.Drawing;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Class passed to the drawColumn event of the <see cref="Worksheet"/> class.
    /// </summary>
    public class DrawColumnEventArgs : ColumnEventArgs
    {
        /// <summary>
        /// Internal, so only this assembly creates it; both values are set only here.
        /// </summary>
        internal DrawColumnEventArgs(Column column, Graphics graphics, Rectangle bounds) 
           : base(column)
       {
            // Kept by reference: handlers paint on the caller's own surface.
            Graphics = graphics;
            HeaderBounds = bounds;
        }

        /// <summary>
        /// Gets the graphics object the column is drawn on.
        /// </summary>
        public Graphics Graphics { get; private set; }

        /// <summary>
        /// Gets the bounding rectangle of the column header.
        /// </summary>
        public Rectangle HeaderBounds { get; private set; } 
    }
}
