/*
 * Implements a single point shape with double X and Y, stored in a binary stream as X then Y.
 * Other shapes also use it as their coordinate type, so it provides distance, a label angle, value
 * equality and hashing. A point built from a street shape takes that shape's first point, label
 * and pen. It is then marked as a street shape, which sends Draw, DrawLabel and HitTest down their
 * pen-based and device-space branches.
 */
using System;
using System.IO;

namespace IxvoTran.Mapping
{
	/// <summary>
	/// Represents a single point.
	/// </summary>
	public class Point : Shape
	{
		/// <summary>
		/// The X coordinate.
		/// </summary>
		public double X;

		/// <summary>
		/// The Y coordinate.
		/// </summary>
		public double Y;

		public Point(int id, BinaryReader reader)
			: base(id)
		{
			this.X = reader.ReadDouble();
			this.Y = reader.ReadDouble();
		}

		/// <summary>
		/// The street shape must have at least one point, and only the first one is used. ZIndex 2
		/// is higher than the 1 and 0 that street lines and polygons set.
		/// </summary>
		public Point(int id, StreetShape shape)
			: base(id)
		{
			this.X = shape.Points[0].X;
			this.Y = shape.Points[0].Y;
			this.Label = new Label(shape.Label);
			this.Label.WordWrap = true;

			this.PenKey = shape.PenKey;
			this.ZIndex = 2;
			this.IsStreetShape = true;
		}

		/// <summary>
		/// Creates a point with the specified coordinates.
		/// </summary>
		public Point(double x, double y)
			: base(0)
		{
			this.X = x;
			this.Y = y;
		}

		/// <summary>
		/// Saves the data for this point.
		/// </summary>
		public override void SaveTo(BinaryWriter writer)
		{
			writer.Write(this.X);
			writer.Write(this.Y);
		}

		/// <summary>
		/// Gets the distance between two points.
		/// </summary>
		public double Distance(Point point)
		{
			double x = this.X - point.X;
			double y = this.Y - point.Y;
			return Math.Sqrt(x * x + y * y);
		}

		/// <summary>
		/// Calculates the angle between two points.
		/// </summary>
		public double Angle(Point point)
		{
			// Gives a text angle in degrees. Atan2 returns -180 to 180, and 180 minus that gives 0
			// up to 360; values strictly between 90 and 270 are then turned by 180. Example: this
			// (1,1) and point (0,0) give Atan2 45, then 135, then -45.
			var dx = this.X - point.X;
			var angle = Math.Atan2(this.Y - point.Y, dx) * 180 / Math.PI;
			angle = 180 - angle;

			if (angle > 90 && angle < 270)
				angle -= 180;

			return angle;
		}

		/// <summary>
		/// Creates a duplicate of this point.
		/// </summary>
		public Point Clone()
		{
			// Only X and Y are copied, so the clone has id 0 and no label, pen or street flag.
			return new Point(this.X, this.Y);
		}

		protected internal override void Draw(ICanvas canvas)
		{
			if (this.IsStreetShape)
				canvas.SetPen(this.PenKey, false);
			else
				canvas.SetLineColor();

			canvas.DrawPoint(this);
		}

		protected internal override void DrawLabel(ICanvas canvas)
		{
			canvas.SetTextAlignment(TextAlignment.Near, TextAlignment.Near);

			if (this.IsStreetShape)
			{
				canvas.SetPen(this.PenKey, false);
				canvas.DrawLabel(this.Label);
			}
			else
			{
				canvas.DrawString(this.Label.Text, this, null, this.Label.FontName, this.Label.FontSize);
			}
		}

		protected internal override void Highlight(ICanvas canvas)
		{
			canvas.SetHighlightColor();
			canvas.DrawPoint(this);
		}

		protected internal override bool HitTest(Point point, ITransform transform)
		{
			// Street points are compared in device units after both points are transformed. Other
			// points compare their world distance with the same HitTestDistance.
			if(this.IsStreetShape)
			{
				var pt = transform.WorldToDevice(point);
				var p = transform.WorldToDevice(this);
				return p.Distance(pt) <= Shape.HitTestDistance;
			}
			else
				return this.Distance(point) <= Shape.HitTestDistance;
		}

		public override Point GetCenter()
		{
			// Returns this instance rather than a copy, so changing the result moves the point
			// itself.
			return this;
		}

		public override Rect GetBoundingBox()
		{
			return new Rect(this.X, this.Y, this.X, this.Y);
		}

		public override System.Collections.Generic.List<Point> GetPoints( )
		{
			return new System.Collections.Generic.List<Point>() { this };
		}

		protected internal override void ClearCache()
		{
			if (this.Label != null)
				this.Label.Invalidate();
		}

		public override string ToString()
		{
			return this.X.ToString() + " " + this.Y.ToString();
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (this == obj)
				return true;
			// Because of the exact type test, an instance of a derived type never equals a plain
			// Point through this overload. Equals(Point) below still compares only X and Y for
			// such instances.
			if (obj.GetType() != typeof(Point))
				return false;
			return Equals((Point)obj);
		}

		public bool Equals(Point other)
		{
			if (other == null)
				return false;
			if (this == other)
				return true;
			return other.X == this.X && other.Y == this.Y;
		}

		public override int GetHashCode()
		{
			unchecked // Overflow is fine, just wrap
			{
				// Multiplying X's hash by 397 before the XOR means swapped coordinates such as
				// (1,2) and (2,1) do not simply combine to the same value.
				return (this.X.GetHashCode() * 397) ^ this.Y.GetHashCode();
			}
		}

		public override ShapeType Type => ShapeType.Point;
	}
}
