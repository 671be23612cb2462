using System;
using System.Windows;
using IxvoTran.Reporting.Wpf;

internal class SplittableNode : ReportItemLayoutNode
{
	#region Constructor
	/// <summary>
	/// Initializes a new instance of the <see cref="SplittableNode"/> class.
	/// </summary>
	/// <param name="item">The item.</param>
	/// <param name="parent">The parent.</param>
	/// <param name="advanceOffset">Whether the offset advances after arranging this node.</param>
	public SplittableNode(IxvoTran.Reporting.Wpf.ReportItem item, LayoutNode parent, bool advanceOffset)
		: base(item, parent)
	{
		this.advanceOffset = advanceOffset;
	}
	#endregion

	#region Overidden methods
	/// <summary>
	/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </summary>
	/// <returns>
	/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
	/// </returns>
	public override string ToString()
	{
		return "RBox";
	}

	public override void Render(RenderTargetContext context)
	{
	}

	protected override void OnBeforeArrange(LayoutCursor context)
	{
		base.OnBeforeArrange(context);
		startOffset = context.Offset;
	}

	/// <summary>
	/// Moves the cursor by the design height minus the vertical padding added in the base
	/// OnArrange, so its total advance is the design height plus growth.
	/// </summary>
	protected override void OnArrange(LayoutCursor context)
	{
		base.OnArrange(context);
		Point offset = context.Offset;
		offset.Y = offset.Y + (DesignBounds.Height - (Padding.Top + Padding.Bottom));
		context.Offset = offset;
		// MaxOffset keeps the furthest point reached even when the offset is then reset.
		context.MaxOffset = new Point(
			Math.Max(context.MaxOffset.X, context.Offset.X),
			Math.Max(context.MaxOffset.Y, context.Offset.Y));
		// A node that does not advance the offset returns the cursor to where it started, so its
		// siblings are placed from the same point.
		if (!advanceOffset)
			context.Offset = startOffset;
		FitBounds(false);
	}
	#endregion

	#region Pagination

	public override LayoutNode CreateContinuation(LayoutPass context, LayoutNode parent)
	{
		SplittableNode result = new SplittableNode(this.Item as IxvoTran.Reporting.Wpf.ReportItem, parent, this.advanceOffset);
		result.CopyStateFrom(this);
		// Padding is stored on the copy because the override returns this field, which is only
		// assigned here.
		result.padding = Padding;
		return result;
	}

	public override bool CanSplit
	{
		get
		{
			return true;
		}
	}

	public override bool WrapChildren
	{
		get
		{
			return true;
		}
	}
	#endregion

	#region Properties
	public override Thickness Padding
	{
		get
		{
			return padding;
		}
	}
	#endregion

	#region Fields
	Point startOffset;
	bool advanceOffset;
	Thickness padding;
	#endregion

}
