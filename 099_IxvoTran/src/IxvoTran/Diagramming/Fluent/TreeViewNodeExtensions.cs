/*
 * Fluent setters for TreeViewNode that each write one property and return the node. The generic
 * ones keep the caller's derived type. The non-generic ones return TreeViewNode, which ends
 * derived typing in a chain.
 */
using System.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming.Fluent
{
	#region TreeViewNodeExtensions

	public static class TreeViewNodeExtensions
	{
		/// <summary>
		/// Non-generic: from here on, a chain on a subclass continues as TreeViewNode.
		/// </summary>
		public static TreeViewNode Shape(this TreeViewNode treeViewNode, SimpleShape value)
		{
			treeViewNode.Shape = value;
			return treeViewNode;
		}

		/// <summary>
		/// The raw float is passed through. No clamping to the scrollable range happens here.
		/// </summary>
		public static T ScrollPosition<T>(this T treeViewNode, float value) where T : TreeViewNode
		{
			treeViewNode.ScrollPosition = value;
			return treeViewNode;
		}

		public static TreeViewNode Caption(this TreeViewNode treeViewNode, string value)
		{
			treeViewNode.Caption = value;
			return treeViewNode;
		}

		/// <summary>
		/// The StringFormat is assigned by reference, so later changes to it show through the node.
		/// </summary>
		public static TreeViewNode TextFormat(this TreeViewNode treeViewNode, StringFormat value)
		{
			treeViewNode.TextFormat = value;
			return treeViewNode;
		}

		public static TreeViewNode EnableStyledText(this TreeViewNode treeViewNode, bool value)
		{
			treeViewNode.EnableStyledText = value;
			return treeViewNode;
		}

		public static TreeViewNode CaptionHeight(this TreeViewNode treeViewNode, float value)
		{
			treeViewNode.CaptionHeight = value;
			return treeViewNode;
		}

		public static T ConnectionStyle<T>(this T treeViewNode, TreeViewConnectionStyle value) where T : TreeViewNode
		{
			treeViewNode.ConnectionStyle = value;
			return treeViewNode;
		}

		/// <summary>
		/// The image reference is kept, not copied.
		/// </summary>
		public static T CaptionImage<T>(this T treeViewNode, Image value) where T : TreeViewNode
		{
			treeViewNode.CaptionImage = value;
			return treeViewNode;
		}

		public static T ShowLines<T>(this T treeViewNode, bool value) where T : TreeViewNode
		{
			treeViewNode.ShowLines = value;
			return treeViewNode;
		}
	}

	#endregion
}
