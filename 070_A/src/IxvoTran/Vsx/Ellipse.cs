using System;

namespace IxvoTran.Vsx
{
    /// <summary>
    /// Represents the axis-aligned ellipse of an Ellipse row: its center and two points on it, as
    /// the path builders of the platforms draw it.
    /// </summary>
    public class Ellipse
    {
        /// <summary>
        /// Fits the axis-aligned ellipse with the given center through the two points. Bounds stays
        /// null when no such ellipse exists (the points leave the radii undetermined, or would need
        /// an imaginary radius).
        /// </summary>
        public Ellipse(Point center, Point a, Point b)
        {
            // With u = 1/rx² and v = 1/ry², each point gives dx²·u + dy²·v = 1.
            double ax = Math.Pow(a.X - center.X, 2);
            double ay = Math.Pow(a.Y - center.Y, 2);
            double bx = Math.Pow(b.X - center.X, 2);
            double by = Math.Pow(b.Y - center.Y, 2);

            double det = ax * by - ay * bx;
            if (Math.Abs(det) < ModelUtils.Epsilon)
                return;

            double u = (by - ay) / det;
            double v = (ax - bx) / det;
            if (u <= 0 || v <= 0)
                return;

            double rx = 1 / Math.Sqrt(u);
            double ry = 1 / Math.Sqrt(v);
            Bounds = new Rect(center.X - rx, center.Y - ry, 2 * rx, 2 * ry);
        }

        /// <summary>
        /// Gets the bounding rectangle of the ellipse, or null when it cannot be computed.
        /// </summary>
        public Rect Bounds { get; private set; }
    }
}
