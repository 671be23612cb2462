/*
 * Draws an ellipse inset within the element and describes the same ellipse as two arcs for outline
 * use.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;
using Pen = System.Windows.Media.Pen;
using Utilities = IxvoTran.Utilities;

internal class EllipseShape : DecorationPart
{
	protected override void OnRender(DrawingContext dc)
	{
		double shift = 5;
		var rect = new Rect(base.RenderSize);
		rect.Inflate(-shift, -shift);
		// The radii are half the inset width and height, using the same inset of 5 as the diamond
		// and rectangle shapes.
		dc.DrawEllipse(null, new Pen(Brushes.Black, 1), Utilities.CenterPoint(rect), rect.Width / 2, rect.Height / 2);
	}

	public override System.Collections.Generic.List<OutlineVertex> GetOutline(Rect rect)
	{
		// Two arcs over the same bounds, starting at 0 and 180 and each sweeping 180, together
		// cover 360.
		return new System.Collections.Generic.List<OutlineVertex>()
		{
			new ArcShape(new ArcTemplate(rect.X, rect.Y, rect.Width, rect.Height, 0, 180)),
			new ArcShape(new ArcTemplate(rect.X, rect.Y, rect.Width, rect.Height, 180, 180))
		};
	}

	public EllipseShape()
	{
	}
}
