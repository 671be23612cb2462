/*
 * Lays out a WPF report item as a ZYN node. YN records the layout offset and must run before ON.
 * ON then moves the offset down by the item's design height less its vertical padding and widens
 * MaxOffset. When advance is false, the offset returns to the recorded start.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting;
using IxvoTran.Reporting.Wpf;

namespace A
{
    internal class IYN : KYN
    {
        private Point startOffset;

        /// <summary>
        /// When false, ON restores the offset captured in YN, so the next item starts where this
        /// one did, while MaxOffset still records how far this one reached.
        /// </summary>
        private bool advanceOffset;

        private Thickness padding;

        public IYN(IxvoTran.Reporting.Wpf.ReportItem item, ZYN parent, bool advance) : base(item, parent)
        {
            advanceOffset = advance;
        }

        public override string ToString()
        {
            return YYN.K(4823);
        }

        public override void DN(HRN context)
        {
        }

        protected override void YN(BDN state)
        {
            base.YN(state);
            startOffset = state.Offset;
        }

        protected override void ON(BDN state)
        {
            base.ON(state);
            Point point = state.Offset;
            // Example: a design height of 100 with top and bottom padding of 5 each moves Y down
            // by 90.
            point.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
            state.Offset = point;
            state.MaxOffset = new Point(Math.Max(state.MaxOffset.X, state.Offset.X), Math.Max(state.MaxOffset.Y, state.Offset.Y));
            if (!advanceOffset)
            {
                state.Offset = startOffset;
            }
            GT(false);
        }

        public override ZYN UN(CYN context, ZYN parent)
        {
            IYN copy = new IYN((object)Item as IxvoTran.Reporting.Wpf.ReportItem, parent, advanceOffset);
            copy.QT(this);
            copy.padding = Padding;
            return copy;
        }

        public override bool CanSplit => true;

        public override bool WrapChildren => true;

        public override Thickness Padding
        {
            get
            {
                return padding;
            }
        }
    }
}
