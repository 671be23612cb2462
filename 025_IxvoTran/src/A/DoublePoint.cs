using System;
using System.Windows;

namespace A
{
    /// <summary>
    /// Represents the coordinates of a point in a Euclidean space
    /// </summary>
    internal struct DoublePoint
    {
        /// <summary>
        /// Initialize a new instance of this structure
        /// </summary>
        public DoublePoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Initialize a new instance of this structure as a copy of a <see cref="Point"/>
        /// </summary>
        public DoublePoint(Point point)
        {
            X = point.X;
            Y = point.Y;
        }

        /// <summary>
        /// Converts a double-point to a standard point
        /// </summary>
        public Point ToPoint()
        {
            return new Point(X, Y);
        }

        /// <summary>
        /// Returns a string representation of the current instance
        /// </summary>
        public override string ToString()
        {
            return X.ToString() + EZQ.K(29179) + Y.ToString();
        }

        internal double Distance(double x, double y)
        {
            double dX = X-x;
            double dY = Y-y;
            // This is the Euclidean distance. From (3,4) to (0,0) it gives 5.
            return Math.Sqrt(dX * dX + dY * dY);
        }

        internal double X, Y;
    }
}
