using System;

using IxvoTran.Drawing;
#if MAUI
using Microsoft.Maui.Graphics;
using Rectangle = Microsoft.Maui.Graphics.Rect;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran
{
	/// <summary>
	/// Aggregates various utility functions that could be usefull for other IxvoTran components.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// Determines the point of intersection of two lines.
		/// </summary>
		/// <param name="m1">The starting point of the first line.</param>
		/// <param name="m2">The ending point of the first line.</param>
		/// <param name="n1">The starting point of the second line.</param>
		/// <param name="n2">The ending point of the second line.</param>
		/// <param name="result">The point of intersection, if lines intersect, otherwise (double.MinValue, double.MinValue).</param>
		/// <returns>True if the lines intersect, otherwise false.</returns>
		public static bool LineIntersect(Point m1, Point m2, Point n1, Point n2, out Point result)
		{
			// The out value is set before any return, so callers that get false still see the
			// MinValue sentinel.
			result = new Point(double.MinValue, double.MinValue);

			// Vertical lines have no finite slope, so each vertical case is handled with x fixed
			// before the slope-intercept form is used.
			if (DoubleUtils.AreClose(m1.X, m2.X))
			{
				// Both lines vertical: parallel or the same line, reported as no intersection.
				if (DoubleUtils.AreClose(n1.X, n2.X))
					return false;

				if (DoubleUtils.AreClose(m1.X, m2.X))
				{
					// Slope and intercept of the second line, evaluated at the vertical first
					// line's x.
					double da = (n1.Y - n2.Y) / (n1.X - n2.X);
					double db = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);
					result.X = m1.X;
					result.Y = da * result.X + db;
					return true;
				}
			}
			else
			{
				if (DoubleUtils.AreClose(n1.X, n2.X))
				{
					double da = (m1.Y - m2.Y) / (m1.X - m2.X);
					double db = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);
					result.X = n1.X;
					result.Y = da * result.X + db;
					return true;
				}
			}

			// From here on neither line is vertical, so none of these divisions is by a near-zero
			// x difference.
			double a3 = (m1.Y - m2.Y) / (m1.X - m2.X);
			double b3 = (m1.X * m2.Y - m2.X * m1.Y) / (m1.X - m2.X);
			double a4 = (n1.Y - n2.Y) / (n1.X - n2.X);
			double b4 = (n1.X * n2.Y - n2.X * n1.Y) / (n1.X - n2.X);

			// Equal slopes mean parallel or coincident lines; both count as no intersection.
			if (DoubleUtils.AreClose(a3, a4))
				return false;

			// Solves a3*x + b3 = a4*x + b4; for y = x and y = -x + 2 this gives x = 1, y = 1.
			result.X = (b4 - b3) / (a3 - a4);
			result.Y = a3 * (b4 - b3) / (a3 - a4) + b3;

			return true;
		}

		/// <summary>
		/// Determines the distance between two points.
		/// </summary>
		/// <param name="pt1">The fist point.</param>
		/// <param name="pt2">The second point.</param>
		/// <returns>The distance between the two given points.</returns>
		public static double Distance(Point pt1, Point pt2)
		{
			return Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
		}

		/// <summary>
		/// Determines the squared distance between two points.
		/// </summary>
		/// <param name="pt1">The fist point.</param>
		/// <param name="pt2">The second point.</param>
		/// <returns>The squared distance between the two given points.</returns>
		public static double DistanceSq(Point pt1, Point pt2)
		{
			// Avoids the square root; fine for comparing distances, since squaring preserves order
			// for non-negative values.
			return (pt1.X - pt2.X) * (pt1.X - pt2.X) + (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y);
		}

		/// <summary>
		/// Determines whether the line segments a1-a2 and b1-b2 intersect.
		/// </summary>
		public static bool Intersect(Point a1, Point a2, Point b1, Point b2)
		{
			return new Line(a1, a2).IntersectSegment(b1, b2).X != double.PositiveInfinity;
		}

		/// <summary>
		/// Returns the rectangle with a non-negative width and height that covers the same area.
		/// </summary>
		public static Rectangle NormalizeRect(Rectangle rect)
		{
			return Rectangle.FromLTRB(Math.Min(rect.Left, rect.Right), Math.Min(rect.Top, rect.Bottom),
				Math.Max(rect.Left, rect.Right), Math.Max(rect.Top, rect.Bottom));
		}

		/// <summary>
		/// Converts angle in degrees to angle in radians.
		/// </summary>
		/// <param name="angle">The angle in degrees.</param>
		public static double Radians(double angle)
		{
			return angle / 180 * Math.PI;
		}

		/// <summary>
		/// Approximates the Bezier segment that starts at the specified index (anchor, control,
		/// control, anchor) by a polyline of the specified number of steps, both ends included.
		/// </summary>
		public static Point[] ApproxBezier(Point[] points, int start, int steps)
		{
			var result = new Point[steps + 1];
			for (int i = 0; i <= steps; i++)
			{
				double t = (double)i / steps, u = 1 - t;
				result[i] = new Point(
					u * u * u * points[start].X + 3 * u * u * t * points[start + 1].X + 3 * u * t * t * points[start + 2].X + t * t * t * points[start + 3].X,
					u * u * u * points[start].Y + 3 * u * u * t * points[start + 1].Y + 3 * u * t * t * points[start + 2].Y + t * t * t * points[start + 3].Y);
			}
			return result;
		}

		/// <summary>
		/// Gets the number of units of the given kind in one inch, taking pixels at 96 per inch.
		/// </summary>
		public static double UnitsPerInch(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Point: return 72.0;
				case GraphicsUnit.Inch: return 1.0;
				case GraphicsUnit.Document: return 300.0;
				case GraphicsUnit.Millimeter: return 25.4;
				case GraphicsUnit.Centimeter: return 2.54;
				default: return 96.0;
			}
		}
		
		/// <summary>
		/// Converts coordinates from document to device space.
		/// </summary>
		/// <param name="graphics">Graphics instance that will be asked for current transformation.</param>
		/// <param name="point">The point to transform.</param>
		/// <returns>The transformed document point.</returns>
		public static Point DocToDevice(IGraphics graphics, Point point)
		{
			return graphics.Transform.TransformPoint(point);
		}

		/// <summary>
		/// Converts coordinates from device to document space.
		/// </summary>
		/// <param name="graphics">Graphics instance that will be asked for current transformation.</param>
		/// <param name="point">The point to transform.</param>
		/// <returns>The transformed document point.</returns>
		public static Point DeviceToDoc(IGraphics graphics, Point point)
		{
			// A singular transform gives null, and then the point falls back to Point.Zero instead
			// of throwing.
			IMatrix inv = graphics.Transform.Inverse();

			if (inv != null)
			{
				var transformedPont = inv.TransformPoint(point);
				// The inverse is a new matrix owned by this method, so it is released once the
				// point has been mapped.
				inv.Dispose();
				return transformedPont;
			}

			return Point.Zero;
		}

		/// <summary>
		/// Converts rectangle from document to device space.
		/// </summary>
		/// <param name="graphics">Graphics instance that will be asked for current transformation.</param>
		/// <param name="rect">Rectangle to transform.</param>
		/// <returns>The transformed document rectangle.</returns>
		public static Rectangle DocToDevice(IGraphics graphics, Rectangle rect)
		{
			return graphics.Transform.TransformRect(rect);
		}

		/// <summary>
		/// Converts rectangle from device to document space.
		/// </summary>
		/// <param name="graphics">Graphics instance that will be asked for current transformation.</param>
		/// <param name="rect">Rectangle to transform.</param>
		/// <returns>The transformed document rectangle.</returns>
		public static Rectangle DeviceToDoc(IGraphics graphics, Rectangle rect)
		{
			// The matrix overload below inverts the current transformation and, as in the point
			// version, releases the inverse once the rectangle has been mapped.
			return DeviceToDoc(graphics.Transform, rect);
		}

		/// <summary>
		/// Converts rectangle from device to document space.
		/// </summary>
		/// <param name="matrix">Matrix used for the transformations.</param>
		/// <param name="rect">Rectangle to transform.</param>
		/// <returns>The transformed document rectangle.</returns>
		public static Rectangle DeviceToDoc(IMatrix matrix, Rectangle rect)
		{
			IMatrix inv = matrix.Inverse();

			if (inv != null)
			{
				var transformedRect = inv.TransformRect(rect);
				inv.Dispose();
				return transformedRect;
			}

			return Rectangle.Zero;
		}

		/// <summary>
		/// Returns the point of intersection of a ray and an ellipse.
		/// </summary>
		/// <param name="rcBox">The bounding rectangle of an ellipse shape.</param>
		/// <param name="pt1">Internal ellipse point.</param>
		/// <param name="pt2">External ellipse point.</param>
		/// <param name="pt">The point of intersection, if a line through the two points intersects with the ellipse.</param>
		public static void GetEllipseIntr(Rectangle rcBox, Point pt1, Point pt2, ref Point pt)
		{
			// Box spanned by the two points; of the two ellipse crossings, the first one found
			// inside it is returned.
			Rectangle rcIntr = Rectangle.FromLTRB(pt1.X, pt1.Y, pt2.X, pt2.Y);
			rcIntr = RectangleUtils.Normalize(rcIntr);

			double dbPt1X = pt1.X;
			double dbPt1Y = pt1.Y;
			double dbPt2X = pt2.X;
			double dbPt2Y = pt2.Y;
			if (!DoubleUtils.AreClose(dbPt1X, dbPt2X))
			{
				// Ellipse centre (dbXo, dbYo) and semi-axes dbA, dbB taken from the bounding box.
				double dbXo = (rcBox.Left + rcBox.Right) / 2;
				double dbYo = (rcBox.Top + rcBox.Bottom) / 2;
				double dbA = (rcBox.Right - rcBox.Left) / 2;
				double dbB = (rcBox.Bottom - rcBox.Top) / 2;
				// Line y = dbM*x + dbN through both points; substituting it into the ellipse
				// equation gives the quadratic dbA1*x^2 + dbB1*x + dbC1 = 0.
				double dbM = (dbPt1Y - dbPt2Y) / (dbPt1X - dbPt2X);
				double dbN = (dbPt1X * dbPt2Y - dbPt2X * dbPt1Y) / (dbPt1X - dbPt2X);
				double dbA1 = dbB * dbB + dbM * dbM * dbA * dbA;
				double dbB1 = 2 * dbM * (dbN - dbYo) * dbA * dbA - 2 * dbXo * dbB * dbB;
				double dbC1 = dbB * dbB * dbXo * dbXo + dbA * dbA * (dbN - dbYo) * (dbN - dbYo) - dbA * dbA * dbB * dbB;
				// A line that misses the ellipse makes the discriminant negative, so dbD and the
				// resulting point become NaN.
				double dbD = Math.Sqrt(dbB1 * dbB1 - 4 * dbA1 * dbC1);
				double dbX01 = (-dbB1 + dbD) / (2 * dbA1);
				double dbX02 = (-dbB1 - dbD) / (2 * dbA1);
				double dbY01 = dbM * dbX01 + dbN;
				double dbY02 = dbM * dbX02 + dbN;

				pt.X = dbX01;
				pt.Y = dbY01;

				if (pt.X >= rcIntr.Left && pt.X <= rcIntr.Right && pt.Y >= rcIntr.Top && pt.Y <= rcIntr.Bottom)
					return;

				// The second root is used without checking it against the box.
				pt.X = dbX02;
				pt.Y = dbY02;
			}
			else
			{
				// Vertical line: x is fixed and y is solved directly from the ellipse equation,
				// above and below the centre.
				double dbXo = (rcBox.Left + rcBox.Right) / 2;
				double dbYo = (rcBox.Top + rcBox.Bottom) / 2;
				double dbA = (rcBox.Right - rcBox.Left) / 2;
				double dbB = (rcBox.Bottom - rcBox.Top) / 2;
				double dbXi = dbPt1X;
				double dbYi1 = dbYo - Math.Sqrt((1 - (dbXi - dbXo) * (dbXi - dbXo) / (dbA * dbA)) * dbB * dbB);
				double dbYi2 = dbYo + Math.Sqrt((1 - (dbXi - dbXo) * (dbXi - dbXo) / (dbA * dbA)) * dbB * dbB);
				pt.X = dbXi;
				pt.Y = dbYi1;

				if (pt.X >= rcIntr.Left && pt.X <= rcIntr.Right && pt.Y >= rcIntr.Top && pt.Y <= rcIntr.Bottom)
					return;

				pt.X = dbXi;
				pt.Y = dbYi2;
			}
		}

		/// <summary>
		/// Converts polar coordinates to cartesian.
		/// </summary>
		/// <param name="coordCenter">The point that represents the relative point for the conversion.</param>
		/// <param name="angle">Angle in degrees (as traditionally used for trigonometric functions).</param>
		/// <param name="radius">Radius value.</param>
		/// <param name="point">The point resulted from the conversion of the the angle and the radius, to a cartesian point.</param>
		public static void PolarToCartesian(Point coordCenter, double angle, double radius, ref Point point)
		{
			// A zero radius gives the centre directly, skipping the trigonometry.
			if (Math.Abs(radius) < double.Epsilon)
			{
				point = coordCenter;
				return;
			}

			point.X = coordCenter.X + Math.Cos(angle * Math.PI / 180.0) * radius;
			// Y is subtracted because screen y grows downward; an angle of 90 degrees points up.
			point.Y = coordCenter.Y - Math.Sin(angle * Math.PI / 180.0) * radius;
		}

		/// <summary>
		/// Converts cartesian coordinates to polar.
		/// </summary>
		/// <param name="coordCenter">The point that represents the relative point for the conversion.</param>
		/// <param name="point">Point with absolute coordinates.</param>
		/// <param name="angle">Angle in degrees (as traditionally used for trigonometric functions).</param>
		/// <param name="radius">Radius value.</param>
		public static void CartesianToPolar(Point coordCenter, Point point, ref double angle, ref double radius)
		{
			// Equal points would make the Atan argument 0/0, so this case is answered directly.
			if (coordCenter == point)
			{
				angle = 0;
				radius = 0;
				return;
			}

			double dstX = point.X - coordCenter.X;
			double dstY = point.Y - coordCenter.Y;

			// The float casts round the results to single precision, unlike the same method in
			// Geometry.
			radius = (float)Math.Sqrt(Math.Pow(dstX, 2) + Math.Pow(dstY, 2));
			// Atan only covers -90..90 degrees; the shift below moves left-half points into
			// 90..270. With dstX = 0, the division gives infinity and Atan gives +/-90.
			angle = (float)(Math.Atan(-dstY / dstX) * 180.0 / Math.PI);

			if (dstX < 0)
				angle = angle + 180;
		}
	}
}
