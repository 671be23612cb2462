/*
 * Lays out a container item as a block that wraps its children. Before arranging, it narrows the
 * cursor's available space to its own design bounds. After arranging, it moves the cursor either
 * to the right on the same row, when the parent is horizontal and the item fits, or down to a
 * fresh row. OnBeforeArrange saves the parent's available space in a field and OnArrange restores
 * it, so the two calls must run as a pair. Continuations keep the split flag and carry the
 * resolved padding forward.
 */
using System;
using System.Windows;
using IxvoTran.Reporting.Wpf;

internal class ItemContainerLayoutNode : ReportItemLayoutNode
{
	private Thickness margin;
	private Nullable<Thickness> padding;
	private Rect ParentAvailableSpace;
	private bool itemCanSplit;

	public ItemContainerLayoutNode(IxvoTran.Reporting.Wpf.ItemContainer item, LayoutNode parent, bool itemCanSplit)
		: base(item, parent)
	{
		this.padding = null;
		// The margin is taken from the parent when the node is built and never changes afterwards.
		this.margin = parent.Margin;
		this.itemCanSplit = itemCanSplit;
	}

	public override string ToString()
	{
		return "BlockItemInfo";
	}

	public override void Render(RenderTargetContext ctx)
	{
		base.Render(ctx);
	}

	protected override void OnBeforeArrange(LayoutCursor ctx)
	{
		this.ParentAvailableSpace = ctx.ParentAvailableSpace;
		ctx.ParentAvailableSpace = ctx.AvailableSpace;
		ctx.AvailableSpace = new Rect(ctx.Offset.X, ctx.Offset.Y, DesignBounds.Width, DesignBounds.Height);

		base.OnBeforeArrange(ctx);
	}

	protected override void OnArrange(LayoutCursor ctx)
	{
		Point off = ctx.Offset;
		off.Y += this.Margin.Top + this.Margin.Bottom;
		ctx.Offset = off;

		base.OnArrange(ctx);

		this.FitBounds(false);

		off = ctx.Offset;
		off.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
		
		ctx.ExtendCurrentRow(this.Bounds.Height + (this.Margin.Top + this.Margin.Bottom));

		// Start a new item down in the flow by default.
		bool newLine = true;
		
		if (this.ParentNode != null && this.ParentNode.IsHorizontal)
		{
			// Go to the right of this item.
			Point candidate = off;
			candidate.X = candidate.X + this.Bounds.Width + this.Margin.Left + this.Margin.Right;
			candidate.Y = ctx.TopRowOffset.Y;

			// The fit test adds the item's width again to the candidate X. For example, offset X
			// 0, width 100 and margins 5 and 5 give candidate X 110, which fits only if the
			// parent's right edge is at 210 or beyond.
			if (candidate.X + this.Bounds.Width <= ctx.ParentAvailableSpace.Right)
			{
				off = candidate;
				newLine = false;
			}
		}

		if (newLine)
		{
			// Closes the current row and opens a new one at the cursor's current offset, so the
			// next item starts a fresh line.
			ctx.PopRow();

			off = ctx.Offset;
			ctx.PushRow(off);
		}

		// Apply new child offset.
		ctx.Offset = off;

		// Restore available space.
		ctx.AvailableSpace = ctx.ParentAvailableSpace;
		ctx.ParentAvailableSpace = this.ParentAvailableSpace;
	}

	public override LayoutNode CreateContinuation(LayoutPass pass, LayoutNode parent)
	{
		ItemContainerLayoutNode item = new ItemContainerLayoutNode(this.Item as IxvoTran.Reporting.Wpf.ItemContainer, parent, this.itemCanSplit);
		item.CopyStateFrom(this);

		// Copying the resolved padding makes the continuation return this value rather than fall
		// back to base.Padding.
		item.padding = this.Padding;

		return item;
	}

	public override bool CanSplit
	{
		get
		{
			return itemCanSplit;
		}
	}

	public override bool WrapChildren
	{
		get
		{
			return true;
		}
	}

	public override Thickness Margin
	{
		get
		{
			return this.margin;
		}
	}

	public override Thickness Padding
	{
		get
		{
			if (this.padding != null)
				return this.padding.Value;

			return base.Padding;
		}
	}
}
