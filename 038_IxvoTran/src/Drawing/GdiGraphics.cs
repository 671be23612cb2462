using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace IxvoTran.Drawing
{
	/// <summary>
	/// Implements <see cref="IGraphics"/> over a System.Drawing.Graphics object (GDI+).
	/// </summary>
	public class GdiGraphics : IGraphics, IDisposable
	{
		private Graphics graphics;
		private Bitmap measureBitmap;

		/// <summary>
		/// Creates a GdiGraphics that draws on the specified System.Drawing.Graphics object.
		/// </summary>
		public GdiGraphics(Graphics graphics)
		{
			this.graphics = graphics;
		}

		/// <summary>
		/// Creates a GdiGraphics over a 1x1 bitmap of its own, used to measure text and paths.
		/// Dispose releases the bitmap and its Graphics.
		/// </summary>
		public GdiGraphics()
		{
			measureBitmap = new Bitmap(1, 1);
			graphics = Graphics.FromImage(measureBitmap);
		}

		/// <summary>
		/// Gets the System.Drawing.Graphics object this instance draws on.
		/// </summary>
		public Graphics Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// Releases the Graphics and bitmap created by the parameterless constructor; a Graphics
		/// passed to the constructor stays with its owner.
		/// </summary>
		public void Dispose()
		{
			if (measureBitmap != null)
			{
				graphics.Dispose();
				measureBitmap.Dispose();
				measureBitmap = null;
			}
		}

		public CompositingMode CompositingMode
		{
			get { return graphics.CompositingMode; }
			set { graphics.CompositingMode = value; }
		}

		public CompositingQuality CompositingQuality
		{
			get { return graphics.CompositingQuality; }
			set { graphics.CompositingQuality = value; }
		}

		public float DpiX
		{
			get { return graphics.DpiX; }
		}

		public float DpiY
		{
			get { return graphics.DpiY; }
		}

		public float PageScale
		{
			get { return graphics.PageScale; }
			set { graphics.PageScale = value; }
		}

		public Point RenderingOrigin
		{
			get { return graphics.RenderingOrigin; }
			set { graphics.RenderingOrigin = value; }
		}

		public GraphicsUnit PageUnit
		{
			get { return graphics.PageUnit; }
			set { graphics.PageUnit = value; }
		}

		public PixelOffsetMode PixelOffsetMode
		{
			get { return graphics.PixelOffsetMode; }
			set { graphics.PixelOffsetMode = value; }
		}

		public InterpolationMode InterpolationMode
		{
			get { return graphics.InterpolationMode; }
			set { graphics.InterpolationMode = value; }
		}

		public RectangleF VisibleClipBounds
		{
			get { return graphics.VisibleClipBounds; }
		}

		public Region Clip
		{
			get { return graphics.Clip; }
			set { graphics.Clip = value; }
		}

		public RectangleF ClipBounds
		{
			get { return graphics.ClipBounds; }
		}

		public bool IsClipEmpty
		{
			get { return graphics.IsClipEmpty; }
		}

		public bool IsVisibleClipEmpty
		{
			get { return graphics.IsVisibleClipEmpty; }
		}

		public SmoothingMode SmoothingMode
		{
			get { return graphics.SmoothingMode; }
			set { graphics.SmoothingMode = value; }
		}

		public int TextContrast
		{
			get { return graphics.TextContrast; }
			set { graphics.TextContrast = value; }
		}

		public TextRenderingHint TextRenderingHint
		{
			get { return graphics.TextRenderingHint; }
			set { graphics.TextRenderingHint = value; }
		}

		public Matrix Transform
		{
			get { return graphics.Transform; }
			set { graphics.Transform = value; }
		}

		public void AddMetafileComment(byte[] data)
		{
			graphics.AddMetafileComment(data);
		}

		public GraphicsContainer BeginContainer()
		{
			return graphics.BeginContainer();
		}

		public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
		{
			return graphics.BeginContainer(dstrect, srcrect, unit);
		}

		public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
		{
			return graphics.BeginContainer(dstrect, srcrect, unit);
		}

		public void EndContainer(GraphicsContainer container)
		{
			graphics.EndContainer(container);
		}

		public void BeginHyperLink(string url, string toolTip)
		{
			// Links have no meaning on a GDI+ surface.
		}

		public void EndHyperLink()
		{
		}

		public void Clear(Color color)
		{
			graphics.Clear(color);
		}

		public void DrawArc(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			graphics.DrawArc(pen, rect, startAngle, sweepAngle);
		}

		public void DrawArc(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawArc(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			graphics.DrawArc(pen, rect, startAngle, sweepAngle);
		}

		public void DrawArc(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			graphics.DrawArc(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawBezier(System.Drawing.Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
		{
			graphics.DrawBezier(pen, pt1, pt2, pt3, pt4);
		}

		public void DrawBezier(System.Drawing.Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			graphics.DrawBezier(pen, pt1, pt2, pt3, pt4);
		}

		public void DrawBezier(System.Drawing.Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			graphics.DrawBezier(pen, x1, y1, x2, y2, x3, y3, x4, y4);
		}

		public void DrawBeziers(System.Drawing.Pen pen, Point[] points)
		{
			graphics.DrawBeziers(pen, points);
		}

		public void DrawBeziers(System.Drawing.Pen pen, PointF[] points)
		{
			graphics.DrawBeziers(pen, points);
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, Point[] points, float tension, FillMode fillmode)
		{
			graphics.DrawClosedCurve(pen, points, tension, fillmode);
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, Point[] points)
		{
			graphics.DrawClosedCurve(pen, points);
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points, float tension, FillMode fillmode)
		{
			graphics.DrawClosedCurve(pen, points, tension, fillmode);
		}

		public void DrawClosedCurve(System.Drawing.Pen pen, PointF[] points)
		{
			graphics.DrawClosedCurve(pen, points);
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
		{
			graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points, float tension)
		{
			graphics.DrawCurve(pen, points, tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, Point[] points)
		{
			graphics.DrawCurve(pen, points);
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			graphics.DrawCurve(pen, points, offset, numberOfSegments, tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, int offset, int numberOfSegments)
		{
			graphics.DrawCurve(pen, points, offset, numberOfSegments);
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points, float tension)
		{
			graphics.DrawCurve(pen, points, tension);
		}

		public void DrawCurve(System.Drawing.Pen pen, PointF[] points)
		{
			graphics.DrawCurve(pen, points);
		}

		public void DrawEllipse(System.Drawing.Pen pen, int x, int y, int width, int height)
		{
			graphics.DrawEllipse(pen, x, y, width, height);
		}

		public void DrawEllipse(System.Drawing.Pen pen, Rectangle rect)
		{
			graphics.DrawEllipse(pen, rect);
		}

		public void DrawEllipse(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			graphics.DrawEllipse(pen, x, y, width, height);
		}

		public void DrawEllipse(System.Drawing.Pen pen, RectangleF rect)
		{
			graphics.DrawEllipse(pen, rect);
		}

		public void DrawIcon(Icon icon, Rectangle targetRect)
		{
			graphics.DrawIcon(icon, targetRect);
		}

		public void DrawIcon(Icon icon, int x, int y)
		{
			graphics.DrawIcon(icon, x, y);
		}

		public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
		{
			graphics.DrawIconUnstretched(icon, targetRect);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destRect, srcX, srcY, srcWidth, srcHeight, srcUnit);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			graphics.DrawImage(image, destPoints, srcRect, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destPoints, srcRect, srcUnit);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			graphics.DrawImage(image, destPoints, srcRect, srcUnit, imageAttrs);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destPoints, srcRect, srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destRect, srcRect, srcUnit);
		}

		public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, destRect, srcRect, srcUnit);
		}

		public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, x, y, srcRect, srcUnit);
		}

		public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			graphics.DrawImage(image, x, y, srcRect, srcUnit);
		}

		public void DrawImage(Image image, Point[] destPoints)
		{
			graphics.DrawImage(image, destPoints);
		}

		public void DrawImage(Image image, PointF[] destPoints)
		{
			graphics.DrawImage(image, destPoints);
		}

		public void DrawImage(Image image, int x, int y, int width, int height)
		{
			graphics.DrawImage(image, x, y, width, height);
		}

		public void DrawImage(Image image, Rectangle rect)
		{
			graphics.DrawImage(image, rect);
		}

		public void DrawImage(Image image, int x, int y)
		{
			graphics.DrawImage(image, x, y);
		}

		public void DrawImage(Image image, Point p)
		{
			graphics.DrawImage(image, p);
		}

		public void DrawImage(Image image, float x, float y, float width, float height)
		{
			graphics.DrawImage(image, x, y, width, height);
		}

		public void DrawImage(Image image, RectangleF rect)
		{
			graphics.DrawImage(image, rect);
		}

		public void DrawImage(Image image, float x, float y)
		{
			graphics.DrawImage(image, x, y);
		}

		public void DrawImage(Image image, PointF p)
		{
			graphics.DrawImage(image, p);
		}

		public void DrawImageUnscaled(Image image, int x, int y, int width, int height)
		{
			graphics.DrawImageUnscaled(image, x, y, width, height);
		}

		public void DrawImageUnscaled(Image image, Rectangle rect)
		{
			graphics.DrawImageUnscaled(image, rect);
		}

		public void DrawImageUnscaled(Image image, int x, int y)
		{
			graphics.DrawImageUnscaled(image, x, y);
		}

		public void DrawImageUnscaled(Image image, Point point)
		{
			graphics.DrawImageUnscaled(image, point);
		}

		public void DrawLine(System.Drawing.Pen pen, Point pt1, Point pt2)
		{
			graphics.DrawLine(pen, pt1, pt2);
		}

		public void DrawLine(System.Drawing.Pen pen, int x1, int y1, int x2, int y2)
		{
			graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void DrawLine(System.Drawing.Pen pen, PointF pt1, PointF pt2)
		{
			graphics.DrawLine(pen, pt1, pt2);
		}

		public void DrawLine(System.Drawing.Pen pen, float x1, float y1, float x2, float y2)
		{
			graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		public void DrawLines(System.Drawing.Pen pen, Point[] points)
		{
			graphics.DrawLines(pen, points);
		}

		public void DrawLines(System.Drawing.Pen pen, PointF[] points)
		{
			graphics.DrawLines(pen, points);
		}

		public void DrawPath(System.Drawing.Pen pen, GraphicsPath path)
		{
			graphics.DrawPath(pen, path);
		}

		public void DrawPie(System.Drawing.Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			graphics.DrawPie(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, Rectangle rect, float startAngle, float sweepAngle)
		{
			graphics.DrawPie(pen, rect, startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			graphics.DrawPie(pen, x, y, width, height, startAngle, sweepAngle);
		}

		public void DrawPie(System.Drawing.Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			graphics.DrawPie(pen, rect, startAngle, sweepAngle);
		}

		public void DrawPolygon(System.Drawing.Pen pen, Point[] points)
		{
			graphics.DrawPolygon(pen, points);
		}

		public void DrawPolygon(System.Drawing.Pen pen, PointF[] points)
		{
			graphics.DrawPolygon(pen, points);
		}

		public void DrawRectangle(System.Drawing.Pen pen, int x, int y, int width, int height)
		{
			graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawRectangle(System.Drawing.Pen pen, float x, float y, float width, float height)
		{
			graphics.DrawRectangle(pen, x, y, width, height);
		}

		public void DrawRectangle(System.Drawing.Pen pen, Rectangle rect)
		{
			graphics.DrawRectangle(pen, rect);
		}

		public void DrawRectangle(System.Drawing.Pen pen, RectangleF rect)
		{
			graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
		}

		public void DrawRectangles(System.Drawing.Pen pen, Rectangle[] rects)
		{
			graphics.DrawRectangles(pen, rects);
		}

		public void DrawRectangles(System.Drawing.Pen pen, RectangleF[] rects)
		{
			graphics.DrawRectangles(pen, rects);
		}

		public void DrawString(string value, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			graphics.DrawString(value, font, brush, layoutRectangle, format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, RectangleF layoutRectangle)
		{
			graphics.DrawString(s, font, brush, layoutRectangle);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point, StringFormat format)
		{
			graphics.DrawString(s, font, brush, point, format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y, StringFormat format)
		{
			graphics.DrawString(s, font, brush, x, y, format);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, PointF point)
		{
			graphics.DrawString(s, font, brush, point);
		}

		public void DrawString(string s, Font font, System.Drawing.Brush brush, float x, float y)
		{
			graphics.DrawString(s, font, brush, x, y);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode, float tension)
		{
			graphics.FillClosedCurve(brush, points, mode, tension);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points, FillMode mode)
		{
			graphics.FillClosedCurve(brush, points, mode);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, Point[] points)
		{
			graphics.FillClosedCurve(brush, points);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode, float tension)
		{
			graphics.FillClosedCurve(brush, points, mode, tension);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points, FillMode mode)
		{
			graphics.FillClosedCurve(brush, points, mode);
		}

		public void FillClosedCurve(System.Drawing.Brush brush, PointF[] points)
		{
			graphics.FillClosedCurve(brush, points);
		}

		public void FillEllipse(System.Drawing.Brush brush, int x, int y, int width, int height)
		{
			graphics.FillEllipse(brush, x, y, width, height);
		}

		public void FillEllipse(System.Drawing.Brush brush, Rectangle rect)
		{
			graphics.FillEllipse(brush, rect);
		}

		public void FillEllipse(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			graphics.FillEllipse(brush, x, y, width, height);
		}

		public void FillEllipse(System.Drawing.Brush brush, RectangleF rect)
		{
			graphics.FillEllipse(brush, rect);
		}

		public void FillPath(System.Drawing.Brush brush, GraphicsPath path)
		{
			graphics.FillPath(brush, path);
		}

		public void FillPie(System.Drawing.Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
		{
			graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		public void FillPie(System.Drawing.Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			graphics.FillPie(brush, x, y, width, height, startAngle, sweepAngle);
		}

		public void FillPie(System.Drawing.Brush brush, Rectangle rect, float startAngle, float sweepAngle)
		{
			graphics.FillPie(brush, rect, startAngle, sweepAngle);
		}

		public void FillPolygon(System.Drawing.Brush brush, Point[] points, FillMode mode)
		{
			graphics.FillPolygon(brush, points, mode);
		}

		public void FillPolygon(System.Drawing.Brush brush, Point[] points)
		{
			graphics.FillPolygon(brush, points);
		}

		public void FillPolygon(System.Drawing.Brush brush, PointF[] points, FillMode mode)
		{
			graphics.FillPolygon(brush, points, mode);
		}

		public void FillPolygon(System.Drawing.Brush brush, PointF[] points)
		{
			graphics.FillPolygon(brush, points);
		}

		public void FillRectangle(System.Drawing.Brush brush, int x, int y, int width, int height)
		{
			graphics.FillRectangle(brush, x, y, width, height);
		}

		public void FillRectangle(System.Drawing.Brush brush, Rectangle rect)
		{
			graphics.FillRectangle(brush, rect);
		}

		public void FillRectangle(System.Drawing.Brush brush, float x, float y, float width, float height)
		{
			graphics.FillRectangle(brush, x, y, width, height);
		}

		public void FillRectangle(System.Drawing.Brush brush, RectangleF rect)
		{
			graphics.FillRectangle(brush, rect);
		}

		public void FillRectangles(System.Drawing.Brush brush, Rectangle[] rects)
		{
			graphics.FillRectangles(brush, rects);
		}

		public void FillRectangles(System.Drawing.Brush brush, RectangleF[] rects)
		{
			graphics.FillRectangles(brush, rects);
		}

		public void FillRegion(System.Drawing.Brush brush, Region region)
		{
			graphics.FillRegion(brush, region);
		}

		public void Flush(FlushIntention intention)
		{
			graphics.Flush(intention);
		}

		public void Flush()
		{
			graphics.Flush();
		}

		public float GetFontHeight(Font font)
		{
			return font.GetHeight(graphics);
		}

		public Color GetNearestColor(Color color)
		{
			return graphics.GetNearestColor(color);
		}

		public bool IsVisible(RectangleF rect)
		{
			return graphics.IsVisible(rect);
		}

		public bool IsVisible(float x, float y, float width, float height)
		{
			return graphics.IsVisible(x, y, width, height);
		}

		public bool IsVisible(Rectangle rect)
		{
			return graphics.IsVisible(rect);
		}

		public bool IsVisible(int x, int y, int width, int height)
		{
			return graphics.IsVisible(x, y, width, height);
		}

		public bool IsVisible(PointF pt)
		{
			return graphics.IsVisible(pt);
		}

		public bool IsVisible(float x, float y)
		{
			return graphics.IsVisible(x, y);
		}

		public bool IsVisible(Point pt)
		{
			return graphics.IsVisible(pt);
		}

		public bool IsVisible(int x, int y)
		{
			return graphics.IsVisible(x, y);
		}

		public RectangleF[] MeasureCharacterRanges(string text, Font fnt, RectangleF lRect, StringFormat sf)
		{
			Region[] regions = graphics.MeasureCharacterRanges(text, fnt, lRect, sf);
			RectangleF[] result = new RectangleF[regions.Length];
			for (int i = 0; i < regions.Length; i++)
			{
				result[i] = regions[i].GetBounds(graphics);
				regions[i].Dispose();
			}
			return result;
		}

		public SizeF MeasureString(string text, Font font, int width, StringFormat format)
		{
			return graphics.MeasureString(text, font, width, format);
		}

		public SizeF MeasureString(string text, Font font, int width)
		{
			return graphics.MeasureString(text, font, width);
		}

		public SizeF MeasureString(string text, Font font)
		{
			return graphics.MeasureString(text, font);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat)
		{
			return graphics.MeasureString(text, font, layoutArea, stringFormat);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea)
		{
			return graphics.MeasureString(text, font, layoutArea);
		}

		public SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat)
		{
			return graphics.MeasureString(text, font, origin, stringFormat);
		}

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled)
		{
			return graphics.MeasureString(text, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
		}

		public IntPtr GetHdc()
		{
			return graphics.GetHdc();
		}

		public void ReleaseHdc(IntPtr hdc)
		{
			graphics.ReleaseHdc(hdc);
		}

		public void ReleaseHdcInternal(IntPtr hdc)
		{
			graphics.ReleaseHdcInternal(hdc);
		}

		public GraphicsState Save()
		{
			return graphics.Save();
		}

		public void Restore(GraphicsState state)
		{
			graphics.Restore(state);
		}

		public void IntersectClip(Region region)
		{
			graphics.IntersectClip(region);
		}

		public void IntersectClip(RectangleF rect)
		{
			graphics.IntersectClip(rect);
		}

		public void IntersectClip(Rectangle rect)
		{
			graphics.IntersectClip(rect);
		}

		public void ExcludeClip(Region region)
		{
			graphics.ExcludeClip(region);
		}

		public void ExcludeClip(Rectangle rect)
		{
			graphics.ExcludeClip(rect);
		}

		public void SetClip(Region region, CombineMode combineMode)
		{
			graphics.SetClip(region, combineMode);
		}

		public void SetClip(GraphicsPath path, CombineMode combineMode)
		{
			graphics.SetClip(path, combineMode);
		}

		public void SetClip(GraphicsPath path)
		{
			graphics.SetClip(path);
		}

		public void SetClip(RectangleF rect, CombineMode combineMode)
		{
			graphics.SetClip(rect, combineMode);
		}

		public void SetClip(RectangleF rect)
		{
			graphics.SetClip(rect);
		}

		public void SetClip(Rectangle rect, CombineMode combineMode)
		{
			graphics.SetClip(rect, combineMode);
		}

		public void SetClip(Rectangle rect)
		{
			graphics.SetClip(rect);
		}

		public void SetClip(IxvoTran.Drawing.IGraphics g, CombineMode combineMode)
		{
			GdiGraphics gdi = g as GdiGraphics;
			if (gdi != null)
				graphics.SetClip(gdi.Graphics, combineMode);
			else
				graphics.SetClip(g.Clip, combineMode);
		}

		public void SetClip(IxvoTran.Drawing.IGraphics g)
		{
			GdiGraphics gdi = g as GdiGraphics;
			if (gdi != null)
				graphics.SetClip(gdi.Graphics);
			else
				graphics.SetClip(g.Clip, CombineMode.Replace);
		}

		public void ResetClip()
		{
			graphics.ResetClip();
		}

		public void TranslateClip(int dx, int dy)
		{
			graphics.TranslateClip(dx, dy);
		}

		public void TranslateClip(float dx, float dy)
		{
			graphics.TranslateClip(dx, dy);
		}

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts)
		{
			if (!IsMono)
			{
				graphics.TransformPoints(destSpace, srcSpace, pts);
				return;
			}
			PointF[] points = Array.ConvertAll(pts, p => (PointF)p);
			TransformPoints(destSpace, srcSpace, points);
			for (int i = 0; i < pts.Length; i++)
				pts[i] = Point.Round(points[i]);
		}

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts)
		{
			if (!IsMono)
			{
				graphics.TransformPoints(destSpace, srcSpace, pts);
				return;
			}
			// libgdiplus (Mono) leaves the points as they are, so the world (Transform) and page
			// (PageUnit, PageScale) transforms are applied here.
			if (destSpace == srcSpace || pts.Length == 0)
				return;
			using (Matrix toDevice = GetMatrix(srcSpace))
			using (Matrix fromDevice = GetMatrix(destSpace))
			{
				fromDevice.Invert();
				toDevice.Multiply(fromDevice, MatrixOrder.Append);
				toDevice.TransformPoints(pts);
			}
		}

		/// <summary>
		/// Returns the matrix from a coordinate space to device pixels.
		/// </summary>
		private Matrix GetMatrix(CoordinateSpace space)
		{
			Matrix matrix = space == CoordinateSpace.World ? graphics.Transform : new Matrix();
			if (space != CoordinateSpace.Device)
			{
				float unitX, unitY;
				switch (graphics.PageUnit)
				{
					case GraphicsUnit.Point: unitX = graphics.DpiX / 72; unitY = graphics.DpiY / 72; break;
					case GraphicsUnit.Inch: unitX = graphics.DpiX; unitY = graphics.DpiY; break;
					case GraphicsUnit.Document: unitX = graphics.DpiX / 300; unitY = graphics.DpiY / 300; break;
					case GraphicsUnit.Millimeter: unitX = graphics.DpiX / 25.4f; unitY = graphics.DpiY / 25.4f; break;
					default: unitX = unitY = 1; break;
				}
				matrix.Scale(unitX * graphics.PageScale, unitY * graphics.PageScale, MatrixOrder.Append);
			}
			return matrix;
		}

		private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

		public void MultiplyTransform(Matrix matrix, MatrixOrder order)
		{
			graphics.MultiplyTransform(matrix, order);
		}

		public void MultiplyTransform(Matrix matrix)
		{
			graphics.MultiplyTransform(matrix);
		}

		public void RotateTransform(float angle, MatrixOrder order)
		{
			graphics.RotateTransform(angle, order);
		}

		public void RotateTransform(float angle)
		{
			graphics.RotateTransform(angle);
		}

		public void ScaleTransform(float sx, float sy, MatrixOrder order)
		{
			graphics.ScaleTransform(sx, sy, order);
		}

		public void ScaleTransform(float sx, float sy)
		{
			graphics.ScaleTransform(sx, sy);
		}

		public void TranslateTransform(float dx, float dy, MatrixOrder order)
		{
			graphics.TranslateTransform(dx, dy, order);
		}

		public void TranslateTransform(float dx, float dy)
		{
			graphics.TranslateTransform(dx, dy);
		}

		public void ResetTransform()
		{
			graphics.ResetTransform();
		}

		public bool SupportsPenWidth0()
		{
			// GDI+ draws a zero-width pen one device pixel wide.
			return true;
		}

		public bool TransformsPenWidth()
		{
			return true;
		}

		public void PushOpacity(float opacity)
		{
			// GDI+ has no group opacity; the layer is drawn opaque.
		}

		public void PopOpacity()
		{
		}

	}
}
