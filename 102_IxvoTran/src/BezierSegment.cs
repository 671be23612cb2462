using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// A cubic Bezier segment from the current point through two control points to an end point.
/// </summary>
internal class BezierSegment : StrokedPathBase
{
	public override PointF ComputePoint(GraphicsPath path, PointF current, bool keepPath)
	{
		// As with lines, an unstroked segment of a kept path starts a new figure instead.
		if (!keepPath || IsStroked)
			path.AddBezier(current, Point1, Point2, Point3);
		else
			path.StartFigure();

		return Point3;
	}

	public PointF Point1 { get; set; }

	public PointF Point2 { get; set; }

	public PointF Point3 { get; set; }
}
