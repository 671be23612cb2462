/*
 * Draws a diamond inside the element's render area and supplies the same shape as four line
 * segments for outline use.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Pen = System.Windows.Media.Pen;

internal class DiamondShape : DecorationPart
{
	protected override void OnRender(DrawingContext dc)
	{
		// Inset by 5 on every side; a render size under 10 in either direction makes Inflate turn
		// the rect into Rect.Empty.
		var shift = 5.0;
		var rect = new Rect(base.RenderSize);
		rect.Inflate(-shift, -shift);
		var outline = GetOutline(rect);
		var figure = new PathFigure();
		// The figure starts at the first segment's start point, and each segment appends itself in
		// list order.
		figure.StartPoint = outline[0].GetStartPoint();
		foreach (var vertex in outline)
			vertex.AppendToFigure(figure);
		var geometry = new PathGeometry();
		geometry.Figures.Add(figure);
		dc.DrawGeometry(null, new Pen(Brushes.Black, 1), geometry);
	}

	public override List<OutlineVertex> GetOutline(Rect rect)
	{
		var left = rect.Left;
		var top = rect.Top;
		var right = rect.Right;
		var bottom = rect.Bottom;
		var centerX = (left + right) / 2;
		var centerY = (top + bottom) / 2;
		return new List<OutlineVertex>
		{
			new LineShape(new Point(centerX, top), new Point(right, centerY)),
			new LineShape(new Point(right, centerY), new Point(centerX, bottom)),
			new LineShape(new Point(centerX, bottom), new Point(left, centerY)),
			new LineShape(new Point(left, centerY), new Point(centerX, top))
		};
	}

	public DiamondShape()
	{
	}
}
