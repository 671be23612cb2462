using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents some convinience methods, shortcuts for commonly used rendering routines.
	/// </summary>
	static class GraphicsEx
	{
		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		public static void DrawRectangle(DrawingContext graphics, Pen pen, Rect r)
		{
			// Pen only, with no fill; FillRectangle is the counterpart with brush only and no
			// outline.
			DrawRectangle(graphics, pen, r.X, r.Y, r.Width, r.Height);
		}

		/// <summary>
		/// Fills a rectangle.
		/// </summary>
		public static void FillRectangle(DrawingContext graphics, Brush brush, Rect r)
		{
			graphics.DrawRectangle(brush, null, r);
		}

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		public static void DrawRectangle(DrawingContext graphics, Pen pen, double x, double y, double width, double height)
		{
			// Takes Rect components so callers with loose coordinates avoid building a Rect.
			graphics.DrawRectangle(null, pen, new Rect(x, y, width, height));
		}
	}
}
