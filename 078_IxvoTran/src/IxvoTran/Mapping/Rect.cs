using System;
using System.IO;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// An axis-aligned rectangle given by its minimum and maximum coordinates.
	/// </summary>
	public class Rect
	{
		public double XMin;
		public double YMin;
		public double XMax;
		public double YMax;

		public Rect(double xMin, double yMin, double xMax, double yMax)
		{
			XMin = xMin;
			YMin = yMin;
			XMax = xMax;
			YMax = yMax;
		}

		/// <summary>
		/// The rectangle spanned by two opposite corners given in any order.
		/// </summary>
		public Rect(Point p1, Point p2)
			: this(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y))
		{
		}

		/// <summary>
		/// Reads a shapefile bounding box: XMin, YMin, XMax, YMax as little-endian doubles.
		/// </summary>
		public Rect(BinaryReader reader)
		{
			XMin = reader.ReadDouble();
			YMin = reader.ReadDouble();
			XMax = reader.ReadDouble();
			YMax = reader.ReadDouble();
		}

		public void SaveTo(BinaryWriter writer)
		{
			writer.Write(XMin);
			writer.Write(YMin);
			writer.Write(XMax);
			writer.Write(YMax);
		}

		public double Width
		{
			get { return XMax - XMin; }
		}

		public double Height
		{
			get { return YMax - YMin; }
		}

		public Point GetLocation()
		{
			return new Point(XMin, YMin);
		}

		public Point GetCenter()
		{
			return new Point((XMin + XMax) / 2, (YMin + YMax) / 2);
		}

		/// <summary>
		/// Moves the rectangle so its center is at the given point, keeping its size.
		/// </summary>
		public void SetCenter(Point center)
		{
			double w = Width, h = Height;
			XMin = center.X - w / 2;
			YMin = center.Y - h / 2;
			XMax = XMin + w;
			YMax = YMin + h;
		}

		public void Offset(double dx, double dy)
		{
			XMin += dx;
			XMax += dx;
			YMin += dy;
			YMax += dy;
		}

		public bool ContainsPoint(Point point)
		{
			return ContainsPoint(point, 0);
		}

		/// <summary>
		/// Tests the point against the rectangle grown by the tolerance on every side; the edges
		/// count as inside.
		/// </summary>
		public bool ContainsPoint(Point point, double tolerance)
		{
			return point.X >= XMin - tolerance && point.X <= XMax + tolerance &&
				point.Y >= YMin - tolerance && point.Y <= YMax + tolerance;
		}

		/// <summary>
		/// True when the rectangles share at least one point; a null rectangle intersects nothing.
		/// </summary>
		public bool Intersects(Rect rect)
		{
			if (rect == null)
				return false;

			return rect.XMin <= XMax && rect.XMax >= XMin &&
				rect.YMin <= YMax && rect.YMax >= YMin;
		}

		/// <summary>
		/// The common part of two intersecting rectangles.
		/// </summary>
		public Rect Intersect(Rect rect)
		{
			return new Rect(
				Math.Max(XMin, rect.XMin), Math.Max(YMin, rect.YMin),
				Math.Min(XMax, rect.XMax), Math.Min(YMax, rect.YMax));
		}

		/// <summary>
		/// Splits the rectangle into its four quarters.
		/// </summary>
		public Rect[] Divide()
		{
			Point c = GetCenter();
			return new Rect[]
			{
				new Rect(XMin, YMin, c.X, c.Y),
				new Rect(c.X, YMin, XMax, c.Y),
				new Rect(XMin, c.Y, c.X, YMax),
				new Rect(c.X, c.Y, XMax, YMax)
			};
		}

		public Rect Clone()
		{
			return new Rect(XMin, YMin, XMax, YMax);
		}

		public override string ToString()
		{
			return XMin + " " + YMin + " " + XMax + " " + YMax;
		}
	}
}
