/*
 * Builds a report's layout tree into pages and draws those pages onto a render target. LayoutPages
 * measures and arranges the input tree, then runs a page-building pass until it settles. It then
 * moves each page's nodes up so every page starts at Y = 0, and runs start, index and finish steps
 * over the result. The page queries and drawing methods all read that result tree, so LayoutPages
 * must run before any of them. Once the report raises ReportRun, every page query and draw call
 * throws, and pages drawn while no valid license is found get a watermark strip.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using IxvoTran.Licensing;

namespace IxvoTran.Reporting.Wpf
{
    /// <summary>
    /// Provides access to the rendered text blocks and charts.
    /// </summary>
    /// <remarks>
    /// <para>This class can be used to iterate over all rendered items
    /// and determine how many pages are needed to display a report.</para>
    /// </remarks>
    public sealed class ReportLayout
    {
        /// <summary>
        /// Filled lazily by IsLicensed from the executing assembly's attribute, then reused on
        /// later checks.
        /// </summary>
        private ReleaseDateAttribute releaseDate;
        private Report report;
        /// <summary>
        /// The input tree as given; renderedRoot is set only by LayoutPages and stays null until
        /// then, so LayoutPages must run before any page query.
        /// </summary>
        private LayoutNode documentRoot;
        private LayoutNode renderedRoot;	// updated layout
        
        private bool avail;
        /// <summary>
        /// Starts true and is cleared for good by the first ReportRun event; PageCount,
        /// GetPageSize, GetPageOrientation and DrawPage check it and throw once it is false.
        /// </summary>
        private bool supportsUpdate;

        // Initializes a new instance of ReportLayout class.
        internal ReportLayout(Report report, LayoutNode inputlayout)
        {
            this.report = report;
            this.documentRoot = inputlayout;
            this.renderedRoot = null;

            this.supportsUpdate = true;

            // The handler detaches itself on its first call, so only the first ReportRun after
            // construction changes this object.
            report.ReportRun += // one time is enough
                new EventHandler(ResetReportAvailability);
        }

        // Handles a report available event.
        private void ResetReportAvailability(object sender, EventArgs e)
        {
            // From here on, this layout object refuses page queries and drawing.
            this.supportsUpdate = false;
            report.ReportRun -= // this won't be run anymore
                new EventHandler(ResetReportAvailability);
        }

        // Generates a new layout based upon the specified available page size.
        internal void LayoutPages(Size pageSize, LayoutContext context)
        {
            // Clears the Processed mark on each visited node before measuring, so marks from an
            // earlier pass do not carry into this one.
            documentRoot.Visit<object>(
                delegate(LayoutNode p, object state)
                {
                    p.Processed = false;
                    return true;
                },
                null,
                true);

            // Measure against the page size must come before Arrange, which places nodes starting
            // from a fresh cursor at the origin.
            documentRoot.Measure(pageSize, context);

            // layout contstrains
            LayoutCursor offset = new LayoutCursor();
            documentRoot.Arrange(offset, context);

            LayoutPass pageBuilder = new LayoutPass(documentRoot);
            pageBuilder.Context = context;
            
            // The loop stops when Layout returns true or when a pass adds no page; for example, if
            // Layout returns false and the count grows from 3 to 4, it runs again, but if the
            // count stays at 3 it breaks.
            bool somePageWasInserted = false;
            while (somePageWasInserted == false)
            {
                int pageCount = pageBuilder.PageCount;

                // layout
                bool loopAgain = false;
                somePageWasInserted = 
                    documentRoot.Layout(
                            pageBuilder, 
                            ref loopAgain);

                if (pageCount == pageBuilder.PageCount)
                {
                    // loop if some pages was inserted
                    break;
                }
            }

            // Every direct child of the pass's root must be a PageLayout for the cast below to
            // succeed.
            this.renderedRoot = pageBuilder.Root;
            foreach (LayoutNode child in this.renderedRoot.Nodes)
            {
                PageLayout page = (PageLayout)child;
                // The page's old Y becomes the shift; for example, a page at Y = 1100 is moved to
                // Y = 0 and each other visited node is moved up by 1100. This makes coordinates
                // inside a page relative to its top.
                double headerBottom = page.Bounds.Y;

                Rect bounds = page.Bounds;
                bounds.Y = 0;
                page.Bounds = bounds;

                page.Visit<object>(
                    delegate(LayoutNode p, object state)
                    {
                        // The page was already reset through its Bounds, so it is skipped here to
                        // avoid shifting it twice.
                        if (p == page)
                        {
                            return true;
                        }

                        p.OffsetBy(0, -headerBottom);
                        return true;
                    },
                    null,
                    true);
            }
            // Start hooks run over the finished page tree first, then BuildIndexes, then the
            // finish hooks, so OnFinish runs only after the indexes are built.
            this.renderedRoot.Visit<object>(
                    delegate(LayoutNode p, object state)
                    {
                        p.OnMeasureStart(context);
                        return true;
                    },
                    null,
                    true);

            pageBuilder.BuildIndexes();

            renderedRoot.Visit<object>(
                    delegate(LayoutNode p, object state)
                    {
                        p.OnFinish(pageBuilder);
                        return true;
                    },
                    null,
                    true);
        }

        // Gathers and returns a list of all rendered nodes.
        private List<LayoutNode> GetAllPages()
        {
            // Collects every node the visit reaches in the page tree, not only the pages, in visit
            // order.
            List<LayoutNode> allNodes = new List<LayoutNode>();
            this.renderedRoot.Visit<List<LayoutNode>>(
                delegate(LayoutNode p, List<LayoutNode> list)
                {
                    list.Add(p);
                    return true;
                },
                allNodes,
                true);

            return allNodes;
        }

        /// <summary>
        /// Renders all pages.
        /// </summary>
        /// <param name="renderTarget">The render target.</param>
        public void RenderAllPages(IRenderTarget renderTarget)
        {
            // BeginRender and EndRender bracket the whole loop; if PageCount throws after
            // ReportRun, EndRender is not reached.
            renderTarget.BeginRender();
            for (int i = 0; i < this.PageCount; i++)
            {
                this.RenderPage(i, renderTarget);
            }
            renderTarget.EndRender();
        }

        /// <summary>
        /// Renders a page.
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <param name="renderTarget">The render target.</param>
        public void RenderPage(int pageIndex, IRenderTarget renderTarget)
        {
            // A new context wraps the target for each page drawn.
            this.DrawPage(pageIndex, new RenderTargetContext(renderTarget));
        }

        // Performs the render transformation.
        internal void DrawPage(int pageIndex, RenderTargetContext renderer)
        {
            // Checked before the index, so a stale layout reports that problem first.
            if (supportsUpdate == false)
            {
                throw new InvalidOperationException(
                    "You can no longer update the layout of the report.\n" +
                    "Use the layout object passed to the report's ReportRun event.");
            }

            // Valid indexes run from 0 to the page count minus 1; with 3 pages, index 3 throws.
            if (pageIndex < 0 ||
                pageIndex >= renderedRoot.Nodes.Count)
            {
                throw new IndexOutOfRangeException(
                    "The specified page does not exist.");
            }

            // perform the render transform
            renderer.DrawChildren = false;
            PageLayout page = renderedRoot.Nodes[pageIndex] as PageLayout;
            // The page size comes from the page's DesignBounds, and a target page of that size is
            // opened before anything is drawn.
            Size size = this.GetPageSize(pageIndex);
            renderer.RenderTarget.AddPage(size);

            // render the node
            renderer.RenderTarget.Translate(page.PageMargin.Left, page.PageMargin.Top + page.HeaderHeight);

            // Drawing is shifted by the left margin and by the top margin plus the header height.
            // A node whose Item is not Visible is not rendered and returns false to Visit.
            page.Visit<object>(
                delegate(LayoutNode p, object context)
                {
                    if ((p.Item as FrameworkElement).Visibility == Visibility.Visible)
                    {
                        p.Render(renderer);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                },
                null,
                true);                
            // Reverses the earlier translation so the target is back at the page origin before the
            // watermark is placed.
            renderer.RenderTarget.Translate(-page.PageMargin.Left, -(page.PageMargin.Top + page.HeaderHeight));
            // IsLicensed is evaluated again for each drawn page.
            if (!IsLicensed)
            {
                // A translucent dark strip with red bold text, drawn last so it sits over the page
                // content at the top-left margin corner.
                Border watermark = new Border()
                {
                    Padding = new Thickness(2),
                    Background = new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)),
                    Child = new TextBlock()
                    {
                        FontFamily = new FontFamily("Arial"),
                        FontSize = 12,
                        FontWeight = FontWeights.Bold,
                        Text = "Unlicensed copy. Please visit www.vendor.example " + 
                            "to obtain a licensed version.",
                        Foreground = Brushes.Red
                    }
                };

                renderer.RenderTarget.Render(watermark, page.PageMargin.Left, page.PageMargin.Top);
            }
        }

        /// <summary>
        /// Gets the page size in device-independent units (1/96 inch per unit).
        /// </summary>
        /// <param name="pageIndex">The zero-based page index.</param>
        /// <returns>The page size.</returns>
        public Size GetPageSize(int pageIndex)
        {
            if (this.supportsUpdate == false)
            {
                throw new InvalidOperationException(
                    "You can no longer update the layout of the report.\n" +
                    "Use the layout object passed to the report's ReportRun event.");
            }

            // Uses DesignBounds of the page node, not the Bounds that LayoutPages moved to Y = 0.
            return RectExtensions.GetSize(this.renderedRoot.Nodes[pageIndex].DesignBounds);
        }

        /// <summary>
        /// Gets the page orientation.
        /// </summary>
        /// <param name="pageIndex">The page index.</param>
        /// <returns>PageOrientation associated with the page.</returns>
        public PageOrientation GetPageOrientation(int pageIndex)
        {
            if (this.supportsUpdate == false)
            {
                throw new InvalidOperationException(
                    "You can no longer update the layout of the report.\n" +
                    "Use the layout object passed to the report's ReportRun event.");
            }

            // Reads the orientation stored on the page node; the index is not range-checked here.
            PageLayout rp = this.renderedRoot.Nodes[pageIndex] as PageLayout;
            return rp.Orientation;
        }

        /// <summary>
        /// Gets the number of pages in the layout.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (supportsUpdate == false)
                {
                    throw new InvalidOperationException(
                            "You can no longer update the layout of the report.\n" +
                            "Use the layout object passed to the report's ReportRun event.");
                }

                // Counts the direct children of the page tree root, one per page.
                return this.renderedRoot.Nodes.Count;
            }
        }

        // Gets value indicating if the report is licensed correctly.
        internal bool IsLicensed
        {
            get
            {
                // The first call reads the attribute from the executing assembly; att[0] requires
                // that attribute to be present.
                if (this.releaseDate == null)
                {
                    object[] att = Assembly.GetExecutingAssembly().GetCustomAttributes(
                        typeof(ReleaseDateAttribute), false);

                    this.releaseDate = (ReleaseDateAttribute)att[0];
                }

                // Checks the license against the release date and two accepted edition names; only
                // Valid counts as licensed.
                return LicenseManager.CheckLicense(this.releaseDate.ToDateTime(),
                    new string[] { "Reporting.NET Standard", "Reporting.NET Corporate" })
                    == KeyValidity.Valid;
            }
        }
    }
}
