/*
 * Root of the layout tree, wrapping the whole report. It draws nothing and takes the size it is
 * measured with as its design area at the origin. After arranging, it fits itself to its children.
 * ReportPage.Place treats its children as the pages, and LayoutContext.PageCount counts them.
 */
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

/// <summary>
/// Wraps around a report.
/// </summary>
internal class PageLayoutBuilder : LayoutNode
{
	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="report">The report to wrap around.</param>
	public PageLayoutBuilder(Report report)
		: base(report, null)
	{
	}

	public override void Draw(IGraphics graphics, DrawContext context)
	{
	}

	public override string ToString()
	{
		return StringTable.GetString(11483);
	}

	public override void Measure(SizeF s, MeasureContext context)
	{
		// Example: a size of 600 by 800 gives DesignBounds (0, 0, 600, 800).
		DesignBounds =  new RectangleF(new PointF(0.0f, 0.0f), s);
		base.Measure(DesignBounds.Size, context);
	}

	protected override void EndArrange(LayoutCursor cr)
	{
		base.EndArrange(cr);
		FitToChildren(true);
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		PageLayoutBuilder copy = new PageLayoutBuilder(Item as Report);
		copy.CopyStateFrom(this);
		return copy;
	}

	public override Margins Padding {get {return EmptyMargin;}}
	public override bool CanSplit {get {return true;}}
	public override bool WrapChildren {get {return true;}}
}
