/*
 * Comparable object that can also be ordered against nodes, links, adorners and selections.
 */
#region Using Directives

using System;
using IxvoTran.Diagramming.Wpf;

#endregion

internal interface IItemComparer : IComparable
{
	int Compare(DiagramNode node);

	int Compare(DiagramLink link);

	int Compare(AdornerVisual adorner);

	int Compare(Selection selection);
}
