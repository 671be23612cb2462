/*
 * Declares a callback type that receives a diagram item together with an InteractionState.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal delegate void InteractionCallback(DiagramItem item, InteractionState ist);
}
