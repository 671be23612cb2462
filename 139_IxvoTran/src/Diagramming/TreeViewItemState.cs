using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Ink;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;


using IxvoTran.Diagramming.Serialization;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Stores the state of a tree view item and of its child items.
	/// </summary>
	public class TreeViewItemState
	{
		/// <summary>
		/// Holds the captured values of one tree item; itemsList maps each child item to its own
		/// saved state, so the state forms a tree.
		/// </summary>
		internal Object[] treeItemValues;
		internal Dictionary<TreeViewItem, TreeViewItemState> itemsList = new Dictionary<TreeViewItem, TreeViewItemState>();
	}
}
