/*
 * Declares a callback that receives one DiagramItem and returns nothing.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal delegate void ItemHandler(DiagramItem item);
}
