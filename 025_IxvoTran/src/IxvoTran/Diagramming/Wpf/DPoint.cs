using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a floating point point.
    /// </summary>
    internal struct DPoint
    {
        /// <summary>
        /// X-coordinate.
        /// </summary>
        internal double X;

        /// <summary>
        /// Y-coorindate.
        /// </summary>
        internal double Y;

        /// <summary>
        /// Creates a point with specified coordinates.
        /// </summary>
        /// <param name="x">X-coordinate.</param>
        /// <param name="y">Y-coordinate.</param>
        public DPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Creates a copy of a point.
        /// </summary>
        /// <param name="p">An instance of Point.</param>
        public DPoint(Point p)
        {
            X = p.X;
            Y = p.Y;
        }

        /// <summary>
        /// Converts this point to Point.
        /// </summary>
        public Point ToPointF()
        {
            return new Point(X, Y);
        }

        /// <summary>
        /// Gets a string representation of this point.
        /// </summary>
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            // Prints "X,Y" with numbers in the current culture's format.
            return X + "," + Y;
        }

        internal double Distance(double x, double y)
        {
            double dx = X - x;
            double dy = Y - y;
            // Euclidean distance. Example: (3, 4) measured from (0, 0) gives 5.
            return System.Math.Sqrt(dx * dx + dy * dy);
        }


    }
}
