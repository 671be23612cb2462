using System;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;
using Drarotro.Look.Constants;
using Drarotro.Look.Infrastructure;

namespace Drarotro.Look.Components.Diagram
{
    /// <summary>
    /// A version of <see cref="HeaderBlock"/> class to be used with a <see cref="IxvoTran.Diagramming.Wpf.Diagram"/> <see cref="MainPanel"/>.
    /// </summary>
    public class HeaderBlockOnDiagram : HeaderBlock
    {
        private IxvoTran.Diagramming.Wpf.Lanes.Header _rowHeader;
        /// <summary>
        /// Refreshes the header block.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            // With None, no page gets a title, so no row header is added.
            if (TitlePosition == TitlePositions.None)
            {
                return;
            }

            // Doesn't do anything if the header should not be visible
            if (Visibility != Visibility.Visible)
            {
                return;
            }

            AddHeaderBlock();
        }

        /// <summary>
        /// Adds <see cref="HeaderBlock"/> items to a <see cref="IxvoTran.Diagramming.Wpf.Diagram"/>.
        /// </summary>
        private void AddHeaderBlock()
        {
            // Each printable page width is one page step; the header is tiled across the chart one
            // page at a time.
            System.Drawing.SizeF printableSize = MainPanel.PrintableSize;
            IxvoTran.Diagramming.Wpf.Diagram canvas = (IxvoTran.Diagramming.Wpf.Diagram) MainPanel;

            // Clears the visual representation of the time axis
            Elements.Clear();

            // Adds as many row headers as needed for the current page
            int lane = _rowHeader != null ? canvas.LaneGrid.RowHeaders.IndexOf(_rowHeader) : -1;
            if (lane < 0)
            {
                _rowHeader = new IxvoTran.Diagramming.Wpf.Lanes.Header();
                lane = canvas.LaneGrid.RowHeaders.Add(_rowHeader);
            }

            // The row header is reused across refreshes, and its top edge sets the y of each header
            // node.
            Rect headerBounds = canvas.LaneGrid.GetHeaderBounds(canvas.LaneGrid.RowHeaders[lane], false);

            // The horizontal location of the visual element to be created
            double x = 0;

            // The total width that we're required to accommodate
            double totalWidthTally = TotalWidth;

            // A more accurate display of our total width
            double pageWidth = printableSize.Width;

            // Booleans to control the creating of pages based on the page position
            bool foundLastPage = false, isFirstPage = true;

            // Each pass covers one page. For example, a total width of 2500 with a page width of
            // 1000 runs three passes at x = 0, 1000 and 2000, and the third pass is the last page.
            while (totalWidthTally > 0)
            {
                // Adjusts the width of the page if we're considering the last page
                // NOTE: 50 is a magic number intended as a padding to the printable size of the last page,
                // To account for the header gap being displayed prematurely
                if (totalWidthTally <= printableSize.Width)
                {
                    // pageWidth is reduced in place, so it takes only the one 50 cut; the loop
                    // stops right after the last page.
                    pageWidth -= 50;
                    foundLastPage = true;
                }

                // Only renders if the current page matches the options set in this label
                bool pageHasTitle = GetPageHasTitle(isFirstPage, foundLastPage);

                // Renders only if the page on which we're stacking this label has the correct title value
                if (pageHasTitle)
                {
                    // Adds an item to the bar block
                    Control ctrl = CreateControl();

                    // The node is added to the diagram before its bounds are set, so its first
                    // bounds are the defaults until the assignment below.
                    DiagramNodeAdapter node = new DiagramNodeAdapter(ctrl);

                    // We're locking this node, to prevent accidental manipulations of the element
                    node.Locked = true;

                    // Base renderer points
                    Elements.Add(node);

                    // Diagram renderer points
                    canvas.Nodes.Add(node);

                    // Measures and arranges the node with the actual width available
                    ctrl.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                    // Calculates the next positioning and sizing for our node
                    node.Bounds = new Rect(x, headerBounds.Y, pageWidth, ctrl.DesiredSize.Height);
                    // The row height follows the last titled page, so pages with different heights
                    // leave the last one's height in place.
                    canvas.LaneGrid.RowHeaders[lane].Height = node.Bounds.Height;
                }
                // Calculates the next horizontal position for our item
                x += printableSize.Width;

                // Modifies the loop's invariant
                totalWidthTally -= printableSize.Width;

                // Modify the initial declaration of isFirstPage
                if (isFirstPage)
                {
                    isFirstPage = false;
                }
            }
        }

        /// <summary>
        /// Gets a boolean value indicating whether the page has visuals based on the <see cref="IPage"/> settings for displaying its <see cref="HeaderBlock"/>.
        /// </summary>
        /// <param name="firstPage">Value indicating whether the currently examined page is the first page on the series.</param>
        /// <param name="lastPage">Value indicating whether the currently examined page is the last page on the series.</param>
        /// <returns>A boolean value indicating whether the page has visuals based on the <see cref="IPage"/> settings for displaying its <see cref="HeaderBlock"/>.</returns>
        private bool GetPageHasTitle(bool firstPage, bool lastPage)
        {
            // Unknown positions fall to false, the same as None.
            switch (TitlePosition)
            {
                case TitlePositions.All:
                    return true;
                case TitlePositions.First:
                    return firstPage;
                case TitlePositions.Last:
                    return lastPage;
                case TitlePositions.None:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Creates a rendering <see cref="Control"/> for this <see cref="HeaderBlockOnDiagram"/>.
        /// </summary>
        /// <returns>A rendering <see cref="Control"/> for this <see cref="HeaderBlockOnDiagram"/>.</returns>
        private Control CreateControl()
        {
            // Do not change the order of these operations. It will cause the header to be half-rendered
            Control ctrl = new Control();
            // DataContext is set before the template so the template's bindings see the data when
            // it is applied.
            ctrl.DataContext = DataContext;
            ctrl.Template = HeaderTemplate;
            ctrl.FontFamily = FontFamily;
            ctrl.FontSize = FontSize;
            ctrl.FontStretch = FontStretch;
            ctrl.FontStyle = FontStyle;
            ctrl.FontWeight = FontWeight;
            // Building the template now, and then letting queued dispatcher work run, lets the
            // visual tree finish before the attached title and legend values are copied onto the
            // control.
            ctrl.ApplyTemplate();

            DispatcherHelper.DoEvents();

            // These attached values are copied from this block to the control so the template's
            // title fonts and code legend match the host's settings.
            TitleBlock.SetMainTitleFontFamily(ctrl, TitleBlock.GetMainTitleFontFamily(this));
            TitleBlock.SetMainTitleFontSize(ctrl, TitleBlock.GetMainTitleFontSize(this));
            ActivityCodeLegend.SetCodeValueSource(ctrl, ActivityCodeLegend.GetCodeValueSource(this));
            return ctrl;
        }
    }
}
