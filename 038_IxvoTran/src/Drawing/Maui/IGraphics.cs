using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes the interface that all graphics objects of the MAUI.Graphics flavour implement
	/// (<see cref="MauiGraphics"/> and the exporters' graphics derived from it).
	/// </summary>
	public interface IGraphics
	{
		double DpiX { get; set; }
		double DpiY { get; set; }
		bool SupportsPenWidth0 { get; }
		bool EnableAntialiasing { get; set; }
		IMatrix Transform { get; }
		IGraphicsPath Clip { get; }
		GraphicsType GraphicsType { get; set; }
		double UnitScale { get; set; }
		GraphicsUnit PageUnit { get; set; }
		double PageScale { get; set; }
		SmoothingMode SmoothingMode { get; set; }

		object Save();
		void Restore(object state);
		Size GetImageSize(IImage image);

		void SetClip(IGraphicsPath path);
		void SetClip(Rect rect);
		void SetClip(IGraphicsPath path, CombineMode mode);
		void SetClip(Rect rect, CombineMode mode);
		void ResetClip();

		void ResetTransform();
		void TranslateTransform(double dx, double dy);
		void RotateTransform(double angle);
		void ScaleTransform(double sx, double sy);
		void MultiplyTransform(IMatrix m, MatrixOrder order);
		void SetTransform(IMatrix m);

		Size MeasureString(string text, Font font);
		Size MeasureString(string text, Font font, double maxWidth, StringFormat format);
		Size MeasureString(string text, Font font, Size layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled);
		double GetFontHeight(Font font);
		RectF[] MeasureCharacterRanges(string text, Font font, Rect layoutRect, StringFormat format);

		void BeginHyperLink(string hyperlink, string target);
		void EndHyperLink();

		void FillRectangle(Brush brush, double x, double y, double width, double height);
		void FillRectangle(Brush brush, Rect rect);
		void FillPolygon(Brush brush, IList<Point> points);
		void FillEllipse(Brush brush, double x, double y, double width, double height);
		void FillEllipse(Brush brush, Rect rect);
		void FillPath(Brush brush, IGraphicsPath path);

		void DrawRectangle(Pen pen, double x, double y, double width, double height);
		void DrawRectangle(Pen pen, Rect rect);
		void DrawPolygon(Pen pen, IList<Point> points);
		void DrawLine(Pen pen, double x1, double y1, double x2, double y2);
		void DrawLine(Pen pen, Point p1, Point p2);
		void DrawLines(Pen pen, IList<Point> points);
		void DrawEllipse(Pen pen, double x, double y, double width, double height);
		void DrawEllipse(Pen pen, Rect rect);
		void DrawBezier(Pen pen, Point p1, Point p2, Point p3, Point p4);
		void DrawBeziers(Pen pen, IList<Point> points);
		void DrawArc(Pen pen, double x, double y, double width, double height, double startAngle, double sweepAngle);
		void DrawArc(Pen pen, Rect rect, double startAngle, double sweepAngle);
		void DrawPoint(SolidBrush brush, double x, double y, double size);
		void DrawPath(Pen pen, IGraphicsPath path);
		void DrawCurve(Pen pen, Point[] points);

		void DrawString(string text, Font font, Brush brush, double x, double y);
		void DrawString(string text, Font font, Brush brush, Point location, StringFormat format);
		void DrawString(string text, Font font, Brush brush, Rect rect);
		void DrawString(string text, Font font, Brush brush, Rect rect, StringFormat format);

		void DrawImage(IImage image, double x, double y);
		void DrawImage(IImage image, Rect rect);
		void DrawImage(IImage image, Rect rect, ImageAlign imageAlign, double rotationAngle, Point pivot);
		IImage CreateImage(IGraphicsPath clip = null);
		IImage ClipImage(IImage sourceImage, Point[] clipPoly);
		IImage ClipImage(IImage sourceImage, IGraphicsPath clip);

		void PushOpacity(double opacity);
		void PopOpacity();
	}
}
