/*
 * Holds a tree view node's saved state: its connection style, its scroll position, and a per-item
 * state for each item.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming
{
	public class TreeViewNodeState : DiagramNodeState
	{
		internal TreeViewConnectionStyle TreeViewConnectionStyle;
		internal double ScrollPosision = 0;
		internal Dictionary<TreeViewItem, TreeViewItemState> itemsList = new Dictionary<TreeViewItem, TreeViewItemState>();
	}
}
