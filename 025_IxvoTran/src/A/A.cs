/*
 * Declares delegate types for predicates and callbacks over diagram items, nodes, rectangles and
 * graphs, plus a three-valued option enum.
 */
using System.Windows;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal delegate bool ItemRectPredicate(DiagramItem item, Rect rect);

    internal delegate bool NodeRelationPredicate(DiagramNode node, DiagramItem relatedItem);

    internal delegate void ItemHandler(DiagramItem item);

    [IO(AO.U)]
    internal delegate bool GraphItemsPredicate(GJ graph, BJ items);

    internal delegate void ItemInteractionHandler(DiagramItem item, InteractionState ist);

    /// <summary>
    /// The explicit values mean the integers 0, 1 and 2 cast to First, Second and Third.
    /// </summary>
    internal enum TriStateOption
    {
        First = 0,
        Second = 1,
        Third = 2
    }

    /// <summary>
    /// It has the same signature as ItemHandler, but the two delegate types are distinct, so an
    /// instance of one cannot be assigned to the other.
    /// </summary>
    internal delegate void ItemCallback(DiagramItem item);
}
