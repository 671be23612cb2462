/*
 * Layout node for an ItemContainer that inherits its parent's margin. While its children are
 * arranged, it gives them a space the size of its design bounds and then restores the outer space.
 * Afterwards it fits itself to the children and grows the current row. Under a horizontal parent,
 * it moves the cursor right along the row when another item of its width still fits; otherwise it
 * starts a new row. With adornments on, it draws translucent margin and padding boxes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;
using IxvoTran.Drawing;
using Pen = System.Drawing.Pen;
using SolidBrush = System.Drawing.SolidBrush;

internal class ItemContainerNode : ReportItemNode
{
    #region Member Variables
	/// <summary>
	/// Taken from the parent's Margin at construction and never changed afterwards.
	/// </summary>
	Margins margin;
	/// <summary>
	/// Null means Padding is computed from the children by the base class; clones get a fixed value
	/// instead.
	/// </summary>
	Margins padding;
	bool canSplit;
	/// <summary>
	/// Outer space saved by BeginArrange and put back by EndArrange, so the two calls must always
	/// pair.
	/// </summary>
	RectangleF availableParent;

	#endregion

	#region Constructor
	public ItemContainerNode(ItemContainer item, LayoutNode parent, bool canSplit)
		: base(item, parent)
	{
		// Reads parent.Margin, so the parent must not be null.
		margin = parent.Margin;
		padding = null;
		this.canSplit = canSplit;
	}
	#endregion

	#region Public Overrides

	public override string ToString()
	{
		return "ItemContainer";
	}

	public override void Draw(IGraphics g, DrawContext ctx)
	{	
		base.Draw(g, ctx);
		if(ctx.DrawAdornments)
		{
			RectangleF r = Utilities2.ExpandByMargins(Bounds, Margin);
			RectangleF bodyr = Utilities2.ShrinkByMargins(Bounds, Padding);
			// The margin box is stretched to cover the parent's header and footer heights.
			r.Y -= ParentNode.HeaderHeight;
			r.Height += ParentNode.HeaderHeight + ParentNode.FooterHeight;

			Pen p = IxvoTran.Utilities.NewPen(Color.Black, 0, g);
			p.DashStyle = DashStyle.Dot;

			using(SolidBrush b = new SolidBrush(Color.FromArgb(50, Color.Yellow))) g.FillRectangle(b, r);
			g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
			using(SolidBrush b = new SolidBrush(Color.FromArgb(50, Color.Blue))) g.FillRectangle(b, bodyr);
			g.DrawRectangle(p, bodyr.X, bodyr.Y, bodyr.Width, bodyr.Height);

			p.Dispose();
		}
	}

	#region Layout
	protected override void BeginArrange(LayoutCursor s)
	{
		// Shifts the spaces one level down: the current space becomes the parent space, and a
		// design-sized rectangle at the cursor becomes the current space.
		availableParent = s.ParentAvailableSpace;
		s.ParentAvailableSpace = s.AvailableSpace;
		s.AvailableSpace = new RectangleF(s.Offset.X, s.Offset.Y, 
			DesignBounds.Width, DesignBounds.Height);

		base.BeginArrange(s);
	}

	protected override void EndArrange(LayoutCursor s)
	{
		// Obey the margin.
		PointF offset = s.Offset;
		// Vertical margins are added before the base adds padding and Growth.
		offset.Y += Margin.Top + Margin.Bottom;
		s.Offset = offset;
		
		base.EndArrange(s);

		FitToChildren(false);

		offset = s.Offset;
		offset.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);

		s.ExtendRow(Bounds.Height + (Margin.Top + Margin.Bottom));

		bool changedLine = true;
		if((ParentNode != null) && ParentNode.IsHorizontal)
		{
			PointF p = offset;
			p.X += Bounds.Width + Margin.Left + Margin.Right;
			p.Y = s.TopRowOffset.Y;

			// Checks room for one more item of this width after the step; e.g. X 0, width 50 and
			// margins 5+5 give p.X 60, which needs a parent right edge of at least 110.
			if(p.X + Bounds.Width <= s.ParentAvailableSpace.Right)
			{
				offset = p;
				changedLine = false;
			}
		}
		if(changedLine)
		{
			s.PopRow();
			offset = s.Offset;
			s.PushRow(offset);
		}
		s.Offset = offset;

		s.AvailableSpace = s.ParentAvailableSpace;
		s.ParentAvailableSpace = availableParent;			
	}

	public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
	{
		ItemContainerNode newNode = new ItemContainerNode(Item as ItemContainer, parent, canSplit);
		newNode.CopyStateFrom(this);
		// The clone keeps the padding computed from this node's children, so later changes to the
		// clone's children do not alter it.
		newNode.padding = Padding;
		return newNode;
	}

    public override bool CanSplit
    {
		// Splittable only if allowed at construction and the container has children.
		get { return canSplit && Nodes.Count > 0; }
    }

    public override bool WrapChildren
    {
		get { return true; }
    }

    public override Margins Margin
    {
        get { return margin; }
    }

    public override Margins Padding
    {
		get
		{
			if(padding != null)
				return padding;

			return base.Padding;
		}
	}
	#endregion

	#endregion
}
