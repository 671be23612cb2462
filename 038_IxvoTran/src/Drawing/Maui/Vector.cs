using System;
#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran.Drawing
{
	/// <summary>
	/// A two-dimensional vector over a point, for the spline arithmetic of
	/// <see cref="CardinalSpline"/>.
	/// </summary>
	internal struct Vector
	{
		public Vector(Point point)
		{
			X = point.X;
			Y = point.Y;
		}

		public Vector(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double X { get; }

		public double Y { get; }

		public double Length => Math.Sqrt(X * X + Y * Y);

		public static Vector Add(Vector v1, Vector v2) => new Vector(v1.X + v2.X, v1.Y + v2.Y);

		public static Vector Subtract(Vector v1, Vector v2) => new Vector(v1.X - v2.X, v1.Y - v2.Y);

		public static Vector Multiply(Vector v, double scalar) => new Vector(v.X * scalar, v.Y * scalar);

		public static explicit operator Point(Vector v) => new Point(v.X, v.Y);
	}
}
