using System.Collections.Generic;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Stores the visual state of a <see cref="TreeViewItem"/>.
    /// </summary>
    public class TreeViewItemState
    {
        /// <summary>
        /// Holds nested item states keyed by item, so a whole subtree can be restored.
        /// </summary>
        internal System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState> mItemStates =
            new System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState>();
        internal object[] mAttachedData;
    }
}
