using System.Drawing;
using IxvoTran.Diagramming;

/// <exclude/>
internal class RepaintRectCollector : DiagramItemVisitor
{
	/// <summary>
	/// The starting bounds are kept, so the result always covers them, even if no items are
	/// visited.
	/// </summary>
	public RepaintRectCollector(RectangleF bounds, bool includeLabels)
	{
		rcBounds = bounds;
		m_IncludeLabels = includeLabels;
	}

	/// <summary>
	/// The rectangle accumulates across calls. Use a new collector for each repaint area.
	/// </summary>
	public override void Visit(DiagramItem item)
	{
		RectangleF rect = item.GetRepaintRect(m_IncludeLabels);

		// Union even if not overlapping; maybe this item was
		// just moved out and its origin needs to be repainted.
		rcBounds = InternalUtils.UnionRects(rcBounds, rect);
	}

	/// <summary>
	/// Returns the union of the starting bounds and every visited item's repaint rectangle.
	/// </summary>
	public RectangleF GetCombinedRect()
	{
		return rcBounds;
	}

	private RectangleF rcBounds;
	private bool m_IncludeLabels;
}
