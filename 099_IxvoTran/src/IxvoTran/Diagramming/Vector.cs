using System;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Silverlight/Vector.cs (Silverlight copy), ported
	// to GDI+ in the form its WinForms callers use it (the Bézier link behaviors): built from two
	// points, normalized in place, scaled, added to points.
	/// <summary>
	/// A two-dimensional vector, used to simplify calculations on link points.
	/// </summary>
	public struct Vector
	{
		private float cx;
		private float cy;

		internal Vector(float x, float y)
		{
			cx = x;
			cy = y;
		}

		/// <summary>
		/// Initializes the vector from one point to another.
		/// </summary>
		internal Vector(PointF from, PointF to)
			: this(to.X - from.X, to.Y - from.Y)
		{
		}

		internal float X
		{
			get { return cx; }
			set { cx = value; }
		}

		internal float Y
		{
			get { return cy; }
			set { cy = value; }
		}

		/// <summary>
		/// Gets the length of the vector.
		/// </summary>
		internal float Length
		{
			get { return (float)Math.Sqrt(cx * cx + cy * cy); }
		}

		/// <summary>
		/// Scales the vector to length 1; a zero vector gets NaN components.
		/// </summary>
		internal void Normalize()
		{
			float length = Length;
			cx /= length;
			cy /= length;
		}

		/// <summary>
		/// Returns the vector turned a right angle to the right of its direction, as seen on
		/// the screen (whose y axis points down). Written from its caller GraphicsPathBuilder,
		/// which finds the center of an arc on one side of its chord.
		/// </summary>
		internal static Vector Right(Vector v)
		{
			return new Vector(-v.cy, v.cx);
		}

		/// <summary>
		/// Returns the vector turned a right angle to the left of its direction, as seen on the
		/// screen.
		/// </summary>
		internal static Vector Left(Vector v)
		{
			return new Vector(v.cy, -v.cx);
		}

		public static Vector operator -(Vector v)
		{
			return new Vector(-v.cx, -v.cy);
		}

		public static Vector operator +(Vector a, Vector b)
		{
			return new Vector(a.cx + b.cx, a.cy + b.cy);
		}

		public static PointF operator +(PointF p, Vector v)
		{
			return new PointF(p.X + v.cx, p.Y + v.cy);
		}

		public static PointF operator -(PointF p, Vector v)
		{
			return new PointF(p.X - v.cx, p.Y - v.cy);
		}

		public static Vector operator *(Vector v, double d)
		{
			return new Vector((float)(v.cx * d), (float)(v.cy * d));
		}

		public static Vector operator *(double d, Vector v)
		{
			return v * d;
		}

		public static Vector operator /(Vector v, double d)
		{
			return new Vector((float)(v.cx / d), (float)(v.cy / d));
		}

		public override string ToString()
		{
			return "{" + cx + ", " + cy + "}";
		}
	}
}
