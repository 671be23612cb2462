/*
 * Delegate testing a diagram node together with one child diagram item.
 */
using IxvoTran.Diagramming.Wpf;

internal delegate bool NodeItemPredicate(DiagramNode node, DiagramItem child);
