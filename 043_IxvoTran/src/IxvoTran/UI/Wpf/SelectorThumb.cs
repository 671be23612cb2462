/*
 * Draws the selection frame: a filled background, vertical lines on the left and right edges, and
 * a grip handle centred on each edge. Hit testing is off, so the parent handles all mouse input.
 * RangeSelector uses HandleWidth for its edge grab zones.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
	public class SelectorThumb : Control
	{
		internal const int HandleWidth = 10;

		public SelectorThumb()
        {
            // required for mouse events to reach parent
            IsHitTestVisible = false;
        }

		protected override void OnRender(DrawingContext drawingContext)
        {
			base.OnRender(drawingContext);

			// background
			if(Background != null)
				drawingContext.DrawRectangle(
					Background,
					null,
					new Rect(0.0, 0.0, ActualWidth, ActualHeight));
			
			// border
			if (BorderBrush != null)
			{
				// Only the left and right edges are drawn, each with its own side of
				// BorderThickness; the top and bottom stay open.
				drawingContext.DrawLine(
					new Pen(BorderBrush, BorderThickness.Right),
					new Point(ActualWidth, 0.0),
					new Point(ActualWidth, ActualHeight));
				drawingContext.DrawLine(
					new Pen(BorderBrush, BorderThickness.Left),
					new Point(0.0, ActualHeight),
					new Point(0.0, 0.0));
			}

			// handles
			double handleHeight = ActualHeight / 2.0;

			// The handles are half the thumb's height, vertically centred, and straddle each edge:
			// the left one spans -5 to 5 px, so half of it draws outside the thumb's bounds.
			Rect leftHandle = new Rect(
				-HandleWidth / 2.0,
				ActualHeight / 2.0 - handleHeight / 2.0,
				HandleWidth,
				handleHeight);
			DrawHandle(drawingContext, leftHandle);

			Rect rightHandle = new Rect(
				ActualWidth - HandleWidth / 2.0, 
				ActualHeight / 2.0 - handleHeight / 2.0, 
				HandleWidth, 
				handleHeight);
			DrawHandle(drawingContext, rightHandle);
        }

		private void DrawHandle(DrawingContext dc, Rect rect)
		{
			Pen pen = new Pen(SystemColors.ControlDarkBrush, 1.0);
			dc.DrawRectangle(SystemColors.ControlBrush, pen, rect);
			dc.DrawLine(
				pen,
				new Point(rect.X + rect.Width / 2.0 - 1.0, rect.Y + rect.Height / 2.0 - rect.Height / 3.0),
				new Point(rect.X + rect.Width / 2.0 - 1.0, rect.Y + rect.Height / 2.0 + rect.Height / 3.0));
			dc.DrawLine(
				pen,
				new Point(rect.X + rect.Width / 2.0 + 1.0, rect.Y + rect.Height / 2.0 - rect.Height / 3.0),
				new Point(rect.X + rect.Width / 2.0 + 1.0, rect.Y + rect.Height / 2.0 + rect.Height / 3.0));
		}
	}
}
