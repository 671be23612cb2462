/*
 * Lays out one header or footer band of a page. Measure stretches the band to its parent's width,
 * at the report item's own Y and with the item's measured height. ArrangeSection measures the
 * band's children and turns their design bounds into absolute Bounds. FilterByPageVisibility drops
 * children whose PageSectionVisibility excludes a given page and closes up the gaps they leave.
 * CreateNode runs the report item to get a per-page copy, wraps it in a new band node and lays it
 * out at once with the same design bounds.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using IxvoTran.Drawing;
using IxvoTran.Reporting;

/// <summary>
/// Wraps around a ReportItem.
/// </summary>
internal class BandNode : LayoutNode
{
	/// <summary>
	/// Passed on to copies in CreateNode, so a header band stays a header.
	/// </summary>
	private bool isHeader;

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="component">The component to wrap around.</param>
	/// <param name="parent">The parent node.</param>
	public BandNode(IComponent component, LayoutNode parent, bool isHeader)
		: base(component, parent, isHeader, !isHeader)
	{
		this.isHeader = isHeader;
	}

	public override string ToString()
	{
		if (isHeader)
		{
			return StringTable.GetString(11460);
		}
		else
		{
			return StringTable.GetString(11469);
		}
	}

	public override void Draw(IGraphics graph, DrawContext context)
	{
		(Item as ReportItem).DrawCore(graph, Bounds, context);
	}

	public override void Measure(SizeF s, MeasureContext context)
	{
		ReportItem reportItem = Item as ReportItem;

		// Only the height of this measured rectangle is kept below; X and width come from the
		// parent node.
		RectangleF layout = reportItem.GetBounds(s, context.Report);

		// respect the ParentNode width
		RectangleF parentRect = ParentNode.DesignBounds;

		// make *sure* to use the same location the ReportItem actually has!
		var newDesignBounds = new RectangleF(
			parentRect.X,
			reportItem.Location.Y,
			parentRect.Width,
			layout.Height);

		DesignBounds = newDesignBounds;

		base.Measure(DesignBounds.Size, context);
	}

	public void ArrangeSection(MeasureContext context)
	{
		// Measures children against the current Bounds size, unlike Measure, which uses
		// DesignBounds.
		base.Measure(Bounds.Size, context);
		// absolute Bounds relative to the root node.
		Visit<object>(new NodeHandler<object>(Op), null, true);
	}

	public bool FilterByPageVisibility(int page, bool peek)
	{
		// Compared with the final count, so the caller learns whether any child was removed.
		int nodesBefore = Nodes.Count;
		// A normal pass calls SaveState before removing children, while a peek calls RestoreState
		// first.
		if (peek == false)
		{
			SaveState();
		}
		else
		{
			RestoreState();
		}

		float parentLayoutMoveBy = 0.0f;
		int i = 0;
		while (i < Nodes.Count)
		{
			LayoutNode node = Nodes[i];
			ReportItem item = (ReportItem)node.Item;

			if (item.PageSectionVisibility != PageSectionVisibility.AllPages)
			{
				// FirstPage matches only page 1, and EvenPages and OddPages match by parity. With
				// page -1, -1 % 2 is -1 in C#, so none of the three tests passes.
				bool isVisible =
					(((item.PageSectionVisibility & PageSectionVisibility.FirstPage) == PageSectionVisibility.FirstPage && page == 1) ||
					((item.PageSectionVisibility & PageSectionVisibility.EvenPages) == PageSectionVisibility.EvenPages && page % 2 == 0) ||
					((item.PageSectionVisibility & PageSectionVisibility.OddPages) == PageSectionVisibility.OddPages && page % 2 == 1));

				// In a peek, LastPage items are always kept. When page is not -1, every other item
				// is dropped; with page -1 they keep the result above, which is false. Either way
				// a peek leaves only LastPage items among those not set to AllPages.
				if (peek)
				{
					if ((item.PageSectionVisibility & PageSectionVisibility.LastPage) == PageSectionVisibility.LastPage)
					{
						isVisible = true;
					}

					if ((item.PageSectionVisibility & PageSectionVisibility.LastPage) != PageSectionVisibility.LastPage
						&& (page != -1))
					{
						isVisible = false;
					}
				}

				if (isVisible == false)
				{
					// The index is not advanced, because the next child has moved into slot i.
					Nodes.RemoveAt(i);
					if (item.AffectsParentLayout)
					{
						// Example: removing a 20-high item and then a 15-high one gives every
						// later child an Offset of -35.
						parentLayoutMoveBy += node.Bounds.Height;
					}
					continue;
				}
			}

			if (parentLayoutMoveBy > 0.0f)
			{
				// Only children after a removed layout-affecting item are shifted; earlier ones
				// keep their Offset.
				node.Offset = - parentLayoutMoveBy;
			}

			i++;
		}

		// adjust the final height, so stacked reports work correctly
		if (parentLayoutMoveBy > 0.0f)
		{
			RectangleF rectF = DesignBounds;
			rectF.Height -= parentLayoutMoveBy;
			DesignBounds = rectF;
		}

		return nodesBefore != Nodes.Count;
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		ReportItem reportItem = Item as ReportItem;

		// Run produces a fresh item for this run of the report; its owners are then pointed back
		// to the original item's report and parent.
		ReportItem copyItem = reportItem.Run(context.Report);
	
		copyItem.SetOwners(reportItem.Report, reportItem.Parent);

		BandNode copy = new BandNode(copyItem, parent, isHeader);
		copyItem.PrepareLayout(copy);

		// The copy keeps the template's design rectangle, and ArrangeSection then computes its
		// children's absolute Bounds.
		copy.DesignBounds = DesignBounds;
		copy.ArrangeSection(context.Context);

		return copy;
	}

	public override float RequiredHead {get {return 0.0f;}}
	public override float RequiredTail {get {return 0.0f;}}
	/// <summary>
	/// Gets whether this node is a header.
	/// </summary>
	public bool IsHeader
	{
		get {return isHeader;}
	}

	/// <summary>
	/// Visit handler for ArrangeSection. It leaves the band itself untouched and gives every
	/// descendant an absolute Bounds by adding its parent's Bounds position to its DesignBounds, so
	/// it relies on the parent's Bounds being set already. It always returns true, so the visit
	/// continues.
	/// </summary>
	private bool Op(LayoutNode node, object data)
	{
		if (node == this)
		{
			return true;
		}

		RectangleF rectF = node.DesignBounds;
		rectF.X += node.ParentNode.Bounds.X;
		rectF.Y += node.ParentNode.Bounds.Y;
		node.Bounds = rectF;

		return true;
	}
}
