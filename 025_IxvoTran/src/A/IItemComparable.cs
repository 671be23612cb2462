/*
 * Extends IComparable with Compare overloads for nodes, links, adorners and selections. The
 * overload that runs is chosen by the argument's static type at compile time.
 */
using System;

namespace A
{
    internal interface IItemComparable : IComparable
    {
        int Compare(IxvoTran.Diagramming.Wpf.DiagramNode node);

        int Compare(IxvoTran.Diagramming.Wpf.DiagramLink link);

        int Compare(IxvoTran.Diagramming.Wpf.AdornerVisual adorner);

        int Compare(IxvoTran.Diagramming.Wpf.Selection selection);
    }
}
