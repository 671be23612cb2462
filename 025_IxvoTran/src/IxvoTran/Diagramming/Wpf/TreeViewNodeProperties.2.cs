/*
 * Property containers for a tree-view node and its items. The node keeps its root items and each
 * item keeps its children, both as a dictionary from item to that item's properties, plus a list
 * that records the item sequence.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	internal class TreeViewNodeProperties : DiagramNodeProperties
	{
		public TreeViewNodeProperties()
		{
			rootItems = new Dictionary<TreeViewItem, TreeViewItemProperties>();
			childOrder = new List<TreeViewItem>();
		}

		internal Dictionary<TreeViewItem, TreeViewItemProperties> rootItems;
		/// <summary>
		/// rootItems holds each root item's properties, and this list gives the order of those
		/// items.
		/// </summary>
		internal List<TreeViewItem> childOrder;
		internal String caption;
		internal bool scrollable;
		internal double scrollPosition;
		internal TreeViewConnectionStyle connectionStyle;
		internal ImageSource image;
		internal System.Windows.Media.Pen DividerPen;
		internal bool enableStyledText;
		internal StringFormat captionFormat;

		internal object[] treeviewValues;
	}

	/// <summary>
	/// Item properties extend TextPresenterProperties, so each item also carries the inherited
	/// propertyValues array alongside its own child tree.
	/// </summary>
	internal class TreeViewItemProperties : TextPresenterProperties
	{
		public TreeViewItemProperties()
		{
			children = new Dictionary<TreeViewItem, TreeViewItemProperties>();
			childOrder = new List<TreeViewItem>();
		}

		internal Dictionary<TreeViewItem, TreeViewItemProperties> children;
		internal List<TreeViewItem> childOrder;
		internal bool expanded;
		internal double height;
		internal ImageSource image;
		internal string label;
		internal Brush labelBrush;
		internal Font labelFont;
	}
}
