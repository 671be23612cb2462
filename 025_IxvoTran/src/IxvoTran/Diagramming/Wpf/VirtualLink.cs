using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a DiagramLink descendant stored in the diagram's
    /// item collection. Used for virtualization of large diagrams.
    /// </summary>
    internal class VirtualLink : VirtualItem
    {
        public override Rect GetBounds()
        {
            return new Rect(Utilities.Center(Origin.Bounds), Utilities.Center(Destination.Bounds));
        }

        public VirtualNode Origin { get; set; }

        public VirtualNode Destination { get; set; }

        public DiagramLink ActualLink;
    }
}
