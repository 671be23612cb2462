/*
 * Exports a laid-out report as one HTML document in which each drawn element becomes an absolutely
 * positioned DIV. HtmlExporterBase writes the HTML skeleton, the title and the META elements, and
 * raises begin/end events around the head and the report so handlers can add markup, then saves
 * the result to a file. In between, it lays the report out with its page size, margins and
 * orientation and draws every page onto an ImageGraphics. ImageGraphics is an IGraphics that
 * appends markup to a StringBuilder instead of painting pixels. It keeps a 1×1 bitmap Graphics
 * only to measure text and to convert world lengths to device units, and it stacks pages by
 * translating that Graphics down after each one. Images are offered to the exporter's ProcessImage
 * event, where a handler may supply a URL in place of inline base64 data.
 */
using System;
using IxvoTran.Drawing;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using IxvoTran.Text;
using Pen = System.Drawing.Pen;
using Brush = System.Drawing.Brush;
using SolidBrush = System.Drawing.SolidBrush;
using LinearGradientBrush = System.Drawing.Drawing2D.LinearGradientBrush;
using HatchBrush = System.Drawing.Drawing2D.HatchBrush;
using PathGradientBrush = System.Drawing.Drawing2D.PathGradientBrush;

namespace IxvoTran.Reporting.Export
{
    /// <summary>
	/// Serves as a base for the HTML export classes.
	/// </summary>
	public abstract class HtmlExporterBase
	{
        /// <summary>
		/// Initializes a new instance of the HtmlExporterBase class.
		/// </summary>
		protected HtmlExporterBase()
		{            
            // These are the defaults Export uses until the properties change them. The META list
            // starts empty, so no META elements are written, and the empty title makes the
            // file-based Export use the file name instead.
            metaTags = new SortedList<string, string>();
            // The default size of 210 by 297, the margins of 20 and portrait orientation are
            // passed unchanged to Report.Layout, and its units apply to them.
            pageSize = new Dimension(210, 297);
            pageOrientation = PageOrientation.Portrait;
            margins = new Margins(20);
            title = "";
        }

        /// <summary>
        /// Occurs when the exporter needs to process an image.
        /// </summary>
        public event EventHandler<ImageEventArgs> ProcessImage;

        /// <summary>
		/// Exports a report to a file using the HTML format.
		/// </summary>
		/// <param name="report">
		/// Report that is to be exported.
		/// </param>
		/// <param name="filePath">
		/// The HTML document is saved to this file.
		/// </param>
		public virtual void Export(Report report, string filePath)
        {
            // The whole document is built in memory first. The file is created only after every
            // page has been rendered, so an exception during layout or drawing leaves any existing
            // file untouched.
            StringBuilder target = new StringBuilder();

            target.AppendLine("<html>");
            target.AppendLine("<head>");                                    // Start HEAD block

            // Handlers run right after the opening HEAD tag and before the title, so anything they
            // append to the builder comes before the TITLE element.
            OnBeginRenderHead(new RenderHtmlEventArgs(target));

            // A null or empty Title falls back to the file name without its extension; for
            // example, a filePath of reports/sales.html gives the title sales. The title is
            // HTML-encoded in either case.
            string title = Title;
            if (string.IsNullOrEmpty(title))
                title = Path.GetFileNameWithoutExtension(filePath);
            target.AppendLine(string.Format("<title>{0}</title>", WebUtility.HtmlEncode(title)));

            // MetaTags is a SortedList, so META elements come out ordered by name under its
            // comparer rather than in insertion order. Both name and content are HTML-encoded, so
            // quotes in either cannot break out of the attribute.
            foreach (string name in MetaTags.Keys)
            {
                string content = MetaTags[name];
                target.AppendLine(string.Format("<meta name=\"{0}\" content=\"{1}\" />", WebUtility.HtmlEncode(name), WebUtility.HtmlEncode(content)));
            }

            // This runs after the META elements and before the closing HEAD tag, which is the last
            // point at which a handler can add to the head.
            OnEndRenderHead(new RenderHtmlEventArgs(target));

            target.AppendLine("</head>");                                   // End HEAD block
            target.AppendLine("<body>");                                    // Start BODY block
            
            // The report-level events bracket the page DIVs inside BODY. The StringBuilder
            // overload of Export does not raise them, so callers using it directly get only the
            // page markup.
            OnBeginRenderReport(new RenderHtmlEventArgs(target));

            // This appends the rendered pages to the same builder, between the two report events.
            this.Export(report, target);

            OnEndRenderReport(new RenderHtmlEventArgs(target));

            target.AppendLine("</body>");                                   // End BODY block
            target.AppendLine("</html>");

            // FileMode.Create overwrites an existing file, and FileShare.Read lets other readers
            // open it while it is being written. Disposing the StreamWriter also closes the
            // FileStream it wraps, and the text uses StreamWriter's default UTF-8 encoding.
            using (StreamWriter sw = new StreamWriter(new FileStream(filePath, System.IO.FileMode.Create, 
                System.IO.FileAccess.Write, System.IO.FileShare.Read)))
            {
                sw.Write(target.ToString());
            }
        }

        /// <summary>
        /// Exports a report to a string variable using the HTML format.
        /// </summary>
        public void Export(Report report, StringBuilder target)
        {
            // Layout splits the report into pages using the exporter's current PageSize, Margins
            // and PageOrientation, so those must be set before Export is called.
            ReportLayout layout = report.Layout(pageSize, margins, pageOrientation);
            // Pages are rendered into a private builder and appended to target only after all of
            // them are drawn, so an exception while drawing leaves target unchanged.
            StringBuilder output = new StringBuilder();
			using (ImageGraphics graphics = new ImageGraphics(output))
			{
                // Events
                graphics.ProcessImage += new EventHandler<ImageEventArgs>(graphics_ProcessImage);

				// PageUnit must be set before any drawing. ImageGraphics converts every coordinate
				// and size through its Graphics, so the report's measure unit decides how many
				// device units one report unit becomes. Text measurement during drawing uses the
				// same unit.
				graphics.PageUnit = report.MeasureUnit;
				DrawContext context = new DrawContext(report);

				// All pages share one coordinate space: after each page the transform moves down
				// by that page's height, so each page is written below the previous one. For
				// example, with pages 297 units tall, the third page starts at an offset of 594.
				for (int page = 0; page < layout.PageCount; page++)
				{
					layout.DrawPage(graphics, page, context);
					graphics.TranslateTransform(0, layout.GetPageSize(page).Height);
				}
			}
            target.Append(output.ToString());
        }

        /// <summary>
        /// Image requests raised by the ImageGraphics are forwarded to this exporter's
        /// OnProcessImage, so callers subscribe to the exporter and subclasses can override
        /// OnProcessImage.
        /// </summary>
        void graphics_ProcessImage(object sender, ImageEventArgs e)
        {
            OnProcessImage(e);
        }

        /// <summary>
        /// Raises the ProcessImage event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnProcessImage(ImageEventArgs e)
        {
            // With no subscriber the args stay unprocessed, and the image is embedded inline as
            // base64 data.
            if (ProcessImage != null)
                ProcessImage(this, e);
        }

        /// <summary>
        /// Occurs when the exporter starts rendering the head section of the document
        /// </summary>
        public event EventHandler<RenderHtmlEventArgs> BeginRenderHead;

        /// <summary>
        /// Occurs when the exporter finishes rendering the head section of the document
        /// </summary>
        public event EventHandler<RenderHtmlEventArgs> EndRenderHead;

        /// <summary>
        /// Occurs when the exporter starts rendering the report as a collection of DIV tags
        /// </summary>
        public event EventHandler<RenderHtmlEventArgs> BeginRenderReport;

        /// <summary>
        /// Occurs when the exporter finishes rendering the report as a collection of DIV tags
        /// </summary>
        public event EventHandler<RenderHtmlEventArgs> EndRenderReport;

        /// <summary>
        /// Raises the BeginRenderHead event.
        /// </summary>
        protected virtual void OnBeginRenderHead(RenderHtmlEventArgs e)
        {
            // An override that does not call this base method stops BeginRenderHead from firing;
            // the same holds for the other three raisers below.
            if (BeginRenderHead != null)
                BeginRenderHead(this, e);
        }

        /// <summary>
        /// Raises the EndRenderHead event.
        /// </summary>
        protected virtual void OnEndRenderHead(RenderHtmlEventArgs e)
        {
            if (EndRenderHead != null)
                EndRenderHead(this, e);
        }

        /// <summary>
        /// Raises the BeginRenderReport event.
        /// </summary>
        protected virtual void OnBeginRenderReport(RenderHtmlEventArgs e)
        {
            if (BeginRenderReport != null)
                BeginRenderReport(this, e);
        }

        /// <summary>
        /// Raises the EndRenderReport event.
        /// </summary>
        protected virtual void OnEndRenderReport(RenderHtmlEventArgs e)
        {
            if (EndRenderReport != null)
                EndRenderReport(this, e);
        }
        
        /// <summary>
        /// A sorted list of META elements in the document header
        /// </summary>
        public SortedList<string, string> MetaTags
        {
            // There is no setter. Callers add or remove entries on the returned list, which is the
            // same instance Export reads.
            get { return metaTags; }
        }
        SortedList<string, string> metaTags;

        /// <summary>
        /// Document title
        /// </summary>
        public string Title
        {
            get { return title; }
            // Null and empty are both accepted, and Export treats either as a request to use the
            // file name.
            set { title = value; }
        }
        string title;

        /// <summary>
		/// Gets or sets the page size.
		/// </summary>
		public SizeF PageSize
        {
            get { return pageSize; }
            // This value is read only when Export calls Report.Layout, together with
            // PageOrientation and Margins.
            set { pageSize = value; }
        }
        SizeF pageSize;

        /// <summary>
        /// Gets or sets the page orientation.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return pageOrientation; }
            set { pageOrientation = value; }
        }
        PageOrientation pageOrientation;

        /// <summary>
        /// Gets or sets the invisible margins of the page.
        /// </summary>
        public Margins Margins 
        {
            get { return margins; }
            // The margins are handed to Report.Layout; no HTML is written for them directly.
            set { margins = value; }
        }
        Margins margins;
    }

    /// <summary>
    /// Turns IGraphics drawing calls into HTML. Rectangles, fills, borders, images, text and
    /// hyperlinks become absolutely positioned DIVs appended to target. Curves, lines, ellipses,
    /// polygons, paths, clipping, rotation and scaling are accepted and ignored. Positions and
    /// sizes are converted to device units through gfx, whose transform and page unit the layout
    /// code changes through this object.
    /// </summary>
    internal class ImageGraphics : IGraphics, IDisposable
    {
        /// <summary>
        /// This is the shared output buffer. Each drawing call appends to it in call order, so
        /// elements drawn later appear later in the HTML.
        /// </summary>
        StringBuilder target;
        /// <summary>
        /// This Graphics is never painted on. It supplies text measurement, DPI, the page unit,
        /// save/restore and the transform that positions each element.
        /// </summary>
        Graphics gfx;
        Bitmap bmp;

        public ImageGraphics(StringBuilder target)
        {
            this.target = target;
            // The bitmap exists only because Graphics.FromImage needs an image. Its 1×1 size does
            // not limit measurement or the coordinates that are written.
            bmp = new Bitmap(1, 1);
            gfx = Graphics.FromImage(bmp);
        }

        #region IGraphics Members

        /// <summary>
        /// Members marked EditorBrowsable Never have no HTML form here. They do nothing or return
        /// fixed values, so layout code can call them without failing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddMetafileComment(byte[] data)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicsContainer BeginContainer()
        {
            // This returns null instead of a container. EndContainer ignores its argument, so a
            // BeginContainer/EndContainer pair still balances.
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicsContainer BeginContainer(Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicsContainer BeginContainer(RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
        {
            return null;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EndContainer(GraphicsContainer container)
        {
        }

        /// <summary>
        /// Opens an anchor that wraps a DIV. Everything drawn until EndHyperLink is nested inside
        /// it, so the two calls must be paired or all following markup ends up inside the link.
        /// Both href and name are HTML-encoded before being placed in attributes.
        /// </summary>
        public void BeginHyperLink(string href, string name)
        {
            target.Append(String.Format("<a href=\"{0}\" title=\"{1}\"><div style=\"position:absolute;\">", WebUtility.HtmlEncode(href), WebUtility.HtmlEncode(name)));
        }

        public void EndHyperLink()
        {
            target.Append("</div></a>");
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public CompositingMode CompositingMode
        {
            get
            {
                // Getters of unsupported settings report fixed values and setters discard what
                // they receive, so reading a value back never reflects an earlier assignment.
                return CompositingMode.SourceCopy;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public CompositingQuality CompositingQuality
        {
            get
            {
                return CompositingQuality.Default;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Clear(Color color)
        {
        }

        public void Dispose()
        {
            // The Graphics is disposed before the bitmap it was created from and draws on.
            gfx.Dispose();
            bmp.Dispose();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawArc(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawArc(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawArc(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawBezier(Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawBezier(Pen pen, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawBeziers(Pen pen, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawBeziers(Pen pen, PointF[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawClosedCurve(Pen pen, Point[] points, float tension, FillMode fillmode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawClosedCurve(Pen pen, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawClosedCurve(Pen pen, PointF[] points, float tension, FillMode fillmode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawClosedCurve(Pen pen, PointF[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, Point[] points, int offset, int numberOfSegments, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, Point[] points, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, PointF[] points, int offset, int numberOfSegments)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, PointF[] points, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawCurve(Pen pen, PointF[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawEllipse(Pen pen, int x, int y, int width, int height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawEllipse(Pen pen, Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawEllipse(Pen pen, float x, float y, float width, float height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawEllipse(Pen pen, RectangleF rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawIcon(Icon icon, Rectangle targetRect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawIcon(Icon icon, int x, int y)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawIconUnstretched(Icon icon, Rectangle targetRect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit, ImageAttributes attributes)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Rectangle destRect, int srcX, int srcY, int srcWidth, int srcHeight, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit, ImageAttributes attributes)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Rectangle destRect, float srcX, float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit, ImageAttributes attributes)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit, ImageAttributes attributes)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Rectangle destRect, Rectangle srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, RectangleF destRect, RectangleF srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, Point[] destPoints)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImage(Image image, PointF[] destPoints)
        {
        }

        public void DrawImage(Image image, int x, int y, int width, int height)
        {
            // The integer, Rectangle and Point overloads all lead into the float overload, which
            // does the conversion and writes the output.
            DrawImage(image, (float)x, (float)y, (float)width, (float)height);
        }

        public void DrawImage(Image image, Rectangle rect)
        {
            DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void DrawImage(Image image, int x, int y)
        {
            // Without an explicit size, the image's pixel width and height are used directly as
            // its size in world units, and FixHV then scales them like any other length.
            DrawImage(image, x, y, image.Width, image.Height);
        }

        public void DrawImage(Image image, Point point)
        {
            DrawImage(image, point.X, point.Y, image.Width, image.Height);
        }

        public void DrawImage(Image image, float x, float y, float width, float height)
        {
            // The transform's translation is added before converting because FixHV measures
            // lengths from the transformed origin, which cancels any translation. Without the
            // offset, every page would be written on top of the first.
            float x1 = FixHV(x + gfx.Transform.OffsetX);
            float y1 = FixHV(y + gfx.Transform.OffsetY);
            // Width and height are plain lengths, so no offset is added to them.
            float w1 = FixHV(width);
            float h1 = FixHV(height);

            // Each image is offered to ProcessImage first, and a handler can mark it processed and
            // supply a URL.
            ImageEventArgs args = new ImageEventArgs(image);
            OnProcessImage(args);
            // Unprocessed images are embedded inline as a data URI built by ImageAsString. If the
            // image could not be saved, the data URI is empty.
            if (!args.IsProcessed)
                target.AppendLine(string.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; width:{3}pt; height:{4}pt;\"><img src=\"data:image/png;base64,{0}\" /></div>", ImageAsString(image), x1, y1, w1, h1));
            else
            {
                // The handler's URL is HTML-encoded so quotes and ampersands stay inside the src
                // attribute.
                target.AppendLine(string.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; width:{3}pt; height:{4}pt;\"><img src=\"{0}\" alt=\"image\" /></div>", WebUtility.HtmlEncode(args.Url), x1, y1, w1, h1));
            }
        }

        public void DrawImage(Image image, RectangleF rect)
        {
            DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void DrawImage(Image image, float x, float y)
        {
            DrawImage(image, x, y, image.Width, image.Height);
        }

        public void DrawImage(Image image, PointF point)
        {
            DrawImage(image, point.X, point.Y, image.Width, image.Height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImageUnscaled(Image image, int x, int y, int width, int height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImageUnscaled(Image image, Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImageUnscaled(Image image, int x, int y)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawImageUnscaled(Image image, Point point)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLine(Pen pen, Point pt1, Point pt2)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLine(Pen pen, PointF pt1, PointF pt2)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLines(Pen pen, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawLines(Pen pen, PointF[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPath(Pen pen, GraphicsPath path)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPie(Pen pen, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPie(Pen pen, Rectangle rect, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPie(Pen pen, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPie(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPolygon(Pen pen, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void DrawPolygon(Pen pen, PointF[] points)
        {
        }

        public void DrawRectangle(Pen pen, int x, int y, int width, int height)
        {
            DrawRectangle(pen, (float)x, (float)y, (float)width, (float)height);
        }

        public void DrawRectangle(Pen pen, float x, float y, float width, float height)
        {
            float x1 = FixHV(x + gfx.Transform.OffsetX);
            float y1 = FixHV(y + gfx.Transform.OffsetY);
            float w1 = FixHV(width);
            float h1 = FixHV(height);

            // The pen contributes only its colour: the border is always solid and 1px, whatever
            // the pen's width or dash style. ToArgb() & 0xffffff drops alpha and {0:x6} pads to
            // six lowercase hex digits, so Color.Red (0xFFFF0000) becomes #ff0000 and Color.Blue
            // becomes #0000ff.
            target.AppendLine(string.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; width:{3}pt; height:{4}pt; border-style:solid; border-color:#{0:x6}; border-width:1px;\"></div>", pen.Color.ToArgb() & 0xffffff, x1, y1, w1, h1));
        }

        public void DrawRectangle(Pen pen, Rectangle rect)
        {
            DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void DrawRectangle(Pen pen, RectangleF rect)
        {
            DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void DrawRectangles(Pen pen, Rectangle[] rects)
        {
            // Each rectangle becomes its own DIV, and an empty array writes nothing.
            foreach (Rectangle rect in rects)
                DrawRectangle(pen, rect);
        }

        public void DrawRectangles(Pen pen, RectangleF[] rects)
        {
            foreach (RectangleF rect in rects)
                DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
        }

        /// <summary>
        /// Writes one positioned DIV holding the words of text. The lineAlignment argument is what
        /// sets the horizontal text-align, through CreateDivTag.
        /// </summary>
        public void DrawText(IxvoTran.Text.Text text, Font font, RectangleF rect, StringAlignment lineAlignment, StringAlignment alignment, Color color)
        {
            float x = FixHV(rect.X + gfx.Transform.OffsetX);
            float y = FixHV(rect.Y + gfx.Transform.OffsetY);
            float w = FixHV(rect.Width);
            float h = FixHV(rect.Height);

            string divStyle = CreateDivTag(color, font, x, y, w, h, lineAlignment);

            target.Append(divStyle);
            // StyledText words carry a format and a colour, so each is wrapped in the matching
            // inline tag. Words of plain Text are written as encoded text only.
            if (text is StyledText)
            {
                foreach (StyledText.StyledWord part in text.Words)
                {
                    // Line-break words become BR tags; without them the DIV would wrap text only
                    // where the browser decides.
                    if (part.IsLineBreak)
                        target.Append("<BR>");
                    else if (part.IsWhitespace && part.Value.Length > 1)
                    {
                        // A whitespace run longer than one character becomes one &nbsp; per
                        // character so the browser does not collapse it; three spaces give three
                        // &nbsp;. A single space falls through to the encoded-text branch and
                        // stays an ordinary space.
                        for (int i = 0; i < part.Value.Length; i++)
                            target.Append("&nbsp;");
                    }
                    else
                    {
                        string styleOpen = "", styleClose = "";
                        // Only a Format equal to one of these cases gets tags; any other value
                        // leaves the word untagged.
                        switch (part.Format)
                        {
                            case Styles.Bold:
                                styleOpen = "<b>";
                                styleClose = "</b>";
                                break;
                            case Styles.Italic:
                                styleOpen = "<i>";
                                styleClose = "</i>";
                                break;
                            case Styles.Strikethrough:
                                styleOpen = "<s>";
                                styleClose = "</s>";
                                break;
                            case Styles.Subscript:
                                styleOpen = "<sub>";
                                styleClose = "</sub>";
                                break;
                            case Styles.Superscript:
                                styleOpen = "<sup>";
                                styleClose = "</sup>";
                                break;
                            case Styles.Underline:
                                // Underline is the only style that also applies the word's own
                                // colour, as a FONT tag nested inside U. The colour is written as
                                // six hex digits without alpha, like the other colours.
                                styleOpen = String.Format("<u><font color=\"#{0:x6}\">", part.Color.ToArgb() & 0xffffff);
                                styleClose = "</font></u>";
                                break;
                        }
                        target.Append(styleOpen);
                        // The word is always HTML-encoded, so characters such as < and & in report
                        // data appear literally.
                        target.Append(WebUtility.HtmlEncode(part.Value));
                        target.Append(styleClose);
                    }
                }
            }
            else
            {
                // Line breaks and whitespace runs are handled as in the styled branch, but no
                // formatting tags are added.
                foreach (Word part in text.Words)
                    if (part.IsLineBreak)
                        target.Append("<BR>");
                    else if (part.IsWhitespace && part.Value.Length > 1)
                    {
                        for (int i = 0; i < part.Value.Length; i++)
                            target.Append("&nbsp;");
                    }
                    else
                        target.Append(WebUtility.HtmlEncode(part.Value));
            }
            // This closes the DIV opened by CreateDivTag. No newline follows it, unlike the
            // DrawString output.
            target.Append("</div>");
        }

        /// <summary>
        /// The brush is reduced to a single colour by ToColor. A null format is treated as Near
        /// alignment, which CreateDivTag writes as left.
        /// </summary>
        public void DrawString(string s, Font font, Brush brush, RectangleF rect, StringFormat format)
        {
            float x = FixHV(rect.X + gfx.Transform.OffsetX);
            float y = FixHV(rect.Y + gfx.Transform.OffsetY);
            float w = FixHV(rect.Width);
            float h = FixHV(rect.Height);

            string divStyle = CreateDivTag(ToColor(brush), font, x, y, w, h, format != null ? format.Alignment : StringAlignment.Near);
            target.AppendLine(String.Format("{0}{1}</div>", divStyle, WebUtility.HtmlEncode(s)));
        }

        /// <summary>
        /// Builds the opening DIV tag shared by DrawText and DrawString; the caller must append the
        /// closing tag. Near maps to left, Center to center and Far to right, and any other value
        /// keeps the default of left. The font size is written from SizeInPoints as is, while
        /// position and size arrive already converted by the caller.
        /// </summary>
        string CreateDivTag(Color color, Font font, float x, float y, float w, float h, StringAlignment lineAlignment)
        {
            string verAlign = "left";
            switch (lineAlignment)
            {
                case StringAlignment.Center:
                    verAlign = "center";
                    break;
                case StringAlignment.Far:
                    verAlign = "right";
                    break;
                case StringAlignment.Near:
                    verAlign = "left";
                    break;
            }

            // The italic and bold fragments are empty strings when the font lacks those styles,
            // which leaves only extra spaces in the style attribute.
            string divStyle = String.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; width:{3}pt; height:{4}pt; color:#{0:x6}; font-family:{5}; font-size:{6}pt; {7} {8}  text-align:{9}\">",
                        color.ToArgb() & 0xffffff, x, y, w, h, font.Name, font.SizeInPoints,
                        font.Italic ? " font-style:italic;" : "", font.Bold ? "font-weight:bold;" : "",
                        verAlign);
            return divStyle;
        }

        public void DrawString(string s, Font font, Brush brush, RectangleF rect)
        {
            // The rectangle overloads without a format use StringFormat.GenericDefault, whose Near
            // alignment gives text-align:left.
            DrawString(s, font, brush, rect, StringFormat.GenericDefault);
        }

        public void DrawString(string s, Font font, Brush brush, PointF point, StringFormat format)
        {
            DrawString(s, font, brush, point.X, point.Y, format);
        }

        public void DrawString(string s, Font font, Brush brush, float x, float y, StringFormat format)
        {
            // The point overloads have no box, so only the converted position and the brush colour
            // are written; neither the font nor the format appears in this DIV.
            float x1 = FixHV(x + gfx.Transform.OffsetX);
            float y1 = FixHV(y + gfx.Transform.OffsetY);

            target.AppendLine(String.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; color:#{0:x6};\">{3}</div>",
                        ToColor(brush).ToArgb() & 0xffffff, x1, y1, WebUtility.HtmlEncode(s)));
        }

        public void DrawString(string s, Font font, Brush brush, PointF point)
        {
            DrawString(s, font, brush, point.X, point.Y);
        }

        public void DrawString(string s, Font font, Brush brush, float x, float y)
        {
            DrawString(s, font, brush, x, y, StringFormat.GenericDefault);
        }

        /// <summary>
        /// Writes one DIV the size of rect that carries CSS borders for the visible sides only. A
        /// null border writes nothing.
        /// </summary>
        public void DrawBorder(Border border, RectangleF rect)
        {
            if (border == null)
                return;
            
            float x = FixHV(rect.X + gfx.Transform.OffsetX);
            float y = FixHV(rect.Y + gfx.Transform.OffsetY);
            float width = FixHV(rect.Width);
            float height = FixHV(rect.Height);

            // Side widths go through the same conversion as other lengths, so they are truncated
            // to whole device units.
            float leftWidth = FixHV(border.LeftWidth);
            float topWidth = FixHV(border.TopWidth);
            float rightWidth = FixHV(border.RightWidth);
            float bottomWidth = FixHV(border.BottomWidth);

            // A width that converts to zero is raised to 1, so a visible side with a hairline
            // width still shows. For example, with millimetre units at 96 dpi, a 0.1 width
            // converts to 0.378, truncates to 0 and then becomes 1.
            if (leftWidth == 0)
                leftWidth = 1;
            if (topWidth == 0)
                topWidth = 1;
            if (rightWidth == 0)
                rightWidth = 1;
            if (bottomWidth == 0)
                bottomWidth = 1;

            // Each side keeps its own width, dash style and colour, and every colour drops alpha
            // and is written as six hex digits.
            string leftStyle = string.Format("border-left: {0}pt {1} #{2:x6};", leftWidth, BorderStyle(border.LeftDashStyle), border.LeftColor.ToArgb() & 0xffffff);
            string topStyle = string.Format("border-top: {0}pt {1} #{2:x6};", topWidth, BorderStyle(border.TopDashStyle), border.TopColor.ToArgb() & 0xffffff);
            string rightStyle = string.Format("border-right: {0}pt {1} #{2:x6};", rightWidth, BorderStyle(border.RightDashStyle), border.RightColor.ToArgb() & 0xffffff);
            string bottomStyle = string.Format("border-bottom: {0}pt {1} #{2:x6};", bottomWidth, BorderStyle(border.BottomDashStyle), border.BottomColor.ToArgb() & 0xffffff);


            // Invisible sides contribute empty strings, so a border with no visible sides still
            // writes an empty positioned DIV.
            target.AppendLine(string.Format("<div style=\"position:absolute; left:{0}pt; top:{1}pt; width:{2}pt; height:{3}pt; {4} {5} {6} {7}\"></div>", x, y, width, height,
                border.LeftVisible ? leftStyle : "", border.TopVisible ? topStyle : "", border.RightVisible ? rightStyle : "", border.BottomVisible ? bottomStyle : ""));
        }

        /// <summary>
        /// Maps a GDI+ dash style to a CSS border-style. Dash becomes dashed and Dot becomes
        /// dotted, while every other style, including DashDot and Custom, becomes solid.
        /// </summary>
        string BorderStyle(DashStyle style)
        {
            switch (style)
            {
                case DashStyle.Dash:
                    return "dashed";
                case DashStyle.Dot:
                    return "dotted";
                case DashStyle.Solid:
                    return "solid";
                default:
                    return "solid";
            }

        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, Point[] points, FillMode fillmode, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, Point[] points, FillMode fillmode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillmode, float tension)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillmode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillClosedCurve(Brush brush, PointF[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillEllipse(Brush brush, int x, int y, int width, int height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillEllipse(Brush brush, Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillEllipse(Brush brush, float x, float y, float width, float height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillEllipse(Brush brush, RectangleF rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPath(Brush brush, GraphicsPath path)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPolygon(Brush brush, Point[] points, FillMode fillMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPolygon(Brush brush, Point[] points)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillPolygon(Brush brush, PointF[] points)
        {
        }

        public void FillRectangle(Brush brush, int x, int y, int width, int height)
        {
            FillRectangle(brush, (float)x, (float)y, (float)width, (float)height);
        }

        public void FillRectangle(Brush brush, Rectangle rect)
        {
            FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
        }

        public void FillRectangle(Brush brush, float x, float y, float width, float height)
        {
            float x1 = FixHV(x + gfx.Transform.OffsetX);
            float y1 = FixHV(y + gfx.Transform.OffsetY);
            float w1 = FixHV(width);
            float h1 = FixHV(height);

            // Only the single colour returned by ToColor is used, so gradient and hatch brushes
            // render as a flat fill.
            target.AppendLine(string.Format("<div style=\"position:absolute; left:{1}pt; top:{2}pt; width:{3}pt; height:{4}pt; font-family:Tahoma; background-color:#{0:x6};\"></div>", ToColor(brush).ToArgb() & 0xffffff, x1, y1, w1, h1));
        }

        public void FillRectangle(Brush brush, RectangleF rect)
        {
            FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void FillRegion(Brush brush, Region region)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Flush(FlushIntention intention)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Flush()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public float GetFontHeight(Font font)
        {
            // This returns the font's point size rather than a line height measured in the current
            // page unit.
            return font.SizeInPoints;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Color GetNearestColor(Color argb)
        {
            return argb;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(RectangleF rect)
        {
            // Every visibility test answers true, so callers that skip invisible content draw
            // everything.
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(float x, float y, float width, float height)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(Rectangle rect)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(int x, int y, int width, int height)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(PointF point)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(float x, float y)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(Point point)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisible(int x, int y)
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RectangleF[] MeasureCharacterRanges(string s, Font font, RectangleF rect, StringFormat format)
        {
            // This returns a single empty rectangle, however many character ranges the format
            // defines.
            return new RectangleF[] { RectangleF.Empty };
        }

        public SizeF MeasureString(string text, Font font, int width, StringFormat format)
        {
            // Text measurement is real GDI+ work, done by the bitmap's Graphics in its current
            // page unit. Layout computed from these sizes therefore uses the same units as the
            // drawing calls that follow.
            return gfx.MeasureString(text, font, width, format);
        }

        public SizeF MeasureString(string text, Font font, int width)
        {
            return gfx.MeasureString(text, font, width);
        }

        public SizeF MeasureString(string text, Font font)
        {
            return gfx.MeasureString(text, font);
        }

        public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format)
        {
            return gfx.MeasureString(text, font, layoutArea, format);
        }

        public SizeF MeasureString(string text, Font font, SizeF layoutArea)
        {
            return gfx.MeasureString(text, font, layoutArea);
        }

        public SizeF MeasureString(string text, Font font, PointF origin, StringFormat format)
        {
            return gfx.MeasureString(text, font, origin, format);
        }

        public SizeF MeasureString(string text, Font font, SizeF layoutArea, StringFormat format, out int charactersFitted, out int linesFilled)
        {
            return gfx.MeasureString(text, font, layoutArea, format, out charactersFitted, out linesFilled);
        }

        public float DpiX
        {
            // DPI comes from the bitmap's Graphics. Together with the page unit, it decides how
            // FixHV scales a length into device units.
            get { return gfx.DpiX; }
        }

        public float DpiY
        {
            get { return gfx.DpiY; }
        }

        public float PageScale
        {
            get
            {
                // The scale is fixed at 1 and assignments are dropped, so gfx keeps its own page
                // scale unchanged.
                return 1;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Point RenderingOrigin
        {
            get
            {
                return Point.Empty;
            }
            set
            {
            }
        }

        public GraphicsUnit PageUnit
        {
            get
            {
                // PageUnit is passed through to gfx because FixHV, MeasureString and
                // TransformPoints depend on it. Export sets it from the report's measure unit
                // before the first page.
                return gfx.PageUnit;
            }
            set
            {
                gfx.PageUnit = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PixelOffsetMode PixelOffsetMode
        {
            get
            {
                return PixelOffsetMode.Default;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public InterpolationMode InterpolationMode
        {
            get
            {
                return InterpolationMode.Bicubic;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IntPtr GetHdc()
        {
            // HTML output has no device context, so a zero handle is returned and the release
            // methods do nothing.
            return IntPtr.Zero;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReleaseHdc()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReleaseHdc(IntPtr hdc)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ReleaseHdcInternal(IntPtr hdc)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RectangleF VisibleClipBounds
        {
            get { return RectangleF.Empty; }
        }

        public GraphicsState Save()
        {
            // Save and Restore delegate to gfx, so a translation applied while drawing one element
            // is undone once that element is finished.
            return gfx.Save();
        }

        public void Restore(GraphicsState gstate)
        {
            gfx.Restore(gstate);
        }

        /// <summary>
        /// Clipping is not modelled. Every clip call is ignored, so content outside a clip region
        /// still appears in the HTML.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IntersectClip(Region region)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IntersectClip(RectangleF rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void IntersectClip(Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExcludeClip(Region region)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ExcludeClip(Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(Region g, CombineMode combineMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(GraphicsPath path, CombineMode combineMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(GraphicsPath path)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(RectangleF rect, CombineMode combineMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(RectangleF rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(Rectangle rect, CombineMode combineMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(Rectangle rect)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(IGraphics g, CombineMode combineMode)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SetClip(IGraphics g)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetClip()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void TranslateClip(int dx, int dy)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void TranslateClip(float dx, float dy)
        {
        }

        public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts)
        {
            // Converting between coordinate spaces uses gfx's real transform and page unit, so the
            // results agree with the positions written to the HTML.
            gfx.TransformPoints(destSpace, srcSpace, pts);
        }

        public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts)
        {
            gfx.TransformPoints(destSpace, srcSpace, pts);
        }

        /// <summary>
        /// Rotation, scaling and matrix multiplication are ignored. Only TranslateTransform,
        /// ResetTransform and assignments to Transform change gfx's matrix.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void MultiplyTransform(Matrix matrix)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RotateTransform(float angle, MatrixOrder order)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RotateTransform(float angle)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScaleTransform(float scaleX, float scaleY, MatrixOrder order)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ScaleTransform(float scaleX, float scaleY)
        {
        }

        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            // Translations accumulate in gfx, and the drawing methods read them back through
            // Transform.OffsetX and OffsetY. This is how Export pushes each page below the
            // previous one.
            gfx.TranslateTransform(dx, dy, order);
        }

        public void TranslateTransform(float dx, float dy)
        {
            gfx.TranslateTransform(dx, dy);
        }

        public void ResetTransform()
        {
            // Resetting also discards the page offsets Export has accumulated, so elements drawn
            // after a reset are placed at the first page's coordinates.
            gfx.ResetTransform();
        }

        public bool SupportsPenWidth0()
        {
            // This reports that zero-width pens are not supported. DrawRectangle writes a 1px
            // border in any case.
            return false;
        }

        public bool TransformsPenWidth()
        {
            return false;
        }

        public Matrix Transform
        {
            get
            {
                return gfx.Transform;
            }
            set
            {
                // A null value is replaced by a new identity Matrix, so assigning null resets the
                // transform instead of handing null to Graphics.
                if (value == null)
                    value = new Matrix();
                gfx.Transform = value;
            }
        }

        /// <summary>
        /// Opacity is not rendered. Push and pop do nothing, so an unbalanced pair has no effect
        /// here.
        /// </summary>
        public void PushOpacity(float opacity)
        {
        }

        public void PopOpacity()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsClipEmpty
        {
            get { return false; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsVisibleClipEmpty
        {
            get { return true; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public RectangleF ClipBounds
        {
            get { return RectangleF.Empty; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public Region Clip
        {
            get
            {
                // No Region is kept: the getter returns null and assignments are dropped.
                return null;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return SmoothingMode.Default;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int TextContrast
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TextRenderingHint TextRenderingHint
        {
            get
            {
                return TextRenderingHint.AntiAlias;
            }
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Reduces any brush to one CSS colour. A solid brush gives its colour, a hatch brush its
        /// background colour, a path gradient its centre colour, and any other brush type gives
        /// white.
        /// </summary>
        Color ToColor(Brush brush)
        {
            if (brush is SolidBrush)
            {
                return (brush as SolidBrush).Color;
            }
            if (brush is LinearGradientBrush)
            {
                LinearGradientBrush lb = brush as LinearGradientBrush;
                try
                {
                    // A linear gradient gives its first colour. That is the first interpolation
                    // colour when Blend is null and the start colour otherwise, and if reading
                    // InterpolationColors throws, the start colour is used instead.
                    if (lb.Blend == null)
                        return lb.InterpolationColors.Colors[0];
                    else
                        return lb.LinearColors[0];
                }
                catch
                {
                    return lb.LinearColors[0];
                }
            }
            if (brush is HatchBrush)
            {
                return (brush as HatchBrush).BackgroundColor;
            }
            if (brush is PathGradientBrush)
            {
                return (brush as PathGradientBrush).CenterColor;
            }

            return Color.White;
        }

        /// <summary>
        /// Converts a world-space length to whole device units. It transforms the points (0,0) and
        /// (val,0) and takes their X distance, so translation cancels and only the page unit, scale
        /// and DPI remain. The cast to int truncates toward zero; for example, with millimetre
        /// units at 96 dpi, 10 converts to 37.795 and is written as 37, and -2.5 gives -9.
        /// </summary>
        float FixHV(float val)
        {
            PointF[] pts = new PointF[] { new PointF(0, 0), new PointF(val, 0) };
            gfx.TransformPoints(CoordinateSpace.Device, CoordinateSpace.World, pts);
            return (float)(int)(pts[1].X - pts[0].X);
        }

        /// <summary>
        /// Saves the image in its own RawFormat and returns the bytes as base64. If saving throws,
        /// the stream is disposed and an empty string is returned.
        /// </summary>
        string ImageAsString(Image image)
        {
            MemoryStream ms = new MemoryStream();
            try
            {
                image.Save(ms, image.RawFormat);
            }
            catch
            {
                ms.Dispose();
                return "";
            }
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>
        /// This event is raised once for each image drawn through the float DrawImage overload.
        /// HtmlExporterBase subscribes to it and relays it to its own ProcessImage event.
        /// </summary>
        public event EventHandler<ImageEventArgs> ProcessImage;

        protected virtual void OnProcessImage(ImageEventArgs e)
        {
            // Without a subscriber the args remain unprocessed, and DrawImage falls back to inline
            // base64.
            if (ProcessImage != null)
                ProcessImage(this, e);
        }
    }
}
