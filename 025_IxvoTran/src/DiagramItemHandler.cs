/*
 * Delegate type taking one diagram item and returning nothing.
 */
using IxvoTran.Diagramming.Wpf;

internal delegate void DiagramItemHandler(DiagramItem item);
