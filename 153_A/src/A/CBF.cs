using System;
using System.Linq;
using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
    /// <summary>
    /// Represents a page.
    /// </summary>
    class CBF : PBF
    {
        /// <summary>
        /// The page margin.
        /// </summary>
        private Thickness pageMargin;
        /// <summary>
        /// The page orientation.
        /// </summary>
        private PageOrientation orientation;
        /// <summary>
        /// Index of this instance among the copies of the page.
        /// </summary>
        private int instanceIndex;
        /// <summary>
        /// Track the total count of wrappers to properly wrap repetitive elements.
        /// </summary>
        private int instanceCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="CBF"/> class.
        /// </summary>
        /// <param name="page">Represents the page.</param>
        /// <param name="parent">Parent.</param>
        /// <param name="pageMargin">Page margin.</param>
        /// <param name="orientation">Page orientation.</param>
        public CBF(Page page, PBF parent, Thickness pageMargin, PageOrientation orientation) : base(page, parent)
        {
            this.pageMargin = pageMargin;
            // A page-level orientation overrides the one passed in.
            if (!page.PageOrientation.HasValue)
            {
                this.orientation = orientation;
            }
            else
            {
                this.orientation = page.PageOrientation.Value;
            }

            this.instanceIndex = 0;
            this.instanceCount = 0;
        }

        /// <summary>
        /// Represents the object as a string.
        /// </summary>
        /// <returns>A string.</returns>
        public override string ToString()
        {
            return "PageBuilderNode.Page";
        }

        /// <summary>
        /// Transforms any values that belong to report items into absolute.
        /// </summary>
        /// <param name="scale">The scale to use.</param>
        public override void YF(MZF scale)
        {
            Rect r = ZYF.O(this.DesignBounds, this.pageMargin);
            r.Y += this.HeaderHeight;
            r.Height -= this.HeaderHeight + this.FooterHeight;

            // Setting X and Y to zero makes the rectangle start at the origin.
            r.X = r.X - r.X;
            r.Y = r.Y - r.Y;

            (this.Item as ReportItem).EF(r, scale);
        }

        /// <summary>
		/// Callback that must be executed before the layout process 
		/// is started at the children of the implementing node.
		/// </summary>
		/// <param name="page">Encapsulates data about the pages.</param>
        protected override void BF(LYF page)
        {
            Rect rect = ZYF.O(this.DesignBounds, this.pageMargin);
            rect.X = 0;
            rect.Y = 0;

            page.AvailableSpace = rect;
            page.ParentAvailableSpace = page.AvailableSpace;

            base.BF(page);
        }
        
        /// <summary>
        /// Callback that must be executed after the record 
        /// process is finished at the children of the implementing node.
        /// </summary>
        /// <param name="page">Encapsulates layout context data.</param>
        protected override void SF(LYF page)
        {
            base.SF(page);

            this.GV(true);

            Point offset = page.Offset;
            offset.Y = this.Bounds.Bottom;
            page.Offset = offset;
        }

        protected override void FV(LBF page)
        {
            // Content height leaves out vertical margins and header and footer heights; width
            // leaves out only horizontal margins.
            page.PageContentSize = new Size(this.DesignBounds.Width - (pageMargin.Left + pageMargin.Right), this.DesignBounds.Height - (pageMargin.Top + pageMargin.Bottom + this.HeaderHeight + this.FooterHeight));
            base.FV(page);
        }

        protected override void VV(LBF page)
        {
            Point offset = page.Offset;
            // The next page starts at this page's bottom, so pages stack vertically in one
            // coordinate space.
            offset.Y = this.Bounds.Bottom;
            page.Offset = offset;

            base.VV(page);
        }

        /// <summary>
        /// Performs the main layout step.
        /// </summary>
        /// <param name="page">Encapsulates data about the pages.</param>
        /// <param name="isDone">Indicates whether the scrape process is finished and no other pages need to be generated.</param>
        /// <returns>
        /// <b>true</b> if the scrape has encountered no obstacles that 
        /// prevent it from performing the current task to completion, <b>false</b> otherwise.
        /// </returns>
        public override bool CV(LBF page, ref bool isDone)
        {
            bool done = base.CV(page, ref isDone);
            if (!done)
            {
                // Stop the current pass if any child node failed 
                // to fit into the current page.
                isDone = true;
            }

            return done;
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
            Rect rect = new Rect();
            if (this.orientation == PageOrientation.Portrait)
            {
                rect = new Rect(0, 0, available.Width, available.Height);
            }
            else
            {
                // Landscape swaps width and height. For example, 800x1100 available gives a
                // 1100x800 page.
                rect = new Rect(0, 0, available.Height, available.Width);
            }

            this.DesignBounds = rect;
            Size newAvailable = FYF.P(this.DesignBounds);
            // Only horizontal margins are removed here; height stays the full page height.
            newAvailable.Width -= (this.pageMargin.Left + this.pageMargin.Right);

            base.AF(newAvailable, context);
        }

        /// <summary>
        /// Executes any actions to take after the scrape process is completed.
        /// </summary>
        /// <param name="context">Encapsulates page splitting context data.</param>
        public override void TF(IYF context)
        {
            Rect r = this.DesignBounds;
            r.Width -= this.pageMargin.Left + this.pageMargin.Right;
            r.Height -= this.pageMargin.Top + this.pageMargin.Bottom;

            r.Height -= (HeaderHeight + FooterHeight);
            if (this.HeaderNode != null)
            {
                Rect pageRect = r;
                // The header sits directly above the content area, and the footer sits directly
                // below it.
                pageRect.Y -= this.HeaderNode.DesignBounds.Height;
                pageRect.Height = this.HeaderNode.DesignBounds.Height;
                this.HeaderNode.Bounds = pageRect;
                this.HeaderNode.DesignBounds = pageRect;
                this.HeaderNode.IV(context);
            }

            if (this.FooterNode != null)
            {
                Rect pageRect = r;
                pageRect.Y = r.Bottom;
                pageRect.Height = this.FooterNode.DesignBounds.Height;
                this.FooterNode.Bounds = pageRect;
                this.FooterNode.DesignBounds = pageRect;
                this.FooterNode.IV(context);
            }
        }

        /// <summary>
        /// Creates a clone of the implementing instance.
        /// </summary>
        /// <param name="page">Page that represents the parent of the new clone.</param>
        /// <param name="parent">Parent to which the clone will be attached.</param>
        /// <returns>A new clone instance.</returns>
        public override PBF NF(LBF page, PBF parent)
        {
            CBF newPage = new CBF((this.Item as Page), parent, this.pageMargin, this.orientation);
            newPage.OV(this);

            if (this.HeaderNode != null)
                this.HeaderNode.NF(page, newPage);

            if (this.FooterNode != null)
                this.FooterNode.NF(page, newPage);

            // The first clone gets index 0, which drives IsFirstInstance. LV lowers the count, so
            // a removed empty page frees its index.
            newPage.instanceIndex = this.instanceCount;
            this.instanceCount++;

            return newPage;
        }

        /// <summary>
        /// Removes a node from the subtree rooted at the implementing instance
        /// and decreases the count of created page instances.
        /// </summary>
        /// <param name="page">Encapsulates layout context data.</param>
        /// <param name="node">Node to remove.</param>
        public override void LV(LBF page, PBF node)
        {
            base.LV(page, node);
            this.instanceCount--;
        }

        /// <summary>
        /// Gets a value representing the amount of free space without 
        /// taking the page margin into account, but ignoring right and bottom.
        /// </summary>
        public override Thickness Padding
        {
            get
            {
                Thickness padding = base.Padding;
                padding.Right = 0;
                padding.Bottom = 0;

                // The top margin is added only to the first instance when the report
                // is split into multiple pages.
                if (!this.IsFirstInstance)
                    padding.Top = 0;

                return padding;
            }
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

        /// <summary>
        /// Gets the height of the header and top margin and padding together.
        /// </summary>
        public override double RequiredHead
        {
            // Returns zero so the page-level checks in CV stop the ancestor sum here.
            get { return 0; }
        }

        /// <summary>
        /// Gets the height of the footer and bottom margin and padding together.
        /// </summary>
        public override double RequiredTail
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets the page margin.
        /// </summary>
        public Thickness PageMargin
        {
            get { return this.pageMargin; }
        }

        /// <summary>
        /// Gets the page orientation.
        /// </summary>
        public PageOrientation Orientation
        {
            get { return this.orientation; }
        }

        /// <summary>
        /// Gets a value indicating whether an instance is the first
        /// instance returned by a wrapper.
        /// </summary>
        protected override bool IsFirstInstance
        {
            get { return this.instanceIndex == 0; }
        }
    }
}
