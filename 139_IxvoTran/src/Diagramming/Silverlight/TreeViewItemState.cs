using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reflection;
using System.Windows.Resources;

namespace IxvoTran.Diagramming.Silverlight
{
    /// <summary>
	/// Stores the state of a tree node item.
	/// </summary>
	public class TreeViewItemState
	{
        internal object[] treeItemValues;
		/// <summary>
		/// Maps each tree item to the saved state of its children, so nested items are captured
		/// recursively.
		/// </summary>
		internal Dictionary<TreeViewItem, TreeViewItemState> itemsList = new Dictionary<TreeViewItem, TreeViewItemState>();
	}
}
