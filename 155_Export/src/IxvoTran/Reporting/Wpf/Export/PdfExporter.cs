/*
 * Converts a Report into a PDF file by laying it out as a WPF FixedDocument and replaying each
 * page's drawing tree onto a Pdf.PdfGraphics surface. Export lays the report out and opens one
 * PdfGraphics for the whole file. For each page it then sizes the page, adds a PDF page and walks
 * the page's drawings through PrintDrawingVisual, which recurses into drawing groups and, for
 * content reached through a VisualBrush, into RenderVisual and RenderVisualChildren. Glyph runs
 * become GDI+ strings, images become GDI+ bitmaps and geometries become filled and stroked paths,
 * each under the accumulated transform and clip. The PdfGraphics target, the current page and the
 * lists of fonts and bitmaps are instance state held for one Export call, and the fonts and
 * bitmaps are disposed only after the PDF is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Linq;
using System.Drawing.Printing;

using Pdf = IxvoTran.Pdf;
using Gdi = System.Drawing;
using Gdi2D = System.Drawing.Drawing2D;

namespace IxvoTran.Reporting.Wpf.Export
{
    /// <summary>
    /// Allows saving reports in PDF.
    /// </summary>
    public class PdfExporter
    {
        /// <summary>
        /// Chooses which PageSize dimension Export uses as the layout width: Landscape takes
        /// PageSize.Width, Portrait takes PageSize.Height.
        /// </summary>
        PageOrientation orientation;
        /// <summary>
        /// A percentage; Export divides it by 100, so 100 gives a UserScale of 1.
        /// </summary>
        private const float scaling = 100;
        private Size defaultPageSize;
        private Thickness margins;
        private Encoding defaultEncoding;
        /// <summary>
        /// Created in Export and used by AddPage and every drawing method, so these only work while
        /// an Export call is running.
        /// </summary>
        Pdf.PdfGraphics gfxDest = null;
        private Report report;
        /// <summary>
        /// Set for each page in Export; RenderVisual computes every visual's transform relative to
        /// this page.
        /// </summary>
        private FixedPage currentDocPage;
        /// <summary>
        /// GDI+ bitmaps made from WPF images, kept alive until the PDF is disposed; Export replaces
        /// the list on each call.
        /// </summary>
        private List<Gdi.Image> images;
        /// <summary>
        /// Fonts created for text runs; Export disposes and clears them once the PDF is finished.
        /// </summary>
        private List<Gdi.Font> fonts = new List<Gdi.Font>();
        
        /// <summary>
        /// Initializes the PdfExporter instance.
        /// </summary>
        public PdfExporter()
        {
            // At 96 WPF units per inch, 816 by 1056 is 8.5 by 11 inches, and a margin of 48 is
            // half an inch on each side.
            this.PageSize = new Size(816, 1056);
            this.PageOrientation = PageOrientation.Landscape;
            this.Margins = new Thickness(48);
        }

        /// <summary>
        /// Exports the specified report to a PDF file.
        /// </summary>
        /// <param name="report">The report that is to be exported.</param>
        /// <param name="filePath">The path of the file to be written.</param>
        public void Export(Report report, string filePath)
        {
            this.report = report;
            this.images = new List<Gdi.Image>();

            GraphicsUnit osUnits = GraphicsUnit.Point;
            GraphicsUnit wpfunits = GraphicsUnit.WpfPoint;
            // With the defaults (Landscape, 816 by 1056) the rect is 816 wide and 1056 tall; with
            // Portrait the two values swap, giving 1056 by 816.
            var mediaSize = new Rect(
                0,
                0,
                orientation == PageOrientation.Portrait ? PageSize.Height : PageSize.Width,
                orientation == PageOrientation.Portrait ? PageSize.Width : PageSize.Height);

            var doc = new FixedDocument();
            FixedDocumentRenderTarget target;

            // create FixedDocument for every page
            target = new FixedDocumentRenderTarget(doc);
            // Lays the report out at the media size and margins and renders every page into doc
            // through the target; the PDF is built from these pages afterwards.
            report.Layout(mediaSize.Size, this.Margins, PageOrientation.Landscape).RenderAllPages(target);

            // adjust the original mediaSize
            // create PdfGraphics document for the whole document instead of a single new document for every page
            mediaSize = GraphicsUnit.WpfPoint.Convert(mediaSize, GraphicsUnit.Point);
            // The media rect, converted to points, becomes the source rectangle of the single
            // PdfGraphics that receives every page.
            var gfxSource = new Gdi.RectangleF((float)mediaSize.X, (float)mediaSize.Y, (float)mediaSize.Width, (float)mediaSize.Height);
            gfxDest = new Pdf.PdfGraphics(gfxSource, filePath);
            try
            {

            gfxDest.PageUnit = Gdi.GraphicsUnit.Point;
            gfxDest.ReArrange(gfxSource);
            gfxDest.PageFormat = Pdf.PageSize.Default;
            gfxDest.Orientation = orientation == PageOrientation.Portrait ? Pdf.PageOrientation.Portrait : Pdf.PageOrientation.Landscape;
            gfxDest.HatchAsImage = true;	
            gfxDest.HatchSize = 16;
            // PageMargins takes hundredths of an inch, so each WPF margin is divided by 96 and
            // multiplied by 100; for example, 48 becomes 50.
            gfxDest.PageMargins = new Margins(
                (int)((this.Margins.Left / 96) * 100 ), 
                (int)((this.Margins.Right / 96) * 100), 
                (int)((this.Margins.Top / 96) * 100), 
                (int)((this.Margins.Bottom / 96) * 100));
            gfxDest.UserScale = scaling / 100;
            gfxDest.ImagesAsJPEG = true;

            // Without an explicit encoding, the PdfGraphics keeps its own encoding detection.
            if (this.DefaultEncoding != null)
            {
                gfxDest.AutoDetectEncoding = false;
                gfxDest.DefaultEncoding = this.DefaultEncoding;
            }

            // Stores the factor from WPF units to points on the static converter before any page
            // is drawn, because the drawing conversions below read converter state.
            WpfDrawingConverter.scale = wpfunits.Convert(1, osUnits);
            // Pages whose Child is null are skipped, so they produce no PDF page.
            for (int i = 0, ic = doc.Pages.Count; i < ic; i++)
            {
                FixedPage fixedDocPage = doc.Pages[i].Child;
                if (fixedDocPage != null)
                {
                    this.currentDocPage = fixedDocPage;
                    // Measuring with unlimited space and then arranging at the desired size fills
                    // in ActualWidth and ActualHeight, so each PDF page takes the size its content
                    // needs rather than PageSize.
                    fixedDocPage.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                    fixedDocPage.Arrange(new Rect(0, 0, fixedDocPage.DesiredSize.Width, fixedDocPage.DesiredSize.Height));
                    fixedDocPage.UpdateLayout();

                    mediaSize = new Rect(0, 0, fixedDocPage.ActualWidth, fixedDocPage.ActualHeight);
                    // The page must be created before anything is drawn, because all drawing calls
                    // below go to the current page of gfxDest.
                    AddPage(wpfunits.Convert(mediaSize, osUnits));

                    // Painting the page as a VisualBrush into a DrawingVisual gives GetDrawing a
                    // group holding one rectangle drawing with that brush. PrintDrawingVisual's
                    // VisualBrush branch then hands the page to RenderVisualChildren.
                    var brush = new VisualBrush(fixedDocPage);
                    var drawingVisualPage = new DrawingVisual();
                    DrawingContext visualPageContex = drawingVisualPage.RenderOpen();
                    visualPageContex.DrawRectangle(brush, null, mediaSize);
                    visualPageContex.Close();
                    PrintDrawingVisual(VisualTreeHelper.GetDrawing(drawingVisualPage), null);
                }
            }

            }
            finally
            {
            // Disposing finishes the PDF. The bitmaps and fonts are released only after this
            // because the drawing calls reference them.
            gfxDest.Dispose();

            foreach (Gdi.Image image in images)
            {
                image.Dispose();
            }
            foreach (Gdi.Font font in fonts)
            {
                font.Dispose();
            }
            fonts.Clear();
            }
        }

        /// <summary>
        /// Converts the WPF rect, already in points, to a GDI+ rectangle and starts a new PDF page
        /// of that size.
        /// </summary>
        internal void AddPage(Rect mediaSize)
        {
            gfxDest.CreatePage(WpfDrawingConverter.ConvertToDrawingRect(mediaSize));
        }

        /// <summary>
        /// Recursively draws a WPF DrawingGroup onto gfxDest. parentTransform holds the accumulated
        /// group transforms without the unit scale; a null group is ignored.
        /// </summary>
        private void PrintDrawingVisual(DrawingGroup g, Transform parentTransform)
        {
            if (g == null)
                return;

            // Get the transformation matrix for this drawing group 
            Transform groupTransform = CombineTransforms(parentTransform, g.Transform);
            // Child groups receive groupTransform, while drawing uses combinedTransform, so the
            // unit scale is applied only once at any nesting depth.
            Transform combinedTransform = CombineTransforms(groupTransform, WpfDrawingConverter.scaleTransform);

            Gdi2D.GraphicsPath clipGp = null;
            Gdi2D.GraphicsState gs = null;
            // Only the first contour of the clip geometry is used, and the clip is intersected
            // with the current one. Save and Restore limit it to this group's children.
            if (g.ClipGeometry != null)
            {
                clipGp = WpfDrawingConverter.ExtractContours(g.ClipGeometry, combinedTransform)[0];
                gs = gfxDest.Save();
                gfxDest.SetClip(clipGp, Gdi2D.CombineMode.Intersect);
            }

            foreach (System.Windows.Media.Drawing childDrawing in g.Children)
            {
                // Types are matched exactly, so a subclass or any other Drawing type falls through
                // to the exception at the end of the loop.
                if (childDrawing.GetType() == typeof(DrawingGroup))
                {
                    PrintDrawingVisual((DrawingGroup)childDrawing, groupTransform);
                }
                else if (childDrawing.GetType() == typeof(GlyphRunDrawing))
                {
                    GlyphRunDrawing grDrawing = childDrawing as GlyphRunDrawing;

                    GlyphTypeface fontType = null;
                    String printText = "";
                    Rect textABox = Rect.Empty;
                    Gdi.Font printFont = null;
                    Gdi.Brush textForeground;
                    Gdi.StringFormat sFormat = new Gdi.StringFormat();
                    Gdi.FontStyle fStyle = Gdi.FontStyle.Regular;

                    if (grDrawing.GlyphRun != null)
                    {
                        fontType = grDrawing.GlyphRun.GlyphTypeface;
                        sFormat.Alignment = Gdi.StringAlignment.Center;
                        sFormat.LineAlignment = Gdi.StringAlignment.Center;

                        if (fontType != null)
                        {
                            textForeground = WpfDrawingConverter.GetBrush(grDrawing.ForegroundBrush);

                            fStyle = Gdi.FontStyle.Regular;
                            // Bold comes from a bold simulation or from a weight name containing
                            // "bold", so SemiBold and ExtraBold also give Bold. Italic comes from
                            // an italic simulation or a style name containing "italic", so Oblique
                            // stays upright.
                            fStyle |= (fontType.StyleSimulations & StyleSimulations.BoldSimulation) != 0 ? Gdi.FontStyle.Bold : Gdi.FontStyle.Regular;
                            fStyle |= (fontType.StyleSimulations & StyleSimulations.ItalicSimulation) != 0 ? Gdi.FontStyle.Italic : Gdi.FontStyle.Regular;
                            fStyle |= ((fontType.StyleSimulations & (StyleSimulations.ItalicSimulation | StyleSimulations.BoldSimulation)) == (StyleSimulations.ItalicSimulation | StyleSimulations.BoldSimulation)) ? Gdi.FontStyle.Italic | Gdi.FontStyle.Bold : Gdi.FontStyle.Regular;
                            fStyle |= (fontType.Weight.ToString().ToLower().IndexOf("bold") >= 0) ? Gdi.FontStyle.Bold : Gdi.FontStyle.Regular;
                            fStyle |= (fontType.Style.ToString().ToLower().IndexOf("italic") >= 0) ? Gdi.FontStyle.Italic : Gdi.FontStyle.Regular;

                            // The family override is set only for this DrawString and is reset to
                            // an empty string after it.
                            string fontFamilyEnglishName = GetFontFamilyEnglishName(fontType);
                            Pdf.PdfGraphics.OverrideFontFamily = fontFamilyEnglishName;
                            printFont = new Gdi.Font(fontFamilyEnglishName, (float)grDrawing.GlyphRun.FontRenderingEmSize, fStyle);

                            // The run's characters are copied into a string so they can be drawn
                            // as text.
                            char[] text = new char[grDrawing.GlyphRun.Characters.Count];
                            grDrawing.GlyphRun.Characters.CopyTo(text, 0);
                            printText = Encoding.Unicode.GetString(Encoding.Unicode.GetBytes(text));

                            grDrawing.GlyphRun.ComputeInkBoundingBox();
                            // The alignment box is relative to the baseline origin; after the
                            // offset below, its Location is the top-left point where the string is
                            // drawn.
                            textABox = grDrawing.GlyphRun.ComputeAlignmentBox();

                            sFormat.Dispose();
                            // GenericTypographic with near alignment, no wrapping and no trimming
                            // places the text at exactly that point without extra padding.
                            sFormat = Gdi.StringFormat.GenericTypographic;
                            sFormat.Alignment = Gdi.StringAlignment.Near;
                            sFormat.LineAlignment = Gdi.StringAlignment.Near;
                            sFormat.FormatFlags = Gdi.StringFormatFlags.NoWrap;
                            sFormat.Trimming = Gdi.StringTrimming.None;

                            textABox.Offset(grDrawing.GlyphRun.BaselineOrigin.X, grDrawing.GlyphRun.BaselineOrigin.Y);
                            // An odd bidi level marks right-to-left text; for example, level 1
                            // sets DirectionRightToLeft, while levels 0 and 2 do not.
                            if (grDrawing.GlyphRun.BidiLevel % 2 != 0)
                            {
                                sFormat.FormatFlags |= Gdi.StringFormatFlags.DirectionRightToLeft;
                            }

                            // The page transform is swapped for the drawing's combined transform
                            // only while the string is drawn, then put back so later drawings are
                            // unaffected.
                            using (Gdi2D.Matrix prevTransform = WpfDrawingConverter.ConvertMatrix(combinedTransform))
                            {
                                Gdi2D.Matrix transform = gfxDest.Transform;
                                gfxDest.Transform = prevTransform;
                                // Non-breaking spaces (code 160) are drawn as ordinary spaces
                                // (code 32).
                                printText = printText.Replace((char)160, (char)32);
                                gfxDest.DrawString(printText, printFont, textForeground, WpfDrawingConverter.ConvertToDrawingPointF(textABox.Location), sFormat);
                                gfxDest.Transform = transform;
                            }

                            // clear style override
                            Pdf.PdfGraphics.OverrideFontFamily = "";
                            // The font is kept until the PDF is disposed instead of being released
                            // here.
                            fonts.Add(printFont);
                            if (textForeground != null)
                                textForeground.Dispose();
                        }
                    }
                    sFormat.Dispose();
                }
                else if (childDrawing.GetType() == typeof(ImageDrawing))
                {
                    ImageDrawing imgDrawing = childDrawing as ImageDrawing;
                    if (imgDrawing != null)
                    {
                        Rect imagePos = imgDrawing.Rect;
                        var src = imgDrawing.ImageSource as BitmapSource;


                        if (src != null)
                        {
                            // Any BitmapSource is re-encoded as PNG in memory so that GDI+ can
                            // load it as a Bitmap.
                            var idEncoder = new PngBitmapEncoder();
                            idEncoder.Frames.Add(BitmapFrame.Create(src));
                            var idStream = new MemoryStream();
                            idEncoder.Save(idStream);
                            var idImage = new Gdi.Bitmap(idStream);

                            // The memory stream stays open and the bitmap is listed for disposal
                            // after the PDF closes, because a GDI+ bitmap created from a stream
                            // reads from that stream for its whole lifetime.
                            images.Add(idImage);

                            using (Gdi2D.Matrix prevTransform = WpfDrawingConverter.ConvertMatrix(combinedTransform))
                            {
                                Gdi2D.Matrix transform = gfxDest.Transform;
                                gfxDest.Transform = prevTransform;
                                
                                gfxDest.DrawImage(idImage, WpfDrawingConverter.ConvertToDrawingRect(imagePos));
                                
                                gfxDest.Transform = transform;
                            }
                        }
                    }
                }
                else if (childDrawing.GetType() == typeof(GeometryDrawing))
                {
                    var geomDrawing = childDrawing as GeometryDrawing;

                    // Each contour of the geometry is filled and stroked as its own path.
                    foreach (Gdi2D.GraphicsPath gp in WpfDrawingConverter.ExtractContours(geomDrawing, null))
                    {
                        var fillBrush = geomDrawing.Brush as VisualBrush;
                        if (fillBrush != null)
                        {
                            // Content painted with a VisualBrush is drawn by walking the brush's
                            // visual tree rather than filling the path; later children of this
                            // group are still drawn.
                            RenderVisualChildren(fillBrush.Visual);
                            break;
                        }
                        else
                        {
                            // The geometry's own transform is applied first and the accumulated
                            // transform with scale second, then the result is baked into the
                            // path's points.
                            var composedMatrix = Matrix.Identity;
                            if (geomDrawing.Geometry.Transform != null)
                                composedMatrix.Append(geomDrawing.Geometry.Transform.Value);
                            composedMatrix.Append(combinedTransform.Value);
                            gp.Transform(WpfDrawingConverter.ConvertMatrix(composedMatrix));
                            // Empty contours are skipped. The fill is drawn before the stroke, so
                            // the outline lies on top.
                            if (gp.PointCount > 0)
                            {
                                if (geomDrawing.Brush != null)
                                {
                                    using (Gdi.Brush brush = WpfDrawingConverter.GetBrush(geomDrawing.Brush, geomDrawing.Bounds, combinedTransform))
                                    {
                                        gfxDest.FillPath(brush, gp);
                                    }
                                }
                                if (geomDrawing.Pen != null)
                                {
                                    using (Gdi.Pen pen = WpfDrawingConverter.GetPen(geomDrawing.Pen, geomDrawing.Bounds, combinedTransform))
                                    {
                                        gfxDest.DrawPath(pen, gp);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                    throw new Exception("Unknown child drawing type" + childDrawing.GetType().FullName);
            }

            // Restoring the saved state removes this group's clip before the caller draws its next
            // sibling.
            if (clipGp != null)
            {
                gfxDest.Restore(gs);
                clipGp.Dispose();
            }
        }

        /// <summary>
        /// Picks a family name that GDI+ can resolve: the en-US name if the font has one, otherwise
        /// the first non-empty name whose first character is ASCII, otherwise "Times New Roman".
        /// </summary>
        private String GetFontFamilyEnglishName(GlyphTypeface fontType)
        {
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-us");

            if (fontType.FamilyNames.ContainsKey(ci))
                return fontType.FamilyNames[ci];

            foreach (String value in fontType.FamilyNames.Values)
            {
                if (!String.IsNullOrEmpty(value))
                    if(value[0] < 128)
                        return value;
            }

            return "Times New Roman";
        }

        /// <summary>
        /// Draws a visible visual and then its descendants. The visual must be a descendant of
        /// currentDocPage, or TransformToAncestor throws.
        /// </summary>
        internal void RenderVisual(Visual visual)
        {
            if (WpfDrawingConverter.IsVisible(visual))
            {
                var transformToParent = (Transform)visual.TransformToAncestor(this.currentDocPage as Visual);
                var clipGeometry = VisualTreeHelper.GetClip(visual);
                
                // The clip is converted with the page transform plus the unit scale, the same
                // mapping used to draw the visual's content.
                Transform combinedTransform = CombineTransforms(transformToParent, WpfDrawingConverter.scaleTransform);

                Gdi2D.GraphicsPath clipGp = null;
                Gdi2D.GraphicsState gs = null;
                if (clipGeometry != null)
                {
                    clipGp = WpfDrawingConverter.ExtractContours(clipGeometry, combinedTransform)[0];
                    gs = gfxDest.Save();
                    gfxDest.SetClip(clipGp, Gdi2D.CombineMode.Intersect);
                }

                // The visual's own drawing is painted before its children, so the children appear
                // on top; the clip set above applies to both.
                PrintDrawingVisual(VisualTreeHelper.GetDrawing(visual), transformToParent);
                
                this.RenderVisualChildren(visual);

                if (clipGp != null)
                {
                    gfxDest.Restore(gs);
                    clipGp.Dispose();
                }
            }
        }

        /// <summary>
        /// Combines two transforms, treating null as identity. The result maps a point through the
        /// first transform and then the second; for example, two null arguments give the identity
        /// matrix.
        /// </summary>
        private static Transform CombineTransforms(Transform parentTransform, Transform transform)
        {
            Transform transformBase = (parentTransform == null) ? Transform.Identity : parentTransform;
            Transform transformApplied = (transform == null) ? Transform.Identity : transform;

            return new MatrixTransform(Matrix.Multiply(transformBase.Value, transformApplied.Value)) as Transform;
        }

        /// <summary>
        /// Renders each visible child in index order, so later children paint over earlier ones.
        /// Non-Visual children are skipped.
        /// </summary>
        internal void RenderVisualChildren(Visual visual)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(visual); i++)
            {
                Visual v = VisualTreeHelper.GetChild(visual, i) as Visual;
                if (v != null && WpfDrawingConverter.IsVisible(v))
                    this.RenderVisual(v);
            }
        }

        /// <summary>
        /// Gets or sets the orientation of the pages in the output document.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        /// <summary>
        /// Gets or sets the dimensions of the pages in the output document.
        /// </summary>
        public Size PageSize
        {
            get { return defaultPageSize; }
            set { defaultPageSize = value; }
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
        /// Gets or sets the default character encoding used to render text with no
        /// character encoding information.
        /// </summary>
        public Encoding DefaultEncoding
        {
            get { return defaultEncoding; }
            set { defaultEncoding = value; }
        }
    }
}
