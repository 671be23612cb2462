/*
 * Delegate types: an item-and-rectangle test and a per-item callback.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace A
{
    internal delegate bool ItemRectPredicate(DiagramItem item, Rect rect);

    internal delegate void ItemHandler(DiagramItem item);
}
