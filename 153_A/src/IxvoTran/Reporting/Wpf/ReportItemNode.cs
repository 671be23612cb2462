/*
 * Wraps a single ReportItem as a layout node. Drawing, binding updates and measuring go to the
 * item. MeasureCore turns the item's measured rectangle into the node's design bounds, taking
 * margin, content growth and rotation into account.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Reporting.Wpf
{
    internal class ReportItemNode : IxvoTran.Reporting.Wpf.LayoutNode
    {
        public ReportItemNode(IxvoTran.Reporting.Wpf.ReportItem item, IxvoTran.Reporting.Wpf.LayoutNode parent)
            : base(item, parent)
        { }

        public override string ToString()
        {
            return Item.GetType().Name;
        }

        public override void AcceptDrawing(IxvoTran.Reporting.Wpf.DrawingTarget drawing)
        {
            (Item as IxvoTran.Reporting.Wpf.ReportItem).OnDraw(this.UntransformedBounds, drawing);
        }

        /// <summary>
        /// Content may make the height larger but never smaller. Growth is how far the final bottom
        /// lies below the clip bottom; for example, a clip bottom of 50 and a content bottom of 80
        /// give 30.
        /// </summary>
        public override void MeasureCore(System.Windows.Size widthHeight, IxvoTran.Reporting.Wpf.MeasureContext context)
        {
            IxvoTran.Reporting.Wpf.ReportItem item = Item as IxvoTran.Reporting.Wpf.ReportItem;
            System.Windows.Rect calcBounds = item.MeasureOverride(widthHeight);

            System.Windows.Thickness margin = Margin;

            calcBounds.X = calcBounds.X + margin.Left;
            calcBounds.Y = calcBounds.Y + margin.Top;

            System.Windows.Rect preTransformBounds = calcBounds;

            System.Windows.Size? desired = item.MeasureContent(calcBounds);
            if (desired != null)
            {
                if (calcBounds.Height < (desired as System.Windows.Size?).Value.Height)
                    calcBounds.Height = (desired as System.Windows.Size?).Value.Height;
           }

            // clip is computed from the bounds before content growth, about their centre.
            System.Windows.Rect clip = Rotate(preTransformBounds, Utilities.Center(preTransformBounds));

            System.Windows.Size toMeasure;

            if (HasTransform)
            {
                // With a transform, the grown rectangle's corners are rotated about the pre-growth
                // centre and their bounding box is taken. The box is then pushed right and down so
                // it never starts left of or above clip, and the polygon moves by the same amounts
                // so the two stay matched.
                System.Windows.Point[] polygon = Utilities.ToPolygon(calcBounds);
                Rotate(polygon, Utilities.Center(preTransformBounds));
                calcBounds = Utilities.GetBounds(polygon);

                if (calcBounds.X < clip.X)
                {
                    Utilities.Translate(polygon, clip.X - calcBounds.X, 0);
                    calcBounds.X = calcBounds.X + (clip.X - calcBounds.X);
                }

                if (calcBounds.Y < clip.Y)
                {
                    Utilities.Translate(polygon, 0, clip.Y - calcBounds.Y);
                    calcBounds.Y = calcBounds.Y + (clip.Y - calcBounds.Y);
                }

                // RotatePre, applied about the adjusted centre, gives the untransformed design
                // bounds.
                RotatePre(polygon, Utilities.Center(calcBounds));

                UntransformedDesignBounds = Utilities.GetBounds(polygon);
            }

            this.Growth = calcBounds.Bottom - clip.Bottom;

            DesignBounds = calcBounds;

            toMeasure = RectUtilities.ToSize(DesignBounds);
            // The content is measured at the design width with unlimited height.
            toMeasure.Height = double.PositiveInfinity;
            base.MeasureCore(toMeasure, context);
        }

        public override IxvoTran.Reporting.Wpf.LayoutNode Copy(IxvoTran.Reporting.Wpf.BindingContext context, IxvoTran.Reporting.Wpf.LayoutNode parent)
        {
            IxvoTran.Reporting.Wpf.ReportItemNode copy = new IxvoTran.Reporting.Wpf.ReportItemNode(Item as IxvoTran.Reporting.Wpf.ReportItem, parent);

            copy.CopyParent(this);

            return copy;
        } // Copy

        public override void UpdateBindings(IxvoTran.Reporting.Wpf.BindingContext context)
        {
            (Item as IxvoTran.Reporting.Wpf.ReportItem).ResetBinding(context);
        }
    }
}
