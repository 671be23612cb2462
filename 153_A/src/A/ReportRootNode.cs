/*
 * Top node for a report. It takes the whole given size as its design bounds from the origin, has
 * no padding, allows splitting and wrapping, and draws nothing itself. VQ makes a copy for the
 * same report with no parent.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Design.Serialization;
using IxvoTran.Reporting.Wpf;

namespace A
{
    class ReportRootNode : MWY
    {
        public ReportRootNode(IxvoTran.Reporting.Wpf.Report report)
            : base(report, null)
        {
        }

        public override void TY(FWY renderInfo)
        {
        }

        public override string ToString()
        {
            return HZY.I(1890);
        }

        #region Layout

        public override void DQ(Size size, LayoutContext context)
        {
            // Example: a size of 800×1100 gives design bounds (0, 0, 800, 1100).
            this.DesignBounds = new Rect(new Point(0, 0), size);

            base.DQ(RWY.P(this.DesignBounds), context);
        }

        protected override void YQ(VEY state)
        {
            base.YQ(state);
            // The container nodes pass false to FQ after their YQ step; the root passes true.
            FQ(true);
        }

        public override MWY VQ(PaginationData pagination, MWY parent)
        {
            // The parent argument is not used; the copy is always built with a null parent.
            ReportRootNode node = new ReportRootNode(this.Item as IxvoTran.Reporting.Wpf.Report);
            node.WQ(this);
            return node;
        }

        public override Thickness Padding
        {
            get { return EmptyMargin; }
        }

        public override bool CanSplit
        {
            get { return true; }
        }

        public override bool WrapChildren
        {
            get { return true; }
        }

        #endregion
    }
}
