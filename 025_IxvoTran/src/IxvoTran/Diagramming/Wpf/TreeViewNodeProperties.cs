/*
 * Holds a tree view node's settings as internal fields: its items and per-item state, label, line
 * and indent options, connection style, icon, border pen, text format and tags.
 */
namespace IxvoTran.Diagramming.Wpf
{
	internal class TreeViewNodeProperties : DiagramNodeProperties
	{
		internal System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState> ItemStates;

		internal System.Collections.Generic.List<TreeViewItem> Items;

		internal string Label;

		internal bool ShowLines;

		internal double Indent;

		internal TreeViewConnectionStyle ConnectionStyle;

		internal System.Windows.Media.ImageSource Icon;

		internal System.Windows.Media.Pen BorderPen;

		internal bool IsSelectable;

		internal StringFormat TextFormat;

		internal object[] Tags;

		/// <summary>
		/// Only the two collections are created here, so they start empty rather than null; every
		/// other field keeps its type default.
		/// </summary>
		public TreeViewNodeProperties()
		{
			this.ItemStates = new System.Collections.Generic.Dictionary<TreeViewItem, TreeViewItemState>();
			this.Items = new System.Collections.Generic.List<TreeViewItem>();
		}
	}
}
