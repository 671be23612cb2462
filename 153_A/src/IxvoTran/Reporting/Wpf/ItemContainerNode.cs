/*
 * Lays out a report item container as a node whose content is placed in rows. Measuring narrows
 * the layout context's available space to the container's design size and remembers the outer
 * space. Arranging moves the offset down by the margins, arranges the content, and extends the
 * current row. It then places the next sibling to the right when the parent is horizontal and
 * there is room, or else starts a new row, and finally restores the outer space. MeasureCore must
 * therefore run before ArrangeCore on the same node.
 */
using System.Windows;

namespace IxvoTran.Reporting.Wpf
{
        internal class ItemContainerNode : IxvoTran.Reporting.Wpf.ReportItemNode
    {
            /// <summary>
            /// The margin is copied from the parent's Margin at construction. padding starts null,
            /// so Padding falls back to the base value until Copy sets it.
            /// </summary>
            public ItemContainerNode(IxvoTran.Reporting.Wpf.ItemContainer container, IxvoTran.Reporting.Wpf.LayoutNode parent, bool canSplit)
                : base(container, parent)
        {
            this.margin = parent.Margin;
            this.padding = null;

            this.canSplit = canSplit;
        }

        public override string ToString()
        {
            return IxvoTran.Reporting.Wpf.StringTable.Get(4750);
        }

        public override void AcceptDrawing(IxvoTran.Reporting.Wpf.DrawingTarget drawing)
        {
            base.AcceptDrawing(drawing);
        }

        public override bool CanSplit
        {
            get
            {
                return canSplit;
            }
        }

        protected override void MeasureCore(IxvoTran.Reporting.Wpf.LayoutContext context)
        {
            // The outer available space is saved in a field and restored at the end of
            // ArrangeCore. The content is then measured inside a rectangle at the current offset,
            // sized to this container's design width and height.
            this.savedParentAvailableSpace = context.ParentAvailableSpace;
            context.ParentAvailableSpace = context.AvailableSpace;
            context.AvailableSpace = new System.Windows.Rect(context.Offset.X, context.Offset.Y, DesignBounds.Width, DesignBounds.Height);

            base.MeasureCore(context);
        }

        protected override void ArrangeCore(IxvoTran.Reporting.Wpf.LayoutContext context)
        {
            System.Windows.Point p = context.Offset;
            // Both the top and bottom margins are added before the content is arranged.
            p.Y = p.Y + (margin.Top + margin.Bottom);
            context.Offset = p;

            base.ArrangeCore(context);

            SetChildsClusterSizes(false);

            p = context.Offset;
            p.Y = p.Y + (DesignBounds.Height - (Padding.Top + Padding.Bottom));

            // The row is made tall enough for the arranged height plus both vertical margins.
            context.ExtendRow(Bounds.Height + (margin.Top + margin.Bottom));

            bool shouldAdvanceVerticaly = true;
            if (this.ParentNode != null)
            {
                if (this.ParentNode.IsHorizontal)
                {
                    System.Windows.Point q = p;
                    // The candidate position is one full width plus the horizontal margins to the
                    // right, at the top of the current row. Example: X 0, width 100 and margins of
                    // 5 and 5 give X 110, which is accepted when 210 does not pass the right edge
                    // of the outer available space.
                    q.X += (Bounds.Width + (margin.Left + margin.Right));
                    q.Y = context.TopRowOffset.Y;
                    if (q.X + Bounds.Width <= context.ParentAvailableSpace.Right)
                    {
                        p = q;
                        shouldAdvanceVerticaly = false;
                    }
                }
            }
            if (shouldAdvanceVerticaly)
            {
                // Otherwise a new row begins, and its start is recorded as the row offset for
                // following siblings.
                context.StartNewRow();
                p = context.Offset;
                context.SetRowOffset(p);
            }
            context.Offset = p;

            // Undoes the swap made in MeasureCore, so the parent continues with its own available
            // space.
            context.AvailableSpace = context.ParentAvailableSpace;
            context.ParentAvailableSpace = this.savedParentAvailableSpace;
        }

            public override IxvoTran.Reporting.Wpf.LayoutNode Copy(IxvoTran.Reporting.Wpf.BindingContext context, IxvoTran.Reporting.Wpf.LayoutNode parent)
        {
            // The copy takes its margin from the new parent and keeps this node's split setting;
            // its padding is then fixed to this node's effective Padding.
            IxvoTran.Reporting.Wpf.ItemContainerNode copy = new IxvoTran.Reporting.Wpf.ItemContainerNode(this.Item as IxvoTran.Reporting.Wpf.ItemContainer, parent, this.canSplit);

            copy.CopyParent(this);
            copy.padding = this.Padding;

            return copy;
        } // Copy

        /// <summary>
        /// Gets if this element supports children wrapping to maintain their bounds.
        /// </summary>
        public override bool WrapChildren
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the element's margin.
        /// </summary>
        public override System.Windows.Thickness Margin
        {
            get { return margin; }
        }

        /// <summary>
        /// Gets the elements' padding;
        /// </summary>
        public override System.Windows.Thickness Padding
        {
            get
            {
                return padding.HasValue ? padding.Value : base.Padding;
            }
        }

        private System.Windows.Thickness margin;
        private System.Windows.Thickness? padding;
        private System.Windows.Rect savedParentAvailableSpace;
        private bool canSplit;
    }
}
