/*
 * Wraps a single report item as a leaf or branch in the layout tree. Measure asks the item for its
 * rectangle, offsets it by the margin, lets the item grow its height, and for transformed nodes
 * recomputes the box from the transformed corners. It records how much the bottom grew, then
 * measures children with unlimited height. Draw passes the untransformed bounds to the item, and
 * Prepare passes the pagination context to it.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class ItemNode : LayoutNode
	{
		public ItemNode(ReportItem item, LayoutNode parent) : base(item, parent)
		{
		}

		public override string ToString()
		{
			return this.Item.GetType().Name;
		}

		public override void Draw(FWY target)
		{
			ReportItem reportItem = this.Item as ReportItem;
			reportItem.VY(this.UntransformedBounds, target);
		}

		public override void Measure(Size available, TEY data)
		{
			ReportItem reportItem = this.Item as ReportItem;
			Rect rect = reportItem.EY(available);
			Thickness margin = this.Margin;
			rect.X += margin.Left;
			rect.Y += margin.Top;
			Rect originalRect = rect;
			// Only height is ever increased from the returned size; a smaller size or width change
			// is ignored.
			Size? size = reportItem.WY(rect);
			if (size.HasValue)
			{
				if (rect.Height < size.Value.Height)
				{
					rect.Height = size.Value.Height;
				}
			}
			// Reference box used both for the growth measurement and for pushing transformed
			// corners back inside.
			Rect originalTransformed = this.Transform(originalRect, YZY.O(originalRect));
			if (this.HasTransform)
			{
				Point[] corners = YZY.PY(rect);
				this.Transform(corners, YZY.O(originalRect));
				rect = YZY.YY(corners);
				// If the transformed corners extend left of or above the original transformed box,
				// they are shifted right or down by the overshoot, so the item does not move up or
				// left.
				if (rect.X < originalTransformed.X)
				{
					YZY.QY(corners, originalTransformed.X - rect.X, 0.0);
					rect.X += originalTransformed.X - rect.X;
				}
				if (rect.Y < originalTransformed.Y)
				{
					YZY.QY(corners, 0.0, originalTransformed.Y - rect.Y);
					rect.Y += originalTransformed.Y - rect.Y;
				}
				this.InverseTransform(corners, YZY.O(rect));
				this.UntransformedDesignBounds = YZY.YY(corners);
			}
			// Growth is the extra height versus the original; LayoutNode.OnEndArrange adds it to
			// the offset.
			this.Growth = rect.Bottom - originalTransformed.Bottom;
			this.DesignBounds = rect;
			Size childSize = RWY.P(this.DesignBounds);
			// Children are measured with the node's width but unlimited height, so they can grow
			// freely.
			childSize.Height = double.PositiveInfinity;
			base.Measure(childSize, data);
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			ItemNode instance = new ItemNode(this.Item as ReportItem, parent);
			instance.CopyBounds(this);
			return instance;
		}

		public override void Prepare(GEY context)
		{
			(this.Item as ReportItem).UY(context);
		}
	}
}
