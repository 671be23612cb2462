/*
 * Lays out and renders a page header or footer band as a node. DQ measures the report item,
 * stretches the band across its parent's full width at the item's own vertical position, and
 * passes the result to the base. ArrangeContent lays out again within the final Bounds, then
 * offsets each descendant by its parent's Bounds so design positions become page positions. VQ
 * builds a new copy of the item under a pushed ItemContext, copies the report, font, unit and data
 * context settings onto it, and links it to a new node with the same design bounds.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// Node that represents page header or footer content.
    /// </summary>
    class PageBandNode : MWY
    {
        /// <summary>
        /// Set at construction; it is passed to the base as two opposite flags and also picks the
        /// ToString text.
        /// </summary>
        private bool isHeader;

        public PageBandNode(IxvoTran.Reporting.Wpf.ReportItem item, MWY parent, bool isHeader)
            : base(item, parent, isHeader, !isHeader)
        {
            this.isHeader = isHeader;
        }

        #region General

        public override string ToString()
        {
            if (isHeader)
                return HZY.I(1070);
            return HZY.I(1083);
        }

        public override void TY(FWY renderInfo)
        {
            IxvoTran.Reporting.Wpf.ReportItem item = this.Item as IxvoTran.Reporting.Wpf.ReportItem;

            // Drawing is left to the item, which is given this node's final Bounds.
            item.VY(this.Bounds, renderInfo);
        }

        #endregion

        #region Layout

        public override void DQ(Size size, LayoutContext context)
        {
            IxvoTran.Reporting.Wpf.ReportItem item = this.Item as IxvoTran.Reporting.Wpf.ReportItem;

            // Only the measured height is used: X and width come from the parent's design bounds,
            // and Y comes from the item's Location.
            Rect desBoundMeasured = item.EY(size);

            Rect parentBounds = ParentNode.DesignBounds;
            // Example: a parent at X 20 with width 500, item Location.Y 40 and measured height 30
            // give bounds (20, 40, 500, 30).
            Rect localBounds = new Rect(parentBounds.X, item.Location.Y, parentBounds.Width, desBoundMeasured.Height);

            this.DesignBounds = localBounds;
            base.DQ(RWY.P(this.DesignBounds), context);
        }

        public void ArrangeContent(LayoutContext context)
        {
            // Unlike DQ, this uses the final Bounds rather than DesignBounds.
            base.DQ(RWY.P(this.Bounds), context);

            // PlaceChild is passed as the callback with no state. It leaves this node alone and
            // offsets every other node it is called with.
            this.GQ<object>(PlaceChild, null, true);
        }

        public override MWY VQ(PaginationData pagination, MWY parent)
        {
            IxvoTran.Reporting.Wpf.ReportItem item = this.Item as IxvoTran.Reporting.Wpf.ReportItem;

            ItemContext ci = new ItemContext(item.Report);
            // These settings hold only during the HY call and are popped right after it.
            ci.PushState();
            ci.MeasureUnit = IxvoTran.Reporting.Wpf.Report.GetMeasureUnit(item);
            ci.DataContext = item.DataContext;

            ci.FontFamily = IxvoTran.Reporting.Wpf.Report.GetFontFamily(item);
            ci.FontSize = IxvoTran.Reporting.Wpf.Report.GetFontSize(item);
            ci.FontStyle = IxvoTran.Reporting.Wpf.Report.GetFontStyle(item);
            ci.FontWeight = IxvoTran.Reporting.Wpf.Report.GetFontWeight(item);

            IxvoTran.Reporting.Wpf.ReportItem newItem = item.HY(ci);
            ci.PopState();

            // The same settings are then written onto newItem directly, so it carries the source
            // item's report, fonts, unit and data context.
            IxvoTran.Reporting.Wpf.Report.SetReport(newItem, IxvoTran.Reporting.Wpf.Report.GetReport(item));
            IxvoTran.Reporting.Wpf.Report.SetFontFamily(newItem, IxvoTran.Reporting.Wpf.Report.GetFontFamily(item));
            IxvoTran.Reporting.Wpf.Report.SetFontSize(newItem, IxvoTran.Reporting.Wpf.Report.GetFontSize(item));
            IxvoTran.Reporting.Wpf.Report.SetFontWeight(newItem, IxvoTran.Reporting.Wpf.Report.GetFontWeight(item));
            IxvoTran.Reporting.Wpf.Report.SetFontStyle(newItem, IxvoTran.Reporting.Wpf.Report.GetFontStyle(item));
            IxvoTran.Reporting.Wpf.Report.SetMeasureUnit(newItem, IxvoTran.Reporting.Wpf.Report.GetMeasureUnit(item));
            newItem.DataContext = item.DataContext;

            PageBandNode node = new PageBandNode(newItem, parent, isHeader);
            newItem.LY(node);
            // Only DesignBounds is copied from this node to the new one.
            node.DesignBounds = this.DesignBounds;
            return node;
        }

        public override double RequiredHead
        {
            get { return 0; }
        }

        public override double RequiredTail
        {
            get { return 0; }
        }

        #endregion

        public bool IsHeader
        {
            get { return isHeader; }
        }

        #region Callbacks

        private bool PlaceChild(MWY node, object state)
        {
            // The band itself stays where it is; only the other nodes passed in are moved.
            if (node == this)
            {
                return true;
            }

            Rect bounds = node.DesignBounds;

            // Example: a child at design X 10 under a parent with Bounds X 50 ends at X 60. The
            // parent's Bounds are read as they stand when this node is reached, so the result
            // depends on the parent having been placed first.
            bounds.X += node.ParentNode.Bounds.X;
            bounds.Y += node.ParentNode.Bounds.Y;

            node.Bounds = bounds;

            return true;
        }

        #endregion
    }
}
