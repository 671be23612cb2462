/*
 * Builds vector paths on a Core Graphics CGPath behind the shared IGraphicsPath interface. Line,
 * Bezier and spline calls continue the current subpath when their first point matches the pen
 * position, and otherwise start a new one. Flattening walks the path once and writes two results
 * into shared fields: a line-only CGPath and its list of points. PathPoints, PointCount and
 * GetLastPoint all re-flatten at flatness 10 on each read.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using IxvoTran.Drawing;
using CoreGraphics;

namespace IxvoTran.Common.iOS
{
	internal sealed class IOSGraphicsPath : IGraphicsPath
	{
		#region Construction

		public IOSGraphicsPath()
		{
			path = new CGPath();
		}

		#endregion         

		#region IGraphicsPath Members

		public void Dispose()
		{
		}

		public void Transform(IMatrix m)
		{
			// Replaces the stored path with a transformed copy; m must be an IOSMatrix for the
			// cast to yield a transform.
			path = new CGPath(this.path, (m as IOSMatrix).GetAffineTransform());
		}

		public void Flatten()
		{
			this.Flatten(10);
		}

		public void Flatten(double flatness)
		{
			// Swaps the curved path for its line-only version, so later reads see no curve
			// elements.
			path = InternalFlatten(flatness);
		}

		/// <summary>
		/// Resets the scratch fields before Apply visits each element, so flattenPath and
		/// flattenPoints hold only this pass.
		/// </summary>
		private CGPath InternalFlatten(double flatness)
		{
			this.flatness = (float)flatness;
			flattenPath = new CGPath();
			flattenPoints = new List<Point>();
			path.Apply(new CGPath.ApplierFunction(ConstructFlattenPath));
			return flattenPath;
		}

		private void ConstructFlattenPath(CGPathElement element)
		{
			switch (element.Type)
			{
				case CGPathElementType.MoveToPoint:
					flattenPath.MoveToPoint(element.Point1);
					flattenPoints.Add(element.Point1.ToPoint());
					break;
				case CGPathElementType.AddLineToPoint:
					flattenPath.AddLineToPoint(element.Point1);
					flattenPoints.Add(element.Point1.ToPoint());
					break;
				case CGPathElementType.AddCurveToPoint:
					// The curve starts at the flattened path's current point, which is the end of
					// the previous element. The flatness value is truncated to an int step count.
					Point[] points = Utilities.ApproxBezier(new Point[]{ flattenPath.CurrentPoint.ToPoint(), element.Point1.ToPoint(), element.Point2.ToPoint(), element.Point3.ToPoint() }, 0, (int)flatness);
					// Index 0 repeats that start point, so it is skipped to avoid a zero-length
					// segment.
					for (int i = 1; i < points.Length; i++)
					{
						flattenPath.AddLineToPoint(points[i].ToCGPoint());
						flattenPoints.Add(points[i]);
					}
					break;
				case CGPathElementType.CloseSubpath:
					flattenPath.CloseSubpath();
					break;
			}
		}

		public Rectangle GetBounds()
		{
			return path.PathBoundingBox.ToRectangle();
		}

		public bool IntersectsWith(IxvoTran.Drawing.IGraphicsPath path)
		{
			return false;
		}

		public bool IsVisible(Point point)
		{
			return true;
		}

		public void StartFigure()
		{
		}

		public void CloseFigure()
		{
			if (!path.IsEmpty)
				path.CloseSubpath();
		}

		public void AddRectangle(Rectangle rect)
		{
			path.AddRect(rect.ToCGRect());
		}

		public void AddRectangle(double x, double y, double width, double height)
		{
			this.AddRectangle(new Rectangle(x, y, width, height));
		}

		/// <summary>
		/// Approximates the elliptical arc with straight lines in one-degree steps from startAngle;
		/// a negative sweep walks downward. Steps stop at the last whole degree inside the sweep.
		/// For example, start 10 and sweep 2.5 draw to 11 and 12 only, and a zero sweep adds
		/// nothing.
		/// </summary>
		public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double angle = startAngle;
			double cX = x + width / 2;
			double cY = y + height / 2;
			double dX = width / 2;
			double dY = height / 2;

			Point startP = new Point(cX + dX * Math.Cos(Geometry.Radians(angle)), cY + dY * Math.Sin(Geometry.Radians(angle)));

			if (angle < startAngle + sweepAngle)
			{
				for (double a = angle + 1; a <= startAngle + sweepAngle; a++)
				{
					Point p = new Point(cX + dX * Math.Cos(Geometry.Radians(a)), cY + dY * Math.Sin(Geometry.Radians(a)));
					AddLine(startP, p);
					startP = p;
				}
			}
			else
			{
				for (double a = angle - 1; a >= startAngle + sweepAngle; a--)
				{
					Point p = new Point(cX + dX * Math.Cos(Geometry.Radians(a)), cY + dY * Math.Sin(Geometry.Radians(a)));
					AddLine(startP, p);
					startP = p;
				}
			}
		}

		public void AddArc(Rectangle rect, double startAngle, double sweepAngle)
		{
			this.AddArc(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		}

		public void AddEllipse(double x, double y, double width, double height)
		{
			this.AddEllipse(new Rectangle(x, y, width, height));
		}

		public void AddEllipse(Rectangle rect)
		{
			path.AddEllipseInRect(rect.ToCGRect());
		}

		public void AddLine(double x1, double y1, double x2, double y2)
		{
			this.AddLine(new Point(x1, y1), new Point(x2, y2));
		}

		public void AddLine(Point p1, Point p2)
		{
			// Continuing from a matching current point keeps AddLines, AddPolygon and AddArc
			// segments in one connected subpath instead of a chain of separate moves.
			if (!path.IsEmpty)
			{
				Point cp = path.CurrentPoint.ToPoint();
				if (DoubleUtils.AreClose(p1.X, cp.X) && DoubleUtils.AreClose(p1.Y, cp.Y))
				{
					path.AddLineToPoint(p2.ToCGPoint());
					return;
				}
			}

			path.MoveToPoint(p1.ToCGPoint());
			path.AddLineToPoint(p2.ToCGPoint());
		}

		public void AddLines(IList<Point> points)
		{
			for (int i = 0; i < points.Count - 1; i++)
			{
				Point p1 = points[i];
				Point p2 = points[i + 1];
				AddLine(p1, p2);
			}
		}

		public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			this.AddBezier(new Point(x1, y1), new Point(x2, y2), new Point(x3, y3), new Point(x4, y4));
		}

		public void AddBezier(Point p1, Point p2, Point p3, Point p4)
		{
			Point cp = Point.Zero;
			if (!path.IsEmpty)
			{
				cp = path.CurrentPoint.ToPoint();
				if (DoubleUtils.AreClose(p1.X, cp.X) && DoubleUtils.AreClose(p1.Y, cp.Y))
				{
					path.AddCurveToPoint(p2.ToCGPoint(), p3.ToCGPoint(), p4.ToCGPoint());
					return;
				}
			}

			path.MoveToPoint(p1.ToCGPoint());
			path.AddCurveToPoint(p2.ToCGPoint(), p3.ToCGPoint(), p4.ToCGPoint());
		}

		public void AddBeziers(IList<Point> points)
		{
			// Needs 3k+1 points because each curve shares its end point with the next curve's
			// start. Seven points give curves 0-3 and 3-6, while six points add nothing.
			if ((points.Count - 1) % 3 != 0)
				return;

			for (int i = 0; i < points.Count - 3; i += 3)
			{
				Point p1 = points[i];
				Point p2 = points[i + 1];
				Point p3 = points[i + 2];
				Point p4 = points[i + 3];
				AddBezier(p1, p2, p3, p4);
			}
		}

		/// <summary>
		/// Fits a smooth cubic spline through every point, one Bezier segment between each pair of
		/// neighbours. Control points are solved separately for X and for Y.
		/// </summary>
		public void AddCurve(IList<Point> points)
		{
			if (points.Count < 4)
				return;

			Point cp = Point.Zero;
			if (!path.IsEmpty)
			{
				cp = path.CurrentPoint.ToPoint();
				if (!DoubleUtils.AreClose(points[0].X, cp.X) || !DoubleUtils.AreClose(points[0].Y, cp.Y))
					path.MoveToPoint(points[0].ToCGPoint());
			}
			else
				path.MoveToPoint(points[0].ToCGPoint());

			int n = points.Count;
			int i;
			double[] x = new double[n];
			for (i = 0; i < n; ++i) x[i] = points[i].X;
			double[] a, b;
			GetCubicBezierCoefficients(x, out a, out b);

			for (i = 0; i < n; ++i) x[i] = points[i].Y;
			double[] y, c;
			GetCubicBezierCoefficients(x, out y, out c);
			// Segment i uses the first and second control points A and B from the X pass, and y
			// and c from the Y pass.
			for (i = 0; i < n - 1; ++i)
				path.AddCurveToPoint( new Point(a[i], y[i]).ToCGPoint(), new Point(b[i], c[i]).ToCGPoint(), 
					new Point(points[i + 1].X, points[i + 1].Y).ToCGPoint());
		}

		public void AddRoundRect(double x, double y, double width, double height, double radius)
		{
			this.AddRoundRect(new Rectangle(x, y, width, height), radius);
		}

		public void AddRoundRect(Rectangle rect, double radius)
		{
			// The radius must lie between 0 and half the shorter side; otherwise a plain rectangle
			// is added. A 100x40 rectangle with radius 25 exceeds 20, so it gets square corners.
			if (rect.Width / 2 >= radius && 0 <= radius && rect.Height / 2 >= radius)
				path.AddRoundedRect(rect.ToCGRect(), (float)radius, (float)radius);
			else
				path.AddRect(rect.ToCGRect());
		}

		public void AddPolygon(IList<Point> points)
		{
			// Edges are joined through AddLine, so fewer than three points produce nothing.
			if (points.Count < 3)
				return;

			for (int i = 0; i < points.Count - 1; i++)
			{
				Point p1 = points[i];
				Point p2 = points[i + 1];
				AddLine(p1, p2);
			}
		}

		/// <summary>
		/// Flattens the whole path to find the end, so a trailing curve reports its final
		/// approximated point.
		/// </summary>
		public Point? GetLastPoint()
		{
			if (PathPoints.Count == 0)
				return null;
			else
				return PathPoints[PathPoints.Count - 1];
		}

		internal CGPath NativePath { get { return path; } }

		/// <summary>
		/// For knot values V[0..n], solves a banded system with 2n unknowns that interleave A[i]
		/// and B[i]. Interior knots use B[i-1] + A[i] = 2V[i] and A[i-1] - 2B[i-1] + 2A[i] - B[i] =
		/// 0. The ends use 2A[0] - B[0] = V[0] and 2B[n-1] - A[n-1] = V[n]. Forward elimination
		/// stores normalized rows in M, and back-substitution fills B then A from the last row. For
		/// V = 0, 3, 6 this gives A = 1, 4 and B = 2, 5.
		/// </summary>
		static void GetCubicBezierCoefficients(double[] V, out double[] A, out double[] B)
		{
			int n = V.Length - 1;

			double[,] M = new double[2 * n, 3];

			A = new double[n];
			B = new double[n];

			double d;
			int i = 0, a = 0;
			double w = 2;
			double z = -1;
			double y = V[a++];
			double x = 1;
			double u = 1;
			double t = 2 * V[a++];
			double s = -2;
			double r = 2;
			double q = -1;
			double p = 0;

			while (true)
			{
				d = 1 / w;
				z *= d;
				y *= d;
				s -= z;
				p -= y;
				if (s != 0)
				{
					r -= s * u;
					p -= s * t;
				}
				M[i, 0] = z;
				M[i, 1] = 0;
				M[i, 2] = y;
				++i;
				M[i, 0] = x;
				M[i, 1] = u;
				M[i, 2] = t;
				++i;

				// Stops while two rows remain, because the last equation has a different form and
				// is written after the loop.
				if (i >= 2 * n - 2)
					break;

				w = r;
				z = q;
				y = p;
				x = 1;
				u = 1;
				t = 2 * V[a++];
				s = -2;
				r = 2;
				q = -1;
				p = 0;
			}

			w = r;
			z = q;
			y = p;
			x = 2;
			u = 0;
			t = V[a++];
			d = 1 / w;
			z *= d;
			y *= d;
			x += z;
			t += y;
			t /= x;
			x = 1;
			M[i, 0] = z;
			M[i, 1] = 0;
			M[i, 2] = y;
			++i;
			M[i, 0] = x;
			M[i, 1] = u;
			M[i, 2] = t;
			++i;
			--a;

			while (i > 0)
			{
				--i;
				if (i < 2 * n - 1)
				{
					d = M[i, 1];
					if (d != 0)
					{
						M[i, 1] = 0;
						M[i, 2] -= d * M[i + 1, 2];
					}
				}

				B[--a] = M[i, 2];

				--i;
				d = M[i, 0];
				if (d != 0)
				{
					M[i, 0] = 0;
					M[i, 2] -= d * M[i + 1, 2];
				}

				A[a] = M[i, 2];
			}
		}
		#endregion

		#region Properties

		public List<Point> PathPoints
		{
			get
			{
				// Flattens on every read and returns the shared list, so the list is replaced by
				// the next flatten call.
				InternalFlatten(10);
				return flattenPoints;
			}
		}

		public int PointCount
		{
			get { return PathPoints.Count; }
		}

		#endregion

		#region Fields

		private CGPath path;
		/// <summary>
		/// Scratch output of the most recent flatten pass, filled through the applier callback.
		/// </summary>
		private CGPath flattenPath;
		private float flatness;
		private List<Point> flattenPoints;
		#endregion
	}
}
