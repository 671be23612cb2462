using IxvoTran.Pdf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brush = System.Drawing.Brush;
using Color = System.Drawing.Color;
using FontStyle = System.Drawing.FontStyle;
using Matrix = System.Windows.Media.Matrix;
using PdfPageOrientation = IxvoTran.Pdf.PageOrientation;
using PdfPageSize = IxvoTran.Pdf.PageSize;
using Pen = System.Drawing.Pen;
using Rectangle = System.Drawing.Rectangle;
using Thickness = System.Windows.Thickness;
using Transform = System.Windows.Media.Transform;
using VisualBrush = System.Windows.Media.VisualBrush;
using WindowsPoint = System.Windows.Point;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Drawing = System.Windows.Media.Drawing;
	using Geometry = System.Windows.Media.Geometry;
	/// <summary>
	/// Exports worksheets to PDF format. The properties of this class can be
	/// used to change the export settings.
	/// </summary>
	public class PdfExporter
	{
		#region Fields
		string fontCachePath = "";
		private Thickness margins;
		private bool enableGridLines;
		private bool enableHeaders;
		private double scale;
		private PdfPageOrientation orientation;
		private PdfPageSize pageSize;
		private bool jpegImageEncoding;
		private int jpegImageQuality;
		private Encoding defaultEncoding;
		private bool autoDetectEncoding;
		private List<Image> images;
		private List<System.Drawing.Font> fonts = new List<System.Drawing.Font>();
		private Visual targetVisual;
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the page margins. This is a property of type <b>Thickness</b>.
		/// </summary>
		public Thickness Margins
		{
			get { return margins; }
			set { margins = value; }
		}

		/// <summary>
		/// Gets or sets whether to paint the grid lines. This is a property of type <b>bool</b>.
		/// </summary>
		public bool EnableGridLines
		{
			get { return enableGridLines; }
			set { enableGridLines = value; }
		}

		/// <summary>
		/// Gets or sets whether to paint the column and row headers. This is a property of type <b>bool</b>.
		/// </summary>
		public bool EnableHeaders
		{
			get { return enableHeaders; }
			set { enableHeaders = value; }
		}

		/// <summary>
		/// Gets or sets the export scale. This is a property of type <b>double</b>.
		/// </summary>
		public double Scale
		{
			get { return scale; }
			set { scale = value; }
		}

		/// <summary>
		/// Gets or sets the page orientation. This is a property of type <b>PdfPageOrientation</b>.
		/// </summary>
		public PdfPageOrientation PageOrientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the page size. This is a property of type <b>PdfPageSize</b>.
		/// </summary>
		public PdfPageSize PageSize
		{
			get { return pageSize; }
			set { pageSize = value; }
		}

		/// <summary>
		/// Gets or sets whether to store images as JPEG in the PDF file.
		/// This is a property of type <b>bool</b>.
		/// </summary>
		public bool JpegImageEncoding
		{
			get { return jpegImageEncoding; }
			set { jpegImageEncoding = value; }
		}

		/// <summary>
		/// Gets or sets the JPEG image encoding quality, when <b>JpegImageEncoding</b>
		/// is set is true. This is a property of type <b>int</b>.
		/// </summary>
		public int JpegImageQuality
		{
			get { return jpegImageQuality; }
			set { jpegImageQuality = value; }
		}

		/// <summary>
		/// Gets or sets the encoding to use for decoding symbol fonts. This is a property of type <b>Encoding</b>.
		/// </summary>
		public Encoding DefaultEncoding
		{
			get { return defaultEncoding; }
			set { defaultEncoding = value; }
		}

		#region AutoDetectEncoding
		/// <summary>
		/// Gets or sets whether encoding of symbol fonts will be automatically
		/// detected using the Unicode table of the font. This is a property of type <b>bool</b>.
		/// </summary>
		public bool AutoDetectEncoding
		{
			get { return autoDetectEncoding; }
			set { autoDetectEncoding = value; }
		}
		#endregion

		/// <summary>
		/// Gets or sets the path to store compiled FontCache.dll, which caches some of the
		/// data used by the library. This assembly can load the library faster the second
		/// time. This is a property of type <b>string</b>.
		/// </summary>
		public string FontCachePath
		{
			get { return fontCachePath; }
			set { fontCachePath = value; }
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new PdfExporter instance.
		/// </summary>
		public PdfExporter()
		{
			// default values
			PageOrientation = PdfPageOrientation.Portrait;
			PageSize = PdfPageSize.A4;
			// 48 pixels at 96 per inch is half an inch; the export converts it to 50 hundredths of
			// an inch.
			Margins = new Thickness(48);
			JpegImageQuality = 100;
			// Scale is a percentage; 100 maps to a UserScale of 1.0.
			Scale = 100;
			DefaultEncoding = Encoding.GetEncoding(1250);
			AutoDetectEncoding = true;
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Exports the specified worksheet to PDF.
		/// </summary>
		/// <param name="worksheet">The source worksheet.</param>
		/// <param name="filePath">Target PDF document file path.</param>
		public void Export(Worksheet worksheet, string filePath)
		{
			images = new List<Image>();

			if (!string.IsNullOrEmpty(FontCachePath))
			{
				PdfGraphics.SuppressUnmanagedCode = true;
				PdfGraphics.FontCachePath = FontCachePath;
			}
			else
			{
				PdfGraphics.SuppressUnmanagedCode = false;
			}

			try
			{
			using (PdfGraphics graphics = new PdfGraphics(Rect.Empty.ToRectangleF(), filePath))
			{
				// determine page size (in points)
				SizeF sizeF = pageSize.Dimensions(orientation);
				Rect newSize = new Rect(0, 0, sizeF.Width, sizeF.Height);

				// convert to screen units (pixels)
				Rect pxSize = MeasureUnit.Point.Convert(newSize, MeasureUnit.Pixel);

				graphics.AutoDetectEncoding = AutoDetectEncoding;
				graphics.DefaultEncoding = DefaultEncoding;

				// PDF coordinates are in points
				graphics.PageUnit = GraphicsUnit.Point;

				graphics.PageFormat = PageSize;
				graphics.ReArrange(pxSize.ToRectangleF());

				// With Auto, the chosen orientation is written back to PageOrientation, so later
				// exports from this instance use that fixed value and not Auto.
				if (PageOrientation == PdfPageOrientation.Auto)
				{
					// select orientation according to the size of the document
					PageOrientation = graphics.DocumentRect.Width > graphics.DocumentRect.Height
						? PdfPageOrientation.Landscape
						: PdfPageOrientation.Portrait;
				}

				graphics.Orientation = PageOrientation;

				graphics.HatchAsImage = true;
				graphics.HatchSize = 16;

				// Margins are specified in 1/100 of an inch
				graphics.PageMargins = new Margins(
					(int)(Margins.Left / 96.0 * 100), (int)(Margins.Right / 96.0 * 100),
					(int)(Margins.Top / 96.0 * 100), (int)(Margins.Bottom / 96.0 * 100));
				graphics.UserScale = (float)(Scale / 100);
				graphics.ImagesAsJPEG = JpegImageEncoding;
				graphics.ImageQuality = JpegImageQuality;

				// paginate
				PaginationOptions paginationOptions = new PaginationOptions();
				paginationOptions.DocumentName = "";
				paginationOptions.HeaderFormat = "";
				paginationOptions.EnableGridLines = EnableGridLines;
				paginationOptions.EnableHeaders = EnableHeaders;
				// The paginator gets zero margins because page margins are applied by
				// PdfGraphics.PageMargins above.
				paginationOptions.Margins = new Thickness(0);
				paginationOptions.Scale = Scale;

				WorksheetPaginator docPaginator =
					new WorksheetPaginator(worksheet, paginationOptions);
				docPaginator.PageSize = pxSize.Size;

				Utils.scale = MeasureUnit.Pixel.Convert(1.0, MeasureUnit.Point);

				// draw all pages
				int pageNo = 0;
				// The loop runs until the paginator reports a valid page count, so the page total
				// is only known after GetPage has been asked for pages one by one; a paginator
				// that never validates its count would loop forever.
				while (!docPaginator.IsPageCountValid)
				{
					DocumentPage page = docPaginator.GetPage(pageNo);
					AddPage(graphics, MeasureUnit.Pixel.Convert(pxSize, MeasureUnit.Point));
					pageNo++;

					targetVisual = page.Visual;
					RenderDrawing(graphics, VisualTreeHelper.GetDrawing(targetVisual), null);
				}
			}
			}
			finally
			{
			// obviously we're not ready to dispose images until after graphics is disposed
			foreach (Image image in images)
				image.Dispose();
			images.Clear();
			// the PDF fonts keep the GDI+ fonts they were made from until the graphics is disposed
			foreach (System.Drawing.Font font in fonts)
				font.Dispose();
			fonts.Clear();
			}
		}
		#endregion

		#region Private Methods

		private void AddPage(PdfGraphics graphics, Rect newSize)
		{
			graphics.CreatePage(newSize.ToRectangleF());
		}

		/// <summary>
		/// Renders the specified Drawing and all its children to the PdfGraphics.
		/// </summary>
		/// <param name="ancestorTransform">The absolute transform of the Drawing's parent.
		/// This is used to correct the BaselineOrigin of GlyphRuns.</param>
		private void RenderDrawing(PdfGraphics graphics, System.Windows.Media.DrawingGroup drw, Transform ancestorTransform)
		{
			if (drw == null)
				return;

			Transform absoluteTransform = ancestorTransform ?? Transform.Identity;
			Matrix m = absoluteTransform.Value;
			Transform mod = drw.Transform ?? Transform.Identity;
			// Only the translation of the child's transform is added to the accumulated matrix;
			// scale, rotation and skew of drw.Transform are not carried down to children.
			m.OffsetX += mod.Value.OffsetX;
			m.OffsetY += mod.Value.OffsetY;
			absoluteTransform = new MatrixTransform(m);

			// Utils.scaleTransform is applied after the drawing's own offset, so drawing
			// coordinates in pixels end up in PDF points.
			Transform globalTransform = GetAccumulatedTransform(absoluteTransform, Utils.scaleTransform);

			GraphicsPath clipPath = null;
			GraphicsState clipState = null;
			if (drw.ClipGeometry != null)
			{
				// Only the first path produced from the clip geometry is used as the clip region.
				clipPath = Utils.CreateGraphicsPath(drw.ClipGeometry, globalTransform)[0];
				// The graphics state is saved before clipping so that the Restore after the
				// children are drawn removes the clip and siblings are not affected.
				clipState = graphics.Save();
				graphics.SetClip(clipPath, CombineMode.Intersect);
			}

			foreach (Drawing child in drw.Children)
			{
				if (child.GetType() == typeof(System.Windows.Media.DrawingGroup))
					RenderDrawing(graphics, (System.Windows.Media.DrawingGroup)child, absoluteTransform);

				else if (child.GetType() == typeof(GlyphRunDrawing))
				{
					GlyphRunDrawing g = child as GlyphRunDrawing;
					GlyphTypeface glyph = null; 
					String str = "";
					Rect align = Rect.Empty;
					System.Drawing.Font font = null;
					Brush brush;
					System.Drawing.StringFormat format = new System.Drawing.StringFormat();
					FontStyle fs = 0;
					
					if (g.GlyphRun != null)
					{
						glyph = g.GlyphRun.GlyphTypeface;

						format.Alignment = StringAlignment.Center;
						format.LineAlignment = StringAlignment.Center;

						if (glyph != null)
						{
							brush = Utils.CreateBrush(g.ForegroundBrush);

							fs = 0;
							// Simulated bold or italic from WPF is mapped onto the GDI+ style, each
							// simulation setting its own flag.
							fs |= (int)(glyph.StyleSimulations & StyleSimulations.BoldSimulation) != 0 ? FontStyle.Bold : 0;
							fs |= (int)(glyph.StyleSimulations & StyleSimulations.ItalicSimulation) != 0 ? FontStyle.Italic : 0;

							// Real bold and italic faces are detected from the text of the weight
							// and style names, so any weight whose name contains "bold", such as
							// SemiBold or ExtraBold, counts as bold.
							fs |= glyph.Weight.ToString().ToLower().IndexOf("bold") >= 0 ? FontStyle.Bold : 0;
							fs |= glyph.Style.ToString().ToLower().IndexOf("italic") >= 0 ? FontStyle.Italic : 0;

							string fontFamily = GetFontFamilyName(glyph);

							// The family name is set as a static override so the PDF library uses
							// it while drawing this run; it is reset to an empty string after the
							// text is drawn.
							PdfGraphics.OverrideFontFamily = fontFamily;
							if (Logger.LoggingEnabled)
								Logger.Log("Override font family: " + fontFamily);

							font = new System.Drawing.Font(fontFamily, (float)g.GlyphRun.FontRenderingEmSize, fs);

							// convert character array to string
							char[] chars = new char[g.GlyphRun.Characters.Count];
							g.GlyphRun.Characters.CopyTo(chars, 0);
							// The round trip through UTF-16 bytes turns the character array into a
							// string with the same characters.
							str = System.Text.Encoding.Unicode.GetString(System.Text.Encoding.Unicode.GetBytes(chars));

							g.GlyphRun.ComputeInkBoundingBox();
							align = g.GlyphRun.ComputeAlignmentBox();

							// GenericTypographic with near alignment and no wrapping places the
							// text at the given point without the extra padding of the default
							// format.
							format.Dispose();
							format = System.Drawing.StringFormat.GenericTypographic;
							format.Alignment = StringAlignment.Near;
							format.LineAlignment = StringAlignment.Near;
							format.FormatFlags = StringFormatFlags.NoWrap;
							format.Trimming = System.Drawing.StringTrimming.None;

							// The alignment box is moved to the baseline origin and shifted left
							// by half the first glyph's advance width; this assumes the run has at
							// least one glyph.
							align.Offset(
								g.GlyphRun.BaselineOrigin.X - g.GlyphRun.AdvanceWidths[0] / 2,
								g.GlyphRun.BaselineOrigin.Y);

							// odd bidi level means right to left
							if (g.GlyphRun.BidiLevel % 2 != 0)
								format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

							using (var mat = Utils.CreateMatrix(globalTransform))
							{
								var savedTransform = graphics.Transform;
								graphics.Transform = mat;
								// Each tab becomes four spaces before drawing.
								str = str.Replace("\t", "    ");
								// The transform is swapped in only for this call and restored
								// right after, so it does not affect later drawings.
								graphics.DrawString(str, font, brush, align.Location.ToPointF(), format);
								graphics.Transform = savedTransform;
							}

							PdfGraphics.OverrideFontFamily = "";
							fonts.Add(font);
							if (brush != null)
								brush.Dispose();
						}
					}
					format.Dispose();
				}

				else if (child.GetType() == typeof(ImageDrawing))
				{ 
					ImageDrawing img = child as ImageDrawing;
					if (img != null)
					{
						Rect areaF = img.Rect;
						BitmapSource source = img.ImageSource as BitmapSource;
						if (source != null)
						{
							PngBitmapEncoder enc = new PngBitmapEncoder();
							enc.Frames.Add(BitmapFrame.Create(source));

							// Each bitmap is encoded to PNG and reloaded as a System.Drawing
							// bitmap, because the PDF graphics draws GDI+ images and not WPF
							// bitmap sources.
							MemoryStream stream = new MemoryStream();
							enc.Save(stream);
							Bitmap bitmap = new Bitmap(stream);
							images.Add(bitmap);

							using (var mat = Utils.CreateMatrix(globalTransform))
							{
								var savedTransform = graphics.Transform;
								graphics.Transform = mat;
								
								graphics.DrawImage(bitmap, areaF.ToRectangleF());

								graphics.Transform = savedTransform;
							}
						}
					}
				}

				else if (child.GetType() == typeof(GeometryDrawing))
				{
					GeometryDrawing geom = child as GeometryDrawing;
					foreach (GraphicsPath drawingPath in Utils.CreateGraphicsPath(geom))
					{
						VisualBrush visualBrush = geom.Brush as VisualBrush;
						if (visualBrush != null)
						{
							// A shape filled with a VisualBrush is exported by rendering the
							// brush's visual tree in place of the fill, and the break ends only
							// this drawing's path loop, so later children of this group are still
							// drawn.
							var visualBrushTransform = (Transform)visualBrush.Visual.TransformToAncestor(targetVisual);
							RenderChildren(graphics, visualBrush.Visual, visualBrushTransform);
							break;
						}

						Matrix matrix = Matrix.Identity;
						if (geom.Geometry.Transform != null)
						{
							// The geometry's own transform is applied first and the accumulated
							// page transform second, matching WPF's order.
							matrix.Append(geom.Geometry.Transform.Value);
						}

						Transform localTransform = globalTransform;
						matrix.Append(localTransform.Value);
						drawingPath.Transform(matrix.ToSystemMatrix());

						// Empty paths are skipped so that no fill or stroke is issued for geometry
						// with no points.
						if (drawingPath.PointCount > 0)
						{
							if (geom.Brush != null)
							{
								using (var brush = Utils.CreateBrush(geom.Brush,
									((Drawing)geom).Bounds, localTransform))
								{
									graphics.FillPath(brush, drawingPath);
								}
							}

							if (geom.Pen != null)
							{
								using (var pen = Utils.CreatePen(geom.Pen,
									((Drawing)geom).Bounds, localTransform))
								{
									graphics.DrawPath(pen, drawingPath);
								}
							}
						}
					}
				}

				else
					throw new Exception("Unexpected drawing: " + child.GetType().FullName);
			}

			if (clipPath != null)
			{
				graphics.Restore(clipState);
				clipPath.Dispose();
			}
		}

		private string GetFontFamilyName(GlyphTypeface g)
		{
			if (Logger.LoggingEnabled)
			{
				Logger.Log("GlyphTypeface:");
				foreach (var kv in g.FamilyNames)
					Logger.Log(string.Format("Culture = {0}, Name = {1}", kv.Key, kv.Value));
			}

			var en_US = new System.Globalization.CultureInfo("en-US");

			// if truetype contains english (Microsoft) name, use it
			if (g.FamilyNames.ContainsKey(en_US))
				return g.FamilyNames[en_US];

			// else in undetermined language take the first ascii name
			foreach (string name in g.FamilyNames.Values)
			{
				// When no en-US name exists, the first name starting with an ASCII character is
				// taken; Arial is the fallback when none qualifies.
				if (!string.IsNullOrEmpty(name) && name[0] < 128)
					return name;
			}

			return "Arial";
		}

		internal void RenderVisual(PdfGraphics graphics, Visual visual)
		{
			if (visual.IsVisible())
			{
				// TransformToAncestor requires the visual to be a descendant of targetVisual, the
				// visual of the page currently being drawn.
				Transform visualTransform = (Transform)visual.TransformToAncestor(targetVisual);
				Geometry clipPath = VisualTreeHelper.GetClip(visual);

				Transform globalTransform = GetAccumulatedTransform(visualTransform, Utils.scaleTransform);

				GraphicsPath clipGeom = null;
				GraphicsState clipState = null;
				if (clipPath != null)
				{
					clipGeom = Utils.CreateGraphicsPath(clipPath, globalTransform)[0];
					clipState = graphics.Save();
					graphics.SetClip(clipGeom, CombineMode.Intersect);
				}

				// The visual's own drawing is rendered before its children so children paint on
				// top, as in WPF.
				RenderDrawing(graphics, VisualTreeHelper.GetDrawing(visual), visualTransform);
				RenderChildren(graphics, visual, visualTransform);

				if (clipGeom != null)
				{
					graphics.Restore(clipState);
					clipGeom.Dispose();
				}
			}
		}

		public void EnableLogging(string logFilePath)
		{
			Logger.EnableLogging(logFilePath);
		}

		private static Transform GetAccumulatedTransform(Transform baseTransform, Transform leafTransform)
		{
			Transform parent = baseTransform;
			// A null transform on either side is treated as identity; the base is applied first,
			// then the leaf.
			if (baseTransform == null)
				parent = Transform.Identity;
			Transform child = leafTransform ?? Transform.Identity;
			return new MatrixTransform(Matrix.Multiply(parent.Value, child.Value));
		}

		internal void RenderChildren(PdfGraphics graphics, Visual parent, Transform ancestorTransform)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);
			for (int i = 0; i < count; ++i)
			{
				Visual visual = VisualTreeHelper.GetChild(parent, i) as Visual;
				if (visual != null && visual.IsVisible())
				{
					RenderVisual(graphics, visual);
				}
			}
		}
		#endregion
	}
}
