/*
 * Wraps a report item as a layout node that allows splitting and wraps its children. When its
 * layout ends, it moves the shared offset down by its design height minus vertical padding. It
 * then records the furthest point reached and either keeps that advance or restores the offset
 * captured at the start, depending on the flag given at construction. Copies made by VQ carry over
 * both the flag and the padding.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Design.Serialization;
using IxvoTran.Reporting.Wpf;

namespace A
{
    class ItemContainerNode : PEY
    {
        /// <summary>
        /// Offset seen on entry to PQ; YQ puts it back when advanceOffset is false, so the next
        /// sibling starts from the same point.
        /// </summary>
        private Point startOffset;
        private bool advanceOffset;
        /// <summary>
        /// The constructor does not set this, so a new node has a zero Thickness until VQ copies
        /// one in.
        /// </summary>
        private Thickness padding;

        public ItemContainerNode(IxvoTran.Reporting.Wpf.ReportItem item, MWY parent, bool advanceOffset)
            : base(item, parent)
        {
            this.advanceOffset = advanceOffset;
        }

        public override string ToString()
        {
            return HZY.I(2357);
        }

        public override void TY(FWY renderInfo)
        {
        }

        #region Layout

        protected override void PQ(VEY state)
        {
            base.PQ(state);

            startOffset = state.Offset;
        }

        protected override void YQ(VEY state)
        {
            base.YQ(state);

            Point newOffset = state.Offset;
            // Example: design height 100 with padding top 5 and bottom 5 moves the offset down by
            // 90.
            newOffset.Y += this.DesignBounds.Height - (this.Padding.Top + this.Padding.Bottom);
            state.Offset = newOffset;

            // The max offset grows on each axis and never shrinks, so it keeps the advance even
            // when the offset is reset on the next line.
            state.MaxOffset = new Point(Math.Max(state.MaxOffset.X, state.Offset.X), Math.Max(state.MaxOffset.Y, state.Offset.Y));
            if (!advanceOffset)
                state.Offset = startOffset;

            this.FQ(false);
        }

        public override MWY VQ(PaginationData pagination, MWY parent)
        {
            ItemContainerNode node = new ItemContainerNode(this.Item as IxvoTran.Reporting.Wpf.ReportItem, parent, advanceOffset);
            node.WQ(this);
            // padding is private and not a constructor argument, so it has to be copied here.
            node.padding = Padding;

            return node;
        }

        #endregion

        public override bool CanSplit
        {
            get { return true; }
        }

        public override bool WrapChildren
        {
            get { return true; }
        }

        public override Thickness Padding
        {
            get
            {
                return padding;
            }
        }
    }
}
