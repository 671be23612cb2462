/*
 * A line-segment path step that appends to a GraphicsPath and returns its Point as the next
 * current point.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

internal class LineSegment : StrokedPathBase
{
	PointF from;

	public LineSegment()
	{
	}

	public LineSegment(PointF point, bool stroke)
	{
		Point = point;
		IsStroked = stroke;
	}

	public override PointF ComputePoint(GraphicsPath data, PointF current, bool keepPath)
	{
		// A line is added unless keepPath is set and the segment is unstroked; in that case a new
		// figure starts instead, leaving a gap.
		if (!keepPath || IsStroked)
			data.AddLine(current, Point);
		else
			data.StartFigure();

		return Point;
	}

	public PointF Point
	{
		get { return from; }
		set { from = value; }
	}
}
