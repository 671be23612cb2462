/*
 * Accumulates the union of the plain and rotated bounds of the visited diagram nodes, starting
 * from the two rectangles passed to the constructor; read Bounds and RotatedBounds once the visit
 * is done.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class BoundsVisitor : ItemVisitor
    {
        private Rect bounds;
        private Rect rotatedBounds;
        public BoundsVisitor(Rect rect, Rect rotatedRect)
        {
            bounds = rect;
            rotatedBounds = rotatedRect;
        }
        public override void Visit(DiagramItem item)
        {
            // Only DiagramNode items widen the two rectangles; items of any other type are
            // skipped.
            if (item is IxvoTran.Diagramming.Wpf.DiagramNode)
            {
                bounds = InternalUtils.UnionRects(bounds, item.GetBounds());
                rotatedBounds = InternalUtils.UnionRects(rotatedBounds, item.GetRotatedBounds());
            }
        }

        internal Rect Bounds
        {
            get
            {
                return bounds;
            }
        }

        internal Rect RotatedBounds
        {
            get
            {
                return rotatedBounds;
            }
        }
    }
}
