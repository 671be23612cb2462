using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Text;
using IxvoTran.Drawing;

namespace IxvoTran.Pdf
{
	/// <summary>
	/// An <see cref="IGraphics"/> surface that writes what is drawn on it to a PDF document. The
	/// components draw on it as on GdiGraphics; each call adds a path, text or image object to the
	/// current page, and the file is written when the instance is disposed.
	/// </summary>
	/// <remarks>
	/// Coordinates are in <see cref="PageUnit"/>, transformed by <see cref="Transform"/>; the page
	/// matrix maps them to points (times <see cref="UnitScale"/> and <see cref="UserScale"/>) and
	/// moves the page's rectangle, given in points to <see cref="CreatePage"/>, inside the
	/// margins. Transform and clip are kept by a GDI+ graphics of one pixel, so that Save/Restore
	/// and Clip behave as on the screen; text is measured in pixels and converted to page units.
	/// </remarks>
	public class PdfGraphics : IGraphics, IDisposable
	{
		#region Static settings

		/// <summary>
		/// A font family used in place of every font's own family, or empty.
		/// </summary>
		public static string OverrideFontFamily = "";

		/// <summary>
		/// Tells for a font name whether the font's file is embedded; null embeds none.
		/// </summary>
		public static Func<string, bool> EmbedFont;

		/// <summary>
		/// The font records file of the thread's documents.
		/// </summary>
		public static string FontCachePath
		{
			get { Globals.InitThread(); return Globals.FontCachePath; }
			set { Globals.InitThread(); Globals.FontCachePath = value; }
		}

		/// <summary>
		/// Keeps the thread's documents from calling gdi32 (font files and glyph indices).
		/// </summary>
		public static bool SuppressUnmanagedCode
		{
			get { Globals.InitThread(); return Globals.SuppressUnmanagedCode; }
			set { Globals.InitThread(); Globals.SuppressUnmanagedCode = value; }
		}

		#endregion

		#region Construction

		/// <summary>
		/// Creates a PDF surface whose document is written to a file when disposed.
		/// </summary>
		/// <param name="documentRect">The bounds of the content, in page units.</param>
		/// <param name="filePath">The file to write.</param>
		public PdfGraphics(RectangleF documentRect, string filePath)
			: this(documentRect)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");
			this.filePath = filePath;
		}

		/// <summary>
		/// Creates a PDF surface whose document is written to a stream when disposed.
		/// </summary>
		public PdfGraphics(RectangleF documentRect, Stream stream)
			: this(documentRect)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			this.stream = stream;
		}

		private PdfGraphics(RectangleF documentRect)
		{
			Globals.InitThread();
			measure = new GdiGraphics();
			measure.PageUnit = GraphicsUnit.Point;
			this.documentRect = documentRect;
			Globals.DocumentRect = documentRect;
			Globals.InitialRect = documentRect;
			Globals.Graphics = this;
			document = new PdfDocument(this);
		}

		/// <summary>
		/// Writes the document and releases the measuring surface. A document without pages gets
		/// one page of the document's bounds.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;

			try
			{
				Activate();
				EnsurePage();
				if (filePath != null)
					document.Save(filePath);
				else
					document.Save(stream);
			}
			finally
			{
				measure.Dispose();
				if (pixelMeasure != null)
				{
					pixelMeasure.Dispose();
					pixelBitmap.Dispose();
				}
				if (Globals.Graphics == this)
					Globals.Graphics = null;
			}
		}

		#endregion

		#region Document and pages

		/// <summary>
		/// Sets the bounds of the content, in page units.
		/// </summary>
		public void ReArrange(RectangleF rect)
		{
			documentRect = rect;
			Globals.DocumentRect = rect;
		}

		/// <summary>
		/// Adds a page that shows the given rectangle (in points), surrounded by the margins, and
		/// makes it the page that is drawn on.
		/// </summary>
		public void CreatePage(RectangleF pageRect)
		{
			Activate();
			document.CreatePage(pageRect);
		}

		/// <summary>
		/// Adds a page as CreatePage does; a landscape page swaps the rectangle's width and height.
		/// </summary>
		public void AddPage(RectangleF pageRect, PageOrientation orientation)
		{
			Activate();
			document.AddPage(pageRect, orientation);
		}

		/// <summary>
		/// The bounds of the content, in page units.
		/// </summary>
		public RectangleF DocumentRect
		{
			get { return documentRect; }
		}

		public PageSize PageFormat
		{
			get { return pageFormat; }
			set { pageFormat = value; }
		}

		public PageOrientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// The page size in points: that of the paper format in the current orientation; for
		/// Auto, Custom, Default and Scaling, the content bounds and the margins.
		/// </summary>
		public SizeF PageSize
		{
			get
			{
				switch (pageFormat)
				{
					case IxvoTran.Pdf.PageSize.Auto:
					case IxvoTran.Pdf.PageSize.Custom:
					case IxvoTran.Pdf.PageSize.Default:
					case IxvoTran.Pdf.PageSize.Scaling:
						return new SizeF(
							documentRect.Width * OverallScale + MarginLeft + MarginRight,
							documentRect.Height * OverallScale + MarginTop + MarginBottom);
					default:
						return Globals.GetPageSize(pageFormat, orientation);
				}
			}
		}

		/// <summary>
		/// The page margins, in points.
		/// </summary>
		public Margins PageMargins
		{
			get { return pageMargins; }
			set { pageMargins = value ?? new Margins(0, 0, 0, 0); }
		}

		public float MarginLeft { get { return pageMargins.Left; } }

		public float MarginTop { get { return pageMargins.Top; } }

		public float MarginRight { get { return pageMargins.Right; } }

		public float MarginBottom { get { return pageMargins.Bottom; } }

		/// <summary>
		/// Points per page unit.
		/// </summary>
		public float UnitScale
		{
			get { return Unit2Unit(1, pageUnit, GraphicsUnit.Point, GraphicsUnit.Pixel); }
		}

		/// <summary>
		/// A scale applied to the content besides the unit conversion.
		/// </summary>
		public float UserScale
		{
			get { return userScale; }
			set { userScale = value; }
		}

		public float OverallScale
		{
			get { return UnitScale * UserScale; }
		}

		/// <summary>
		/// The rotation of the current transform, in degrees.
		/// </summary>
		public float RotationAngle
		{
			get
			{
				float[] m = TransformMatrix.Elements;
				return (float)(Math.Atan2(m[1], m[0]) * 180 / Math.PI);
			}
		}

		public Matrix TransformMatrix
		{
			get { return measure.Transform; }
		}

		public bool HatchAsImage
		{
			get { return hatchAsImage; }
			set { hatchAsImage = value; }
		}

		/// <summary>
		/// The side of a hatch tile, in points.
		/// </summary>
		public int HatchSize
		{
			get { return hatchSize; }
			set { hatchSize = value; }
		}

		public bool ImagesAsJPEG
		{
			get { return Globals.EncodeImagesAsJPEG; }
			set { Globals.EncodeImagesAsJPEG = value; }
		}

		/// <summary>
		/// JPEG quality, 0 to 100.
		/// </summary>
		public int ImageQuality
		{
			get { return Globals.ImageQuality; }
			set { Globals.ImageQuality = value; }
		}

		/// <summary>
		/// Whether each text picks the code page that holds its characters.
		/// </summary>
		public bool AutoDetectEncoding
		{
			get { return Globals.AutoDetectEncoding; }
			set { Globals.AutoDetectEncoding = value; }
		}

		/// <summary>
		/// The encoding of texts when detection is off or finds none.
		/// </summary>
		public Encoding DefaultEncoding
		{
			get { return Globals.DefaultEncoding; }
			set { Globals.DefaultEncoding = value; }
		}

		/// <summary>
		/// Writes texts as one stream each without clipping, for PostScript printers.
		/// </summary>
		public bool KeepPostScriptCompatibility
		{
			get { return keepPostScriptCompatibility; }
			set { keepPostScriptCompatibility = value; }
		}

		/// <summary>
		/// Whether an image drawn twice on a page is written once.
		/// </summary>
		public bool ReuseImages
		{
			get { return reuseImages; }
			set { reuseImages = value; }
		}

		/// <summary>
		/// The GDI+ surface that keeps the transform and clip and measures text.
		/// </summary>
		public GdiGraphics Graphics
		{
			get { return measure; }
		}

		public bool HasHyperlink
		{
			get { return url != null; }
		}

		public string Url
		{
			get { return url; }
		}

		#endregion

		#region Unit conversion

		public static RectangleF ConvertRect(float scale, RectangleF rect)
		{
			return new RectangleF(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
		}

		public static RectangleF ConvertRect(GraphicsUnit fromUnit, GraphicsUnit toUnit, RectangleF rect)
		{
			return ConvertRect(Unit2Unit(1, fromUnit, toUnit, GraphicsUnit.Pixel), rect);
		}

		public static float Unit2Unit(float value, GraphicsUnit fromUnit, GraphicsUnit toUnit, GraphicsUnit worldUnit)
		{
			return (float)Tools.Unit2Unit(value, fromUnit, toUnit, worldUnit);
		}

		#endregion

		#region Services of the PDF objects

		/// <summary>
		/// The clip as a PDF clipping path ("... re W n"), empty without a clip. The rectangles
		/// are in page units, or in world units (under the current transform) for texts.
		/// </summary>
		internal string GetClipPathString(bool world)
		{
			Graphics g = measure.Graphics;
			using (Region clip = g.Clip)
			{
				if (clip.IsInfinite(g))
					return "";

				RectangleF[] rects = clip.GetRegionScans(world ? new Matrix() : g.Transform);
				if (rects.Length == 0)
					return "0 0 0 0 re W n\r\n";

				StringBuilder result = new StringBuilder();
				foreach (RectangleF rect in rects)
					result.AppendFormat(Globals.Helper.NumberFi, "{0} {1} {2} {3} re\r\n", rect.X, rect.Y, rect.Width, rect.Height);
				result.Append("W n\r\n");
				return result.ToString();
			}
		}

		/// <summary>
		/// The box of a text drawn at a point: its measured size, placed by the format's
		/// alignments around the point.
		/// </summary>
		internal RectangleF GetTextRect(float x, float y, string text, Font font, StringFormat format)
		{
			SizeF size = MeasureText(text, font, SizeF.Empty, format);
			float left = x;
			float top = y;
			if (format != null)
			{
				if (format.Alignment == StringAlignment.Center)
					left -= size.Width / 2;
				else if (format.Alignment == StringAlignment.Far)
					left -= size.Width;
				if (format.LineAlignment == StringAlignment.Center)
					top -= size.Height / 2;
				else if (format.LineAlignment == StringAlignment.Far)
					top -= size.Height;
			}
			return new RectangleF(left, top, size.Width, size.Height);
		}

		/// <summary>
		/// Breaks a text into the lines drawn in layoutRect: at line breaks, and between words
		/// where a line would grow wider than the rectangle (unless the format says NoWrap or the
		/// rectangle has no width). Each line rectangle starts at the line's left end on its
		/// baseline (Y), placed by the format's horizontal and vertical alignments.
		/// </summary>
		internal void ParseText(Font font, Brush brush, string text, StringFormat format, RectangleF layoutRect,
			ref RectangleF[] lineRects, ref string[] lines)
		{
			Graphics g = measure.Graphics;
			if (format == null)
				format = StringFormat.GenericDefault;
			bool wrap = (format.FormatFlags & StringFormatFlags.NoWrap) == 0 && layoutRect.Width > 0;

			List<string> result = new List<string>();
			string[] paragraphs = (text ?? "").Replace("\r\n", "\n").Split('\n');
			foreach (string paragraph in paragraphs)
			{
				if (!wrap)
				{
					result.Add(paragraph);
					continue;
				}

				string current = "";
				foreach (string word in paragraph.Split(' '))
				{
					string candidate = current.Length == 0 ? word : current + " " + word;
					if (current.Length == 0 || MeasureLine(g, candidate, font) <= layoutRect.Width)
					{
						current = candidate;
					}
					else
					{
						result.Add(current);
						current = word;
					}
				}
				result.Add(current);
			}

			FontFamily family = font.FontFamily;
			FontStyle style = family.IsStyleAvailable(font.Style) ? font.Style : FontStyle.Regular;
			float lineHeight = font.GetHeight(g);
			float ascent = lineHeight * family.GetCellAscent(style) / family.GetLineSpacing(style);

			float top = layoutRect.Top;
			if (layoutRect.Height > 0)
			{
				float free = layoutRect.Height - lineHeight * result.Count;
				if (format.LineAlignment == StringAlignment.Center)
					top += free / 2;
				else if (format.LineAlignment == StringAlignment.Far)
					top += free;
			}

			lines = result.ToArray();
			lineRects = new RectangleF[lines.Length];
			for (int i = 0; i < lines.Length; i++)
			{
				float width = MeasureLine(g, lines[i], font);
				float left = layoutRect.Left;
				if (layoutRect.Width > 0)
				{
					if (format.Alignment == StringAlignment.Center)
						left += (layoutRect.Width - width) / 2;
					else if (format.Alignment == StringAlignment.Far)
						left += layoutRect.Width - width;
				}
				lineRects[i] = new RectangleF(left, top + i * lineHeight + ascent, width, lineHeight);
			}
		}

		private float MeasureLine(Graphics g, string line, Font font)
		{
			if (line.Length == 0)
				return 0;
			return MeasureText(line, font, SizeF.Empty, StringFormat.GenericTypographic).Width;
		}

		/// <summary>
		/// Measures text on a Pixel-unit surface and converts the result to page units (a World
		/// font is already in page units). libgdiplus (Mono) measures in pixels whatever the page
		/// unit, so the conversion is done here for both platforms.
		/// </summary>
		private SizeF MeasureText(string text, Font font, SizeF layoutArea, StringFormat format)
		{
			int charactersFitted, linesFilled;
			return MeasureText(text, font, layoutArea, format, out charactersFitted, out linesFilled);
		}

		private SizeF MeasureText(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
		{
			float k = (font.Unit == GraphicsUnit.World || pageUnit == GraphicsUnit.World) ? 1 :
				Unit2Unit(1, GraphicsUnit.Pixel, pageUnit, GraphicsUnit.Pixel);
			if (pixelMeasure == null)
			{
				pixelBitmap = new Bitmap(1, 1);
				pixelMeasure = System.Drawing.Graphics.FromImage(pixelBitmap);
				pixelMeasure.PageUnit = GraphicsUnit.Pixel;
			}
			SizeF size = pixelMeasure.MeasureString(text ?? "", font, new SizeF(layoutArea.Width / k, layoutArea.Height / k),
				format ?? StringFormat.GenericDefault, out charactersFitted, out linesFilled);
			return new SizeF(size.Width * k, size.Height * k);
		}

		/// <summary>
		/// Makes this document the one the thread's PDF objects read their state from.
		/// </summary>
		private void Activate()
		{
			Globals.Graphics = this;
			Globals.Helper = document._helper;
			Globals.CurrentTransform = measure.Transform;
		}

		/// <summary>
		/// The page drawn on; without one, a page of the document's bounds (in points) is added,
		/// or of the page size when the bounds are empty.
		/// </summary>
		private PdfPage EnsurePage()
		{
			if (document._pages.Count == 0)
			{
				RectangleF rect = ConvertRect(OverallScale, documentRect);
				if (rect.Width <= 0 || rect.Height <= 0)
					rect = new RectangleF(PointF.Empty, Globals.GetPageSize(pageFormat, orientation));
				document.CreatePage(rect);
			}
			return document.ActivePage;
		}

		private PdfPage StartDrawing()
		{
			if (disposed)
				throw new ObjectDisposedException("PdfGraphics");
			Activate();
			return EnsurePage();
		}

		#endregion

		#region Drawing objects

		private void AddPath(GraphicsPath path, Pen pen)
		{
			if (path.PointCount < 2 || pen == null)
				return;
			StartDrawing().AddObject(path, ApplyOpacity(pen));
		}

		private void AddPath(GraphicsPath path, Brush brush)
		{
			if (path.PointCount < 2 || brush == null)
				return;
			StartDrawing().AddObject(path, ApplyOpacity(brush));
		}

		private void AddText(string text, Font font, Brush brush, RectangleF layout, StringFormat format, bool noClip)
		{
			if (string.IsNullOrEmpty(text) || font == null || brush == null)
				return;

			PdfPage page = StartDrawing();
			format = format ?? StringFormat.GenericDefault;
			PdfText pdfText = (layout.Width <= 0 || layout.Height <= 0) ?
				new PdfText(page, font, ApplyOpacity(brush), text, format, layout.Location) :
				new PdfText(page, font, ApplyOpacity(brush), text, format, layout);
			pdfText.NoClip = noClip;
			page.AddObject(pdfText);
		}

		private void AddText(string text, Font font, Brush brush, PointF point, StringFormat format)
		{
			if (string.IsNullOrEmpty(text) || font == null || brush == null)
				return;

			PdfPage page = StartDrawing();
			page.AddObject(new PdfText(page, font, ApplyOpacity(brush), text, format ?? StringFormat.GenericDefault, point));
		}

		private void AddImage(Image image, RectangleF rect)
		{
			if (image == null)
				return;
			StartDrawing().AddImage(image, rect);
		}

		/// <summary>
		/// The part of an image inside srcRect (in srcUnit) as a bitmap of its own.
		/// </summary>
		private static Image CropImage(Image image, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			RectangleF pixels = srcUnit == GraphicsUnit.Pixel ? srcRect :
				ConvertRect(Unit2Unit(1, srcUnit, GraphicsUnit.Pixel, GraphicsUnit.Pixel), srcRect);
			Bitmap result = new Bitmap(Math.Max(1, (int)Math.Round(pixels.Width)), Math.Max(1, (int)Math.Round(pixels.Height)), PixelFormat.Format32bppArgb);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(result))
			{
				g.Clear(Color.Transparent);
				g.DrawImage(image, new RectangleF(0, 0, result.Width, result.Height), pixels, GraphicsUnit.Pixel);
			}
			return result;
		}

		private static RectangleF PointsToRect(PointF[] points)
		{
			// The first three points are the upper left, upper right and lower left corners.
			PointF p0 = points[0], p1 = points[1], p2 = points[2];
			float width = (float)Math.Sqrt((p1.X - p0.X) * (p1.X - p0.X) + (p1.Y - p0.Y) * (p1.Y - p0.Y));
			float height = (float)Math.Sqrt((p2.X - p0.X) * (p2.X - p0.X) + (p2.Y - p0.Y) * (p2.Y - p0.Y));
			return new RectangleF(p0.X, p0.Y, width, height);
		}

		private static PointF[] ToPointF(Point[] points)
		{
			return Array.ConvertAll(points, p => (PointF)p);
		}

		#endregion

		#region Opacity

		private Pen ApplyOpacity(Pen pen)
		{
			if (opacity >= 1 || pen.PenType != PenType.SolidColor)
				return pen;
			Pen result = (Pen)pen.Clone();
			result.Color = Color.FromArgb((int)(pen.Color.A * opacity), pen.Color);
			return result;
		}

		private Brush ApplyOpacity(Brush brush)
		{
			SolidBrush solid = brush as SolidBrush;
			if (opacity >= 1 || solid == null)
				return brush;
			return new SolidBrush(Color.FromArgb((int)(solid.Color.A * opacity), solid.Color));
		}

		/// <summary>
		/// Solid pens and brushes drawn until the matching PopOpacity get their alpha multiplied
		/// by opacity.
		/// </summary>
		public void PushOpacity(float opacity)
		{
			opacityStack.Push(this.opacity);
			this.opacity *= opacity;
		}

		public void PopOpacity()
		{
			if (opacityStack.Count > 0)
				opacity = opacityStack.Pop();
		}

		#endregion

		#region IGraphics: state

		public CompositingMode CompositingMode
		{
			get { return measure.CompositingMode; }
			set { measure.CompositingMode = value; }
		}

		public CompositingQuality CompositingQuality
		{
			get { return measure.CompositingQuality; }
			set { measure.CompositingQuality = value; }
		}

		public float DpiX { get { return measure.DpiX; } }

		public float DpiY { get { return measure.DpiY; } }

		public float PageScale
		{
			get { return measure.PageScale; }
			set { measure.PageScale = value; }
		}

		public Point RenderingOrigin
		{
			get { return measure.RenderingOrigin; }
			set { measure.RenderingOrigin = value; }
		}

		/// <summary>
		/// The unit of coordinates; World is measured as Pixel.
		/// </summary>
		public GraphicsUnit PageUnit
		{
			get { return pageUnit; }
			set
			{
				pageUnit = value;
				measure.PageUnit = value == GraphicsUnit.World ? GraphicsUnit.Pixel : value;
			}
		}

		public PixelOffsetMode PixelOffsetMode
		{
			get { return measure.PixelOffsetMode; }
			set { measure.PixelOffsetMode = value; }
		}

		public InterpolationMode InterpolationMode
		{
			get { return measure.InterpolationMode; }
			set { measure.InterpolationMode = value; }
		}

		/// <summary>
		/// The clip bounds; the measuring surface's own one-pixel bounds do not limit them.
		/// </summary>
		public RectangleF VisibleClipBounds
		{
			get { return measure.Graphics.ClipBounds; }
		}

		public Region Clip
		{
			get { return measure.Clip; }
			set { measure.Clip = value; }
		}

		public RectangleF ClipBounds
		{
			get { return measure.ClipBounds; }
		}

		public bool IsClipEmpty
		{
			get { return measure.IsClipEmpty; }
		}

		public bool IsVisibleClipEmpty
		{
			get
			{
				using (Region clip = measure.Graphics.Clip)
					return clip.IsEmpty(measure.Graphics);
			}
		}

		public SmoothingMode SmoothingMode
		{
			get { return measure.SmoothingMode; }
			set { measure.SmoothingMode = value; }
		}

		public int TextContrast
		{
			get { return measure.TextContrast; }
			set { measure.TextContrast = value; }
		}

		public TextRenderingHint TextRenderingHint
		{
			get { return measure.TextRenderingHint; }
			set { measure.TextRenderingHint = value; }
		}

		public Matrix Transform
		{
			get { return measure.Transform; }
			set { measure.Transform = value; }
		}

		public void AddMetafileComment(byte[] data)
		{
		}

		public GraphicsContainer BeginContainer()
		{
			return measure.BeginContainer();
		}

		public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
		{
			return measure.BeginContainer(dstrect, srcrect, unit);
		}

		public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
		{
			return measure.BeginContainer(dstrect, srcrect, unit);
		}

		public void EndContainer(GraphicsContainer container)
		{
			measure.EndContainer(container);
		}

		/// <summary>
		/// Paths and texts drawn until EndHyperLink get a link annotation to url.
		/// </summary>
		public void BeginHyperLink(string url, string toolTip)
		{
			this.url = url;
		}

		public void EndHyperLink()
		{
			url = null;
		}

		public GraphicsState Save()
		{
			return measure.Save();
		}

		public void Restore(GraphicsState state)
		{
			measure.Restore(state);
		}

		public void Flush(FlushIntention intention)
		{
		}

		public void Flush()
		{
		}

		public IntPtr GetHdc()
		{
			return measure.GetHdc();
		}

		public void ReleaseHdc(IntPtr hdc)
		{
			measure.ReleaseHdc(hdc);
		}

		public void ReleaseHdcInternal(IntPtr hdc)
		{
			measure.ReleaseHdcInternal(hdc);
		}

		/// <summary>
		/// Widths are written in world units and follow the transform; a zero width becomes one
		/// unit wide, not one device pixel.
		/// </summary>
		public bool SupportsPenWidth0()
		{
			return false;
		}

		public bool TransformsPenWidth()
		{
			return true;
		}

		#endregion

		#region IGraphics: clip and transform

		public void IntersectClip(Region region) { measure.IntersectClip(region); }

		public void IntersectClip(RectangleF rect) { measure.IntersectClip(rect); }

		public void IntersectClip(Rectangle rect) { measure.IntersectClip(rect); }

		public void ExcludeClip(Region region) { measure.ExcludeClip(region); }

		public void ExcludeClip(Rectangle rect) { measure.ExcludeClip(rect); }

		public void SetClip(Region region, CombineMode combineMode) { measure.SetClip(region, combineMode); }

		public void SetClip(GraphicsPath path, CombineMode combineMode) { measure.SetClip(path, combineMode); }

		public void SetClip(GraphicsPath path) { measure.SetClip(path); }

		public void SetClip(RectangleF rect, CombineMode combineMode) { measure.SetClip(rect, combineMode); }

		public void SetClip(RectangleF rect) { measure.SetClip(rect); }

		public void SetClip(Rectangle rect, CombineMode combineMode) { measure.SetClip(rect, combineMode); }

		public void SetClip(Rectangle rect) { measure.SetClip(rect); }

		public void SetClip(IGraphics g, CombineMode combineMode) { measure.SetClip(g.Clip, combineMode); }

		public void SetClip(IGraphics g) { measure.SetClip(g.Clip, CombineMode.Replace); }

		public void ResetClip() { measure.ResetClip(); }

		public void TranslateClip(int dx, int dy) { measure.TranslateClip(dx, dy); }

		public void TranslateClip(float dx, float dy) { measure.TranslateClip(dx, dy); }

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts) { measure.TransformPoints(destSpace, srcSpace, pts); }

		public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts) { measure.TransformPoints(destSpace, srcSpace, pts); }

		public void MultiplyTransform(Matrix matrix, MatrixOrder order) { measure.MultiplyTransform(matrix, order); }

		public void MultiplyTransform(Matrix matrix) { measure.MultiplyTransform(matrix); }

		public void RotateTransform(float angle, MatrixOrder order) { measure.RotateTransform(angle, order); }

		public void RotateTransform(float angle) { measure.RotateTransform(angle); }

		public void ScaleTransform(float sx, float sy, MatrixOrder order) { measure.ScaleTransform(sx, sy, order); }

		public void ScaleTransform(float sx, float sy) { measure.ScaleTransform(sx, sy); }

		public void TranslateTransform(float dx, float dy, MatrixOrder order) { measure.TranslateTransform(dx, dy, order); }

		public void TranslateTransform(float dx, float dy) { measure.TranslateTransform(dx, dy); }

		public void ResetTransform() { measure.ResetTransform(); }

		#endregion

		#region IGraphics: measuring

		public float GetFontHeight(Font font) { return measure.GetFontHeight(font); }

		public Color GetNearestColor(Color color) { return color; }

		public bool IsVisible(RectangleF rect)
		{
			using (Region clip = measure.Graphics.Clip)
				return clip.IsVisible(rect);
		}

		public bool IsVisible(float x, float y, float width, float height) { return IsVisible(new RectangleF(x, y, width, height)); }

		public bool IsVisible(Rectangle rect) { return IsVisible((RectangleF)rect); }

		public bool IsVisible(int x, int y, int width, int height) { return IsVisible(new RectangleF(x, y, width, height)); }

		public bool IsVisible(PointF pt)
		{
			using (Region clip = measure.Graphics.Clip)
				return clip.IsVisible(pt);
		}

		public bool IsVisible(float x, float y) { return IsVisible(new PointF(x, y)); }

		public bool IsVisible(Point pt) { return IsVisible((PointF)pt); }

		public bool IsVisible(int x, int y) { return IsVisible(new PointF(x, y)); }

		public RectangleF[] MeasureCharacterRanges(string text, Font fnt, RectangleF lRect, StringFormat sf) { return measure.MeasureCharacterRanges(text, fnt, lRect, sf); }

		public SizeF MeasureString(string text, Font font, int width, StringFormat format) { return MeasureText(text, font, new SizeF(width, 0), format); }

		public SizeF MeasureString(string text, Font font, int width) { return MeasureText(text, font, new SizeF(width, 0), null); }

		public SizeF MeasureString(string text, Font font) { return MeasureText(text, font, SizeF.Empty, null); }

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat) { return MeasureText(text, font, layoutArea, stringFormat); }

		public SizeF MeasureString(string text, Font font, SizeF layoutArea) { return MeasureText(text, font, layoutArea, null); }

		public SizeF MeasureString(string text, Font font, PointF origin, StringFormat stringFormat) { return MeasureText(text, font, SizeF.Empty, stringFormat); }

		public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat stringFormat, out int charactersFitted, out int linesFilled)
		{
			return MeasureText(text, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
		}

		#endregion

		#region IGraphics: lines and outlines

		public void Clear(Color color)
		{
			using (SolidBrush brush = new SolidBrush(color))
				FillRectangle(brush, documentRect);
		}

		public void DrawArc(Pen pen, Rectangle rect, float startAngle, float sweepAngle) { DrawArc(pen, (RectangleF)rect, startAngle, sweepAngle); }

		public void DrawArc(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle) { DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle) { DrawArc(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddArc(rect, startAngle, sweepAngle);
				AddPath(path, pen);
			}
		}

		public void DrawBezier(Pen pen, Point pt1, Point pt2, Point pt3, Point pt4) { DrawBezier(pen, (PointF)pt1, pt2, pt3, pt4); }

		public void DrawBezier(Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			DrawBezier(pen, new PointF(x1, y1), new PointF(x2, y2), new PointF(x3, y3), new PointF(x4, y4));
		}

		public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddBezier(pt1, pt2, pt3, pt4);
				AddPath(path, pen);
			}
		}

		public void DrawBeziers(Pen pen, Point[] points) { DrawBeziers(pen, ToPointF(points)); }

		public void DrawBeziers(Pen pen, PointF[] points)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddBeziers(points);
				AddPath(path, pen);
			}
		}

		public void DrawClosedCurve(Pen pen, Point[] points, float tension, FillMode fillmode) { DrawClosedCurve(pen, ToPointF(points), tension, fillmode); }

		public void DrawClosedCurve(Pen pen, Point[] points) { DrawClosedCurve(pen, ToPointF(points)); }

		public void DrawClosedCurve(Pen pen, PointF[] points) { DrawClosedCurve(pen, points, 0.5f, FillMode.Alternate); }

		public void DrawClosedCurve(Pen pen, PointF[] points, float tension, FillMode fillmode)
		{
			using (GraphicsPath path = new GraphicsPath(fillmode))
			{
				path.AddClosedCurve(points, tension);
				AddPath(path, pen);
			}
		}

		public void DrawCurve(Pen pen, Point[] points, int offset, int numberOfSegments, float tension) { DrawCurve(pen, ToPointF(points), offset, numberOfSegments, tension); }

		public void DrawCurve(Pen pen, Point[] points, float tension) { DrawCurve(pen, ToPointF(points), tension); }

		public void DrawCurve(Pen pen, Point[] points) { DrawCurve(pen, ToPointF(points)); }

		public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments) { DrawCurve(pen, points, offset, numberOfSegments, 0.5f); }

		public void DrawCurve(Pen pen, PointF[] points) { DrawCurve(pen, points, 0.5f); }

		public void DrawCurve(Pen pen, PointF[] points, float tension) { DrawCurve(pen, points, 0, points.Length - 1, tension); }

		public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddCurve(points, offset, numberOfSegments, tension);
				AddPath(path, pen);
			}
		}

		public void DrawEllipse(Pen pen, int x, int y, int width, int height) { DrawEllipse(pen, new RectangleF(x, y, width, height)); }

		public void DrawEllipse(Pen pen, Rectangle rect) { DrawEllipse(pen, (RectangleF)rect); }

		public void DrawEllipse(Pen pen, float x, float y, float width, float height) { DrawEllipse(pen, new RectangleF(x, y, width, height)); }

		public void DrawEllipse(Pen pen, RectangleF rect)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(rect);
				AddPath(path, pen);
			}
		}

		public void DrawLine(Pen pen, Point pt1, Point pt2) { DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y); }

		public void DrawLine(Pen pen, int x1, int y1, int x2, int y2) { DrawLine(pen, (float)x1, y1, x2, y2); }

		public void DrawLine(Pen pen, PointF pt1, PointF pt2) { DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y); }

		public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddLine(x1, y1, x2, y2);
				AddPath(path, pen);
			}
		}

		public void DrawLines(Pen pen, Point[] points) { DrawLines(pen, ToPointF(points)); }

		public void DrawLines(Pen pen, PointF[] points)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddLines(points);
				AddPath(path, pen);
			}
		}

		public void DrawPath(Pen pen, GraphicsPath path)
		{
			if (path != null)
				AddPath(path, pen);
		}

		public void DrawPie(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle) { DrawPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void DrawPie(Pen pen, Rectangle rect, float startAngle, float sweepAngle) { DrawPie(pen, (RectangleF)rect, startAngle, sweepAngle); }

		public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle) { DrawPie(pen, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
				AddPath(path, pen);
			}
		}

		public void DrawPolygon(Pen pen, Point[] points) { DrawPolygon(pen, ToPointF(points)); }

		public void DrawPolygon(Pen pen, PointF[] points)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPolygon(points);
				AddPath(path, pen);
			}
		}

		public void DrawRectangle(Pen pen, int x, int y, int width, int height) { DrawRectangle(pen, new RectangleF(x, y, width, height)); }

		public void DrawRectangle(Pen pen, float x, float y, float width, float height) { DrawRectangle(pen, new RectangleF(x, y, width, height)); }

		public void DrawRectangle(Pen pen, Rectangle rect) { DrawRectangle(pen, (RectangleF)rect); }

		public void DrawRectangle(Pen pen, RectangleF rect)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddRectangle(rect);
				AddPath(path, pen);
			}
		}

		public void DrawRectangles(Pen pen, Rectangle[] rects)
		{
			foreach (Rectangle rect in rects)
				DrawRectangle(pen, rect);
		}

		public void DrawRectangles(Pen pen, RectangleF[] rects)
		{
			foreach (RectangleF rect in rects)
				DrawRectangle(pen, rect);
		}

		#endregion

		#region IGraphics: text

		public void DrawString(string value, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			AddText(value, font, brush, layoutRectangle, format, false);
		}

		public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle)
		{
			AddText(s, font, brush, layoutRectangle, null, false);
		}

		public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
		{
			AddText(s, font, brush, point, format);
		}

		public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
		{
			AddText(s, font, brush, new PointF(x, y), format);
		}

		public void DrawString(string s, Font font, Brush brush, PointF point)
		{
			AddText(s, font, brush, point, null);
		}

		public void DrawString(string s, Font font, Brush brush, float x, float y)
		{
			AddText(s, font, brush, new PointF(x, y), null);
		}

		/// <summary>
		/// Draws a text as DrawString does, without the page's clip (for headers and footers in
		/// the margins).
		/// </summary>
		public void DrawStringNoClip(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
		{
			AddText(s, font, brush, layoutRectangle, format, true);
		}

		#endregion

		#region IGraphics: images

		public void DrawIcon(Icon icon, Rectangle targetRect)
		{
			using (Bitmap bitmap = icon.ToBitmap())
				DrawImage(bitmap, targetRect);
		}

		public void DrawIcon(Icon icon, int x, int y)
		{
			using (Bitmap bitmap = icon.ToBitmap())
				DrawImage(bitmap, x, y);
		}

		public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
		{
			using (Bitmap bitmap = icon.ToBitmap())
				DrawImage(bitmap, targetRect.X, targetRect.Y);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			DrawImage(image, (RectangleF)destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
		{
			DrawImage(image, (RectangleF)destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			DrawImage(image, (RectangleF)destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
		{
			DrawImage(image, (RectangleF)destRect, new RectangleF(srcX, srcY, srcWidth, srcHeight), srcUnit);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			DrawImage(image, PointsToRect(ToPointF(destPoints)), srcRect, srcUnit);
		}

		public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			DrawImage(image, PointsToRect(ToPointF(destPoints)), srcRect, srcUnit);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes imageAttrs)
		{
			DrawImage(image, PointsToRect(destPoints), srcRect, srcUnit);
		}

		public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			DrawImage(image, PointsToRect(destPoints), srcRect, srcUnit);
		}

		public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			DrawImage(image, (RectangleF)destRect, srcRect, srcUnit);
		}

		public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			if (image == null)
				return;
			AddImage(CropImage(image, srcRect, srcUnit), destRect);
		}

		public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
		{
			DrawImage(image, (float)x, y, srcRect, srcUnit);
		}

		public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
		{
			if (image == null)
				return;
			DrawImage(CropImage(image, srcRect, srcUnit), x, y);
		}

		public void DrawImage(Image image, Point[] destPoints) { DrawImage(image, PointsToRect(ToPointF(destPoints))); }

		public void DrawImage(Image image, PointF[] destPoints) { DrawImage(image, PointsToRect(destPoints)); }

		public void DrawImage(Image image, int x, int y, int width, int height) { DrawImage(image, new RectangleF(x, y, width, height)); }

		public void DrawImage(Image image, Rectangle rect) { DrawImage(image, (RectangleF)rect); }

		public void DrawImage(Image image, int x, int y) { DrawImage(image, (float)x, y); }

		public void DrawImage(Image image, Point p) { DrawImage(image, (float)p.X, p.Y); }

		public void DrawImage(Image image, float x, float y, float width, float height) { DrawImage(image, new RectangleF(x, y, width, height)); }

		public void DrawImage(Image image, RectangleF rect) { AddImage(image, rect); }

		/// <summary>
		/// Draws an image at its size in pixels, converted to the page unit.
		/// </summary>
		public void DrawImage(Image image, float x, float y)
		{
			if (image == null)
				return;
			StartDrawing().AddImage(image, new PointF(x, y));
		}

		public void DrawImage(Image image, PointF p) { DrawImage(image, p.X, p.Y); }

		public void DrawImageUnscaled(Image image, int x, int y, int width, int height) { DrawImage(image, x, y); }

		public void DrawImageUnscaled(Image image, Rectangle rect) { DrawImage(image, rect.X, rect.Y); }

		public void DrawImageUnscaled(Image image, int x, int y) { DrawImage(image, x, y); }

		public void DrawImageUnscaled(Image image, Point point) { DrawImage(image, point.X, point.Y); }

		#endregion

		#region IGraphics: fills

		public void FillClosedCurve(Brush brush, Point[] points, FillMode mode, float tension) { FillClosedCurve(brush, ToPointF(points), mode, tension); }

		public void FillClosedCurve(Brush brush, Point[] points, FillMode mode) { FillClosedCurve(brush, ToPointF(points), mode); }

		public void FillClosedCurve(Brush brush, Point[] points) { FillClosedCurve(brush, ToPointF(points)); }

		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode) { FillClosedCurve(brush, points, mode, 0.5f); }

		public void FillClosedCurve(Brush brush, PointF[] points) { FillClosedCurve(brush, points, FillMode.Alternate, 0.5f); }

		public void FillClosedCurve(Brush brush, PointF[] points, FillMode mode, float tension)
		{
			using (GraphicsPath path = new GraphicsPath(mode))
			{
				path.AddClosedCurve(points, tension);
				AddPath(path, brush);
			}
		}

		public void FillEllipse(Brush brush, int x, int y, int width, int height) { FillEllipse(brush, new RectangleF(x, y, width, height)); }

		public void FillEllipse(Brush brush, Rectangle rect) { FillEllipse(brush, (RectangleF)rect); }

		public void FillEllipse(Brush brush, float x, float y, float width, float height) { FillEllipse(brush, new RectangleF(x, y, width, height)); }

		public void FillEllipse(Brush brush, RectangleF rect)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(rect);
				AddPath(path, brush);
			}
		}

		public void FillPath(Brush brush, GraphicsPath path)
		{
			if (path != null)
				AddPath(path, brush);
		}

		public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle) { FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle) { FillPie(brush, new RectangleF(x, y, width, height), startAngle, sweepAngle); }

		public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle) { FillPie(brush, (RectangleF)rect, startAngle, sweepAngle); }

		private void FillPie(Brush brush, RectangleF rect, float startAngle, float sweepAngle)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPie(rect.X, rect.Y, rect.Width, rect.Height, startAngle, sweepAngle);
				AddPath(path, brush);
			}
		}

		public void FillPolygon(Brush brush, Point[] points, FillMode mode) { FillPolygon(brush, ToPointF(points), mode); }

		public void FillPolygon(Brush brush, Point[] points) { FillPolygon(brush, ToPointF(points)); }

		public void FillPolygon(Brush brush, PointF[] points) { FillPolygon(brush, points, FillMode.Alternate); }

		public void FillPolygon(Brush brush, PointF[] points, FillMode mode)
		{
			using (GraphicsPath path = new GraphicsPath(mode))
			{
				path.AddPolygon(points);
				AddPath(path, brush);
			}
		}

		public void FillRectangle(Brush brush, int x, int y, int width, int height) { FillRectangle(brush, new RectangleF(x, y, width, height)); }

		public void FillRectangle(Brush brush, Rectangle rect) { FillRectangle(brush, (RectangleF)rect); }

		public void FillRectangle(Brush brush, float x, float y, float width, float height) { FillRectangle(brush, new RectangleF(x, y, width, height)); }

		public void FillRectangle(Brush brush, RectangleF rect)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddRectangle(rect);
				AddPath(path, brush);
			}
		}

		public void FillRectangles(Brush brush, Rectangle[] rects)
		{
			foreach (Rectangle rect in rects)
				FillRectangle(brush, rect);
		}

		public void FillRectangles(Brush brush, RectangleF[] rects)
		{
			foreach (RectangleF rect in rects)
				FillRectangle(brush, rect);
		}

		public void FillRegion(Brush brush, Region region)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				foreach (RectangleF rect in region.GetRegionScans(new Matrix()))
					path.AddRectangle(rect);
				AddPath(path, brush);
			}
		}

		#endregion

		#region Fields

		private readonly PdfDocument document;
		private readonly GdiGraphics measure;
		private Bitmap pixelBitmap;
		private System.Drawing.Graphics pixelMeasure;
		private readonly string filePath;
		private readonly Stream stream;
		private bool disposed;

		private RectangleF documentRect;
		private GraphicsUnit pageUnit = GraphicsUnit.Point;
		private float userScale = 1;
		private Margins pageMargins = new Margins(0, 0, 0, 0);
		private PageSize pageFormat = IxvoTran.Pdf.PageSize.A4;
		private PageOrientation orientation = PageOrientation.Portrait;
		private bool hatchAsImage;
		private int hatchSize = 16;
		private bool keepPostScriptCompatibility;
		private bool reuseImages = true;
		private string url;
		private float opacity = 1;
		private readonly Stack<float> opacityStack = new Stack<float>();

		#endregion
	}
}
