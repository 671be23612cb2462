/*
 * Models an editable circular or elliptical arc by three points on it: start p0, an in-between
 * point p1 and end p2, plus the width-to-height ratio wdivh. Drawing, appending to a path and
 * exporting a template each build an ArcGeometry from those three points and the ratio. Moving a
 * handle therefore reshapes the arc the next time it is drawn. Persistence writes and reads the
 * base state, the points and the ratio in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.IO;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

internal class ArcShape : OutlineVertex
{
	private Point p0 = new Point(5, 20);
	private Point p1 = new Point(50, 10);
	private Point p2 = new Point(75, 20);
	/// <summary>
	/// Width divided by height of the ellipse bounds the arc came from, passed to every ArcGeometry
	/// built here; equal radii give 1.
	/// </summary>
	private double wdivh = 1;

	public ArcShape(ArcTemplate t)
	{
		// Samples the ellipse at the start angle, halfway through the sweep and at the end; angles
		// arrive in degrees and are converted to radians, so start 0 with sweep 90 gives 0°, 45°
		// and 90°.
		double angle1 = t.StartAngle;
		double angle2 = t.StartAngle + t.SweepAngle / 2;
		double angle3 = t.StartAngle + t.SweepAngle;
		angle1 *= Math.PI / 180;
		angle2 *= Math.PI / 180;
		angle3 *= Math.PI / 180;

		Rect b = t.Bounds;
		Point c = Utilities.Center(b);
		double rx = b.Width / 2;
		double ry = b.Height / 2;

		wdivh = rx / ry;

		// Parametric ellipse form center + (rx cos a, ry sin a): with bounds 0,0,100,50 and a =
		// 90°, c is (50,25) and the point is (50,50), the bottom edge, since WPF y grows downward.
		p0 = new Point(c.X + rx * Math.Cos(angle1), c.Y + ry * Math.Sin(angle1));
		p1 = new Point(c.X + rx * Math.Cos(angle2), c.Y + ry * Math.Sin(angle2));
		p2 = new Point(c.X + rx * Math.Cos(angle3), c.Y + ry * Math.Sin(angle3));
	}

	public ArcShape()
	{
		wdivh = 1;
	}

	internal override ElementTemplate CreateTemplate()
	{
		// Re-derives bounds and start and sweep angles from the current points, so the template
		// reflects handle edits rather than the angles the shape was built from.
		ArcGeometry aux = new ArcGeometry(new List<Point>{p0, p1, p2}, 0, wdivh);
		Rect b = aux.Bounds;

		return new ArcTemplate(
			b.X, b.Y, b.Width, b.Height,
			aux.Start, aux.Sweep,
			StrokeColor, StrokeDashStyle, StrokeThickness);
	}

	internal override OutlineVertex Clone()
	{
		ArcShape copy = new ArcShape();
		copy.p0 = this.p0;
		copy.p1 = this.p1;
		copy.p2 = this.p2;
		copy.wdivh = this.wdivh;
		return copy;
	}

	protected override void OnRender(DrawingContext dc)
	{
		Draw(dc, GetGeometryPen());
	}

	public override void Draw(DrawingContext dc, Pen pen)
	{
		PathGeometry geom = new PathGeometry();
		PathFigure pf = new PathFigure();

		pf.StartPoint = p0;
		pf.Segments.Add(Arc());
		geom.Figures.Add(pf);

		dc.DrawGeometry(null, pen, geom);
	}

	public override void AppendToFigure(PathFigure pf)
	{
		pf.Segments.Add(Arc());
	}

	internal override void DrawHandles(DrawingContext dc, Brush fill)
	{
		DrawHandle(dc, p0, fill);
		DrawHandle(dc, p1, fill);
		DrawHandle(dc, p2, fill);
	}

	/// <summary>
	/// The segment runs from the figure's current point to p2, so Draw sets StartPoint to p0 first
	/// and AppendToFigure expects the figure to already be at p0. Radii are half the fitted bounds,
	/// a sweep above 180 degrees selects the large arc, and the orientation test on p0, p1, p2
	/// picks the sweep direction.
	/// </summary>
	private ArcSegment Arc()
	{
		ArcGeometry aux = new ArcGeometry(new List<Point>{p0, p1, p2}, 0, wdivh);
		Size rs = new Size(aux.Bounds.Width / 2, aux.Bounds.Height / 2);
		bool isLarge = Math.Abs(aux.Sweep) > 180;
		SweepDirection sweepDir = 
			Utilities.Ccw(p0, p1, p2) == 1 ? 
			SweepDirection.Clockwise : 
			SweepDirection.Counterclockwise;
		return new ArcSegment(p2, rs, 0, isLarge, sweepDir, true);
	}

	/// <summary>
	/// Checks p0, p1, p2 in that order and returns the first within tolerance, so overlapping
	/// handles resolve to the lower index; -1 means no hit.
	/// </summary>
	internal override int HitTestHandle(Point position, double tolerance)
	{
		if (Utilities.Distance(position, p0) < tolerance)
			return 0;

		if (Utilities.Distance(position, p1) < tolerance)
			return 1;

		if (Utilities.Distance(position, p2) < tolerance)
			return 2;

		return -1;
	}

	/// <summary>
	/// Indices other than 0, 1 and 2 are ignored.
	/// </summary>
	internal override void SetHandle(int pointIndex, Point p)
	{
		if (pointIndex == 0) p0 = p;
		if (pointIndex == 1) p1 = p;
		if (pointIndex == 2) p2 = p;
	}

	internal override int GetHandleCount()
	{
		return 2;
	}

	internal override Point GetStartPoint()
	{
		return p0;
	}

	internal override Point GetEndPoint()
	{
		return p2;
	}

	/// <summary>
	/// Nearness is the smallest distance to any of the three defining points, not to the curve
	/// between them.
	/// </summary>
	internal override double DistanceTo(Point p)
	{
		return Math.Min(Math.Min(
			Utilities.Distance(p, p0),
			Utilities.Distance(p, p1)),
			Utilities.Distance(p, p2));
	}

	/// <summary>
	/// LoadState reads the base state, three points and the ratio back in exactly this order.
	/// </summary>
	internal override void SaveState(BinaryWriter writer)
	{
		base.SaveState(writer);

		BinaryExtensions.WritePoint(writer, p0);
		BinaryExtensions.WritePoint(writer, p1);
		BinaryExtensions.WritePoint(writer, p2);
		writer.Write(wdivh);
	}

	internal override void LoadState(BinaryReader reader)
	{
		base.LoadState(reader);

		p0 = BinaryExtensions.ReadPoint(reader);
		p1 = BinaryExtensions.ReadPoint(reader);
		p2 = BinaryExtensions.ReadPoint(reader);
		wdivh = reader.ReadDouble();
	}

	internal override OutlineVertex CreateEmpty()
	{
		return new ArcShape();
	}

	/// <summary>
	/// Midpoint of the chord between the endpoints; p1 plays no part.
	/// </summary>
	internal override Point GetCenter()
	{
		return Utilities.Center(p0, p2);
	}

	internal override void MoveBy(Vector moveDelta)
	{
		p0 += moveDelta;
		p1 += moveDelta;
		p2 += moveDelta;
	}

	/// <summary>
	/// p1 lands halfway along the chord, pushed off it by one eighth of the chord length opposite
	/// to Left(d): start (0,0) and end (80,0) put p1 10 units from (40,0). wdivh is left unchanged.
	/// </summary>
	internal override void SetEndpoints(Point start, Point end)
	{
        p0 = start;
        p2 = end;

        Vector d = end - start;
        Vector l = Utilities.Left(d) / d.Length;
        p1 = start + d * 0.5 - l * d.Length / 8;
	}

	/// <summary>
	/// Both axes use the same factor, so proportions hold and wdivh needs no update.
	/// </summary>
	internal override void Scale(double scale, Point anchor)
	{
		ScaleTransform t = new ScaleTransform(scale, scale, anchor.X, anchor.Y);
		p0 = t.Transform(p0);
		p1 = t.Transform(p1);
		p2 = t.Transform(p2);
	}
}
