/*
 * Holds an editable straight segment as two endpoints, p0 and p1, and implements the builder
 * contract for it. That contract covers drawing, appending to a path figure, handle hit testing
 * and dragging, and export to a LineTemplate. It also covers binary persistence, moving,
 * reorienting and uniform scaling.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.IO;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

internal class LineBuilder : ElementBuilder
{
	private Point p0 = new Point(0, 0);
	private Point p1 = new Point(100, 100);

	public LineBuilder(LineTemplate t)
	{
		p0 = t.StartPoint;
		p1 = t.EndPoint;
	}

	public LineBuilder()
	{
		p0 = new Point(5, 20);
		p1 = new Point(75, 20);
	}

	public LineBuilder(Point a, Point b)
	{ p0 = a; p1 = b; }

	internal override ElementTemplate ExportElement()
	{
		return new LineTemplate(p0.X, p0.Y, p1.X, p1.Y,
			StrokeColor, StrokeDashStyle, StrokeThickness);
	}

	internal override ElementBuilder Clone()
	{
		LineBuilder copy = new LineBuilder();
		copy.p0 = this.p0;
		copy.p1 = this.p1;
		return copy;
	}

	protected override void OnRender(DrawingContext dc)
	{
		Draw(dc, CreatePen());
	}

	public override void Draw(DrawingContext dc, Pen pen)
	{
		dc.DrawLine(pen, p0, p1);
	}

	/// <summary>
	/// Adds only the end point; the figure's current point stands in for p0.
	/// </summary>
	public override void AddToPath(PathFigure pf)
	{
		pf.Segments.Add(
			new LineSegment(p1, true));
	}

	internal override void DrawControlPoints(DrawingContext dc, Brush fill)
	{
		DrawControlPoint(dc, p0, fill);
		DrawControlPoint(dc, p1, fill);
	}

	/// <summary>
	/// p0 is tested first, so it wins when both ends lie within tolerance.
	/// </summary>
	internal override int HitTestHandle(Point position, double tolerance)
	{
		if (IxvoTran.Utilities.Distance(position, p0) < tolerance)
			return 0;

		if (IxvoTran.Utilities.Distance(position, p1) < tolerance)
			return 1;

		return -1;
	}

	/// <summary>
	/// Indices other than 0 and 1 are ignored.
	/// </summary>
	internal override void UpdateFromHandle(int pointIndex, Point p)
	{
		if (pointIndex == 0) p0 = p;
		if (pointIndex == 1) p1 = p;
	}

	internal override Point GetStartPoint()
	{
		return p0;
	}

	internal override Point GetEndPoint()
	{
		return p1;
	}

	/// <summary>
	/// Measures to the nearest point of the segment, not only to its ends.
	/// </summary>
	internal override double Distance(Point p)
	{
		return IxvoTran.Utilities.DistToLineSegment(p, p0, p1);
	}

	/// <summary>
	/// LoadState reads the two points back in this same order after the base state.
	/// </summary>
	internal override void SaveState(BinaryWriter writer)
	{
		base.SaveState(writer);

		BinaryExtensions.WritePoint(writer, p0);
		BinaryExtensions.WritePoint(writer, p1);
	}

	internal override void LoadState(BinaryReader reader)
	{
		base.LoadState(reader);

		p0 = BinaryExtensions.ReadPoint(reader);
		p1 = BinaryExtensions.ReadPoint(reader);
	}

	internal override ElementBuilder NewInstance()
	{
		return new LineBuilder();
	}

	internal override Point GetCenter()
	{
		return InternalUtils.MidPoint(p0, p1);
	}

	internal override void Offset(Vector moveDelta)
	{
		p0 += moveDelta;
		p1 += moveDelta;
	}

	/// <summary>
	/// A straight line has no interior points, so reorienting just replaces both ends.
	/// </summary>
	internal override void Orientate(Point start, Point end)
	{
		p0 = start;
		p1 = end;
	}

	internal override void Scale(double scale, Point anchor)
	{
		ScaleTransform t = new ScaleTransform(scale, scale, anchor.X, anchor.Y);
		p0 = t.Transform(p0);
		p1 = t.Transform(p1);
	}
}
