/*
 * Draws a rectangle inset 5 units inside the element and supplies the same rectangle as four line
 * segments.
 */
using System.Windows;
using System.Windows.Media;
using Pen = System.Windows.Media.Pen;

internal class RectangleShape : DecorationPart
{
	protected override void OnRender(DrawingContext dc)
	{
		var shift = 5.0;
		var rect = new Rect(base.RenderSize);
		rect.Inflate(-shift, -shift);
		dc.DrawRectangle(null, new Pen(Brushes.Black, 1), rect);
	}

	public override System.Collections.Generic.List<OutlineVertex> GetOutline(Rect rect)
	{
		var left = rect.Left;
		var top = rect.Top;
		var right = rect.Right;
		var bottom = rect.Bottom;
		// Edges run clockwise on screen from the top-left corner, top, right, bottom, left, each
		// ending where the next starts.
		return new System.Collections.Generic.List<OutlineVertex>
		{
			new LineShape(new Point(left, top), new Point(right, top)),
			new LineShape(new Point(right, top), new Point(right, bottom)),
			new LineShape(new Point(right, bottom), new Point(left, bottom)),
			new LineShape(new Point(left, bottom), new Point(left, top))
		};
	}

	public RectangleShape()
	{
	}
}
