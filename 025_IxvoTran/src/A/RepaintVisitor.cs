/*
 * Calls Repaint(false) on each visited item; the shared Instance holds no state.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class RepaintVisitor : ItemVisitor
    {
        public RepaintVisitor() { }
        internal static readonly RepaintVisitor Instance = new RepaintVisitor();
        public override void Visit(DiagramItem item)
        {
            item.Repaint(false);
        }
    }
}
