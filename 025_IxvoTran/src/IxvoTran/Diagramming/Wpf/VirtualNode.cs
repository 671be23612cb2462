using System;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Represents a DiagramNode descendant stored in the diagram's
    /// item collection. Used for virtualization of large diagrams.
    /// </summary>
    class VirtualNode : VirtualItem
    {
        public override Rect GetBounds()
        {
            return Bounds;
        }

        /// <summary>
        /// Gets or sets the node's bounds in diagram coordinates.
        /// </summary>
        /// <value>
        /// The rectangle in diagram coordinates.
        /// </value>
        public Rect Bounds { get; set; }

        public DiagramNode ActualNode;

        /// <summary>
        /// Get or sets the master node of this virtual node (belongs to container).
        /// </summary>
        /// <value>
        /// The master virtual node or <see langword="null" />.
        /// </value>
        public VirtualNode Container { get; set; }

        internal Type NodeType;
    }
}
