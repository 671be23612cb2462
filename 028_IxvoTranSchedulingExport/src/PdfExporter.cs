using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;

namespace IxvoTran.Scheduling.Export
{
    /// <summary>
    /// Creates a PDF document that represents the current contents and
    /// visual settings of a calendar.
    /// </summary>
    /// <include file='Exports.xml' path='docs/PdfExporterUsage/*' />
    public class PdfExporter
    {
        private bool visibleOnly;
        private Margins pageMargins;
        private IxvoTran.Pdf.PageSize pageSize;
        private IxvoTran.Pdf.PageOrientation pageOrientation;
        private bool jpegImageEncoding;
        private int jpegImageQuality;
        private Encoding encoding;    

        public PdfExporter()
        {
            visibleOnly = true;
            pageMargins = new Margins(50, 50, 50, 50);
            pageSize = IxvoTran.Pdf.PageSize.A4;
            pageOrientation = IxvoTran.Pdf.PageOrientation.Auto;
            jpegImageQuality = 100;
        }

        /// <summary>
        /// Prepares a PDF document from contents of a calendar, and saves the document to a file.
        /// </summary>
        /// <param name="calendar">Calendar whose appearance shall fill the PDF document.</param>
        /// <param name="fileName">Name of the file which shall contain the generated PDF document.</param>
        /// <include file='Exports.xml' path='docs/ExportersShared/Export[@name="calendar"]/*' />
        public void Export(WinForms.Calendar calendar, string fileName)
        {
            RectangleF exportContentBounds = calendar.GetContentBounds(visibleOnly);

            var graphics = new IxvoTran.Pdf.PdfGraphics(exportContentBounds, fileName);
            graphics.PageUnit = GraphicsUnit.Pixel;
            graphics.ReArrange(exportContentBounds);
            if (pageOrientation == IxvoTran.Pdf.PageOrientation.Auto)
                graphics.Orientation = exportContentBounds.Width > exportContentBounds.Height ?
                IxvoTran.Pdf.PageOrientation.Landscape : IxvoTran.Pdf.PageOrientation.Portrait;
            else
                graphics.Orientation = pageOrientation;

            // These settings must be set before GetPageRects, which reads graphics.PageSize and
            // the margins.
            graphics.PageFormat = pageSize;
            graphics.ImagesAsJPEG = jpegImageEncoding;
            graphics.ImageQuality = jpegImageQuality;
            graphics.PageMargins = pageMargins;
            // A null encoding leaves encoding auto-detection unchanged.
            if (encoding != null)
            {
                graphics.AutoDetectEncoding = false;
                graphics.DefaultEncoding = encoding;
            }

            foreach (RectangleF pageRect in GetPageRects(graphics, GraphicsUnit.Pixel, exportContentBounds))
            {
                RectangleF newPageRect = IxvoTran.Pdf.PdfGraphics.ConvertRect(
                    graphics.PageUnit, GraphicsUnit.Point, pageRect);
                // Every page is added as Portrait. The chosen orientation is applied only through
                // graphics.Orientation above.
                graphics.AddPage(newPageRect, IxvoTran.Pdf.PageOrientation.Portrait);

                // Dividing by UserScale undoes the scaling applied in GetPageRects, which gives
                // the clip in display coordinates.
                RectangleF displaySizedpageRect = IxvoTran.Pdf.PdfGraphics.ConvertRect(1 / graphics.UserScale, pageRect);
                // The clip is restored after each page so that every page clips from the same
                // starting region.
                Region initialClip = graphics.Clip;
                graphics.Clip = new Region(displaySizedpageRect);
                // The whole calendar is drawn on every page, and the clip keeps only this page's
                // slice.
                calendar.DrawDirect(graphics, visibleOnly);
                graphics.Clip = initialClip;
            }
            graphics.Dispose();
        }

        private List<RectangleF> GetPageRects(IxvoTran.Pdf.PdfGraphics graphics, GraphicsUnit unit, RectangleF exportBounds)
        {
            List<RectangleF> pages = new List<RectangleF>();

            if (pageSize != IxvoTran.Pdf.PageSize.Custom)
            {
                // The content bounds are scaled by UserScale and converted from pixels to points
                // so they compare with the page size in the same units.
                RectangleF graphicsUnitPageBounds = IxvoTran.Pdf.PdfGraphics.ConvertRect(unit,
                    GraphicsUnit.Point, IxvoTran.Pdf.PdfGraphics.ConvertRect(graphics.UserScale, exportBounds));
                RectangleF pageRect = RectangleF.Empty;
                float pageX = graphicsUnitPageBounds.X;
                float pageY = graphicsUnitPageBounds.Y;
                float userScale = 1f;
                // The printable area is the page size minus the margins and is treated as points.
                // With the default 50-unit margins, 100 is taken off each dimension.
                float pageWidthInitial = graphics.PageSize.Width - (graphics.MarginLeft + graphics.MarginRight);
                float pageHeightInitial = graphics.PageSize.Height - (graphics.MarginTop + graphics.MarginBottom);

                //preventing rounding issues
                int verticalPages = (int)Math.Ceiling(
                    Math.Round(graphicsUnitPageBounds.Width * userScale / pageWidthInitial * 1000) / 1000);

                // Both counts round the ratio to three decimals before Math.Ceiling, so 2.0004
                // pages becomes 2 and not 3. verticalPages counts page columns across the width
                // and horizontalPages counts page rows down the height.
                int horizontalPages = (int)Math.Ceiling(
                    Math.Round(graphicsUnitPageBounds.Height * userScale / pageHeightInitial * 1000) / 1000); ;
                
                // Rows are the outer loop, so pages run left to right within a row and rows run
                // top to bottom.
                for (int pageIndexHor = 0; pageIndexHor < horizontalPages; pageIndexHor++)
                {
                    for (int pageIndexVer = 0; pageIndexVer < verticalPages; pageIndexVer++)
                    {
                        // Each page starts one full printable width or height past the previous
                        // one, so pages tile the content with no overlap.
                        pageX = graphicsUnitPageBounds.X * userScale + pageIndexVer * pageWidthInitial;
                        pageY = graphicsUnitPageBounds.Y * userScale + pageIndexHor * pageHeightInitial;
                        pageRect = new RectangleF(pageX, pageY, pageWidthInitial, pageHeightInitial);
                        // The page is converted back to the caller's unit, and Export converts it
                        // to points again.
                        pageRect = IxvoTran.Pdf.PdfGraphics.ConvertRect(GraphicsUnit.Point, unit, pageRect);
                        pages.Add(pageRect);
                    }
                }
            }
            else
            {
                // A Custom page size gives a single page that covers the whole content.
                pages.Add(exportBounds);
            }

            return pages;
        }

        /// <summary>
        /// Gets or sets whether only the visible items will be included in the exported PDF document or all of them.
        /// </summary>
        /// <include file='Exports.xml' path='docs/ExportersShared/VisibleOnly/*' />
        public bool VisibleOnly
        {
            get { return visibleOnly; }
            set { visibleOnly = value; }
        }

        /// <summary>
        /// Gets or sets the margins of the pages from the PDF document.
        /// </summary>
        public Margins Margins
        {
            get { return pageMargins; }
            // A null value is ignored and the previous margins are kept.
            set { if (value != null) pageMargins = value; }
        }

        /// <summary>
        /// Gets or sets the orientation of the pages from the PDF document.
        /// </summary>
        public IxvoTran.Pdf.PageOrientation PageOrientation
        {
            get { return pageOrientation; }
            set { pageOrientation = value; }
        }
        
        /// <summary>
        /// Gets or sets the size of the pages from the PDF document.
        /// </summary>
        public IxvoTran.Pdf.PageSize PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        /// <summary>
        /// Gets or sets whether the exporter should use JPEG encoding for any images in the PDF result or not.
        /// </summary>
        public bool JpegImageEncoding
        {
            get { return jpegImageEncoding; }
            set { jpegImageEncoding = value; }
        }

        /// <summary>
        /// Gets or sets the image quality value to be used when encoding JPEG image in the output PDF file.
        /// </summary>
        public int JpegImageQuality
        {
            get { return jpegImageQuality; }
            set { jpegImageQuality = value; }
        }

        /// <summary>
        /// Gets or sets the encoding the PDF document should use by default when displaying text.
        /// </summary>
        public Encoding DefaultEncoding
        {
            get { return encoding; }
            set { encoding = value; }
        }
    }
}
