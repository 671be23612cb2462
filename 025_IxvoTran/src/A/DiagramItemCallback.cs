/*
 * Declares a callback type that takes a single diagram item and returns nothing.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal delegate void DiagramItemCallback(DiagramItem item);
}
