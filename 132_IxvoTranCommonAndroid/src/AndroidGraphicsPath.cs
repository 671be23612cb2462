/*
 * Wraps an Android Path behind IGraphicsPath and turns shape-building calls into native MoveTo,
 * LineTo, CubicTo, AddRect and AddOval operations. Two pieces of state ride along with the native
 * path. pointCache is a lazily sampled polyline that PathPoints, PointCount, GetLastPoint and the
 * Contains test read. currentPoint is the pen position, which decides whether the next segment
 * continues the current contour or starts a new one with MoveTo. Every mutating call clears
 * pointCache, and closed shapes, StartFigure, Transform and Flatten also clear currentPoint.
 * Flatten and GetPoints walk contours with PathMeasure, and AddCurve gets its control points from
 * GetCubicBezierCoefficients.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using IxvoTran.Drawing;
using Xamarin.Forms;
using Geometry = IxvoTran.Geometry;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;

namespace IxvoTran.Common.Android
{
	internal sealed class AndroidGraphicsPath : IGraphicsPath
	{
		/// <summary>
		/// Clip area for Region.SetPath in IntersectsWith; geometry beyond ±100000 on either axis
		/// is dropped before the intersection test.
		/// </summary>
		private static readonly Region BigRegion = new Region(-100000, -100000, 100000, 100000);

		/// <summary>
		/// With the Path constructor this is the caller's own object, so changes made through
		/// either reference are seen by both.
		/// </summary>
		private readonly Path native;
		/// <summary>
		/// Points sampled at flatness 1, built on first read by PathPoints or PointCount; null
		/// means stale, and each edit sets it back to null.
		/// </summary>
		private List<Point> pointCache;
		/// <summary>
		/// End of the last open segment added; null forces the next segment to begin with MoveTo.
		/// </summary>
		private Point? currentPoint;
		/// <summary>
		/// One RectF shared by all instances and reused by every GetBounds call.
		/// </summary>
		private static RectF boundsBuffer;

		public AndroidGraphicsPath()
		{
			this.native = new Path();
		}

		public AndroidGraphicsPath(FillMode fillMode)
		{
			this.native = new Path();
			// FillMode.Alternate maps to even-odd filling; any other mode maps to nonzero winding.
			this.native.SetFillType(fillMode == FillMode.Alternate ? Path.FillType.EvenOdd : Path.FillType.Winding);
		}

		public AndroidGraphicsPath(Path path)
		{
			this.native = path;
		}

		public void Transform(IMatrix matrix)
		{
			AndroidMatrix nativeMatrix = (AndroidMatrix)matrix;
			this.native.Transform(nativeMatrix.Native);
			// Coordinates have changed, so both the sampled points and the pen position no longer
			// match the path.
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void Flatten()
		{
			this.Flatten(1);
		}

		public void Flatten(double flatness)
		{
			// The contours are read before Reset, because Reset clears the native path.
			var pm = new PathMeasure(this.native, false);
			// figures and closed are filled in step, so index i in both describes the same contour
			// when it is rebuilt below.
			var figures = new List<List<Point>>();
			var closed = new List<bool>();
			// The body runs at least once; for an empty path the single contour yields no points,
			// AddLines returns at once and the Count check skips Close, so the path stays empty.
			do
			{
				var contour = new Path();
				// GetSegment copies the whole current contour into its own path, starting with a
				// MoveTo, so GetPoints samples only that contour.
				pm.GetSegment(0, pm.Length, contour, true);
				figures.Add(new AndroidGraphicsPath(contour).GetPoints(flatness));
				closed.Add(pm.IsClosed);
			} while (pm.NextContour());
			this.native.Reset();
			this.pointCache = null;
			for (int i = 0; i < figures.Count; i++)
			{
				// Clearing the pen before each figure makes AddLines start it with MoveTo instead
				// of joining it to the previous figure's last point.
				this.currentPoint = null;
				this.AddLines(figures[i]);
				if (closed[i] && figures[i].Count > 0)
					this.native.Close();
			}
			this.currentPoint = null;
		}

		/// <summary>
		/// Samples each contour by arc length at fractions 0, step, 2·step and so on up to about 1,
		/// with step = flatness / 100. With flatness 1 that gives roughly 101 points per contour,
		/// all appended to one list.
		/// </summary>
		private List<Point> GetPoints(double flatness)
		{
			if (this.native.IsEmpty)
				return new List<Point>();

			var pm = new PathMeasure(this.native, false);

			var step = flatness / 100;

			var resPts = new List<Point>();
			float[] point = new float[2];
			do
			{
				double dist = 0;
				// The bound 1 + step lets a dist that has accumulated to just over 1 still be
				// sampled, so the contour's end is included; GetPosTan pins distances to the
				// contour length.
				while (dist < 1 + step)
				{
					pm.GetPosTan((float)(pm.Length * dist), point, null);
					resPts.Add(new Point(point[0], point[1]));
					dist += step;
				}
			} while (pm.NextContour());

			// A middle point sharing X, or sharing Y, with both neighbours is dropped, and
			// RemoveAt(i--) re-tests the same index against its new neighbour. For example
			// (0,0),(0,5),(0,10) loses (0,5). The list runs across contours, so this test also
			// spans contour joins.
			for (int i = 1; i < resPts.Count - 1; i++)
			{
				var pt1 = resPts[i - 1];
				var pt2 = resPts[i];
				var pt3 = resPts[i + 1];

				if ((DoubleUtils.AreClose(pt1.X, pt2.X) && DoubleUtils.AreClose(pt2.X, pt3.X))
					|| ((DoubleUtils.AreClose(pt1.Y, pt2.Y) && DoubleUtils.AreClose(pt2.Y, pt3.Y))))
					resPts.RemoveAt(i--);
			}

			return resPts;
		}

		public Rectangle GetBounds()
		{
			if (boundsBuffer == null)
			{
				boundsBuffer = new RectF();
			}

			// Passing true asks for exact bounds; the result is returned as a Rectangle value, so
			// later calls that overwrite the shared buffer don't change it.
			this.native.ComputeBounds(boundsBuffer, true);
			return boundsBuffer.ToRectangle();
		}

		/// <summary>
		/// Rasterises both paths into Regions clipped to BigRegion and reports whether their
		/// intersection is non-empty; a path of any other IGraphicsPath type gives false.
		/// </summary>
		public bool IntersectsWith(IGraphicsPath path)
		{
			AndroidGraphicsPath other = path as AndroidGraphicsPath;
			if (other == null)
				return false;

			var r1 = new Region();
			r1.SetPath(this.native, BigRegion);

			var r2 = new Region();
			r2.SetPath(other.native, BigRegion);

			return r1.InvokeOp(r2, Region.Op.Intersect);
		}

		public bool IsVisible(Point point)
		{
			return this.Contains(point);
		}

		/// <summary>
		/// Even-odd ray cast over PathPoints, treated as one polygon closed from the last point
		/// back to the first. Each edge that straddles the line at y and crosses it left of x flips
		/// inside. The half-open test counts a vertex lying exactly on y once, and it ensures the
		/// two Y values differ, so the division never divides by zero. With no points the result is
		/// false. Example: square (0,0),(10,0),(10,10),(0,10) and point (5,5); only the edge from
		/// (0,10) to (0,0) crosses left of x = 5, so the result is true.
		/// </summary>
		private bool Contains(Point point)
		{
			Point[] pts = this.PathPoints.ToArray();
			double x = point.X, y = point.Y;

			int j = pts.Length - 1;
			bool inside = false;
			for (int i = 0; i < pts.Length; j = i++)
			{
				if (((pts[i].Y < y && pts[j].Y >= y) || (pts[j].Y < y && pts[i].Y >= y)) &&
					(pts[i].X + (y - pts[i].Y) / (pts[j].Y - pts[i].Y) * (pts[j].X - pts[i].X) < x))
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// Only the pen is cleared, so the next segment opens a new contour; the native path is not
		/// touched.
		/// </summary>
		public void StartFigure()
		{
			this.currentPoint = null;
		}

		public void CloseFigure()
		{
			this.native.Close();
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddRectangle(double x, double y, double width, double height)
		{
			this.native.AddRect((float)x, (float)y, (float)(x + width), (float)(y + height), Path.Direction.Cw);
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddRectangle(Rectangle rect)
		{
			this.native.AddRect((float)rect.Left, (float)rect.Top, (float)rect.Right, (float)rect.Bottom, Path.Direction.Cw);
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddArc(Rectangle rect, double startAngle, double sweepAngle)
		{
			this.AddArc(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
		}

		/// <summary>
		/// Approximates the arc of the ellipse in the rectangle by straight lines at whole-degree
		/// steps, using cx + dx·cos and cy + dy·sin. Steps go upward for a positive sweep and
		/// downward for a negative one. A zero sweep adds nothing, and any fractional remainder of
		/// the sweep is not drawn. Example: rectangle (0,0,100,50), start 0, sweep 90 gives 90
		/// segments from (100,25) to (50,50). Each line after the first starts at the pen, so all
		/// of them form one contour.
		/// </summary>
		public void AddArc(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double endAngle = startAngle + sweepAngle;
			double cx = x + width / 2;
			double cy = y + height / 2;
			double dx = width / 2;
			double dy = height / 2;
			Point from = new Point(cx + dx * Math.Cos(Geometry.Radians(startAngle)), cy + dy * Math.Sin(Geometry.Radians(startAngle)));

			if (startAngle < endAngle)
			{
				for (double a = startAngle + 1; a <= endAngle; a++)
				{
					Point to = new Point(cx + dx * Math.Cos(Geometry.Radians(a)), cy + dy * Math.Sin(Geometry.Radians(a)));
					this.AddLine(from, to);
					from = to;
				}
			}
			else
			{
				for (double a = startAngle - 1; a >= endAngle; a--)
				{
					Point to = new Point(cx + dx * Math.Cos(Geometry.Radians(a)), cy + dy * Math.Sin(Geometry.Radians(a)));
					this.AddLine(from, to);
					from = to;
				}
			}
		}

		public void AddEllipse(double x, double y, double width, double height)
		{
			this.native.AddOval(AndroidUtilities.ToRectF(x, y, width, height), Path.Direction.Cw);
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddEllipse(Rectangle rect)
		{
			this.native.AddOval(rect.ToRectF(), Path.Direction.Cw);
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddLine(double x1, double y1, double x2, double y2)
		{
			if (this.ShouldMoveTo(x1, y1))
				this.native.MoveTo((float)x1, (float)y1);
			this.native.LineTo((float)x2, (float)y2);
			this.pointCache = null;
			this.currentPoint = new Point(x2, y2);
		}

		public void AddLine(Point p1, Point p2)
		{
			if (this.ShouldMoveTo(p1.X, p1.Y))
				this.native.MoveTo((float)p1.X, (float)p1.Y);
			this.native.LineTo((float)p2.X, (float)p2.Y);
			this.pointCache = null;
			this.currentPoint = p2;
		}

		/// <summary>
		/// The first point is joined to the pen when it matches it; each later point adds a LineTo,
		/// and the pen ends on the last point. An empty list changes nothing.
		/// </summary>
		public void AddLines(IList<Point> points)
		{
			if (points.Count == 0)
				return;

			if (this.ShouldMoveTo(points[0].X, points[0].Y))
				this.native.MoveTo((float)points[0].X, (float)points[0].Y);
			for (int i = 1; i < points.Count; i++)
				this.native.LineTo((float)points[i].X, (float)points[i].Y);
			this.pointCache = null;
			this.currentPoint = points[points.Count - 1];
		}

		public void AddBezier(double x1, double y1, double x2, double y2, double x3, double y3, double x4, double y4)
		{
			if (this.ShouldMoveTo(x1, y1))
				this.native.MoveTo((float)x1, (float)y1);
			this.native.CubicTo((float)x2, (float)y2, (float)x3, (float)y3, (float)x4, (float)y4);
			this.pointCache = null;
			this.currentPoint = new Point(x4, y4);
		}

		public void AddBezier(Point p1, Point p2, Point p3, Point p4)
		{
			if (this.ShouldMoveTo(p1.X, p1.Y))
				this.native.MoveTo((float)p1.X, (float)p1.Y);
			this.native.CubicTo((float)p2.X, (float)p2.Y, (float)p3.X, (float)p3.Y, (float)p4.X, (float)p4.Y);
			this.pointCache = null;
			this.currentPoint = p4;
		}

		/// <summary>
		/// points[0] is the start, and each following group of three is control, control, end. So
		/// 4, 7 or 10 points make 1, 2 or 3 cubics.
		/// </summary>
		public void AddBeziers(IList<Point> points)
		{
			if (points.Count < 4)
				return;

			if (this.ShouldMoveTo(points[0].X, points[0].Y))
				this.native.MoveTo((float)points[0].X, (float)points[0].Y);
			for (int i = 1; i < points.Count; i += 3)
				this.native.CubicTo((float)points[i].X, (float)points[i].Y, (float)points[i + 1].X, (float)points[i + 1].Y, (float)points[i + 2].X, (float)points[i + 2].Y);
			this.pointCache = null;
			this.currentPoint = points[points.Count - 1];
		}

		/// <summary>
		/// Draws cubics through every given point. X and Y are solved separately by
		/// GetCubicBezierCoefficients, and segment i runs from point i to point i + 1 with controls
		/// (px1[i], py1[i]) and (px2[i], py2[i]).
		/// </summary>
		public void AddCurve(IList<Point> points)
		{
			if (points.Count < 4)
				return;

			if (this.ShouldMoveTo(points[0].X, points[0].Y))
				this.native.MoveTo((float)points[0].X, (float)points[0].Y);

			var n = points.Count;

			var xs = new double[n];
			for (int i = 0; i < n; i++)
				xs[i] = points[i].X;

			double[] px1, px2;
			GetCubicBezierCoefficients(xs, out px1, out px2);

			for (int i = 0; i < n; i++)
				xs[i] = points[i].Y;

			double[] py1, py2;
			GetCubicBezierCoefficients(xs, out py1, out py2);

			for (int i = 0; i < n - 1; i++)
				this.native.CubicTo((float)px1[i], (float)py1[i], (float)px2[i], (float)py2[i], (float)points[i + 1].X, (float)points[i + 1].Y);

			this.pointCache = null;
			this.currentPoint = points[points.Count - 1];
		}

		/// <summary>
		/// Like the other closed shapes, currentPoint is cleared.
		/// </summary>
		public void AddRoundRect(double x, double y, double width, double height, double radius)
		{
			this.native.AddRoundRect(AndroidUtilities.ToRectF(x, y, width, height), (float)radius, (float)radius, Path.Direction.Cw);
			this.pointCache = null;
			this.currentPoint = null;
		}

		public void AddPolygon(IList<Point> points)
		{
			if (points.Count < 3)
				return;

			if (this.ShouldMoveTo(points[0].X, points[0].Y))
				this.native.MoveTo((float)points[0].X, (float)points[0].Y);
			for (int i = 1; i < points.Count; i++)
				this.native.LineTo((float)points[i].X, (float)points[i].Y);
			// Close returns to the first point, so currentPoint is cleared.
			this.native.Close();
			this.pointCache = null;
			this.currentPoint = null;
		}

		/// <summary>
		/// Returns false only when a pen exists and (x, y) is close to it on both axes, so a
		/// segment starting where the last one ended continues the same contour.
		/// </summary>
		private bool ShouldMoveTo(double x, double y)
		{
			if (!this.currentPoint.HasValue)
				return true;

			if (DoubleUtils.AreClose(x, this.currentPoint.Value.X))
				return !DoubleUtils.AreClose(y, this.currentPoint.Value.Y);
			return true;
		}

		/// <summary>
		/// Places a far point at twice the larger side from the center, along startAngle +
		/// sweepAngle, and passes it with the rectangle and center to Utilities.GetEllipseIntr,
		/// which writes its result back into rot. With a zero sweep rot starts at (0, 0).
		/// </summary>
		private static Point GetArcEndPoint(double x, double y, double width, double height, double startAngle, double sweepAngle)
		{
			double cx = x + width / 2;
			double cy = y + height / 2;

			var rot = new Point();
			if (sweepAngle != 0)
				Geometry.PolarToCartesian(new Point(cx, cy), startAngle + sweepAngle, Math.Max(width, height) * 2, ref rot);

			Utilities.GetEllipseIntr(new Rectangle(x, y, width, height), new Point(cx, cy), rot, ref rot);

			return rot;
		}

		/// <summary>
		/// Reads the last sampled point rather than the pen, or returns null when sampling yields
		/// no points.
		/// </summary>
		public Point? GetLastPoint()
		{
			if (this.PathPoints.Count == 0)
				return null;

			return this.PathPoints[this.PathPoints.Count - 1];
		}

		/// <summary>
		/// The cached list itself is returned, so a caller that changes it also changes what
		/// Contains and later reads see, until the next edit.
		/// </summary>
		public List<Point> PathPoints
		{
			get
			{
				if (this.pointCache == null)
					this.pointCache = this.GetPoints(1);
				return this.pointCache;
			}
		}

		public int PointCount
		{
			get
			{
				if (this.pointCache == null)
					this.pointCache = this.GetPoints(1);
				return this.pointCache.Count;
			}
		}

		internal Path Native
		{
			get { return this.native; }
		}

		#region misc
		/// <summary>
		/// For values V at n + 1 knots, fills A and B with the first and second control values of
		/// each of the n cubic segments. It builds a banded system in mat, two rows per segment,
		/// with forward elimination done as the rows are built. It then back-substitutes from the
		/// last row, filling B and A in reverse. Worked case: V = {0, 1, 2, 3} gives A = {1/3, 4/3,
		/// 7/3} and B = {2/3, 5/3, 8/3}.
		/// </summary>
		public static void GetCubicBezierCoefficients(double[] V, out double[] A, out double[] B)
		{
			int n = V.Length - 1;
			int len = n << 1;
			var mat = new double[len, 3];
			A = new double[n];
			B = new double[n];

			int ix = 0, jx = 0;
			double a = 2, b = -1, c = V[jx++], d = 1, e = 1, f = 2 * V[jx++], g = -2, h = 2, k = -1, h1 = 0, k1;
			while (true)
			{
				k1 = 1 / a;
				b *= k1; c *= k1;
				g -= b;
				h1 -= c;
				if (g != 0)
				{
					h -= g * e;
					h1 -= g * f;
				}
				mat[ix, 0] = b;
				mat[ix, 1] = 0;
				mat[ix++, 2] = c;
				mat[ix, 0] = d;
				mat[ix, 1] = e;
				mat[ix++, 2] = f;
				if (ix >= len - 2)
					break;

				a = h;
				b = k;
				c = h1;
				d = 1;
				e = 1;
				f = 2 * V[jx++];
				g = -2;
				h = 2;
				k = -1;
				h1 = 0;
			}

			// The last segment's rows use d = 2, e = 0 and f = V[n]; f is solved directly here and
			// becomes the final B value.
			a = h;
			b = k;
			c = h1;
			d = 2;
			e = 0;
			f = V[jx++];

			k1 = 1 / a;
			b *= k1; c *= k1;
			d += b;
			f += c;
			f /= d;
			d = 1;

			mat[ix, 0] = b;
			mat[ix, 1] = 0;
			mat[ix++, 2] = c;
			mat[ix, 0] = d;
			mat[ix, 1] = e;
			mat[ix++, 2] = f;

			// jx is n + 1 after the last read, so with this decrement the first --jx indexes the
			// last segment.
			jx--;
			while (ix > 0)
			{
				ix--;
				if (ix < len - 1)
				{
					k = mat[ix, 1];
					if (k != 0)
					{
						mat[ix, 1] = 0;
						mat[ix, 2] -= k * mat[ix + 1, 2];
					}
				}

				B[--jx] = mat[ix, 2];
				ix--;

				c = mat[ix, 0];
				if (c != 0)
				{
					mat[ix, 0] = 0;
					mat[ix, 2] -= c * mat[ix + 1, 2];
				}

				A[jx] = mat[ix, 2];
			}
		}
		#endregion
	}
}
