/*
 * Lets a diagram item answer hit tests over a tree-view node's scroll bar area while drawing
 * nothing and adding nothing to the repaint area.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Diagramming.Wpf
{
	class ScrollBarManipulator : Manipulator
	{
		ScrollBar scrollbar;

		public ScrollBarManipulator(DiagramItem item, ScrollBar scrollbar) : base(item)
		{
			this.scrollbar = scrollbar;
		}

		public override void Draw(DrawingContext graphics)
		{
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
		}

		public override void OnClick(Point point)
		{
			Point pos = Item.TransformDiagramToItem(point);

			TreeViewNode node = Item as TreeViewNode;
			if (node != null)
			{
				node.GetScrollBarRect().Contains(pos);
			}
		}

		/// <summary>
		/// A hit counts only when the item is a TreeViewNode and the point lies inside the
		/// rectangle from GetScrollBarRect; any other item type gets false.
		/// </summary>
		public override bool HitTest(Point point)
		{
			TreeViewNode node = Item as TreeViewNode;
			if (node != null)
			{
				if (node.GetScrollBarRect().Contains(point))
					return true;
			}

			return false;
		}

		public override bool SupportClipping()
		{
			return false;
		}
	}
}
