/*
 * Holds TreeView-specific state on top of DiagramNodeState: a per-item state map keyed by
 * TreeViewItem, a scroll offset, an array of values and the connection style.
 */
namespace IxvoTran.Diagramming.Silverlight
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Represents the state of a TreeView.
    /// </summary>
    public class TreeViewNodeState : DiagramNodeState
    {
        internal Dictionary<TreeViewItem, TreeViewItemState> itemsList = new Dictionary<TreeViewItem, TreeViewItemState>();
        internal double ScrollPosision;
        internal object[] treeViewValues;
        internal TreeViewConnectionStyle TreeViewConnectionStyle;
    }
}
