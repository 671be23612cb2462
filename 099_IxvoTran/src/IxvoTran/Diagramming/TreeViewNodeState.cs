using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Stores the visual state of a <see cref="TreeViewNode"/>.
    /// Used with the <see cref="IxvoTran.Diagramming.VisualLogger"/> class.
    /// </summary>
    public class TreeViewNodeState : DiagramNodeState
    {
        /// <summary>
        /// Item states keyed by item, together with connection style and horizontal spacing for
        /// restoring the node.
        /// </summary>
        internal System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState> mItemStates =
            new System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState>();
        internal TreeViewConnectionStyle mConnectionStyle;
        internal double mHSpace;
    }
}
