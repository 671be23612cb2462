using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a DiagramItem descendant stored in the diagram's
    /// item collection. Used for virtualization of large diagrams.
    /// </summary>
    abstract class VirtualItem
    {
        /// <summary>
        /// Gets the actual diagram item's bounds.
        /// </summary>
        public abstract Rect GetBounds();

        /// <summary>
        /// The original data item associated with this virtual item
        /// </summary>
        public object DataItem { get; set; }

        public bool Selected { get; set; }
    }
}
