/*
 * Lays out a report item as a container. EW records the layout offset at the start. VW moves the
 * offset down by the design height less the vertical padding and widens the running maximum
 * offset. Unless the node was built to advance, VW then restores the starting offset. JW clones
 * the node under a new parent with the same item, advance flag and padding.
 */
namespace A
{
    using IxvoTran.Reporting.Wpf;
    using System.Windows;
    internal class ContainerNode : HEW
    {
        private Point startOffset;
        private bool advanceOffset;
        private Thickness padding;

        public ContainerNode(ReportItem item, LEW parent,
            bool advanceOffset) : base(item, parent)
        {
            // When false, VW still grows MaxOffset but puts the offset back, so the next sibling
            // starts at the same point.
            this.advanceOffset = advanceOffset;
        }

        public override string ToString() =>
            JEW.U(0x12F7);

        public override void AW(RAW
            context)
        { }

        protected override void EW(XAW context)
        {
            base.EW(context);
            this.startOffset = context.
                Offset;
        }

        protected override void VW(XAW context)
        {
            base.VW(context);
            Point 
                offset = context.Offset;
            // With height 100, padding 5 top and 5 bottom, and offset Y 20, the new Y is 110.
            offset.Y += this.DesignBounds.Height
                - (this.Padding.Top + this.Padding.Bottom);
            context.Offset = offset;
            context.
                MaxOffset = new Point(System.Math.Max(context.MaxOffset.X, context.Offset.X),
                System.Math.Max(context.MaxOffset.Y, context.Offset.Y));
            if (!this.advanceOffset)
                context.Offset = this.startOffset;
            this.SF(false);
        }

        public override LEW JW(ZEW context,
            LEW parent)
        {
            ContainerNode
                copy = new ContainerNode(this.Item as ReportItem,
                parent, this.advanceOffset);
            copy.LF(this);
            // This is the only place the padding field is assigned, so a constructed node reports
            // a zero Thickness.
            copy.padding = this.Padding;
            return copy;
        }

        public override bool CanSplit
        {
            get
            {
                return true;
            }
        }

        public override bool WrapChildren
        {
            get
            {
                return true;
            }
        }

        public override Thickness Padding
        {
            get
            {
                _ = this.padding;
                return this.padding;
            }
        }
    }
}
