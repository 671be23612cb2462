using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// A single node; represents the root of a report tree.
    /// </summary>
    class EBF : PBF
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EBF"/> class.
        /// </summary>
        /// <param name="report">Represents the report.</param>
        public EBF(Report report) : base(report, null)
        {
        }

        /// <summary>
        /// Transforms any values that belong to report items into absolute.
        /// </summary>
        /// <param name="scale">The scale to use.</param>
        public override void YF(MZF scale)
        {
        }

        /// <summary>
        /// Represents the object as a string.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return "PageBuilderNode.Report";
        }

        /// <summary>
        /// Performs layout preparation by allowing the child nodes 
        /// to resize their contents to fit the available page space, and 
        /// by doing any other required initial arrangement of the report items.
        /// </summary>
        /// <param name="available">Available unclipped size.</param>
        /// <param name="context">Encapsulates page splitting context data.</param>
        public override void AF(Size available, IYF context)
        {
            // The report's design bounds cover the whole available size from the origin.
            this.DesignBounds = new Rect(new Point(0, 0), available);

            base.AF(FYF.P(this.DesignBounds), context);
        }

		/// <summary>
		/// Callback that must be executed after the record 
		/// process is finished at the children of the implementing node.
		/// </summary>
		/// <param name="page">Encapsulates layout context data.</param>
        protected override void SF(LYF page)
        {
            base.SF(page);
            // Recomputes the report's bounds from all pages, including their margins.
            this.GV(true);
        }

        /// <summary>
        /// Creates a clone of the implementing instance.
        /// </summary>
        /// <param name="page">Page that represents the parent of the new clone.</param>
        /// <param name="parent">Parent to which the clone will be attached.</param>
        /// <returns>A new clone instance.</returns>
        public override PBF NF(LBF page, PBF parent)
        {
            // The parent argument is ignored, so the report clone is always a parentless root.
            EBF newNode = new EBF((this.Item as Report));
            newNode.OV(this);

            return newNode;
        }

        /// <summary>
        /// Gets the amount of free space, which must be left inside the node 
        /// by taking into account the dimensions of its child nodes.
        /// </summary>
        /// <remarks>
        /// Nodes that are wrappers usually return <see cref="Thickness"/> 
        /// set to 0 instead of the result of this computation.
        /// </remarks>
        public override Thickness Padding
        {
            get { return PBF.EmptyMargin; }
        }

        /// <summary>
        /// Gets a value indicating whether a node can be split into two different pages
        /// if the node is bigger than the available space at its drop point.
        /// </summary>
        public override bool CanSplit
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether the node is a container (that is, it 
        /// can create copies of itself when doing paging).
        /// </summary>
        public override bool WrapChildren
        {
            get { return true; }
        }
    }
}
