/*
 * Prints and previews a Report through WPF by laying it out into a FixedDocument. Print lets the
 * user pick a printer and page range, takes page size and margins from that printer's imageable
 * area unless PageSize or PageMargin are set, and writes the document to the queue. Preview shows
 * the document in a modal window, and that window's print command calls Print. Both paths build
 * the document through MakeDocument, which keeps the last result and lays the report out again
 * only when size, margin or page range change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using System.Windows.Xps;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Prints reports.
    /// </summary>
    public class ReportPrinter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPrinter" /> class.
        /// </summary>
        /// <param name="report">The report.</param>
        public ReportPrinter(Report report)
        {
            this.report = report;
            PreviewWindowTitle = "";
        }

        /// <summary>
        /// Prints the report.
        /// </summary>
        public void Print()
        {
            PrintDocumentImageableArea pageImagableArea = null;
            PageRangeSelection pageRangetSelection = new PageRangeSelection();
            PageRange pageRange = new PageRange();
            XpsDocumentWriter documentWriter =
                      PrintQueue.CreateXpsDocumentWriter(ref pageImagableArea, ref pageRangetSelection, ref pageRange);

            // If the print dialog is cancelled, no writer or imageable area comes back, so nothing
            // is laid out or printed.
            if (documentWriter == null || pageImagableArea == null)
                return;

            Size size = PageSize ??
               new Size(pageImagableArea.MediaSizeWidth, pageImagableArea.MediaSizeHeight);

            // The margins are the gaps between the printable extent and the paper edges. For
            // example, media 816 wide with origin 48 and extent 720 gives a right margin of 816 -
            // 720 - 48 = 48.
            Thickness margin = PageMargin ?? new Thickness(
                pageImagableArea.OriginWidth, pageImagableArea.OriginHeight,
                pageImagableArea.MediaSizeWidth -
                pageImagableArea.ExtentWidth - pageImagableArea.OriginWidth,
                pageImagableArea.MediaSizeHeight -
                pageImagableArea.ExtentHeight - pageImagableArea.OriginHeight);

            FixedDocument doc = null;
            // A page range is passed only when the user picked one; otherwise every page is
            // rendered.
            if (pageRangetSelection == PageRangeSelection.AllPages)
                doc = MakeDocument(size, margin);
            else
                doc = MakeDocument(size, margin, pageRange.PageFrom, pageRange.PageTo);

            // write the fixed document to the print queue
            if (documentWriter != null && doc != null)
            {
                documentWriter.Write(doc);
            }
        }

        /// <summary>
        /// Shows preview window containing the report.
        /// </summary>
        public void Preview()
        {
            Window pv = new Window();
            PreviewViewer documentViewer = new PreviewViewer(this);

            // Without a printer, the defaults are 8.5 by 11 inches at 96 device independent units
            // per inch, with half-inch margins.
            Size size = PageSize ?? new Size(816, 1056);
            Thickness margin = PageMargin ?? new Thickness(48);

            documentViewer.Document = MakeDocument(size, margin);

            pv.Content = documentViewer;
            pv.Title = PreviewWindowTitle;

            pv.ShowDialog();
        }

        private FixedDocument MakeDocument(Size size, Thickness margin)
        {
            return MakeDocument(size, margin, null, null);
        }

        private FixedDocument MakeDocument(Size size, Thickness margin, int? firstPage, int? lastPage)
        {
            // Size, margin and both range bounds form the cache key. The null check below covers
            // the first call, when these fields still hold their defaults.
            bool needsRender =
                lastRenderSize != size || lastRenderMargin != margin ||
                lastRenderedFirstPage != firstPage || lastRenderedLastPage != lastPage;

            if (cachedDocument == null || needsRender)
            {
                ReportLayout layout = report.Layout(size, margin, PageOrientation.Portrait);
                var target = new FixedDocumentRenderTarget();

                for (int i = 0; i < layout.PageCount; ++i)
                {
                    // Pages are filtered only when both bounds are present and ordered, and the
                    // bounds are 1-based. With bounds 2 and 3, i = 0 and i = 3 are skipped and i =
                    // 1 and i = 2 are rendered. A reversed or partial range renders all pages.
                    if (firstPage != null && lastPage != null && firstPage <= lastPage)
                    {
                        int pageNum = i + 1;
                        if (firstPage > pageNum || pageNum > lastPage)
                            continue;
                    }

                    layout.RenderPage(i, target);
                }

                // Later calls with the same arguments return this same instance, so Preview and
                // Print can share one layout.
                cachedDocument = target.Document;

                lastRenderSize = size;
                lastRenderMargin = margin;
                lastRenderedFirstPage = firstPage;
                lastRenderedLastPage = lastPage;
            }

            return cachedDocument;
        }

        /// <summary>
        /// Gets or sets the title of the preview window.
        /// </summary>
        /// <value>The title of the preview window.</value>
        public string PreviewWindowTitle { get; set; }

        /// <summary>
        /// Gets or sets the size of the page in device independent units.
        /// </summary>
        /// <value>The size of the page.</value>
        public Size? PageSize { get; set; }

        /// <summary>
        /// Gets or sets the page margin.
        /// </summary>
        /// <value>The margin.</value>
        public Thickness? PageMargin { get; set; }

        private Report report;

        /// <summary>
        /// Size, margin and both page bounds from the last render, checked by MakeDocument to
        /// decide whether the cached document can be reused.
        /// </summary>
        private Size lastRenderSize;
        private Thickness lastRenderMargin;
        private int? lastRenderedFirstPage;
        private int? lastRenderedLastPage;

        private FixedDocument cachedDocument;

        private class PreviewViewer : DocumentViewer
        {
            private ReportPrinter printer;

            public PreviewViewer(ReportPrinter printer) : base()
            {
                this.printer = printer;
            }

            public override void OnApplyTemplate()
            {
                base.OnApplyTemplate();
                // Collapses the viewer template's MenuBar part when the template has one.
                var menuBar = GetTemplateChild("MenuBar") as UIElement;
                if (menuBar != null)
                    menuBar.Visibility = Visibility.Collapsed;
            }

            /// <summary>
            /// Printing from the preview goes through Print, so the user picks a printer again. The
            /// layout is redone if that printer's page size or margins differ from the preview's.
            /// </summary>
            protected override void OnPrintCommand()
            {
                printer.Print();
            }
        }
    }
}
