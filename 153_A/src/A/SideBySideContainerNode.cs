/*
 * Lays out and draws a container whose children sit side by side. On entry, layout moves the
 * shared offset to the container's top-left and resets the max offset to that point, so the
 * children's extent is measured from there. On exit, the furthest point reached becomes the new
 * offset before the base step runs. Rendering builds a WPF Border sized to the node's Bounds, with
 * the item's background and border, and hands it to the render target at the Bounds position.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// Node representing a side-by-side container.
    /// </summary>
    class SideBySideContainerNode : PEY
    {
        public SideBySideContainerNode(IxvoTran.Reporting.Wpf.SideBySideContainer container, MWY parent)
            : base(container, parent)
        {
        }

        public override string ToString()
        {
            return HZY.I(2312);
        }

        public override void TY(FWY renderInfo)
        {
            IxvoTran.Reporting.Wpf.SideBySideContainer item = this.Item as IxvoTran.Reporting.Wpf.SideBySideContainer;

            IxvoTran.Reporting.Wpf.IRenderTarget rt = renderInfo.RenderTarget;
            // A new Border is made on each render call, and only size, background and border are
            // taken from the item.
            Border controlForRendering = new Border();
            controlForRendering.Width = this.Bounds.Width;
            controlForRendering.Height = this.Bounds.Height;

            controlForRendering.Background = item.Background;
            controlForRendering.BorderBrush = item.BorderBrush;
            controlForRendering.BorderThickness = item.BorderThickness;
            rt.Render(controlForRendering, this.Bounds.X, this.Bounds.Y);
        }

        #region Layout

        protected override void PQ(VEY state)
        {
            base.PQ(state);

            Point pageLeftTop = state.Offset;
            // Example: offset (10, 200) with design bounds left 30 and top 40 gives (40, 240) for
            // both the offset and the max offset.
            pageLeftTop.X += this.DesignBounds.Left;
            pageLeftTop.Y += this.DesignBounds.Top;
            state.Offset = pageLeftTop;
            // Resetting MaxOffset drops any larger earlier value, so the exit step sees only how
            // far this container's children reached.
            state.MaxOffset = pageLeftTop;
        }

        protected override void YQ(VEY state)
        {
            // Subtracts Left from X and Bottom from Y of the furthest point. Example: max (300,
            // 500) with design left 30 and bottom 90 gives offset (270, 410).
            Point maxOffset = state.MaxOffset;
            maxOffset.X -= this.DesignBounds.Left;
            maxOffset.Y -= this.DesignBounds.Bottom;
            state.Offset = maxOffset;

            // The offset is replaced before base.YQ is called, so the base step sees the adjusted
            // value.
            base.YQ(state);
            this.FQ(false);
        }

        public override MWY VQ(PaginationData pagination, MWY parent)
        {
            SideBySideContainerNode node = new SideBySideContainerNode(this.Item as IxvoTran.Reporting.Wpf.SideBySideContainer, parent);
            node.WQ(this);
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
            get { return EmptyMargin; }
        }
    }
}
