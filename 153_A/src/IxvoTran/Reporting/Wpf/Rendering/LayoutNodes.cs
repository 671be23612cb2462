/*
 * Two layout nodes for a WPF report renderer. The page-break node turns a successful base layout
 * into a request for a new page. The side-by-side container node draws a Border using its item's
 * background and border settings. During arrangement it shifts the shared ArrangeContext offset by
 * its design position on entry, then sets it from the maximum offset on exit. It reports that it
 * can split, wraps its children and has no padding.
 */
namespace IxvoTran.Reporting.Wpf.Rendering
{
    using IxvoTran.Reporting.Wpf;
    using System;
    using System.Windows;
    using System.Windows.Controls;

    internal class PageBreakLayoutNode : ItemLayoutNode
    {
        public PageBreakLayoutNode(PageBreak item, LayoutNode parent) : base(item, parent)
        {
        }

        public override LayoutNode Clone(LayoutContext context, LayoutNode parent)
        {
            // The clone keeps the same item under the new parent, and CopyFrom carries over this
            // node's state.
            PageBreakLayoutNode d = new PageBreakLayoutNode(Item as PageBreak, parent);
            d.CopyFrom(this);
            return d;
        }

        public override bool Layout(LayoutContext context, ref bool breakPage)
        {
            Boolean result;

            // Once processed, the node returns true without setting breakPage, so a second layout
            // pass does not request another page.
            if (Processed)
                return true;

            result = base.Layout(context, ref breakPage);
            if (result)
            {
                // A successful base layout becomes breakPage = true with a false return.
                breakPage = true;
                result = false;
                return result;
            }

            return result;
        }
    }


    internal class SideBySideContainerLayoutNode : ItemLayoutNode
    {
        public SideBySideContainerLayoutNode(SideBySideContainer item, LayoutNode parent) : base(item, parent)
        {
        }

        public override string ToString()
        {
            return ObfuscatedStrings.Get(4778);
        }

        public override void Render(RenderContext context)
        {
            SideBySideContainer sideBySideContainer = Item as SideBySideContainer;
            IRenderTarget renderTarget = context.RenderTarget;
            // The Border is sized to the node's bounds and drawn at the bounds' top-left corner.
            Border border = new Border
            {
                Width = Bounds.Width,
                Height = Bounds.Height
            };

            border.Background = sideBySideContainer.Background;
            border.BorderBrush = sideBySideContainer.BorderBrush;
            border.BorderThickness = sideBySideContainer.BorderThickness;
            renderTarget.Render(border, Bounds.X, Bounds.Y);
        }

        protected override void EnterNode(ArrangeContext context)
        {
            base.EnterNode(context);
            // Point is a struct, so the copy is changed and assigned back. Example: offset (10,20)
            // with DesignBounds Left 5, Top 30 gives (15,50).
            Point offset = context.Offset;
            offset.X = offset.X + DesignBounds.Left;
            offset.Y = offset.Y + DesignBounds.Top;
            context.Offset = offset;
            // MaxOffset starts at the entry offset.
            context.MaxOffset = offset;
        }

        protected override void LeaveNode(ArrangeContext context)
        {
            Point maxOffset = context.MaxOffset;
            // Left and Bottom are taken off the largest offset reached, and the result becomes the
            // current offset before base handling.
            maxOffset.X = maxOffset.X - DesignBounds.Left;
            maxOffset.Y = maxOffset.Y - DesignBounds.Bottom;
            context.Offset = maxOffset;
            base.LeaveNode(context);
            SetPending(false);
        }

        public override LayoutNode Clone(LayoutContext context, LayoutNode parent)
        {
            SideBySideContainerLayoutNode node = new SideBySideContainerLayoutNode(Item as SideBySideContainer, parent);

            node.CopyFrom(this);
            return node;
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
                return LayoutNode.EmptyMargin;
            }
        }
    }
}
