using System;
using System.Drawing;
using IxvoTran.Layout;

/// <summary>
/// Defines commonly used mathematical functions.
/// </summary>
internal class RectGeometry
{
	/// <summary>
	/// Determines whether the specified rectangle contains the specified point.
	/// The point is moved by a small tolerance in all directions when doing the intersection test.
	/// </summary>
	public static bool RectContainsPointTolerant(RectangleF rect, PointF point)
	{
		var p1 = new PointF(point.X - Constants2.Epsilon, point.Y - Constants2.Epsilon);
		var p2 = new PointF(point.X + Constants2.Epsilon, point.Y + Constants2.Epsilon);

		var p3 = new PointF(point.X - Constants2.Epsilon, point.Y);
		var p4 = new PointF(point.X, point.Y - Constants2.Epsilon);
		var p5 = new PointF(point.X + Constants2.Epsilon, point.Y);
		var p6 = new PointF(point.X, point.Y + Constants2.Epsilon);
		var p7 = new PointF(point.X + Constants2.Epsilon, point.Y - Constants2.Epsilon);
		var p8 = new PointF(point.X - Constants2.Epsilon, point.Y + Constants2.Epsilon);

		// Any one of the nine probes landing inside is enough, so a point just outside an edge by
		// at most Epsilon on each axis still counts as contained.
		if (rect.Contains(point) || rect.Contains(p1) || rect.Contains(p2) || rect.Contains(p3)
			|| rect.Contains(p4) || rect.Contains(p5) || rect.Contains(p6) || rect.Contains(p7)
			|| rect.Contains(p8))
			return true;
		else
			return false;
	}


	/// <summary>
	/// Determines whether the specified rectangle contains the specified point.
	/// The point is moved by the hotspot value in all directions when doing the intersection test.
	/// </summary>
	public static bool RectContainsPointWithin(RectangleF rect, PointF point, float hotspot)
	{
		var p1 = new PointF(point.X - hotspot, point.Y - hotspot);
		var p2 = new PointF(point.X + hotspot, point.Y + hotspot);

		var p3 = new PointF(point.X - hotspot, point.Y);
		var p4 = new PointF(point.X, point.Y - hotspot);
		var p5 = new PointF(point.X + hotspot, point.Y);
		var p6 = new PointF(point.X, point.Y + hotspot);
		var p7 = new PointF(point.X + hotspot, point.Y - hotspot);
		var p8 = new PointF(point.X - hotspot, point.Y + hotspot);

		// Same nine-probe test as the tolerant version, so a point up to hotspot outside on each
		// axis still counts; a hotspot of 0 reduces it to a plain Contains.
		if (rect.Contains(point) || rect.Contains(p1) || rect.Contains(p2) || rect.Contains(p3) 
			|| rect.Contains(p4) || rect.Contains(p5) || rect.Contains(p6) || rect.Contains(p7)
			|| rect.Contains(p8))
			return true;
		else
			return false;
	}



	/// <summary>
	/// Determines whether the specified rectangle contains the specified points.
	/// The points are moved by a small tolerance in all directions when doing the intersection test.
	/// </summary>
	public static bool RectContainsSegment(RectangleF rect, PointF point1, PointF point2)
	{
		return RectContainsPointTolerant(rect, point1) && RectContainsPointTolerant(rect, point2);
	}

	/// <summary>
	/// Determines whether the specified RectangleF is inside another RectangleF.
	/// </summary>
	public static bool RectContainsRect(RectangleF rect, RectangleF rectcompare)
	{
		PointF tl = new PointF(rectcompare.X, rectcompare.Y);
		PointF br = new PointF(rectcompare.Right, rectcompare.Bottom);

		// Only the two opposite corners are tested, each with tolerance, so a rectangle
		// overhanging by up to Epsilon still passes.
		return RectContainsSegment(rect, tl, br);
	}

	/// <summary>
	/// Returns a rectangle, which contains the specified points.
	/// </summary>
	public static RectangleF RectFromPoints(PointF p1, PointF p2)
	{
		// Width and height never drop below Epsilon, so two equal points still give a non-empty
		// rectangle of size Epsilon by Epsilon.
		return new RectangleF(
			Math.Min(p1.X, p2.X),
			Math.Min(p1.Y, p2.Y),
			Math.Max(Constants2.Epsilon, Math.Abs(p1.X - p2.X)),
			Math.Max(Constants2.Epsilon, Math.Abs(p1.Y - p2.Y)));
	}

	/// <summary>
	/// Returns a rectangle, which contains the coordinates of the specified rectangle.
	/// </summary>
	public static RectangleF InflateRect(RectangleF r1, float linewidth)
	{
		return new RectangleF(r1.X - linewidth, r1.Y - linewidth, r1.Width + 2 * linewidth, r1.Height + 2 * linewidth);
	}

	/// <summary>
	/// Returns a rectangle, which contains the specified points.
	/// </summary>
	public static RectangleF BoundingRectOfPoints(PointF p1, PointF p2, float linewidth)
	{
		return new RectangleF(Math.Min(p2.X, p1.X) - linewidth,
			 Math.Min(p2.Y, p1.Y) - linewidth,
			 Math.Abs(p2.X - p1.X) + linewidth,
			 Math.Abs(p2.Y - p1.Y) + linewidth);
	}

	/// <summary>
	/// Return the area of a RectangleF.
	/// </summary>
	public static float RectArea(RectangleF r)
	{
		return r.Width * r.Height;
	}

	/// <summary>
	/// Returns the center of a rectangle.
	/// </summary>
	/// <param name="r">The rectangle for which to calculate.</param>
	public static PointF RectCenter(RectangleF r)
	{
		// Normalizing first gives the correct centre even when width or height is negative.
		var normRect = IxvoTran.Utilities.NormalizeRect(r);
		return new PointF(normRect.Left + normRect.Width / 2, normRect.Top + normRect.Height / 2);
	}
}
