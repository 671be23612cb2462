using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using IxvoTran.Pdf;
using Brush = System.Drawing.Brush;
using Brushes = System.Drawing.Brushes;
using FontFamily = System.Windows.Media.FontFamily;
using Matrix = System.Windows.Media.Matrix;
using Pen = System.Drawing.Pen;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using StringFormat = System.Drawing.StringFormat;

namespace IxvoTran.Diagramming.Wpf.Export
{
	// The core's namespace holds WPF types of these names; the PDF is drawn with GDI+'s.
	using Font = System.Drawing.Font;
	using StringFormat = System.Drawing.StringFormat;
	using StringFormatFlags = System.Drawing.StringFormatFlags;
	using StringTrimming = System.Drawing.StringTrimming;

	/// <summary>
	/// Generates a PDF report with diagram view.
	/// </summary>
	public class PdfExporter
	{
		Rect? exportBounds;
		Func<string, bool> embedFont;
		bool invisibleItems;
		PageOrientation pageOrientation;
		AutoScale autoScale;
		PdfGraphics graphics;
		Diagram diagram;
		bool fitToSinglePage = true;
		PageSize pageSize = PageSize.Auto;
		Thickness margins = new Thickness(48, 48, 48, 48);
		float scale = 100;
		bool jpgImgEncoding;
		int jpegImgQuality = 100;
		bool autoDetectEncoding = true;

		Encoding pdfEncoding;

		/// <summary>
		/// Initializes a new instance of the PdfExporter class.
		/// </summary>
		public PdfExporter()
		{
			// .NET 8 ships without the legacy code pages; without registering this provider,
			// GetEncoding(1250) throws NotSupportedException.
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
			pdfEncoding = Encoding.GetEncoding(1250);
		}

		/// <summary>
		/// Generates a PDF report with diagram view.
		/// </summary>
		/// <param name="diagramDoc">diagram document to export</param>
		/// <param name="filePath">file name of the PDF document</param>
		public void Export(DiagramDocument diagramDoc, string filePath)
		{
			// A document with no pages writes nothing, not even an empty file or stream.
			if (diagramDoc.Pages.Count == 0)
				return;

			var firstPage = diagramDoc.Pages[0];
			// The PDF is opened with the first page's bounds in points; every page then passes its
			// own bounds and unit.
			using(graphics = new PdfGraphics(firstPage.MeasureUnit.Convert(GetExportBounds(firstPage), GraphicsUnit.Point).ToRectangleF(), filePath))
			{
				foreach(DiagramPage page in diagramDoc.Pages)
					generateReport(page, graphics, GetExportBounds(page), page.MeasureUnit);
			}
			WpfToGdi.DisposeImages();
		}

		/// <summary>
		/// Generates a PDF report with diagram view.
		/// </summary>
		/// <param name="diagramDoc">diagram document to export</param>
		/// <param name="stream">stream for creating the PDF document (usually a FileStream)</param>
		public void Export(DiagramDocument diagramDoc, Stream stream)
		{
			if (diagramDoc.Pages.Count == 0)
				return;

			var firstPage = diagramDoc.Pages[0];
			using (graphics = new PdfGraphics(firstPage.MeasureUnit.Convert(GetExportBounds(firstPage), GraphicsUnit.Point).ToRectangleF(), stream))
			{
				foreach (DiagramPage page in diagramDoc.Pages)
					generateReport(page, graphics, GetExportBounds(page), page.MeasureUnit);
			}
			WpfToGdi.DisposeImages();
		}

		/// <summary>
		/// Generates a PDF report with diagram view.
		/// </summary>
		/// <param name="diagram">diagram to export</param>
		/// <param name="filePath">file name of the PDF document</param>
		public void Export(Diagram diagram, string filePath)
		{
			using (graphics = new PdfGraphics(
				diagram.MeasureUnit.Convert(GetExportBounds(diagram), GraphicsUnit.Point).ToRectangleF(), filePath))
			{
				generateReport(diagram, graphics, GetExportBounds(diagram), diagram.MeasureUnit);
			}
			WpfToGdi.DisposeImages();
		}

		/// <summary>
		/// Generates a PDF report with diagram view.
		/// </summary>
		/// <param name="diagram">diagram to export</param>
		/// <param name="stream">stream for creating the PDF document (usually a FileStream)</param>
		public void Export(Diagram diagram, Stream stream)
		{
			using (graphics = new PdfGraphics(
				diagram.MeasureUnit.Convert(GetExportBounds(diagram), GraphicsUnit.Point).ToRectangleF(), stream))
			{
				generateReport(diagram, graphics, GetExportBounds(diagram), diagram.MeasureUnit);
			}
			WpfToGdi.DisposeImages();
		}

		void generateReport(Diagram diagram, PdfGraphics graphics, Rect exportBounds, GraphicsUnit unitBounds)
		{
			// EmbedFont and OverrideFontFamily are static on PdfGraphics, so these settings are
			// shared by every export running in the process.
			PdfGraphics.EmbedFont = EmbedFont;
			this.diagram = diagram;
			this.graphics = graphics;

			// With automatic page size the orientation follows the aspect of the export bounds,
			// e.g. 800 by 600 gives Landscape. This overwrites the PageOrientation property, and
			// the value stays after the export.
			if (PageSize == IxvoTran.Pdf.PageSize.Auto)
				PageOrientation = (GetExportBounds(diagram).Width > GetExportBounds(diagram).Height) ?
					IxvoTran.Pdf.PageOrientation.Landscape : IxvoTran.Pdf.PageOrientation.Portrait;

			graphics.AutoDetectEncoding = AutoDetectEncoding;
			graphics.DefaultEncoding = pdfEncoding;

			GraphicsUnit from = unitBounds;
			GraphicsUnit drawingUnit = GraphicsUnit.Point;
			GraphicsUnit pageUnit = GraphicsUnit.WpfPoint;

			graphics.PageUnit = System.Drawing.GraphicsUnit.Point;

			// A clone keeps the diagram's own print settings intact. Margins and header are
			// cleared because the PDF page margins are applied separately below.
			PrintOptions printOptions = diagram.PrintOptions.Clone();
			printOptions.Margins = new Thickness(0);
			printOptions.HeaderFormat = "";
			printOptions.Scale = Scale;
			var paginator = new VisualBrushPaginator(diagram, printOptions);
			paginator.PagesArea = ExportBounds;

			Rect pageR;

			if (PageSize == IxvoTran.Pdf.PageSize.Auto)
			{
				// page size: contents + margins
				pageR = from.Convert(new Rect(GetExportBounds(diagram).Size), pageUnit);
				// The paginator page excludes margins and is scaled by Scale percent. Content of
				// 1000 by 500 at Scale 150 gives a 1500 by 750 page; margins are then added only
				// to pageR.
				paginator.PageSize = new Size(pageR.Size.Width * Scale / 100d, pageR.Size.Height * Scale / 100d);

				pageR.Width += Margins.Left + Margins.Right;
				pageR.Height += Margins.Top + Margins.Bottom;
			}
			else
			{
				// fixed page size
				SizeF size = Globals.GetPageSize(PageSize, PageOrientation);
				Rect r = new Rect(0, 0, size.Width, size.Height);
				pageR = drawingUnit.Convert(r, pageUnit);
				// With a fixed paper size the paginator gets the paper minus margins, so larger
				// content is split over several pages.
				paginator.PageSize = new Size(pageR.Width - (Margins.Left + Margins.Right), pageR.Height - (Margins.Top + Margins.Bottom));
			}

			graphics.PageFormat = PageSize;
			graphics.ReArrange(exportBounds.ToRectangleF());

			// Only reached with a fixed page size, since the automatic case has already chosen an
			// orientation. DocumentRect is read after ReArrange has been given the export bounds.
			if (PageOrientation == IxvoTran.Pdf.PageOrientation.Auto)
			{
				PageOrientation = (graphics.DocumentRect.Width > graphics.DocumentRect.Height) ?
					IxvoTran.Pdf.PageOrientation.Landscape : IxvoTran.Pdf.PageOrientation.Portrait;
			}

			graphics.Orientation = PageOrientation;
			graphics.HatchAsImage = true;
			graphics.HatchSize = 16;
			// Margins are in WPF units (1/96 inch) while printing margins are hundredths of an
			// inch. The default 48 becomes 50, and fractions are truncated.
			graphics.PageMargins = new System.Drawing.Printing.Margins((int)(Margins.Left / 96d * 100d), (int)(Margins.Right / 96d * 100d), (int)(Margins.Top / 96d * 100d), (int)(Margins.Bottom / 96d * 100d));
			graphics.UserScale = Scale / 100f;
			graphics.ImagesAsJPEG = JpegImageEncoding;
			graphics.ImageQuality = JpegImageQuality;

			// Static factor from the diagram's measure unit to points; it is set before the page
			// loop renders anything.
			WpfToGdi.scale = from.Convert(1, drawingUnit);

			// Automatic page size always yields a single page, whatever the paginator could
			// produce.
			int _pageCount = PageSize == IxvoTran.Pdf.PageSize.Auto ? 1 : paginator.PageCount;
			for(int pageNumber = 0; pageNumber < _pageCount; pageNumber++)
			{
				System.Windows.Documents.DocumentPage page = paginator.GetPage(pageNumber);
				// A missing page is skipped, and no PDF page is created for it.
				if (page == null)
					continue;
				Visual vis = page.Visual;

				Rect pageRect = paginator.GetPageRect(pageNumber);
				graphics.CreatePage(pageUnit.Convert(pageRect, drawingUnit).ToRectangleF());
				// Kept in diagram units so renderToMetaFile can drop items whose repaint rectangle
				// falls outside the current page.
				this.pageRect = pageUnit.Convert(pageRect, from);
				transformVisual(VisualTreeHelper.GetDrawing(vis));
			}
			paginator.Done();
		}

		internal void createPDFPage(Rect rect)
		{
			graphics.CreatePage(rect.ToRectangleF());
		}

		void transformVisual(DrawingGroup mVisual, Transform parTransform = null)
		{
			if (mVisual == null)
				return;

			// baseTransform is what nested groups inherit. The scale transform is added only for
			// drawing here, so it is applied once rather than again at each nesting level.
			Transform baseTransform = combineTransforms(mVisual.Transform, parTransform);
			Transform combinedTransform = combineTransforms(baseTransform, WpfToGdi.scaleTransform);

			GraphicsPath clipPath = null;
			System.Drawing.Drawing2D.GraphicsState oldState = null;
			if (mVisual.ClipGeometry != null)
			{
				clipPath = WpfToGdi.PathMaker(mVisual.ClipGeometry, combinedTransform);

				// save the graphics state
				oldState = graphics.Save();
				graphics.SetClip(clipPath, CombineMode.Intersect);
			}

			foreach (var child in mVisual.Children)
			{
				// Types are compared exactly. Any other Drawing, such as a VideoDrawing, reaches
				// the exception at the end and aborts the whole export.
				if (child.GetType() == typeof(DrawingGroup))
				{
					transformVisual(child as DrawingGroup, baseTransform);
				}
				else
				if (child.GetType() == typeof(GlyphRunDrawing))
				{
					GlyphRunDrawing mGlyphRunDrawing = child as GlyphRunDrawing;

					GlyphTypeface typeface = null;
					string text = "";
					Rect gRect = Rect.Empty;
					Font gFont = null;
					Brush gBrush;
					StringFormat f = new StringFormat();
					System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;

					if (mGlyphRunDrawing.GlyphRun != null)
					{
						var lit = new char[mGlyphRunDrawing.GlyphRun.Characters.Count];
						mGlyphRunDrawing.GlyphRun.Characters.CopyTo(lit, 0);

						text = System.Text.Encoding.Unicode.GetString(System.Text.Encoding.Unicode.GetBytes(lit));

						// Whitespace-only runs draw nothing.
						if (!string.IsNullOrWhiteSpace(text))
						{
							typeface = mGlyphRunDrawing.GlyphRun.GlyphTypeface;
							
							f.Alignment = System.Drawing.StringAlignment.Center;
							f.LineAlignment = System.Drawing.StringAlignment.Center;
					
							// grab text characteristics
							if (typeface != null)
							{
								gBrush = WpfToGdi.BrushMaker(mGlyphRunDrawing.ForegroundBrush);
								style = System.Drawing.FontStyle.Regular;
								style |= (typeface.StyleSimulations & StyleSimulations.BoldSimulation) != 0 ? System.Drawing.FontStyle.Bold : 0;
								style |= (typeface.StyleSimulations & StyleSimulations.ItalicSimulation) != 0 ? System.Drawing.FontStyle.Italic : 0;
								style |= (typeface.StyleSimulations & StyleSimulations.BoldItalicSimulation) != 0 ? System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold: 0;
								// Weight and style are matched by name. SemiBold, ExtraBold and
								// similar weights all map to Bold, while an Oblique style does not
								// count as italic.
								style |= typeface.Weight.ToString().ToLower().IndexOf("bold") >= 0 ? System.Drawing.FontStyle.Bold : 0;
								style |= typeface.Style.ToString().ToLower().IndexOf("italic") >= 0 ? System.Drawing.FontStyle.Italic : 0;

								string fName = FamilyName(typeface);
								// This static override stays in effect for this text run only and
								// is cleared again after DrawString.
								IxvoTran.Pdf.PdfGraphics.OverrideFontFamily = fName;

                                gFont = new Font(fName, (float)mGlyphRunDrawing.GlyphRun.FontRenderingEmSize, style);
								gRect = mGlyphRunDrawing.GlyphRun.ComputeAlignmentBox();

								// GenericTypographic returns a new instance on every access, so
								// changing it here does not leak into other callers. It also drops
								// GDI+'s default padding around text.
								f = StringFormat.GenericTypographic;
								f.Alignment = System.Drawing.StringAlignment.Near;
								f.LineAlignment = System.Drawing.StringAlignment.Near;
								// Assigning FormatFlags replaces the flags GenericTypographic
								// carries rather than adding to them. Only MeasureTrailingSpaces
								// remains, plus the right-to-left bit set below.
								f.FormatFlags = StringFormatFlags.MeasureTrailingSpaces;
                                f.Trimming = StringTrimming.None;

								// The alignment box is relative to the baseline origin; offsetting
								// moves it into the drawing's coordinates.
								gRect.Offset(mGlyphRunDrawing.GlyphRun.BaselineOrigin.X, mGlyphRunDrawing.GlyphRun.BaselineOrigin.Y);
								
								// An odd bidi level marks a right-to-left run.
								if ((mGlyphRunDrawing.GlyphRun.BidiLevel % 2) != 0)
									f.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
								
								using (var matrix = WpfToGdi.MatrixMaker(combinedTransform))
								{
									var prevMatrix = graphics.Transform;
									graphics.Transform = matrix;
									text = text.Replace(" ", "\u2002");
                                    // The vertical position comes from the drawing bounds and the
                                    // horizontal one from the alignment box. With Near alignment
                                    // the text's top-left lands there.
                                    Point drawLocation = mGlyphRunDrawing.Bounds.Location;
                                    drawLocation.X = gRect.Location.X;
                                    graphics.DrawString(text, gFont, gBrush, WpfToGdi.PointFMaker(drawLocation), f);
									graphics.Transform = prevMatrix;
								}

								IxvoTran.Pdf.PdfGraphics.OverrideFontFamily = "";
							}
						}
					}
				}
				else
				if (child.GetType() == typeof(ImageDrawing))
				{
					ImageDrawing mImage = child as ImageDrawing;
					if (mImage != null)
					{
						Rect r = mImage.Rect;
						BitmapSource mBmp = mImage.ImageSource as BitmapSource;

						if (mBmp != null)
						{
							Bitmap bmp = WpfToGdi.ConvertImage(mBmp);
							
							using (var matrix = WpfToGdi.MatrixMaker(combinedTransform))
							{
								var prevMatrix = graphics.Transform;
								graphics.Transform = matrix;

								graphics.DrawImage(bmp, r.ToRectangleF());

                                graphics.Transform = prevMatrix;
							}
						}

						DrawingImage mDImage = mImage.ImageSource as DrawingImage;
						if (mDImage != null)
						{
							// The drawing is scaled uniformly to fit the image rectangle. A 200 by
							// 100 drawing in a 100 by 100 rectangle gives min(0.5, 1) = 0.5.
							double iscl = scaleTo(mDImage, mImage.Rect.Size);
							var dGrp = mDImage.Drawing as DrawingGroup;
							if (dGrp != null)
							{
								// combineTransforms applies its first argument first, so the fit
								// scale happens before the inherited transform.
								transformVisual(dGrp, combineTransforms(new ScaleTransform(iscl, iscl), baseTransform));
							}
						}
					}
				}
				else
				if (child.GetType() == typeof(GeometryDrawing))
				{
					GeometryDrawing gDrawing = child as GeometryDrawing;

					using (GraphicsPath path = WpfToGdi.PathMaker(gDrawing, null))
					{
						// alert to nested visual render (object)
						VisualBrush tmpVisual = gDrawing.Brush as VisualBrush;

						if (tmpVisual != null)
						{
							// Visuals from the document plane are rendered through their own tree
							// with their transform to the plane. The continue skips both fill and
							// stroke for this geometry.
							if (diagram.DocumentPlane.IsAncestorOf(tmpVisual.Visual))
							{
								var abStrat = tmpVisual.Visual.TransformToAncestor(diagram.DocumentPlane) as Transform;
								recurseVisuals(tmpVisual.Visual, abStrat);
								continue;
							}

							if (tmpVisual.Visual is DiagramPresenter)
							{
								// A DiagramPresenter is shifted by the diagram bounds origin.
								recurseVisuals(tmpVisual.Visual, new TranslateTransform(diagram.Bounds.X, diagram.Bounds.Y));
							}
							else
							{
								transformVisual(VisualTreeHelper.GetDrawing(tmpVisual.Visual), Transform.Identity);
							}
						}
						else
						{
							var gTransform = Matrix.Identity;

							// The geometry's own transform is applied before the group transform,
							// because the path was built without one.
							if (gDrawing.Geometry.Transform != null)
								gTransform.Append(gDrawing.Geometry.Transform.Value);

							gTransform.Append(combinedTransform.Value);

							path.Transform(WpfToGdi.MatrixMaker(gTransform));

							// Empty paths are neither filled nor stroked.
							if (path.PointCount > 0)
							{
								if (gDrawing.Brush != null)
								{
									using (Brush brush = WpfToGdi.BrushMaker(gDrawing.Brush, gDrawing.Bounds, combinedTransform))
									{
										graphics.FillPath(brush, path);
									}
								}

								// The stroke comes after the fill so the outline stays on top.
								if (gDrawing.Pen != null)
								{
									using (Pen pen = WpfToGdi.PenMaker(gDrawing.Pen, gDrawing.Bounds, combinedTransform))
									{
										graphics.DrawPath(pen, path);
									}
								}
							}
						}
					}
				}
				else
					throw new Exception("The DrawingGroup contains visual of unknown type. Mainly: " + child.GetType().FullName);
			}

			if (clipPath != null)
			{
				graphics.Restore(oldState);
				clipPath.Dispose();
			}
		}

		string FamilyName(System.Windows.Media.GlyphTypeface typeface)
		{
			// The en-US name is preferred, then the first name starting with an ASCII character. A
			// font with neither falls back to Arial.
			var enUS = new System.Globalization.CultureInfo("en-US");

			if (typeface.FamilyNames.ContainsKey(enUS))
				return typeface.FamilyNames[enUS];
			else
			{
				foreach (var s in typeface.FamilyNames.Values)
                {
					if (!string.IsNullOrEmpty(s) && s[0] < 128)
						return s;
                }
			}

			return "Arial";
		}

		internal void renderToMetaFile(System.Windows.Media.Visual visual, System.Windows.Media.Transform parTransform)
		{
			DiagramItem di = visual as DiagramItem;
			if (di == null && visual is AdornerVisual)
				di = Diagram.GetDiagramItem(visual as AdornerVisual);

			// Items entirely off the current page are skipped together with their children.
			if (di != null && !pageRect.IntersectsWith(di.GetRepaintRect(false)))
				return;

			if (WpfToGdi.IsVisible(visual))
			{
				System.Windows.Media.Transform baseTransform = System.Windows.Media.Transform.Identity;
				System.Windows.Media.Transform childTransform = System.Windows.Media.Transform.Identity;

				// Descendants of the document plane take their absolute transform to it, so
				// childTransform stays identity and each child computes its own. Other visuals
				// accumulate the parent chain instead.
				if (visual.IsDescendantOf(diagram.DocumentPlane))
				{
					baseTransform = visual.TransformToAncestor(diagram.DocumentPlane) as System.Windows.Media.Transform;
				}
				else
				{
					var vi = VisualTreeHelper.GetParent(visual) as System.Windows.Media.Visual;

					baseTransform = visual.TransformToAncestor(vi) as System.Windows.Media.Transform;
					baseTransform = combineTransforms(baseTransform, parTransform);
					childTransform = baseTransform;
				}

				System.Windows.Media.Geometry clip = VisualTreeHelper.GetClip(visual);

				System.Windows.Media.Transform combinedTransform = combineTransforms(baseTransform, WpfToGdi.scaleTransform);

				GraphicsPath clipPath = null;
				System.Drawing.Drawing2D.GraphicsState oldState = null;
				if (clip != null)
				{
					clipPath = WpfToGdi.PathMaker(clip, combinedTransform);

					// save the graphics state
					oldState = graphics.Save();
					graphics.SetClip(clipPath, CombineMode.Intersect);
				}
				transformVisual(VisualTreeHelper.GetDrawing(visual), 
					baseTransform);

				System.Windows.Media.Visual vis = visual;
				recurseVisuals(vis, childTransform);

				if (clipPath != null)
				{
					graphics.Restore(oldState);
					clipPath.Dispose();
				}
			}
		}

		/// <summary>
		/// Null counts as identity. The product is base times parent, so base is applied first,
		/// then parent.
		/// </summary>
		private static System.Windows.Media.Transform combineTransforms(System.Windows.Media.Transform baseTransform, System.Windows.Media.Transform parentTransform)
		{
			System.Windows.Media.Transform baseOrIdentity = baseTransform;
			if (baseTransform == null)
				baseOrIdentity = System.Windows.Media.Transform.Identity;

			System.Windows.Media.Transform parentOrIdentity = parentTransform;
			if (parentTransform == null)
				parentOrIdentity = System.Windows.Media.Transform.Identity;

			Matrix mx = System.Windows.Media.Matrix.Multiply(baseOrIdentity.Value, parentOrIdentity.Value);
			return new MatrixTransform(mx);
		}

		internal void recurseVisuals(System.Windows.Media.Visual vis, System.Windows.Media.Transform childTransform)
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(vis);
			for (int i = 0; i < childrenCount; i++)
			{
				System.Windows.Media.Visual child = VisualTreeHelper.GetChild(vis, i) as System.Windows.Media.Visual;
				if (child != null)
				{
					if (WpfToGdi.IsVisible(child))
						renderToMetaFile(child, childTransform);
				}
			}
		}

		private static double scaleTo(DrawingImage cImage, Size cSize)
		{
			if (cImage == null)
				return 1;

			Rect imgBnds = cImage.Drawing.Bounds;
			// Empty or zero-sized bounds leave the scale at 1 instead of dividing by zero.
			if (imgBnds.IsEmpty || imgBnds.Width == 0 || imgBnds.Height == 0 || cSize.Width == 0 || cSize.Height == 0)
				return 1;

			double scaleX, scaleY;
			scaleX = cSize.Width / imgBnds.Width;
			scaleY = cSize.Height / imgBnds.Height;

			return Math.Min(scaleX, scaleY);
		}

        /// <summary>
        /// Gets or sets the page margins.
		/// </summary>
		public Thickness Margins
        {
            get { return margins; }
            set { margins = value; }
        }

        /// <summary>
        /// Gets or sets a value specifying the auto-scale behavior.
		/// </summary>
		public AutoScale AutoScale 
		{
			get { return autoScale; }
			set { autoScale = value; }
		}

        /// <summary>
        /// Gets or sets a value specifying current diagram scale
        /// factor.
		/// </summary>
		public float Scale 
        {
            get { return scale; }
            set { scale = value; }
        }

		/// <summary>
		/// Gets or sets a value specifying if diagram should fit into a single page. If false, 
		/// the diagram will be composed over as many pages as needed.
		/// </summary>
		public bool AutoOrientation 
        {
            get { return fitToSinglePage; }
            set { fitToSinglePage = value; }
        }

		/// <summary>
		/// Gets or sets a value controlling how to export invisible items.
		/// </summary>
		public bool InvisibleItems  
        {
            get { return invisibleItems; }
            set { invisibleItems = value; }
        }

		/// <summary>
		/// Gets or sets a value determining the PDF document orientation.
		/// </summary>
		public PageOrientation PageOrientation 
        {
            get { return pageOrientation; }
            set { pageOrientation = value; }
        }

		/// <summary>
		/// Gets or sets a value determining the exported PDF document size.
		/// </summary>
		public PageSize PageSize 
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

		/// <summary>
		/// Gets or sets a value that determines if the exporter
		/// will use encoded JPeg image to store transparent images
		/// or the plain baseText.
		/// </summary>
		public bool JpegImageEncoding 
        {
            get { return jpgImgEncoding;  }
            set { jpgImgEncoding = value; }
        }

		/// <summary>
		/// Gets or sets the image quality of exported images. Value should be
		/// between 0 and 100, where 100 is the maximum quality.
		/// </summary>
		public int JpegImageQuality
		{
			get { return jpegImgQuality;  }
			set { jpegImgQuality = value; }
		}

		/// <summary>
		/// Gets or sets the encoding that should be used for
		/// PDF exportation.
		/// </summary>
		public Encoding DefaultEncoding 
        { 
            get { return pdfEncoding;  } 
            set { pdfEncoding = value; } 
        }

		/// <summary>
		/// Gets or sets if the exporter should automatically detect
		/// the encoding of the specified strings and use the proper
		/// PDF encoding for exporting the diagram.
		/// </summary>
		public bool AutoDetectEncoding 
        { 
            get { return autoDetectEncoding;  } 
            set { autoDetectEncoding = value; } 
        }

        /// <summary>
        /// Gets or sets the hatch brush that replaces DrawingBrushes when exporting to PDF.
        /// </summary>
        public HatchStyle? DrawingBrushReplacement
        {
            get { return WpfToGdi.DrawingBrushReplacement;  }
            set { WpfToGdi.DrawingBrushReplacement = value; }
        }

        /// <summary>
		/// Gets or sets a callback function that allows you to remove fonts from
		/// beign embedded in PDF. The callback function will receive as single 
		/// argument the name of the font and should return true if the font 
		/// should be embedded or false otherwise.
		/// </summary>
		public Func<string, bool> EmbedFont 
        { 
            get { return embedFont; }
            set { embedFont = value; }
        }

		/// <summary>
		/// Gets or sets a value that denotes the area of the diagram to be exported.
		/// </summary>
		public Rect? ExportBounds 
        { 
            get { return exportBounds; } 
            set { exportBounds = value; } 
        }

		/// <summary>
		/// An explicit ExportBounds overrides every diagram's bounds, including every page of a
		/// document.
		/// </summary>
		Rect GetExportBounds(Diagram d) { return exportBounds ?? d.Bounds; }

		Rect pageRect;
	}
}
