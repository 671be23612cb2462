/*
 * Declares a callback that receives a DiagramItem together with an InteractionState value.
 */
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal delegate void ItemInteractionHandler(DiagramItem item, InteractionState ist);
}
