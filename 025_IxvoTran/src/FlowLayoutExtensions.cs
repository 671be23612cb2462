/*
 * Extension methods that let flow layout treat a node as filling a layout box that may be larger
 * than its drawn bounds. The box size comes from node traits, and group traits are preferred when
 * the node is flagged as a group layout. SetLayoutBounds takes a box from the layout and places
 * the node inside it.
 */
using System;
using System.Windows;
using IxvoTran.Layout;

internal static class FlowLayoutExtensions
{
	/// <summary>
	/// True only when the runtime-data key exists and holds true. A missing key means the node is
	/// not a group.
	/// </summary>
	internal static bool IsGroupLayout(this LayoutItem node)
	{
		return node.RuntimeData.Contains(ResourceStrings.GetString(5575)) && (bool)node.RuntimeData[ResourceStrings.GetString(5575)];
	}

	internal static Rect GetLayoutBounds(this LayoutItem node)
	{
		// A rectangle already stored in runtime data takes priority over the trait-based size.
		if (node.RuntimeData.Contains(ResourceStrings.GetString(5624)))
			return (Rect)node.RuntimeData[ResourceStrings.GetString(5624)];

		Size layoutSize = Size.Empty;
		if (node.IsGroupLayout() && node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
			layoutSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
		else if (node.Traits.Contains(FlowLayoutTraits.LayoutSize))
			layoutSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];

		// Each dimension takes the larger of the trait size and the real bounds, keeping the
		// original corner. For example, a trait of 100x40 with bounds of 80x60 gives 100x60.
		if (layoutSize != Size.Empty)
			return new Rect(node.Bounds.X, node.Bounds.Y, Math.Max(layoutSize.Width, node.Bounds.Width), Math.Max(layoutSize.Height, node.Bounds.Height));
		else
			return node.Bounds;
	}

	internal static void SetLayoutBounds(this LayoutItem node, Rect layoutBounds)
	{
		Size layoutSize = Size.Empty;
		if (node.IsGroupLayout() && node.Traits.Contains(FlowLayoutTraits.GroupLayoutSize))
			layoutSize = (Size)node.Traits[FlowLayoutTraits.GroupLayoutSize];
		else if (node.Traits.Contains(FlowLayoutTraits.LayoutSize))
			layoutSize = (Size)node.Traits[FlowLayoutTraits.LayoutSize];

		if (layoutSize != Size.Empty)
		{
			// When the trait size equals the bounds there is no slack, so the box is used exactly.
			if (layoutSize.Width == node.Bounds.Width && layoutSize.Height == node.Bounds.Height)
			{
				node.Bounds = layoutBounds;
				return;
			}

			Size bounds = new Size(node.Bounds.Width, node.Bounds.Height);
			layoutSize = new Size(Math.Max(layoutSize.Width, bounds.Width), Math.Max(layoutSize.Height, bounds.Height));
			node.RuntimeData[ResourceStrings.GetString(6702)] = layoutBounds;

			Size margins = Size.Empty;
			if (node.IsGroupLayout() && node.Traits.Contains(FlowLayoutTraits.GroupMargins))
				margins = (Size)node.Traits[FlowLayoutTraits.GroupMargins];
			else if (node.Traits.Contains(FlowLayoutTraits.NodeMargins))
				margins = (Size)node.Traits[FlowLayoutTraits.NodeMargins];

			double dx = 0;
			double dy = 0;
			// With no margins the node is centred in the box. Otherwise its corner sits one margin
			// right and down from the box corner. In both cases only the position moves and the
			// size stays the same.
			if (margins == Size.Empty)
			{
				Point p = RectGeometry.GetCenter(layoutBounds);
				dx = p.X - node.Center.X;
				dy = p.Y - node.Center.Y;
			}
			else
			{
				dx = layoutBounds.X + margins.Width - node.Bounds.X;
				dy = layoutBounds.Y + margins.Height - node.Bounds.Y;
			}

			Rect bb = node.Bounds;
			bb.Offset(dx, dy);
			node.Bounds = bb;
		}
		else
			node.Bounds = layoutBounds;
	}
}
