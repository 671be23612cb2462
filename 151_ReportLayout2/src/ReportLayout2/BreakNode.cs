/*
 * Page-break layout node whose pagination, when the base pass reports that more fits, instead sets
 * the break flag and reports false.
 */
namespace ReportLayout2
{
    using IxvoTran.Reporting.Silverlight;

    internal class BreakNode : ReportItemLayoutNode
    {
        public BreakNode(PageBreak pageBreak, LayoutNode parentNode)
            : base(pageBreak, parentNode)
        {
        }

        public override LayoutNode CreateInstance(PageTracker progress, LayoutNode parentNode)
        {
            BreakNode instance = new BreakNode(Item as PageBreak, parentNode);
            // The clone keeps this node's bounds instead of starting unsized.
            instance.CopyBounds(this);

            return instance;
        }

        public override bool Paginate(PageTracker progress, ref bool breakPagination)
        {
            // An already processed break reports true and leaves breakPagination unchanged.
            if (Processed)
                return true;

            bool moreFit = base.Paginate(progress, ref breakPagination);
            if (moreFit)
            {
                // Setting the flag ends pagination at this break.
                breakPagination = true;
                return false;
            }   // if

            return moreFit;
        }
    }
}
