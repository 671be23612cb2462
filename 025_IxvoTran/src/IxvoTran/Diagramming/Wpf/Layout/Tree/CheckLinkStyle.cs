using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
    /// <summary>
    /// A delegate that checks a graph against a set of items.
    /// </summary>
    internal delegate bool GraphValidator(AbstractGraph graph, LayoutItemCollection items);

    /// <summary>
    /// A delegate that responds to a specific item-related action.
    /// </summary>
    internal delegate void ItemHandler(DiagramItem item);

    /// <summary>
    /// A delegate that responds to an item-related action during user interaction.
    /// </summary>
    internal delegate void ItemInteractionHandler(DiagramItem item, InteractionState ist);

    /// <summary>
    /// A delegate that checks an item against a rectangle.
    /// </summary>
    internal delegate bool ItemRectTest(DiagramItem item, Rect rect);

    /// <summary>
    /// A delegate that checks a node against a related item.
    /// </summary>
    internal delegate bool NodeRelationTest(DiagramNode node, DiagramItem relatedItem);

    /// <summary>
    /// Describes various links styles.
    /// </summary>
    internal enum LinkStyle { aggregation, inheritance, association };

    /// <summary>
    /// A delegate that is invoked for a specific item.
    /// </summary>
    internal delegate void ItemCallback(DiagramItem item);
}
