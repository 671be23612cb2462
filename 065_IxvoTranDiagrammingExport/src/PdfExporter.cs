using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using IxvoTran.Drawing;
using IxvoTran.Pdf;
using Font = System.Drawing.Font;

namespace IxvoTran.Diagramming.Export
{
    /// <summary>
    /// Instances of <b>PdfExporter</b> can be used to export diagrams to PDF files.
    /// </summary>
    public class PdfExporter
    {
        #region Public and Protected methods

        /// <summary>
        /// Exports the pages of the specified document to the specified file.
        /// </summary>
        /// <param name="diagramDoc">The document being exported.</param>
        /// <param name="filePath">The path and name of the file being generated.</param>
        public void Export(DiagramDocument diagramDoc, string filePath)
        {
            if (diagramDoc.Pages.Count == 0)
                return;

            IxvoTran.Pdf.PdfGraphics.SuppressUnmanagedCode = this.SuppressUnmanagedCode;

            using (var pdfDoc = new PdfGraphics(diagramDoc.Pages[0].Bounds, filePath))
            {
                foreach (DiagramPage page in diagramDoc.Pages)
                {
                    ExportPage(page, pdfDoc, page.Bounds);
                }
            }
        }

        /// <summary>
        /// Exports the pages of the specified document to the specified stream.
        /// </summary>
        /// <param name="diagramDoc">The document being exported.</param>
        /// <param name="stream">The target stream.</param>
        public void Export(DiagramDocument diagramDoc, System.IO.Stream stream)
        {
            if (diagramDoc.Pages.Count == 0)
                return;

            IxvoTran.Pdf.PdfGraphics.SuppressUnmanagedCode = this.SuppressUnmanagedCode;

            using (var pdfDoc = new PdfGraphics(diagramDoc.Pages[0].Bounds, stream))
            {
                foreach (DiagramPage page in diagramDoc.Pages)
                {
                    ExportPage(page, pdfDoc, page.Bounds);
                }
            }
        }

        /// <summary>
        /// Exports the specified diagram to the specified file.
        /// </summary>
        /// <param name="diagram">The diagram being exported.</param>
        /// <param name="filePath">The path and name of the file being generated.</param>
        public void Export(Diagram diagram, string filePath)
        {
            IxvoTran.Pdf.PdfGraphics.SuppressUnmanagedCode = this.SuppressUnmanagedCode;

            using (var pdfDoc = new PdfGraphics(diagram.Bounds, filePath))
            {
                ExportPage(diagram, pdfDoc, diagram.Bounds);
            }
        }

        /// <summary>
        /// Exports the specified diagram to the specified stream.
        /// </summary>
        /// <param name="diagram">The diagram being exported.</param>
        /// <param name="stream">The target stream.</param>
        public void Export(Diagram diagram, System.IO.Stream stream)
        {
            IxvoTran.Pdf.PdfGraphics.SuppressUnmanagedCode = this.SuppressUnmanagedCode;

            using (var pdfDoc = new PdfGraphics(diagram.Bounds, stream))
            {
                ExportPage(diagram, pdfDoc, diagram.Bounds);
            }
        }

        private void ExportPage(Diagram diagram, PdfGraphics pdfDoc, RectangleF pageRect)
        {
            IxvoTran.Pdf.PdfGraphics.EmbedFont = this.EmbedFont;
            if (!string.IsNullOrEmpty(FontCachePath))
            {
                IxvoTran.Pdf.PdfGraphics.FontCachePath = FontCachePath;
            }

            // Convert the diagram and the page to pdf units
            diagram.MeasureUnit.ApplyTo(pdfDoc);
            pdfDoc.ReArrange(pageRect);

            pdfDoc.KeepPostScriptCompatibility = DisableTextClipping;

            // Select orientation
            if (PageOrientation == IxvoTran.Pdf.PageOrientation.Auto)
            {
                pdfDoc.Orientation =
                    pdfDoc.DocumentRect.Width > pdfDoc.DocumentRect.Height ?
                    IxvoTran.Pdf.PageOrientation.Landscape : IxvoTran.Pdf.PageOrientation.Portrait;
            }
            else
            {
                pdfDoc.Orientation = this.PageOrientation;
            }

            pdfDoc.AutoDetectEncoding = this.AutoDetectEncoding;
            pdfDoc.DefaultEncoding = this.DefaultEncoding;
            pdfDoc.PageFormat = this.PageSize;
            pdfDoc.HatchAsImage = true;
            pdfDoc.HatchSize = 16;
            pdfDoc.ImagesAsJPEG = JpegImageEncoding;
            pdfDoc.ImageQuality = JpegImageQuality;

            {
                pdfDoc.PageMargins = this.Margins;

                pdfDoc.UserScale = GetScale(pdfDoc.DocumentRect,
                    pdfDoc.PageSize.Width - (pdfDoc.MarginLeft + pdfDoc.MarginRight),
                    pdfDoc.PageSize.Height - (pdfDoc.MarginTop + pdfDoc.MarginBottom));

                renderOptions.Scale = pdfDoc.UserScale * 100f;

                if (PageSize == PageSize.Scaling)
                {
                    pdfDoc.UserScale = (Scale / 100f);
                    renderOptions.Scale = Scale;
                }
            }

            int pageNumber = 1;
            foreach (RectangleF visibleRectangle in GetPages(pdfDoc, pageRect))
            {
                // Create a new page at the visible area
                RectangleF visibleRect = PdfGraphics.ConvertRect(pdfDoc.UnitScale, visibleRectangle);
                pdfDoc.CreatePage(visibleRect);

                RectangleF visibleDiagramArea = PdfGraphics.ConvertRect(1 / pdfDoc.UserScale, visibleRectangle);

                RenderHeaders(pdfDoc, visibleDiagramArea, diagram, pageNumber);

                // Render the visible area
                renderOptions.VisibleRect = visibleDiagramArea;
                diagram.Draw(pdfDoc, renderOptions, visibleDiagramArea, false);
                ++pageNumber;
            }
        }

        private void RenderHeaders(PdfGraphics pdfDoc, RectangleF visibleDiagramArea, Diagram diagram, int pageNumber)
        {
            float mm = Constants.GetMillimeter(diagram.MeasureUnit) / pdfDoc.UserScale;

            if (!string.IsNullOrEmpty(HeaderFormat))
            {
                // Header
                float topMargin = Margins.Top / pdfDoc.UserScale / pdfDoc.UnitScale;

                RectangleF headerRectangle = visibleDiagramArea;
                headerRectangle.Y -= topMargin;
                headerRectangle.Height = topMargin;
                headerRectangle.Inflate(-mm, -mm);

                StringFormat headerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Far
                };

                Font font = HeaderFont ?? pageFont;
                font = new Font(font.Name, font.Size / pdfDoc.UserScale, font.Style, font.Unit);

                string header = HeaderFormat.Replace("{page}", pageNumber.ToString());
                pdfDoc.DrawStringNoClip(header, font, Brushes.Black, headerRectangle, headerFormat);
            }
            if (!string.IsNullOrEmpty(FooterFormat))
            {
                // Footer
                float bottomMargin = Margins.Bottom / pdfDoc.UserScale / pdfDoc.UnitScale;

                RectangleF footerRectangle = visibleDiagramArea;
                footerRectangle.Y = footerRectangle.Bottom;
                footerRectangle.Height = bottomMargin;
                footerRectangle.Inflate(-mm, -mm);

                StringFormat footerFormat = new StringFormat()
                {
                    Alignment = StringAlignment.Center,
                    LineAlignment = StringAlignment.Near
                };

                Font font = FooterFont ?? pageFont;
                font = new Font(font.Name, font.Size / pdfDoc.UserScale, font.Style, font.Unit);

                string footer = FooterFormat.Replace("{page}", pageNumber.ToString());
                pdfDoc.DrawStringNoClip(footer, font, Brushes.Black, footerRectangle, footerFormat);
            }
        }

        private List<RectangleF> GetPages(PdfGraphics pdfDoc, RectangleF pageRect)
        {
            List<RectangleF> result = new List<RectangleF>();

            if (PageSize != PageSize.Scaling)
            {
                RectangleF visibleRect = PdfGraphics.ConvertRect(pdfDoc.UnitScale,
                    PdfGraphics.ConvertRect(pdfDoc.UserScale, pageRect ));

                RectangleF visibleRectangle = RectangleF.Empty;
                float x = visibleRect.X;
                float y = visibleRect.Y;
                float pdfScale = 1f;

                float pageWidth = pdfDoc.PageSize.Width - (pdfDoc.MarginLeft + pdfDoc.MarginRight);
                float pageHeight = pdfDoc.PageSize.Height - (pdfDoc.MarginTop + pdfDoc.MarginBottom);

                int xPages = (int)Math.Ceiling((Math.Round(visibleRect.Width * pdfScale / pageWidth * 1000)) / 1000);
                int yPages = (int)Math.Ceiling((Math.Round(visibleRect.Height * pdfScale / pageHeight * 1000)) / 1000);

                for (int i = 0; i < yPages; i++)
                {
                    for (int j = 0; j < xPages; j++)
                    {
                        x = visibleRect.X * pdfScale + j * pageWidth;
                        y = visibleRect.Y * pdfScale + i * pageHeight;
                        visibleRectangle = new RectangleF(x, y, pageWidth, pageHeight);
                        visibleRectangle = PdfGraphics.ConvertRect(1 / pdfDoc.UnitScale, visibleRectangle);

                        result.Add(visibleRectangle);
                    }
                }
            }
            else
            {
                result.Add(pageRect);
            }

            return result;
        }

        private float GetScale(RectangleF rect, float width, float height)
        {
            float scale = 1;

            switch (AutoScale)
            {
                case AutoScale.None:
                    scale = (Scale / 100f);
                    break;

                case AutoScale.FitToWidth:
                    scale = rect.Width > width ? width / rect.Width : 1;
                    break;

                case AutoScale.FitToPage:

                    float x = width / rect.Width;
                    float y = height / rect.Height;

                    scale = x < y ? x : y;
                    break;

                case AutoScale.FitToPageNoUpScale:

                    float xx = width / rect.Width;
                    float yy = height / rect.Height;

                    float cc = xx < yy ? xx : yy;
                    if (cc < 1)
                    {
                        scale = cc;
                    }
                    break;
            }

            return scale;
        }

        #endregion

        #region Public and Protected properties

        /// <summary>
        /// Gets or sets the format string used to print the diagram with a header.
        /// </summary>
        public string HeaderFormat
        {
            get => headerFormat;
            set => headerFormat = value;
        }

        /// <summary>
        /// Gets or sets the font used to print headers.
        /// </summary>
        public Font HeaderFont
        {
            get => headerFont;
            set => headerFont = value;
        }

        /// <summary>
        /// Gets or sets the format string used to print the diagram with a footer.
        /// </summary>
        public string FooterFormat
        {
            get => footerFormat;
            set => footerFormat = value;
        }

        /// <summary>
        /// Gets or sets the font used to print footers.
        /// </summary>
        public Font FooterFont
        {
            get => footerFont;
            set => footerFont = value;
        }

        /// <summary>
        /// Gets or sets the predicate used to determine whether to embed a specific font.
        /// </summary>
        public Func<string, bool> EmbedFont
        {
            get => embedFont;
            set => embedFont = value;
        }

        /// <summary>
        /// Gets or sets the encoding used to encode strings, when no appropriate encoding found.
        /// Default is code page 1250.
        /// </summary>
        public System.Text.Encoding DefaultEncoding
        {
            get => defaultEncoding;
            set => defaultEncoding = value;
        }

        /// <summary>
        /// Gets or sets bool flag, indicating whether we need to try to detect encoding.
        /// </summary>
        public bool AutoDetectEncoding
        {
            get => autoDetectEncoding;
            set => autoDetectEncoding = value;
        }

        #endregion

        #region Fields

        private bool supressUnmanagedCode = false;
        private bool invisibleItems = false;
        private int jpegQuality = 100;
        private string fontCachePath = "";

        private bool jpegImageEncoding = false;
        private bool autoDetectEncoding = true;
        private string headerFormat;
        private Font headerFont;
        private string footerFormat;
        private Font footerFont;

        private PageOrientation pageOrientation;
        private PageSize pageSize = PageSize.Scaling;
        private Font pageFont = new Font("Verdana", 9F, GraphicsUnit.Point);
        private Margins margins;
        private AutoScale autoScale;
        private float scale;
        private Func<string, bool> embedFont;

        private Encoding defaultEncoding;

        private readonly RenderOptions renderOptions;
        private bool disableTextClipping = false;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Constructs instances of <b>PdfExporter</b>.
        /// </summary>
        public PdfExporter()
        {
            Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            defaultEncoding = Encoding.GetEncoding(1250);

            margins = new Margins(50, 50, 50, 50);
            invisibleItems = false;
            scale = 100;

            renderOptions = new RenderOptions();
            renderOptions.EnableGrid = false;
            renderOptions.PaintControls = true;
            DisableTextClipping = false;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Defines the margins on the target pages.
        /// </summary>
        public System.Drawing.Printing.Margins Margins
        {
            get => margins;
            set
            {
                if (value != null)
                    margins = value;
            }
        }

        /// <summary>
        /// Defines the auto scaling options.
        /// </summary>
        public AutoScale AutoScale
        {
            get => autoScale;
            set => autoScale = value;
        }

        /// <summary>
        /// Defines the scale factor applied at fixed scaling.
        /// </summary>
        public float Scale
        {
            get => scale;
            set => scale = value;
        }

        /// <summary>
        /// Defines if invisible items should be exported.
        /// </summary>
        public bool InvisibleItems
        {
            get => invisibleItems;
            set => invisibleItems = value;
        }

        /// <summary>
        /// Defines the orientation of the created pdf document.
        /// </summary>
        public IxvoTran.Pdf.PageOrientation PageOrientation
        {
            get => pageOrientation;
            set => pageOrientation = value;
        }

        /// <summary>
        /// Defines the size of pages in the pdf document.
        /// </summary>
        public IxvoTran.Pdf.PageSize PageSize
        {
            get => pageSize;
            set => pageSize = value;
        }

        /// <summary>
        /// Determines how hyperlinks will be rendered.
        /// </summary>
        public HyperLinkStyle HyperLinkStyle
        {
            get => renderOptions.HyperLinkStyle;
            set => renderOptions.HyperLinkStyle = value;
        }

        /// <summary>
        /// Gets or sets whether to render diagram background.
        /// </summary>
        public bool EnableBackground
        {
            get => renderOptions.EnableBackground;
            set => renderOptions.EnableBackground = value;
        }

        /// <summary>
        /// Gets or sets whether to disable clipping of texts to fit their bounds.
        /// </summary>
        public bool DisableTextClipping
        {
            get => disableTextClipping;
            set => disableTextClipping = value;
        }

        /// <summary>
        /// Gets or sets whether to encode all images to jpeg
        /// </summary>
        public bool JpegImageEncoding
        {
            get => jpegImageEncoding;
            set => jpegImageEncoding = value;
        }

        /// <summary>
        /// Gets or sets the jpeg image quality factor. Doesn't take effect if JpegImageEncoding is set to false.
        /// </summary>
        public int JpegImageQuality
        {
            get => jpegQuality;
            set => jpegQuality = value;
        }

        /// <summary>
        /// Gets or sets whether to supress unmanaged code in the PDF document.
        /// By default it's set to false.
        /// </summary>
        public bool SuppressUnmanagedCode
        {
            get => supressUnmanagedCode;
            set => supressUnmanagedCode = value;
        }

        /// <summary>
        /// Gets or sets the folder in which fonts are cached, or loaded from cache.
        /// By default, it's empty and no cache is used.
        /// </summary>
        public string FontCachePath
        {
            get => fontCachePath;
            set => fontCachePath = value;
        }

        /// <summary>
        /// Gets or sets the Grid property.
        /// </summary>
        public bool EnableGrid
        {
            get => renderOptions.EnableGrid;
            set => renderOptions.EnableGrid = value;
        }

        /// <summary>
        /// Gets the render options.
        /// </summary>
        public RenderOptions RenderOptions
        {
            get { return renderOptions; }
        }

        #endregion
    }
}
