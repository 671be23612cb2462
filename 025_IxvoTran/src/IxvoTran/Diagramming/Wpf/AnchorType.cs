/*
 * Lists three anchor directions, In, Out and BothWays, which are numbered 0, 1 and 2 by their
 * declaration order.
 */
namespace IxvoTran.Diagramming.Wpf
{
    internal enum AnchorType
    {
        In,
        Out,
        BothWays
    }
}
