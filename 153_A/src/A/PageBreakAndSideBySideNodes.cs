/*
 * Provides two layout nodes built on ASV: one for a page-break item and one for a side-by-side
 * container. The page-break node turns a successful base pass into a page-break request. The
 * side-by-side node shifts the layout offset by its design position before its children and
 * restores it from MaxOffset afterwards, then draws a bordered background.
 */
using System.Windows;
using IxvoTran.Reporting.Wpf;
using System.Windows.Controls;

namespace A
{
    internal class ZSV : ASV
    {
        public ZSV(PageBreak item, XSV parent) : base(item, parent)
        {
        }
        public override XSV TV(NSV context, XSV parent)
        {
            ZSV copy = new ZSV(Item as IxvoTran.Reporting.Wpf.PageBreak, parent);
            copy.AM(this);
            return copy;
        }



         /// <summary>
         /// An already processed node returns true at once; otherwise a successful base pass sets
         /// pageBreakRequested and returns false instead of true.
         /// </summary>
         public override bool MM(NSV context, ref bool pageBreakRequested)
        {
            if (Processed)
            {
                return true;
            }

            bool result = base.MM(context, ref pageBreakRequested);
            if (result)
            {
                pageBreakRequested = true;
                return false;

            }

            return result;
        }
    }

    internal class DSV : ASV
    {
        public DSV(SideBySideContainer item, XSV parent) : base(item, parent)
        {


        }

        public override string ToString()
        {
            return $"SBS";
        }

        /// <summary>
        /// Draws only a Border sized and placed by Bounds, using the container's background, border
        /// brush and thickness.
        /// </summary>
        public override void DV(VDV renderContext)
        {
            SideBySideContainer container = Item as SideBySideContainer;
            IRenderTarget target = renderContext.RenderTarget;
            Border border = new Border();
            border.Width = Bounds.Width;
            border.Height = Bounds.Height;
            border.Background = container.Background;
            border.BorderBrush = container.BorderBrush;
            border.BorderThickness = container.BorderThickness;
            target.Render(border, Bounds.X, Bounds.Y);
        }

        /// <summary>
        /// MaxOffset starts at the shifted offset, e.g. offset (10,20) with DesignBounds Left 5 and
        /// Top 8 gives (15,28) for both.
        /// </summary>
        protected override void SV(IDV layoutState)
        {
            base.SV(layoutState);
            var offset = layoutState.Offset;
            offset.X = offset.X + DesignBounds.Left;
            offset.Y = offset.Y + DesignBounds.Top;
            layoutState.Offset = offset;
            layoutState.MaxOffset = offset;
        }

        /// <summary>
        /// Subtracts Left and Bottom from MaxOffset, e.g. (40,100) with Left 5 and Bottom 30 gives
        /// (35,70), before the base step and YM(false).
        /// </summary>
        protected override void UV(IDV layoutState)
        {
            var offset = layoutState.MaxOffset;
            offset.X = offset.X - DesignBounds.Left;
            offset.Y = offset.Y - DesignBounds.Bottom;
            layoutState.Offset = offset;
            base.UV(layoutState);
            YM(false);
        }

        public override XSV TV(NSV context, XSV parent)
        {
            DSV copy = new DSV(Item as SideBySideContainer, parent);
            copy.AM(this);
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

        public override Thickness Padding { get { return EmptyMargin; } }
    }


}
