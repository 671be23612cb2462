/*
 * Lays out a side-by-side container as one splittable, wrapping block and paints the container's
 * background and border over its Bounds. While arranging, it moves the layout cursor into its own
 * design area and lets each child push MaxOffset outwards. It then continues from the furthest
 * point any child reached.
 */
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

/// <summary>
/// Wraps around a SideBySideContainer.
/// </summary>
internal class ContinuousNode : ReportItemNode
{
	public ContinuousNode(SideBySideContainer sideBySide, LayoutNode parent)
		: base(sideBySide, parent)
	{
	}

	public override string ToString()
	{
		return StringTable.GetString(11446);
	}

	public override void Draw(IGraphics graphics, DrawContext context)
	{
		SideBySideContainer container = Item as SideBySideContainer;

		// draw the background
		Painter.FillBackground(container.Background, graphics, Bounds);

		// draw the border
		Painter.DrawBorder(container.Border, graphics, Bounds);
	}

	protected override void BeginArrange(LayoutCursor context)
	{
		base.BeginArrange(context);

		PointF pos = context.Offset;
		pos.X += DesignBounds.Left;
		pos.Y += DesignBounds.Top;
		context.Offset = pos;
		// Starting MaxOffset here makes the children's later Math.Max updates grow from this
		// point.
		context.MaxOffset = pos;	// to reserve the full SBS width
	}

	protected override void EndArrange(LayoutCursor context)
	{
		// The cursor resumes from the furthest point reached, shifted back by this node's left
		// edge and bottom.
		PointF pos = context.MaxOffset;
		pos.X -= DesignBounds.Left;
		pos.Y -= DesignBounds.Bottom;
		context.Offset = pos;

		base.EndArrange(context);
		FitToChildren(false);
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		ContinuousNode copy = new ContinuousNode(Item as SideBySideContainer, parent);
		copy.CopyStateFrom(this);
		return copy;
	}

	public override bool CanSplit {get {return true;}}
	public override bool WrapChildren {get {return true;}}
	public override Margins Padding {get {return EmptyMargin;}}
}
