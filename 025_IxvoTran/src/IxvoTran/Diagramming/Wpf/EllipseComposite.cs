/*
 * Draws an ellipse inset 5 units from the control's edges and describes the same shape as two
 * half-ellipse arc builders.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	internal class EllipseComposite : OutlineComposite
	{
		protected override void OnRender(DrawingContext context)
		{
			double offset = 5.0;
			Rect innerBounds = new Rect(RenderSize);
			innerBounds.Inflate(-offset, -offset);
			context.DrawEllipse(null, new Pen(Brushes.Black, 1),
				Utilities.GetCenter(innerBounds), innerBounds.Width / 2, innerBounds.Height / 2);
		}

		/// <summary>
		/// The two 180-degree arcs start at 0 and 180, so together they cover the full ellipse.
		/// They use the bounds exactly as given, without the 5-unit inset that OnRender applies.
		/// </summary>
		public override List<ElementBuilder> GetElements(Rect bounds)
		{
			return new List<ElementBuilder>()
			{
				new ArcBuilder(new ArcTemplate(
					bounds.X, bounds.Y, bounds.Width, bounds.Height, 0, 180)),
				new ArcBuilder(new ArcTemplate(
					bounds.X, bounds.Y, bounds.Width, bounds.Height, 180, 180)),
			};
		}
	}
}
