/*
 * Delegate type receiving a diagram item and its current interaction state.
 */
using IxvoTran.Diagramming.Wpf;

internal delegate void InteractionHandler(DiagramItem node, InteractionState state);
