/*
 * Generic layout node for a ReportItem. It measures the item against the available size, grows the
 * result to fit text, and for rotating subclasses computes the rotated box and its unrotated
 * counterpart. Drawing goes through the item at the unrotated bounds, and Commit hands page info
 * to the item. Subclasses change the rotation hooks and AutoIncreaseWidth.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Reporting;

internal class ReportItemNode : LayoutNode
{
    #region Constructor

    public ReportItemNode(ReportItem item, LayoutNode parent)
        : base(item, parent)
    {
    }
    #endregion

    #region Public Overrides

    public override string ToString()
    {
        return Item.GetType().Name;
    }

    public override void Draw(IxvoTran.Drawing.IGraphics g, DrawContext ctx)
    {
        (Item as ReportItem).DrawCore(g, UntransformedBounds, ctx);
    }

    #region Layout

    public override void Measure(SizeF available, MeasureContext s)
    {
        ReportItem ri = Item as ReportItem;
        RectangleF bounds = ri.GetBounds(available, s.Report);
        Margins margin = Margin;
        bounds.X += margin.Left;
        // The Y also takes the node's Offset value on top of the top margin.
        bounds.Y += margin.Top + Offset;

        // Unmodified copy kept as the reference for growth and rotation.
        RectangleF designBounds = bounds;
        SizeF? desiredSize = ri.MeasureText(s.MeasureGraphics,
            s.FontName, s.FontSize, s.FontStyle, bounds);

        if (desiredSize != null)
        {
            // Height only ever grows; width grows only when AutoIncreaseWidth is set.
            if (bounds.Height < desiredSize.Value.Height)
            {
                bounds.Height = desiredSize.Value.Height;
            }

            if (this.AutoIncreaseWidth)
            {
                if (bounds.Width < desiredSize.Value.Width)
                {
                    bounds.Width = desiredSize.Value.Width;
                }
            }
        }

        // The design box rotated about its own center; the base hooks return it unchanged.
        RectangleF availableBounds =
			RotateBounds(designBounds, Utilities2.GetCenter(designBounds));


        // The grown box's corners are rotated about the design center and boxed. The box is then
        // pushed so it starts no further left or up than the rotated design box, and the corners
        // are unrotated about the new center to get the untransformed design bounds.
        if (HasTransform)
        {
            PointF[] bp = Utilities2.GetCorners(bounds);

            RotateBounds(bp, Utilities2.GetCenter(designBounds));

            bounds = Utilities2.GetBoundsOfPoints(bp);

            if (bounds.X < availableBounds.X)
            {
                Utilities2.OffsetPoints(bp,
                    availableBounds.X - bounds.X, 0);

                bounds.X +=
                    availableBounds.X - bounds.X;
            }

            if (bounds.Y < availableBounds.Y)
            {
                Utilities2.OffsetPoints(bp,
                    0, availableBounds.Y - bounds.Y);

                bounds.Y +=
                    availableBounds.Y - bounds.Y;
            }

            UnrotateBounds(bp, Utilities2.GetCenter(bounds));

            this.UntransformedDesignBounds =
				Utilities2.GetBoundsOfPoints(bp);
        }

        // e.g. a grown bottom of 130 against a reference bottom of 100 gives 30, which EndArrange
        // later adds to the cursor.
        Growth = bounds.Bottom - availableBounds.Bottom;

        DesignBounds = bounds;
        // Children are measured within this node's own measured size.
        base.Measure(DesignBounds.Size, s);
    }

    protected virtual bool AutoIncreaseWidth
    {
        get
        {
            return false;
        }
    }

    public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
    {
		ReportItemNode node = new ReportItemNode(Item as ReportItem, parent);
        node.CopyStateFrom(this);
        return node;
    }

    public override void Commit(LayoutContext context)
    {
        (Item as ReportItem).SetPageInfo(context);
    }

    #endregion

    #endregion
}
