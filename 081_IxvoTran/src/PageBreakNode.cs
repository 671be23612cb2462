/*
 * Layout node for a page break. It is placed like any other item, but then it reports failure and
 * raises the repeated flag, so an enclosing Place stops placing further siblings in this pass.
 */
using IxvoTran.Reporting;

internal class PageBreakNode : ReportItemNode
{
    #region Constructor

    public PageBreakNode(PageBreak item, LayoutNode parent)
        : base(item, parent)
    {
    }
    #endregion

    #region Public Overrides

    public override LayoutNode CreateNode(LayoutContext context, LayoutNode parent)
    {
        PageBreakNode node = new PageBreakNode(Item as PageBreak, parent);
        node.CopyStateFrom(this);
        return node;
    }

    public override bool Place(LayoutContext context, ref bool repeated)
    {
        if (Processed)
            return true;

        bool status = base.Place(context, ref repeated);

        if (status)
        {
            // The base call has already marked it Processed, so the next pass does not break again
            // here.
            repeated = true;
            return false;
        }

        return status;
    }
    #endregion
}
