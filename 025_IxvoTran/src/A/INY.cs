/*
 * Comparable that maps nodes, links, adorners and selections each to an integer.
 */
namespace A
{
	using IxvoTran.Diagramming.Wpf;

	using System;

    internal interface INY : IComparable
    {
        int P(DiagramNode node);

        int P(DiagramLink link);

        int P(AdornerVisual adorner);

        int P(Selection selection);
    }
}
