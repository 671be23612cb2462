namespace IxvoTran.Charting
{
    using System;

    /// <summary>
    /// Contains three double-precision coordinates in 3D space.
    /// </summary>
    public struct Point3D
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="Point3D" /> class.
        /// </summary>
        /// <param name="x">X coordinate.</param>
        /// <param name="y">Y coordinate.</param>
        /// <param name="z">Z coordinate.</param>
        public Point3D(double x, double y, double z)
            : this()
        {
            // This is a mutable struct, so assigning it or passing it copies the values. Setting a
            // coordinate on a copy leaves the original unchanged.
            this.X = x; this.Y = y; this.Z = z;
        }

        /// <summary>
        /// Calculates the Euclidean distance to another point.
        /// </summary>
        public double Distance(Point3D p)
        {
            double dx = this.X - p.X;
            double dy = this.Y - p.Y;
            double dz = this.Z - p.Z;
            // For example, the distance from (0,0,0) to (1,2,2) is sqrt(1+4+4) = 3.
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Adds two point together.
        /// </summary>
        public static Point3D Add(Point3D p1, Point3D p2)
        {
            return new Point3D(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
        }

        /// <summary>
        /// Scales the coordinates of a point.
        /// </summary>
        public Point3D Scale(double scale)
        {
            // This returns a new point and leaves the current point unchanged.
            return new Point3D(this.X * scale, this.Y * scale, this.Z * scale);
        }

        /// <summary>
        /// Returns a string representation of a point.
        /// </summary>
        public override string ToString()
        {
            // With no format provider, the numbers follow the current culture, so the decimal
            // separator may be a comma.
            return string.Format("({0}, {1}, {2})", this.X, this.Y, this.Z);
        }

        /// <summary>
        /// Gets or sets the X coordinate.
        /// </summary>
        public double X { readonly get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate.
        /// </summary>
        public double Y { readonly get; set; }

        /// <summary>
        /// Gets or sets the Z coordinate.
        /// </summary>
        public double Z { readonly get; set; }
    }
}
