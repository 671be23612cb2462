/*
 * Draws a diamond outline inset 5 units from the control's edges, built from four straight line
 * builders. GetElements gives the four corners at the midpoints of the bounds' sides, and OnRender
 * joins those builders into a single path figure drawn with a 1-unit black pen.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	internal class DiamondComposite : OutlineComposite
	{
		protected override void OnRender(DrawingContext context)
		{
			double offset = 5.0;
			Rect innerBounds = new Rect(RenderSize);
			// A negative inflate shrinks every side, so a 100x60 render size becomes a 90x50
			// rectangle starting at (5,5).
			innerBounds.Inflate(-offset, -offset);

			List<ElementBuilder> elements = GetElements(innerBounds);

			PathFigure figure = new PathFigure();
			// GetElements always returns four builders, so index 0 exists, and the figure starts
			// where the first line begins.
			figure.StartPoint = elements[0].GetStartPoint();
			foreach (var element in elements)
				element.AddToPath(figure);

			PathGeometry geom = new PathGeometry();
			geom.Figures.Add(figure);

			context.DrawGeometry(null, new Pen(Brushes.Black, 1), geom);
		}

		public override List<ElementBuilder> GetElements(Rect bounds)
		{
			double left = bounds.Left;
			double top = bounds.Top;
			double right = bounds.Right;
			double bottom = bounds.Bottom;
			double centerX = (left + right) / 2;
			double centerY = (top + bottom) / 2;

			// The corners run clockwise from top-centre through right, bottom and left, and the
			// last line ends where the first starts, so the outline meets itself.
			return new List<ElementBuilder>()
			{
				new LineBuilder(new Point(centerX, top), new Point(right, centerY)),
				new LineBuilder(new Point(right, centerY), new Point(centerX, bottom)),
				new LineBuilder(new Point(centerX, bottom), new Point(left, centerY)),
				new LineBuilder(new Point(left, centerY), new Point(centerX, top)),
			};
		}
	}
}
