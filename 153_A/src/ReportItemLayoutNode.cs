/*
 * Layout node for a single report item. Measure asks the item for its bounds, shifts them by the
 * margin and raises the height to the content size. For transformed nodes, it rotates the corners
 * and pushes them right or down so the box never starts above or left of the rotated original box.
 * It records the growth and measures the base with unlimited height. Render and OnFinish hand the
 * final bounds and the pass back to the item.
 */
using System.Windows;
using IxvoTran.Reporting.Wpf;

internal class ReportItemLayoutNode : LayoutNode
{
	public ReportItemLayoutNode(ReportItem item, LayoutNode parent)
		: base(item, parent)
	{
	}

	public override string ToString()
	{
		return base.Item.GetType().Name;
	}

	public override void Render(RenderTargetContext ctx)
	{
		(this.Item as ReportItem).Render(this.UntransformedBounds, ctx);
	}

	public override void Measure(Size availableSize, LayoutContext ctx)
	{
		ReportItem item = base.Item as ReportItem;
		Rect itemMeasure = item.ComputeBounds(availableSize);

		Thickness margins = this.Margin;
		itemMeasure.X += margins.Left;
		itemMeasure.Y += margins.Top;

		// Keeps the bounds from before the content-size growth, so Growth measures only the height
		// the content added.
		Rect longestLineBounds = itemMeasure;
		Size? minDesignSize = item.GetContentSize(itemMeasure);
		if (minDesignSize != null)
		{
			if (itemMeasure.Height < minDesignSize.Value.Height)
				itemMeasure.Height = minDesignSize.Value.Height;
		}

		Rect itemBoundsNoRotate = TransformBounds2(longestLineBounds, LayoutHelpers.GetCenter(longestLineBounds));

		if (base.HasTransform)
		{
			Point[] corners = LayoutHelpers.GetCorners(itemMeasure);

			TransformPoints(corners, LayoutHelpers.GetCenter(longestLineBounds));
			itemMeasure = LayoutHelpers.BoundsFromPoints(corners);

			// The rotated box is shifted right or down, never left or up, and the corners move
			// with it so the untransformed bounds stay consistent.
			if (itemMeasure.X < itemBoundsNoRotate.X)
			{
				LayoutHelpers.OffsetPoints(corners, itemBoundsNoRotate.X - itemMeasure.X, 0);
				itemMeasure.X += itemBoundsNoRotate.X - itemMeasure.X;
			}

			if (itemMeasure.Y < itemBoundsNoRotate.Y)
			{
				LayoutHelpers.OffsetPoints(corners, 0, itemBoundsNoRotate.Y - itemMeasure.Y);
				itemMeasure.Y += itemBoundsNoRotate.Y - itemMeasure.Y;
			}

			UntransformPoints(corners, LayoutHelpers.GetCenter(itemMeasure));
			this.UntransformedDesignBounds = LayoutHelpers.BoundsFromPoints(corners);
		}

		// For example, with no transform, a measured height of 20 raised to 35 by the content
		// gives a Growth of 15.
		this.Growth = itemMeasure.Bottom - itemBoundsNoRotate.Bottom;
		this.DesignBounds = itemMeasure;

		Size measureSize = RectExtensions.GetSize(this.DesignBounds);
		measureSize.Height = double.PositiveInfinity;

		base.Measure(measureSize, ctx);
	}

	public override LayoutNode CreateContinuation(LayoutPass pass, LayoutNode parent)
	{
		ReportItemLayoutNode item = new ReportItemLayoutNode(this.Item as ReportItem, parent);
		item.CopyStateFrom(this);

		return item;
	}

	public override void OnFinish(LayoutPass pass)
	{
		(this.Item as ReportItem).ApplyLayout(pass);
	}
}
