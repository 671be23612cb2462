/*
 * Layout node for a DataRange that draws nothing itself. It arranges its children in a row that
 * starts at the range's design position, then fits its bounds to them. Header and footer bands are
 * placed just above and just below the fitted bounds, and only when the range has children. With
 * no children the bands also count as zero height. Clones of the range carry clones of both bands.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;

internal class DataRangeNode : ReportItemNode
{
    #region Constructor

	public DataRangeNode(DataRange item, LayoutNode parent)
		: base(item, parent)
	{
	}
	#endregion

	#region Public Overrides

	public override string ToString()
	{
		return "DataRange";
	}

	public override void Draw(IxvoTran.Drawing.IGraphics g, DrawContext ctx)
	{
	}

	#region Layout
	/// <summary>
	/// Moves the cursor by the design top-left and opens a new row there, so children arrange
	/// relative to the range; EndArrange must pop this row.
	/// </summary>
	protected override void BeginArrange(LayoutCursor g)
	{
		base.BeginArrange(g);

		PointF off = g.Offset;
		off.X = off.X + DesignBounds.Left;
		off.Y = off.Y + DesignBounds.Top;

		g.Offset = off;
		g.PushRow(off);
	}
	protected override void EndArrange(LayoutCursor g)
	{
		g.PopRow();

		PointF off = g.Offset;
		off.X = off.X - DesignBounds.Left;
		// Y is reduced by Bottom, not by Top, so the net cursor change is the children's advance
		// minus the design height; e.g. Top 10 and Bottom 40 give −30 on top of what the children
		// added.
		off.Y = off.Y - DesignBounds.Bottom;

		g.Offset = off;

		base.EndArrange(g);
		FitToChildren(false);
	}

	public override void PlaceHeaderFooter(MeasureContext context)
	{
		// Anchors on the arranged Bounds, not DesignBounds; the header sits directly above with
		// its own design height, and the footer starts at the bottom edge.
		RectangleF designBounds = Bounds;

		if((HeaderNode != null) && (Nodes.Count > 0))
		{
			RectangleF rect = designBounds;
			rect.Y -= HeaderNode.DesignBounds.Height;
			rect.Height = HeaderNode.DesignBounds.Height;

			HeaderNode.Bounds = rect;
			HeaderNode.DesignBounds = rect;
			HeaderNode.ArrangeSection(context);
		}

		if((FooterNode != null) && (Nodes.Count > 0))
		{
			RectangleF rect = designBounds;
			rect.Y = rect.Bottom;
			rect.Height = FooterNode.DesignBounds.Height;

			FooterNode.Bounds = rect;
			FooterNode.DesignBounds = rect;
			FooterNode.ArrangeSection(context);
		}

	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		DataRangeNode node = new DataRangeNode(Item as DataRange, parent);
		node.CopyStateFrom(this);

		// The band clones are created with the new node as parent; their return values are not
		// kept here.
		if(HeaderNode != null)
		{
			HeaderNode.CreateNode(context, node);
		}
		if(FooterNode != null)
		{
			FooterNode.CreateNode(context, node);
		}

		return node;
	}

	/// <summary>
	/// Bands take no space for an empty range, matching PlaceHeaderFooter, which skips them in that
	/// case.
	/// </summary>
	public override float HeaderHeight
	{
		get
		{
			if( Nodes.Count == 0)
				return 0;

			return base.HeaderHeight;
		}
	}

	public override float FooterHeight
	{
		get
		{
			if(Nodes.Count == 0)
				return 0;

			return base.FooterHeight;
		}
	}

	public override Margins Margin
	{
		get
		{
			return (Item as DataRange).Margin;
		}
	}

	/// <summary>
	/// False keeps Margin.Top out of RequiredHead for this node.
	/// </summary>
	public override bool UseMargin
	{
		get
		{
			return false;
		}
	}

	public override Margins Padding
	{
		get { return EmptyMargin; }
	}

	public override bool IsHorizontal
	{
		get
		{
			return (Item as DataRange).ArrangeByX;
		}
	}

	/// <summary>
	/// Lets Place go on past the page bottom instead of returning false, so the range can be split
	/// across pages.
	/// </summary>
	public override bool CanSplit
	{
		get
		{
			return true;
		}
	}
	public override bool WrapChildren
	{
		get { return true; }
	}
	#endregion

	#endregion
}
