/*
 * Extends IComparable with separate comparisons against a diagram node, link, adorner visual or
 * selection, each returning an int.
 */
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Wpf;
using System;

namespace A
{
    internal interface IItemComparable : IComparable
    {
        int Compare(DiagramNode node);

        int Compare(DiagramLink link);

        int Compare(AdornerVisual adorner);

        int Compare(Selection selection);
    }
}
