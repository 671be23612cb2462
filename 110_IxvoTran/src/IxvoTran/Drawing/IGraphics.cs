using System.Collections.Generic;
using Xamarin.Forms;
using ImageSource = Xamarin.Forms.ImageSource;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes the interface that all graphics objects implement.
	/// </summary>
	public interface IGraphics
	{
		/// <summary>
		/// Gets or sets the horizontal resolution of a graphics context.
		/// </summary>
		double DpiX { get; set; }

		/// <summary>
		/// Gets or sets the vertical resolution of a graphics context.
		/// </summary>
		double DpiY { get; set; }

		/// <summary>
		/// Specifies whether a graphics object supports setting pen width to 0.
		/// </summary>
		bool SupportsPenWidth0 { get; }

		/// <summary>
		/// Gets the graphics transformation matrix.
		/// </summary>
		IMatrix Transform { get; }

		/// <summary>
		/// Save the current graphics state, so it can be restored later.
		/// </summary>
		/// <returns>The state object.</returns>
		object Save();

		/// <summary>
		/// Restores the graphics state to specified state.
		/// </summary>
		/// <param name="state">The result of a previous Save operation.</param>
		void Restore(object state);

		/// <summary>
		/// Gets the size of an image.
		/// </summary>
		Size GetImageSize(ImageSource image);

		/// <summary>
		/// Sets the region enclosed by a path as clipping region.
		/// </summary>
		void SetClip(IGraphicsPath path);

		/// <summary>
		/// Sets a rectangular region of the graphics context as clipping region.
		/// </summary>
		void SetClip(Rectangle rect);

		/// <summary>
		/// Sets the region enclosed by a path as clipping region.
		/// </summary>
		void SetClip(IGraphicsPath path, CombineMode mode);

		/// <summary>
		/// Sets a rectangular region of the graphics context as clipping region.
		/// </summary>
		void SetClip(Rectangle rect, CombineMode mode);

		/// <summary>
		/// Resets the graphics transformation matrix.
		/// </summary>
		void ResetTransform();

		/// <summary>
		/// Translates the graphics transformation matrix.
		/// </summary>
		void TranslateTransform(double dx, double dy);

		/// <summary>
		/// Rotates the graphics transformation matrix.
		/// </summary>
		void RotateTransform(double angle);

		/// <summary>
		/// Scales the graphics transformation matrix.
		/// </summary>
		void ScaleTransform(double sx, double sy);

		/// <summary>
		/// Returns the size of a string when drawn with a specified font.
		/// </summary>
		Size MeasureString(string text, Font font);

		/// <summary>
		/// Returns the size of a string when drawn with a specified font.
		/// </summary>
		Size MeasureString(string text, Font font, double maxWidth, StringFormat format);

		/// <summary>
		/// Gets the height of a font.
		/// </summary>
		double GetFontHeight(Font font);

		/// <summary>
		/// Begins a hyperlink.
		/// </summary>
		void BeginHyperLink(string hyperlink, string target);

		/// <summary>
		/// Ends the current hyperlink.
		/// </summary>
		void EndHyperLink();

		/// <summary>
		/// Draws the interior of a rectangle.
		/// </summary>
		void FillRectangle(Brush brush, double x, double y, double width, double height);

		/// <summary>
		/// Draws the interior of a rectangle.
		/// </summary>
		void FillRectangle(Brush brush, Rectangle rect);

		/// <summary>
		/// Draws the interior of an ellipse.
		/// </summary>
		void FillEllipse(Brush brush, double x, double y, double width, double height);

		/// <summary>
		/// Draws the interior of an ellipse.
		/// </summary>
		void FillEllipse(Brush brush, Rectangle rect);

		/// <summary>
		/// Draws the interior of a graphics path object.
		/// </summary>
		void FillPath(Brush brush, IGraphicsPath path);

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		void DrawRectangle(Pen pen, double x, double y, double width, double height);

		/// <summary>
		/// Draws a rectangle.
		/// </summary>
		void DrawRectangle(Pen pen, Rectangle rect);

		/// <summary>
		/// Draws a line.
		/// </summary>
		void DrawLine(Pen pen, double x1, double y1, double x2, double y2);

		/// <summary>
		/// Draws a line.
		/// </summary>
		void DrawLine(Pen pen, Point p1, Point p2);

		/// <summary>
		/// Draws a series of connected lines.
		/// </summary>
		void DrawLines(Pen pen, IList<Point> points);

		/// <summary>
		/// Draws an ellipse.
		/// </summary>
		void DrawEllipse(Pen pen, double x, double y, double width, double height);

		/// <summary>
		/// Draws an ellipse.
		/// </summary>
		void DrawEllipse(Pen pen, Rectangle rect);

		/// <summary>
		/// Draws a cubic Bezier curve.
		/// </summary>
		void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4);

		/// <summary>
		/// Draws a series of connected cubic Bezier curves.
		/// </summary>
		void DrawBeziers(Pen pen, IList<Point> points);

		/// <summary>
		/// Draws an arc of an ellipse.
		/// </summary>
		void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle);

		/// <summary>
		/// Draws an arc of an ellipse.
		/// </summary>
		void DrawArc(Pen pen, Rectangle rect, double startAngle, double sweepAngle);

		/// <summary>
		/// Draws a point.
		/// </summary>
		void DrawPoint(Pen pen, double x, double y);

		/// <summary>
		/// Draws a path.
		/// </summary>
		void DrawPath(Pen pen, IGraphicsPath path);

		/// <summary>
		/// Draws a text string.
		/// </summary>
		void DrawString(string text, Font font, Brush brush, double x, double y);

		/// <summary>
		/// Draws a text string.
		/// </summary>
		void DrawString(string text, Font font, Brush brush, Point location, StringFormat format);

		/// <summary>
		/// Draws a text string.
		/// </summary>
		void DrawString(string text, Font font, Brush brush, Rectangle rect);

		/// <summary>
		/// Draws a text string.
		/// </summary>
		void DrawString(string text, Font font, Brush brush, Rectangle rect, StringFormat format);

		/// <summary>
		/// Draws an image.
		/// </summary>
		void DrawImage(ImageSource image, double x, double y);

		/// <summary>
		/// Draws an image.
		/// </summary>
		void DrawImage(ImageSource image, Rectangle rect);

		/// <summary>
		/// Draws an image.
		/// </summary>
		void DrawImage(ImageSource image, Rectangle rect, ImageAlignment imageAlign,
			double rotationAngle, Point pivot);
	}
}
