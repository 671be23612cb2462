/*
 * Represents one page template and the page instances cut from it during pagination. Measure sizes
 * the page from the paper size and orientation; pagination sets the content size left after
 * margins and header or footer. Each instance records its index so continuation pages drop the top
 * padding. RequiredHead and RequiredTail are zero, which stops ancestor accumulation at the page.
 * Header and footer are placed relative to the content area at arrange time.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class PageNode : LayoutNode
	{
		private Thickness pageMargin;

		private PageOrientation orientation;

		/// <summary>
		/// Index of this instance among those created from its template; 0 marks the first page.
		/// </summary>
		private int instanceIndex;

		/// <summary>
		/// Number of live instances made from this template; RemoveInstance lowers it again.
		/// </summary>
		private int instanceCount;

		protected override bool IsFirstInstance
		{
			get
			{
				return this.instanceIndex == 0;
			}
		}

		public Thickness PageMargin
		{
			get
			{
				return this.pageMargin;
			}
		}

		public PageOrientation Orientation
		{
			get
			{
				return this.orientation;
			}
		}

		public override Thickness Padding
		{
			get
			{
				// Right and bottom padding are dropped. Top padding is kept only on the first
				// page, so continuation pages start at the top.
				Thickness result = base.Padding;
				result.Right = 0.0;
				result.Bottom = 0.0;
				if (!this.IsFirstInstance)
				{
					result.Top = 0.0;
				}
				return result;
			}
		}

		public override bool CanSplit
		{
			get
			{
				return true;
			}
		}

		public override bool WrapChildren
		{
			get
			{
				return true;
			}
		}

		public override double RequiredHead
		{
			get
			{
				return 0.0;
			}
		}

		public override double RequiredTail
		{
			get
			{
				return 0.0;
			}
		}

		public PageNode(Page page, LayoutNode parent, Thickness pageMargin, PageOrientation defaultOrientation) : base(page, parent)
		{
			this.pageMargin = pageMargin;
			PageOrientation? pageOrientation = page.PageOrientation;
			if (!pageOrientation.HasValue)
			{
				this.orientation = defaultOrientation;
			}
			else
			{
				this.orientation = page.PageOrientation.Value;
			}
			this.instanceIndex = 0;
			this.instanceCount = 0;
		}

		public override string ToString()
		{
			return HZY.I(2303);
		}

		public override void Draw(FWY target)
		{
			// The content area after margins and header/footer, moved to the origin before the
			// item draws into it.
			Rect contentRect = YZY.V(base.DesignBounds, this.pageMargin);
			contentRect.Y += this.HeaderHeight;
			contentRect.Height -= this.HeaderHeight + this.FooterHeight;
			contentRect.X -= contentRect.X;
			contentRect.Y -= contentRect.Y;
			ReportItem reportItem = this.Item as ReportItem;
			reportItem.VY(contentRect, target);
		}

		protected override void OnBeginArrange(ArrangeContext context)
		{
			// Children are arranged in page-local coordinates starting at (0,0) inside the
			// margins.
			Rect avail = YZY.V(base.DesignBounds, this.pageMargin);
			avail.X = 0.0;
			avail.Y = 0.0;
			context.AvailableSpace = avail;
			context.ParentAvailableSpace = context.AvailableSpace;
			base.OnBeginArrange(context);
		}

		protected override void OnEndArrange(ArrangeContext context)
		{
			base.OnEndArrange(context);
			this.UpdateBounds(true);
			Point offset = context.Offset;
			// The next page starts arranging below this page's recomputed bounds.
			offset.Y = base.Bounds.Bottom;
			context.Offset = offset;
		}

		protected override void OnBeginPaginate(GEY context)
		{
			// Example: a 800 by 1100 page with margins of 50 on each side and a 40-high header
			// gives 700 by 960.
			context.PageContentSize = new Size(base.DesignBounds.Width - (this.pageMargin.Left + this.pageMargin.Right), base.DesignBounds.Height - (this.pageMargin.Top + this.pageMargin.Bottom + this.HeaderHeight + this.FooterHeight));
			base.OnBeginPaginate(context);
		}

		protected override void OnEndPaginate(GEY context)
		{
			Point offset = context.Offset;
			offset.Y = base.Bounds.Bottom;
			context.Offset = offset;
			base.OnEndPaginate(context);
		}

		public override bool Paginate(GEY context, ref bool pageFull)
		{
			bool finished = base.Paginate(context, ref pageFull);
			if (!finished)
			{
				// An unfinished page forces pageFull, so pagination ends the current page here.
				pageFull = true;
			}
			return finished;
		}

		public override void Measure(Size available, TEY data)
		{
			Rect designBounds = default(Rect);
			// Any orientation other than Portrait swaps the sides. For example, an available 800
			// by 1100 becomes 1100 by 800.
			if (this.orientation == PageOrientation.Portrait)
			{
				designBounds = new Rect(0.0, 0.0, available.Width, available.Height);
			}
			else
			{
				designBounds = new Rect(0.0, 0.0, available.Height, available.Width);
			}
			base.DesignBounds = designBounds;
			Size childSize = RWY.P(base.DesignBounds);
			// Only the width is reduced by the side margins before measuring children.
			childSize.Width -= this.pageMargin.Left + this.pageMargin.Right;
			base.Measure(childSize, data);
		}

		public override void ArrangeHeaderFooter(TEY data)
		{
			// The content rect keeps the design origin. The header goes directly above it and the
			// footer directly below.
			Rect contentRect = base.DesignBounds;
			contentRect.Width -= this.pageMargin.Left + this.pageMargin.Right;
			contentRect.Height -= this.pageMargin.Top + this.pageMargin.Bottom;
			contentRect.Height -= this.HeaderHeight + this.FooterHeight;
			if (base.HeaderNode != null)
			{
				Rect headerBounds = contentRect;
				headerBounds.Y -= base.HeaderNode.DesignBounds.Height;
				headerBounds.Height = base.HeaderNode.DesignBounds.Height;
				base.HeaderNode.Bounds = headerBounds;
				base.HeaderNode.DesignBounds = headerBounds;
				base.HeaderNode.ZQ(data);
			}
			if (base.FooterNode != null)
			{
				Rect footerBounds = contentRect;
				footerBounds.Y = contentRect.Bottom;
				footerBounds.Height = base.FooterNode.DesignBounds.Height;
				base.FooterNode.Bounds = footerBounds;
				base.FooterNode.DesignBounds = footerBounds;
				base.FooterNode.ZQ(data);
			}
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			PageNode instance = new PageNode(this.Item as Page, parent, this.pageMargin, this.orientation);
			instance.CopyBounds(this);
			if (base.HeaderNode != null)
			{
				base.HeaderNode.CreateInstance(context, instance);
			}
			if (base.FooterNode != null)
			{
				base.FooterNode.CreateInstance(context, instance);
			}
			// Instances are numbered in creation order from the current count.
			instance.instanceIndex = this.instanceCount;
			this.instanceCount++;
			return instance;
		}

		public override void RemoveInstance(GEY context, LayoutNode instance)
		{
			base.RemoveInstance(context, instance);
			// Lets the next instance reuse the index of a removed empty one.
			this.instanceCount--;
		}
	}
}
