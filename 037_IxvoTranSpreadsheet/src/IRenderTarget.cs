using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A surface that cells, grid lines and objects are painted on: a GDI+ <see cref="Graphics"/>
	/// (<see cref="GraphicsRenderTarget"/>) or a GDI device context (<see cref="DeviceContextRenderTarget"/>).
	/// </summary>
	internal interface IRenderTarget : IDisposable
	{
		/// <summary>
		/// Saves the state (clip, transform) of the surface.
		/// </summary>
		object Save();

		/// <summary>
		/// Restores a state returned by <see cref="Save"/>.
		/// </summary>
		void Restore(object saveState);

		/// <summary>
		/// Combines the clip region with the specified rectangle.
		/// </summary>
		void SetClip(Rectangle rect, CombineMode mode);

		/// <summary>
		/// Fills a rectangle with a color.
		/// </summary>
		void FillRectangle(Color color, Rectangle rect);

		/// <summary>
		/// Fills a rectangle with a brush.
		/// </summary>
		void FillRectangle(System.Drawing.Brush brush, Rectangle rect);

		/// <summary>
		/// Fills a polygon with a color.
		/// </summary>
		void FillPolygon(Color color, Point[] points);

		/// <summary>
		/// Draws a line.
		/// </summary>
		void DrawLine(float x1, float y1, float x2, float y2, Color color, int size, DashStyle style);

		/// <summary>
		/// Draws the outline of a rectangle.
		/// </summary>
		void DrawRectangle(Rectangle rect, Color color, int size, DashStyle style);

		/// <summary>
		/// Draws the outline of a rectangle given by its edges.
		/// </summary>
		void DrawRectangle(int left, int top, int right, int bottom, Color color, int size, DashStyle style);

		/// <summary>
		/// Draws a text aligned in a rectangle and clipped to another.
		/// </summary>
		void DrawString(string s, string fontName, float fontSize, FontStyle fontStyle, Color color, Rectangle rect,
			HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect);

		/// <summary>
		/// Draws a rich text aligned in a rectangle and clipped to another.
		/// </summary>
		void DrawFormattedText(FormattedText s, string fontName, float fontSize, FontStyle fontStyle, Color color,
			Rectangle rect, HorizontalAlignment halign, VerticalAlignment valign, bool wrapText, Rectangle clipRect);

		/// <summary>
		/// Draws an image at its size.
		/// </summary>
		void DrawImage(Image image, int x, int y);

		/// <summary>
		/// Draws an image scaled into a rectangle.
		/// </summary>
		void DrawImage(Image image, Rectangle rect);

		/// <summary>
		/// Gets whether lines are drawn on whole pixels, so fills are grown to meet them.
		/// </summary>
		bool AdjustLines { get; }
	}
}
