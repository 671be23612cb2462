using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// The drawing surface that the GDI+ components paint on: the members of System.Drawing.Graphics,
	/// so that the same painting code can target the screen (GdiGraphics) or an exporter
	/// (PDF, SVG, Excel, Visio).
	/// </summary>
	public interface IGraphics
	{
		CompositingMode CompositingMode { get; set; }
		CompositingQuality CompositingQuality { get; set; }
		float DpiX { get; }
		float DpiY { get; }
		float PageScale { get; set; }
		Point RenderingOrigin { get; set; }
		GraphicsUnit PageUnit { get; set; }
		PixelOffsetMode PixelOffsetMode { get; set; }
		InterpolationMode InterpolationMode { get; set; }
		RectangleF VisibleClipBounds { get; }
		Region Clip { get; set; }
		RectangleF ClipBounds { get; }
		bool IsClipEmpty { get; }
		bool IsVisibleClipEmpty { get; }
		SmoothingMode SmoothingMode { get; set; }
		int TextContrast { get; set; }
		TextRenderingHint TextRenderingHint { get; set; }
		Matrix Transform { get; set; }

		void AddMetafileComment(byte[] data);
		GraphicsContainer BeginContainer();
		GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit);
		GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit);
		void EndContainer(GraphicsContainer container);
		void BeginHyperLink(string url, string toolTip);
		void EndHyperLink();
		void Clear(Color color);
		void DrawArc(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle);
		void DrawArc(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle);
		void DrawArc(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle);
		void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);
		void DrawBezier(System.Drawing.Pen pen, Point pt1, Point pt2, Point pt3, Point pt4);
		void DrawBezier(System.Drawing.Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4);
		void DrawBezier(System.Drawing.Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4);
		void DrawBeziers(System.Drawing.Pen pen, Point[] points);
		void DrawBeziers(System.Drawing.Pen pen, PointF[] points);
		void DrawClosedCurve(System.Drawing.Pen pen, Point[] points, float tension, FillMode fillmode);
		void DrawClosedCurve(System.Drawing.Pen pen, Point[] points);
		void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points, float tension, FillMode fillmode);
		void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points);
		void DrawCurve(System.Drawing.Pen pen, Point[] points, int offset, int numberOfSegments, float tension);
		void DrawCurve(System.Drawing.Pen pen, Point[] points, float tension);
		void DrawCurve(System.Drawing.Pen pen, Point[] points);
		void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments, float tension);
		void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments);
		void DrawCurve(System.Drawing.Pen pen, PointF[] points, float tension);
		void DrawCurve(System.Drawing.Pen pen, PointF[] points);
		void DrawEllipse(System.Drawing.Pen pen, int x, int y, int width, int height);
		void DrawEllipse(System.Drawing.Pen pen, Rectangle rect);
		void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height);
		void DrawEllipse(System.Drawing.Pen pen, RectangleF rect);
		void DrawIcon(Icon icon, Rectangle targetRect);
		void DrawIcon(Icon icon, int x, int y);
		void DrawIconUnstretched(Icon icon, Rectangle targetRect);
		void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs);
		void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit);
		void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs);
		void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit);
		void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs);
		void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs);
		void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit);
		void DrawImage(Image image, Point[] destPoints);
		void DrawImage(Image image, PointF[] destPoints);
		void DrawImage(Image image, int x, int y, int width, int height);
		void DrawImage(Image image, Rectangle rect);
		void DrawImage(Image image, int x, int y);
		void DrawImage(Image image, Point p);
		void DrawImage(Image image, float x, float y, float width, float height);
		void DrawImage(Image image, RectangleF rect);
		void DrawImage(Image image, float x, float y);
		void DrawImage(Image image, PointF p);
		void DrawImageUnscaled(Image image, int x, int y, int width, int height);
		void DrawImageUnscaled(Image image, Rectangle rect);
		void DrawImageUnscaled(Image image, int x, int y);
		void DrawImageUnscaled(Image image, Point point);
		void DrawLine(System.Drawing.Pen pen, Point pt1, Point pt2);
		void DrawLine(System.Drawing.Pen pen, int x1, int y1, int x2, int y2);
		void DrawLine(System.Drawing.Pen pen, PointF pt1, PointF pt2);
		void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2);
		void DrawLines(System.Drawing.Pen pen, Point[] points);
		void DrawLines(System.Drawing.Pen pen, PointF[] points);
		void DrawPath(System.Drawing.Pen pen, GraphicsPath path);
		void DrawPie(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle);
		void DrawPie(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle);
		void DrawPie(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle);
		void DrawPie(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle);
		void DrawPolygon(System.Drawing.Pen pen, Point[] points);
		void DrawPolygon(System.Drawing.Pen pen, PointF[] points);
		void DrawRectangle(System.Drawing.Pen pen, int x, int y, int width, int height);
		void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height);
		void DrawRectangle(System.Drawing.Pen pen, Rectangle rect);
		void DrawRectangle(System.Drawing.Pen pen, RectangleF rect);
		void DrawRectangles(System.Drawing.Pen pen, Rectangle[] rects);
		void DrawRectangles(System.Drawing.Pen pen, RectangleF[] rects);
		void DrawString(string value, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle, StringFormat format);
		void DrawString(string s, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle);
		void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point, StringFormat format);
		void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y, StringFormat format);
		void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point);
		void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y);
		void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode, float tension);
		void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode);
		void FillClosedCurve(System.Drawing.Brush brush, Point[] points);
		void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode, float tension);
		void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode);
		void FillClosedCurve(System.Drawing.Brush brush, PointF[] points);
		void FillEllipse(System.Drawing.Brush brush, int x, int y, int width, int height);
		void FillEllipse(System.Drawing.Brush brush, Rectangle rect);
		void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height);
		void FillEllipse(System.Drawing.Brush brush, RectangleF rect);
		void FillPath(System.Drawing.Brush brush, GraphicsPath path);
		void FillPie(System.Drawing.Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle);
		void FillPie(System.Drawing.Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle);
		void FillPie(System.Drawing.Brush brush, Rectangle rect, float startAngle, float sweepAngle);
		void FillPolygon(System.Drawing.Brush brush, Point[] points, FillMode mode);
		void FillPolygon(System.Drawing.Brush brush, Point[] points);
		void FillPolygon(System.Drawing.Brush brush, PointF[] points, FillMode mode);
		void FillPolygon(System.Drawing.Brush brush, PointF[] points);
		void FillRectangle(System.Drawing.Brush brush, int x, int y, int width, int height);
		void FillRectangle(System.Drawing.Brush brush, Rectangle rect);
		void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height);
		void FillRectangle(System.Drawing.Brush brush, RectangleF rect);
		void FillRectangles(System.Drawing.Brush brush, Rectangle[] rects);
		void FillRectangles(System.Drawing.Brush brush, RectangleF[] rects);
		void FillRegion(System.Drawing.Brush brush, Region region);
		void Flush(FlushIntention intention);
		void Flush();
		float GetFontHeight(Font font);
		Color GetNearestColor(Color color);
		bool IsVisible(RectangleF rect);
		bool IsVisible(float x, float y, float width, float height);
		bool IsVisible(Rectangle rect);
		bool IsVisible(int x, int y, int width, int height);
		bool IsVisible(PointF pt);
		bool IsVisible(float x, float y);
		bool IsVisible(Point pt);
		bool IsVisible(int x, int y);
		RectangleF[] MeasureCharacterRanges(string text, Font fnt, RectangleF lRect, StringFormat sf);
		SizeF MeasureString(string text, Font font, int width, StringFormat format);
		SizeF MeasureString(string text, Font font, int width);
		SizeF MeasureString(string text, Font font);
		SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat);
		SizeF MeasureString(string text, Font font, SizeF layoutArea);
		SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat);
		SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled);
		IntPtr GetHdc();
		void ReleaseHdc(IntPtr hdc);
		void ReleaseHdcInternal(IntPtr hdc);
		GraphicsState Save();
		void Restore(GraphicsState state);
		void IntersectClip(Region region);
		void IntersectClip(RectangleF rect);
		void IntersectClip(Rectangle rect);
		void ExcludeClip(Region region);
		void ExcludeClip(Rectangle rect);
		void SetClip(Region region, CombineMode combineMode);
		void SetClip(GraphicsPath path, CombineMode combineMode);
		void SetClip(GraphicsPath path);
		void SetClip(RectangleF rect, CombineMode combineMode);
		void SetClip(RectangleF rect);
		void SetClip(Rectangle rect, CombineMode combineMode);
		void SetClip(Rectangle rect);
		void SetClip(IxvoTran.Drawing.IGraphics g, CombineMode combineMode);
		void SetClip(IxvoTran.Drawing.IGraphics g);
		void ResetClip();
		void TranslateClip(int dx, int dy);
		void TranslateClip(float dx, float dy);
		void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts);
		void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts);
		void MultiplyTransform(Matrix matrix, MatrixOrder order);
		void MultiplyTransform(Matrix matrix);
		void RotateTransform(float angle, MatrixOrder order);
		void RotateTransform(float angle);
		void ScaleTransform(float sx, float sy, MatrixOrder order);
		void ScaleTransform(float sx, float sy);
		void TranslateTransform(float dx, float dy, MatrixOrder order);
		void TranslateTransform(float dx, float dy);
		void ResetTransform();
		bool SupportsPenWidth0();
		bool TransformsPenWidth();
		void PushOpacity(float opacity);
		void PopOpacity();
	}
}
