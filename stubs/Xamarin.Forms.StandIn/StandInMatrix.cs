// Stand-in for a platform's IMatrix (Android.Graphics.Matrix, CGAffineTransform): an affine
// transform (row vectors: p' = p * m, translation in the third row), operations prepended.
using System;
using System.Collections.Generic;
using IxvoTran.Drawing;

namespace Xamarin.Forms.StandIn
{
	public sealed class StandInMatrix : IMatrix
	{
		double m11 = 1, m12, m21, m22 = 1, dx, dy;

		public IMatrix Clone() => (IMatrix)MemberwiseClone();

		public void Reset() => Set(1, 0, 0, 1, 0, 0);

		public IMatrix Inverse()
		{
			double det = m11 * m22 - m12 * m21;
			if (det == 0)
				return null;
			Set(m22 / det, -m12 / det, -m21 / det, m11 / det,
				(m21 * dy - m22 * dx) / det, (m12 * dx - m11 * dy) / det);
			return this;
		}

		public void TransformPoints(IList<Point> points)
		{
			for (int i = 0; i < points.Count; i++)
				points[i] = TransformPoint(points[i]);
		}

		public Point TransformPoint(Point p) => new Point(p.X * m11 + p.Y * m21 + dx, p.X * m12 + p.Y * m22 + dy);

		public Rectangle TransformRect(Rectangle rect)
		{
			var corners = new List<Point> { rect.Location, new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
			TransformPoints(corners);
			return StandInGraphicsPath.Bounds(corners);
		}

		/// <summary>Positive angles turn clockwise on a y-down screen.</summary>
		public void RotateAt(double angle)
		{
			double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
			Prepend(c, s, -s, c, 0, 0);
		}

		public void RotateAt(double angle, Point point)
		{
			Translate(point.X, point.Y);
			RotateAt(angle);
			Translate(-point.X, -point.Y);
		}

		public void Translate(double x, double y) => Prepend(1, 0, 0, 1, x, y);

		public void Scale(double sx, double sy) => Prepend(sx, 0, 0, sy, 0, 0);

		public bool IsIdentity => m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && dx == 0 && dy == 0;

		public double OffsetX => dx;

		public double OffsetY => dy;

		public void Dispose() { }

		// this = t * this: t applies to points first.
		void Prepend(double a11, double a12, double a21, double a22, double ax, double ay) =>
			Set(a11 * m11 + a12 * m21, a11 * m12 + a12 * m22,
				a21 * m11 + a22 * m21, a21 * m12 + a22 * m22,
				ax * m11 + ay * m21 + dx, ax * m12 + ay * m22 + dy);

		void Set(double a11, double a12, double a21, double a22, double ax, double ay)
		{
			m11 = a11; m12 = a12; m21 = a21; m22 = a22; dx = ax; dy = ay;
		}
	}
}
