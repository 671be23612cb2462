/*
 * Base type for visitors; each Visit call acts on one diagram item.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal abstract class ItemVisitor
    {
        public abstract void Visit(DiagramItem item);
    }
}
