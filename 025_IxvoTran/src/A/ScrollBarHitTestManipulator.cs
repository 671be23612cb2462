/*
 * A manipulator that draws nothing, ignores clicks and adds nothing to the repaint area. It only
 * reports a hit when the point lies inside a container's visible vertical or horizontal scroll
 * bar, with the isVertical flag choosing which bar is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf;

namespace A
{
	internal class ScrollBarHitTestManipulator : Manipulator
	{
		private ScrollBar scrollBar;
		private bool isVertical;

		public ScrollBarHitTestManipulator(DiagramItem item, ScrollBar scrollBar, bool isVertical) :
			base(item)
		{
			this.scrollBar = scrollBar;
			this.isVertical = isVertical;
		}

		public override void Draw(DrawingContext graphics)
		{
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
		}

		public override void OnClick(Point point)
		{
		}

		public override bool HitTest(Point pt)
		{
			ContainerNode container = Item as ContainerNode;
			// Non-container items, folded containers and a null VScrollBar all give no hit.
			if (container != null && !container.Folded && container.VScrollBar != null)
			{
				if (isVertical && container.VScrollBar.Visibility == Visibility.Visible)
				{
					Rect rect = container.NVX();
					if (rect.Contains(pt))
						return true;
				}

				if (!isVertical && container.HScrollBar.Visibility == Visibility.Visible)
				{
					Rect rect2 = container.YVX();
					if (rect2.Contains(pt))
						return true;
				}
			}
			return false;
		}

		public override bool SupportClipping()
		{
			return false;
		}
	}
}
