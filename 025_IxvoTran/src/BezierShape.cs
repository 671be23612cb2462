/*
 * Represents an editable cubic Bézier curve as a list of four points: start, two controls and end.
 * Drawing, hit testing, handle dragging, moving and scaling all reach into that list by fixed
 * index 0 to 3. Export turns it into a BezierTemplate, and persistence writes a count followed by
 * the points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using IxvoTran;
using IxvoTran.Diagramming.Wpf;

internal class BezierBuilder : ElementBuilder
{
	/// <summary>
	/// Order is start, first control, second control, end; the indexed methods rely on it.
	/// </summary>
	private List<Point> points = new List<Point>();

	/// <summary>
	/// Takes the template's coordinates as four x,y pairs, so at least eight values are required.
	/// </summary>
	public BezierBuilder(BezierTemplate t)
	{
		double[] coord = t.Coordinates;
		points.Add(new Point(coord[0], coord[1])); // start
		points.Add(new Point(coord[2], coord[3])); // control
		points.Add(new Point(coord[4], coord[5])); // control
		points.Add(new Point(coord[6], coord[7])); // end
	}

	public BezierBuilder()
	{
		points.Add(new Point(5, 20));
		points.Add(new Point(25, 5));
		points.Add(new Point(55, 35));
		points.Add(new Point(75, 20));
	}

	internal override ElementTemplate ExportElement()
	{
		return new BezierTemplate(
			points[0].X, points[0].Y, 
			points[1].X, points[1].Y, 
			points[2].X, points[2].Y, 
			points[3].X, points[3].Y, 
			StrokeColor,
			StrokeDashStyle, StrokeThickness);
	}

	/// <summary>
	/// Starts from the default four points and overwrites each, leaving the copy with exactly four
	/// entries.
	/// </summary>
	internal override ElementBuilder Clone()
	{
		BezierBuilder copy = new BezierBuilder();
		for (int i = 0; i < 4; ++i)
			copy.points[i] = this.points[i];
		return copy;
	}

	protected override void OnRender(DrawingContext dc)
	{
		Draw(dc, CreatePen());
	}

	public override void Draw(DrawingContext dc, Pen pen)
	{
		PathGeometry geom = new PathGeometry();
		PathFigure pf = new PathFigure();

		pf.StartPoint = points[0];
		pf.Segments.Add(new BezierSegment(points[1], points[2], points[3], true));
		geom.Figures.Add(pf);

		dc.DrawGeometry(null, pen, geom);
	}

	/// <summary>
	/// Adds only the curve segment; the figure's current point must already be the start point.
	/// </summary>
	public override void AddToPath(PathFigure pf)
	{
		pf.Segments.Add(
			new BezierSegment(points[1], points[2], points[3], true));
	}

	internal override void DrawControlPoints(DrawingContext dc, Brush fill)
	{
		for (int i = 0; i < 4; ++i)
			DrawControlPoint(dc, points[i], fill);
	}

	/// <summary>
	/// Returns the first index within tolerance, so the start point wins when handles overlap; -1
	/// means no hit.
	/// </summary>
	internal override int HitTestHandle(Point position, double tolerance)
	{
		for (int i = 0; i < 4; ++i)
			if (IxvoTran.Utilities.Distance(position, points[i]) < tolerance)
				return i;
		
		return -1;
	}

	/// <summary>
	/// The list indexer throws ArgumentOutOfRangeException for an index outside the list.
	/// </summary>
	internal override void UpdateFromHandle(int pointIndex, Point p)
	{
		points[pointIndex] = p;
	}

	internal override int GetLastHandle()
	{
		return 3;
	}

	internal override Point GetStartPoint()
	{
		return points[0];
	}

	internal override Point GetEndPoint()
	{
		return points[3];
	}

	internal override ElementBuilder NewInstance()
	{
		return new BezierBuilder();
	}

	internal override double Distance(Point p)
	{
		return IxvoTran.Utilities.DistToBezier(p, new IxvoTran.Diagramming.Wpf.PointCollection(points), 4);
	}

	internal override void SaveState(BinaryWriter writer)
	{
		base.SaveState(writer);

		writer.Write(points.Count);
		foreach (Point p in points)
			BinaryExtensions.WritePoint(writer, p);
	}

	/// <summary>
	/// Rebuilds the list from the stored count; the fixed-index methods expect that count to be
	/// four.
	/// </summary>
	internal override void LoadState(BinaryReader reader)
	{
		base.LoadState(reader);

		points.Clear();
		int n = reader.ReadInt32();
		for (int i = 0; i < n; ++i)
			points.Add(BinaryExtensions.ReadPoint(reader));
	}

	/// <summary>
	/// Average of the four points, start and controls alike, rather than a point on the curve.
	/// </summary>
	internal override Point GetCenter()
	{
		double cx = 0, cy = 0;
		foreach (Point p in points)
		{
			cx += p.X;
			cy += p.Y;
		}

		return new Point(cx / 4, cy / 4);
	}

	internal override void Offset(Vector moveDelta)
	{
		for (int i = 0; i < 4; ++i)
			points[i] += moveDelta;
	}

	/// <summary>
	/// Controls sit at one and two thirds of the chord, offset by an eighth of its length to
	/// opposite sides, giving an S shape: start (0,0), end (90,0) puts them 11.25 units from (30,0)
	/// and (60,0).
	/// </summary>
	internal override void Orientate(Point start, Point end)
	{
        points[0] = start;
        points[3] = end;

        Vector d = end - start;
        Vector l = IxvoTran.Utilities.Left(d) / d.Length;
        points[1] = start + d / 3 + l * d.Length / 8;
        points[2] = start + 2 * d / 3 - l * d.Length / 8;
	}

	/// <summary>
	/// Uniform scale about anchor applied to all four points.
	/// </summary>
	internal override void Scale(double scale, Point anchor)
	{
		ScaleTransform t = new ScaleTransform(scale, scale, anchor.X, anchor.Y);
		for (int i = 0; i < 4; ++i)
			points[i] = t.Transform(points[i]);
	}
}
