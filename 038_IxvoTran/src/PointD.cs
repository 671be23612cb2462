namespace IxvoTran
{
	/// <summary>
	/// Represents a point in 2D space with double-precision floating-point coordinates.
	/// </summary>
	public struct PointD
	{
		/// <summary>
		/// Initializes a new instance of the PointD struct.
		/// </summary>
		/// <param name="x">The x coordinate of the point.</param>
		/// <param name="y">The y coordinate of the point.</param>
		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		/// <summary>
		/// Gets or sets the x coordinate of the point.
		/// </summary>
		public double X { get; set; }

		/// <summary>
		/// Gets or sets the y coordinate of the point.
		/// </summary>
		public double Y { get; set; }

		/// <summary>
		/// Converts a GDI+ point to a PointD.
		/// </summary>
		public static explicit operator PointD(System.Drawing.PointF point)
		{
			return new PointD(point.X, point.Y);
		}

		/// <summary>
		/// Converts a PointD to a GDI+ point; the coordinates are narrowed to single precision.
		/// </summary>
		public static explicit operator System.Drawing.PointF(PointD point)
		{
			return new System.Drawing.PointF((float)point.X, (float)point.Y);
		}

		/// <summary>
		/// Returns the coordinates of the point as text.
		/// </summary>
		public override string ToString()
		{
			return X + ", " + Y;
		}
	}
}
