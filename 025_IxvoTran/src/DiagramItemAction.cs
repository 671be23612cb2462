/*
 * Delegate type for a callback that takes one diagram item.
 */
#region Using Directives

using System.Windows;
using IxvoTran.Diagramming.Wpf;

#endregion

internal delegate void DiagramItemAction(DiagramItem item);
