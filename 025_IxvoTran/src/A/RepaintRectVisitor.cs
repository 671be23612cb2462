/*
 * Grows a starting rectangle to cover each visited item's repaint area, and returns the resulting
 * union through GetRect.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class RepaintRectVisitor : ItemVisitor
    {
        private Rect rect;
        private bool redrawParentLinks;
        public RepaintRectVisitor(Rect rect, bool bRedrawParentLinks)
        {
            this.rect = rect;
            redrawParentLinks = bRedrawParentLinks;
        }

        public override void Visit(DiagramItem item)
        {
            // redrawParentLinks is passed unchanged to every item.
            Rect bounds = item.GetRepaintRect(redrawParentLinks);
            rect = InternalUtils.UnionRects(rect, bounds);
        }

        public Rect GetRect()
        {
            return rect;
        }
    }
}
