/*
 * Node state that additionally carries an ink stroke.
 */
using System.Windows;
using System.Windows.Ink;
using IxvoTran.Diagramming.Wpf;

internal class InkNodeState : DiagramNodeState {
    internal Stroke Stroke;

}
