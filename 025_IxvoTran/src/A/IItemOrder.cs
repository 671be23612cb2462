/*
 * Gives an integer order for a node, link, adorner or selection, and is itself comparable.
 */
using IxvoTran.Diagramming.Wpf;
using System;

namespace A
{
	internal interface IItemOrder : IComparable
	{
		int GetOrder(DiagramNode node);

		int GetOrder(DiagramLink link);

		int GetOrder(AdornerVisual adorner);

		int GetOrder(Selection selection);
	}
}
