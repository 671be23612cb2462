/*
 * Declares a predicate that tests a diagram node against a related item.
 */
namespace A
{
	internal delegate bool NodeRelationPredicate(IxvoTran.Diagramming.Wpf.DiagramNode node,
		IxvoTran.Diagramming.Wpf.DiagramItem relatedItem);
}
