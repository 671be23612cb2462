/*
 * Draws, hit-tests and handles clicks on a node's expand button, placing it according to the
 * owning diagram's ExpandButtonPosition. Draw, HitTest, GetBounds and OnClick all go through
 * GetIconRect. GetIconRect uses the diagram's custom position callback when one is set, and
 * otherwise GetIconPos with the size from ExpandIconSize. AddToRepaintRect widens a repaint
 * rectangle toward the side where the icon sits outside the node. A click either collapses or
 * expands the tree branch inside undo bracketing, or just flips the expanded flag and raises an
 * event, depending on ExpandButtonAction.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents a clickable widget that shows and hides
	/// child items of a DiagramItem.
	/// </summary>
	internal sealed class Expander : Manipulator
	{
		public Expander(DiagramItem item)
			: base(item)
		{
		}

		public override void Draw(System.Windows.Media.DrawingContext graphics)
		{
			DiagramNode node = (DiagramNode)Item;
			Rect iconRect = GetIconRect(new Rect(node.Size));
			var renderer = Renderers.ExpandIconRenderer;
			// A custom renderer that returns true has drawn the icon itself, so the default button
			// is skipped.
			if (renderer != null && renderer.Render(node, graphics, iconRect))
				return;

			InternalUtils.DrawExpandButton(graphics, node.Expanded, iconRect, node.MeasureUnit,
				new SolidColorBrush(Porting.FromArgb(110, 110, 140)), node);
		}

		// --------------------------------------------------------

		private double ExpandIconSize()
		{
			double size = Constants.GetExpandIconSize(Item.MeasureUnit);

			// A renderer's explicit Size replaces the measure-unit constant, so placement, hit
			// testing and repaint all use the same size.
			if (Renderers.ExpandIconRenderer?.Size != null)
				size = (double)Renderers.ExpandIconRenderer.Size;

			return size;
		}

		public override void AddToRepaintRect(ref Rect rect)
		{
			if (Item.Parent == null)
				return;

			// The extra third covers the gap GetIconPos leaves between node and icon: an icon of
			// 12 widens the rect by 16 (12 plus a gap of 4).
			double iconSize = ExpandIconSize() * 4f / 3f;
			switch (Item.Parent.ExpandButtonPosition)
			{
				case ExpandButtonPosition.OuterRight:
				case ExpandButtonPosition.OuterLowerRight:
				case ExpandButtonPosition.OuterUpperRight:
					rect.Width += iconSize;
					break;
				case ExpandButtonPosition.OuterBottom:
					rect.Height += iconSize;
					break;
				case ExpandButtonPosition.OuterLeft:
				case ExpandButtonPosition.OuterLowerLeft:
				case ExpandButtonPosition.OuterUpperLeft:
					rect.X -= iconSize;
					rect.Width += iconSize;
					break;
				case ExpandButtonPosition.OuterTop:
					rect.Y -= iconSize;
					rect.Height += iconSize;
					break;
				case ExpandButtonPosition.Custom:
					if (Item.Parent.CustomExpandButtonPosition != null)
					{
						var iconRect = Item.Parent.CustomExpandButtonPosition((Item as DiagramNode));
						var itemRect = Item.GetBounds();
						// The callback's rect is node-relative, so it is shifted by the node's
						// bounds before the union.
						iconRect.X += itemRect.X;
						iconRect.Y += itemRect.Y;

						rect = Rect.Union(rect, iconRect);
					}
					break;
			}
		}

		// --------------------------------------------------------
		private Point GetIconPos(Rect nodeRect)
		{
			double iconSize = ExpandIconSize();
			Point iconTopLeft = InternalUtils.EmptyPoint;
			// With no parent the position is enum value 0; any value not listed below leaves the
			// top-left at InternalUtils.EmptyPoint.
			switch ((ExpandButtonPosition)(Item.Parent?.ExpandButtonPosition ?? 0))
			{
				case ExpandButtonPosition.OuterRight:
					// Right-side positions keep a gap of one third of the icon size: node Right
					// 100 and icon 12 give X = 104.
					iconTopLeft.X = nodeRect.Right + iconSize / 3f;
					iconTopLeft.Y = nodeRect.Top + nodeRect.Height / 2f - iconSize / 2f;
					break;
				case ExpandButtonPosition.OuterLowerRight:
					iconTopLeft.X = nodeRect.Right + iconSize / 3f;
					iconTopLeft.Y = nodeRect.Bottom - iconSize;
					break;
				case ExpandButtonPosition.OuterUpperRight:
					iconTopLeft.X = nodeRect.Right + iconSize / 3f;
					iconTopLeft.Y = nodeRect.Top;
					break;
				case ExpandButtonPosition.OuterBottom:
					iconTopLeft.X = nodeRect.Left + nodeRect.Width / 2f - iconSize / 2f;
					iconTopLeft.Y = nodeRect.Bottom + iconSize / 3f;
					break;
				case ExpandButtonPosition.OuterLeft:
					// Left-side positions subtract the gap and the icon width so the icon's right
					// edge sits the same gap from the node: Left 0 and icon 12 give X = -16.
					iconTopLeft.X = nodeRect.Left - iconSize / 3f - iconSize;
					iconTopLeft.Y = nodeRect.Top + nodeRect.Height / 2f - iconSize / 2f;
					break;
				case ExpandButtonPosition.OuterLowerLeft:
					iconTopLeft.X = nodeRect.Left - iconSize / 3f - iconSize;
					iconTopLeft.Y = nodeRect.Bottom - iconSize;
					break;
				case ExpandButtonPosition.OuterUpperLeft:
					iconTopLeft.X = nodeRect.Left - iconSize / 3f - iconSize;
					iconTopLeft.Y = nodeRect.Top;
					break;
				case ExpandButtonPosition.OuterTop:
					iconTopLeft.X = nodeRect.Left + nodeRect.Width / 2f - iconSize / 2f;
					iconTopLeft.Y = nodeRect.Top - iconSize / 3f - iconSize;
					break;
			}

			return iconTopLeft;
		}

		private Rect GetIconRect(Rect nodeRect)
		{
			var diagram = Item.Parent;
			if (diagram != null &&
				diagram.ExpandButtonPosition == ExpandButtonPosition.Custom &&
				diagram.CustomExpandButtonPosition != null)
				return diagram.CustomExpandButtonPosition((Item as DiagramNode));

			double iconSize = ExpandIconSize();
			return new Rect(GetIconPos(nodeRect), new Size(iconSize, iconSize));
		}

		public override void OnClick(Point point)
		{
			DiagramNode node = (Item as DiagramNode);
			// The icon rect is built from the node's local bounds, so the click point must be in
			// the same node-local coordinates.
			Rect nodeRect = node.GetLocalBounds();
			Rect iconRect = GetIconRect(nodeRect);

			if (Utilities.PointInRect(point, iconRect))
			{
				var diagram = Item.Parent;
				if (diagram.ExpandButtonAction == ExpandButtonAction.ExpandTreeBranch)
				{
					// OnStartExpand and OnEndExpand enclose the collapse or expand, so the undo
					// manager sees the whole change between the two calls.
					diagram.UndoManager.OnStartExpand();
					if (node.Expanded)
					{
						node.DoCollapse();
						diagram.RaiseTreeCollapsed(node);
					}
					else
					{
						node.DoExpand();
						diagram.RaiseTreeExpanded(node);
					}
					diagram.UndoManager.OnEndExpand();
				}

				// In RaiseEvents mode only the flag is toggled and the event raised; DoExpand and
				// DoCollapse are not called.
				if (diagram.ExpandButtonAction == ExpandButtonAction.RaiseEvents)
				{
					node.SetExpandedFlag(!node.IsExpanded());
					diagram.RaiseExpandButtonClicked(node);
				}
			}
		}

		public override bool HitTest(Point point)
		{
			if (Utilities.PointInRect(point, GetBounds()))
				return true;

			return false;
		}

		public Rect GetBounds()
		{
			// The node rect starts at the origin, so the returned bounds are node-local like those
			// used in OnClick.
			Rect nodeRect = new Rect(Item.Size);
			return GetIconRect(nodeRect);
		}

		public override bool SupportClipping()
		{
			return false;
		}

    }
}
