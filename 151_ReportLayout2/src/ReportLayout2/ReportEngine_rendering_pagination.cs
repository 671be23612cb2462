/*
 * Provides the layout nodes used while paginating a report and a render target that collects
 * output onto canvas pages. ReportItemNode2 lays out a splittable item whose children wrap,
 * advancing the layout offset by its inner height and rewinding it unless it is marked as the last
 * one. PageNode sizes a page from its orientation and margins, places the header above and the
 * footer below the content area, and numbers the instances it creates during pagination.
 * CanvasRenderTarget places each rendered element on the current page, shifted by an accumulated
 * translation. TextFormatState holds text formatting settings copied from a prototype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Reporting.Silverlight;

namespace ReportLayout2
{
	#region RenderNodes

	
	internal class ReportItemNode2 : ReportItemLayoutNode
	{
		/// <summary>
		/// Offset captured in BeginLayout; EndLayout restores it for a non-final node, so the next
		/// layout starts at the same point.
		/// </summary>
		private Point m_layoutStart;
		private bool m_layoutFinal;
		private Thickness m_paginatePadding;

		public ReportItemNode2(ReportItem item, LayoutNode parent, bool last)
			: base(item, parent)
		{
			// The last flag decides whether the offset advance made in EndLayout is kept.
			m_layoutFinal = last;
		}

		public override string ToString()
		{
			return "TextBox";
		}

		public override void Render(RenderState context)
		{
		}

		protected override void BeginLayout(LayoutProgress progress)
		{
			base.BeginLayout(progress);
			// Remember where this node's layout began, for the rewind in EndLayout.
			m_layoutStart = progress.Offset;
		}

		
		protected override void EndLayout(LayoutProgress progress)
		{
			base.EndLayout(progress);

			Point p = progress.Offset;
			// The advance is the design height minus vertical padding, e.g. height 100 with top 10
			// and bottom 5 moves Y down by 85.
			p.Y += this.DesignBounds.Height - (this.Padding.Top + this.Padding.Bottom);
			progress.Offset = p;

			// MaxOffset keeps the furthest point reached, including this advance even when the
			// offset is rewound below.
			progress.MaxOffset = new Point(
				Math.Max(progress.MaxOffset.X, progress.Offset.X),
				Math.Max(progress.MaxOffset.Y, progress.Offset.Y));

			if (!m_layoutFinal)
				progress.Offset = m_layoutStart;

			this.ResizeToFitChildren(false);
		}

		public override LayoutNode CreateInstance(
			PageTracker progress, LayoutNode parentNode)
		{
			ReportItemNode2 node = new ReportItemNode2(
				this.Item as ReportItem, parentNode, m_layoutFinal);
			node.CopyBounds(this);

			// The new instance takes this node's current Padding value, which its own Padding
			// getter then returns.
			node.m_paginatePadding = this.Padding;
			return node;
		}

		public override bool CanSplit
		{
			get { return true; }
		}

		public override bool WrapChildren
		{
			get { return true; }
		}

		public override Thickness Padding
		{
			get { return m_paginatePadding; }
		}
	}

	
	internal class CanvasRenderTarget :
		IRenderTargetWithPages<Canvas>, IRenderTarget
	{
		/// <summary>
		/// m_pages keeps every page in order; m_page is the most recently added one and receives
		/// every Render call, so AddPage must run before the first Render.
		/// </summary>
		private List<Canvas> m_pages;
		private Canvas m_page;
		/// <summary>
		/// Accumulated translation added to every later Render; nothing resets it, so a shift stays
		/// until an opposite Translate.
		/// </summary>
		private double m_offsetX, m_offsetY;
  
		public CanvasRenderTarget()
		{
			m_pages = new List<Canvas>();
		}

		public void AddPage(Size size)
		{
			m_pages.Add(m_page = new Canvas());
		}

		public void BeginRender()
		{
		}

		public void Render(
			UIElement element,
			double left, double top)
		{
			// Example: after Translate(10, 20), Render at (5, 5) places the element at (15, 25) on
			// the current page.
			Canvas.SetLeft(element, m_offsetX + left);
			Canvas.SetTop(element, m_offsetY + top);
			m_page.Children.Add(element);
		}

		public void EndRender()
		{
		}

		public void Translate(double x, double y)
		{
			m_offsetX += x;
			m_offsetY += y;
		}

		public Canvas[] Pages
		{
			// Returns a new array, so pages added later do not appear in an array already
			// returned.
			get { return m_pages.ToArray(); }
		}
		#endregion
	}

	#region Pagination support

	// Pagination render node
	
	internal class PageNode : LayoutNode
	{
		private Thickness m_pageMargin;
		private PageOrientation m_pageOrientation;

		/// <summary>
		/// m_pageNumber is this instance's zero-based index; m_instanceCount counts the instances
		/// made from this node.
		/// </summary>
		private int m_pageNumber;
		private int m_instanceCount;

		/// <summary>
		/// Initializes a new instance of the <see cref="PageNode"/> class.
		/// </summary>
		public PageNode(
			Page page, LayoutNode parentNode,
			Thickness pageMargin, PageOrientation pageOrientation)
			: base(page, parentNode)
		{
			m_pageMargin = pageMargin;
			// The page's own orientation, when set, overrides the one passed in.
			if (page.PageOrientation == null)
				 m_pageOrientation = pageOrientation;
			 else m_pageOrientation = (PageOrientation)page.PageOrientation;
			m_pageNumber = 0;
			m_instanceCount = 0;
		}

		public override string ToString()
		{
			return "PageNode";
		}

		public override void Render(RenderState context)
		{
			// Content area is the page minus margins, header and footer; X and Y are then zeroed
			// so the item renders at the origin with only that size.
			Rect bounds = GeometryHelpers.SubtractMargins(DesignBounds, m_pageMargin);
			bounds.Y += this.HeaderHeight;
			bounds.Height -= this.HeaderHeight + this.FooterHeight;
			bounds.X -= bounds.X;
			bounds.Y -= bounds.Y;
			ReportItem node = Item as ReportItem;
			node.Render(bounds, context);
		}

		protected override void BeginLayout(LayoutProgress progress)
		{
			// Available space for layout is the page minus its margins, placed at the origin.
			Rect bounds = GeometryHelpers.SubtractMargins(DesignBounds, m_pageMargin);
			bounds.X = 0;
			bounds.Y = 0;
			progress.AvailableSpace = bounds;

			progress.ParentAvailableSpace = progress.AvailableSpace;
			base.BeginLayout(progress);
		}

		protected override void EndLayout(LayoutProgress progress)
		{
			base.EndLayout(progress);
			ResizeToFitChildren(true);

			Point p = progress.Offset;
			// Move the offset to the page bottom so whatever follows starts below this page.
			p.Y = this.Bounds.Bottom;
			progress.Offset = p;
		}

		protected override void BeginPaginate(PageTracker progress)
		{
			// Example: a page 800 high with margins 50 and 50, header 40 and footer 30 leaves 630
			// for content.
			progress.PageContentSize = new Size(
				this.DesignBounds.Width - (m_pageMargin.Left + m_pageMargin.Right),
				this.DesignBounds.Height - (m_pageMargin.Top + m_pageMargin.Bottom +
					this.HeaderHeight + this.FooterHeight));

			base.BeginPaginate(progress);
		}

		protected override void EndPaginate(PageTracker progress)
		{
			Point p = progress.Offset;
			p.Y = this.Bounds.Bottom;
			progress.Offset = p;

			base.EndPaginate(progress);
		}

		public override bool Paginate(
			PageTracker progress, ref bool breakPagination)
		{
			bool result = base.Paginate(progress, ref breakPagination);
			// A page that fails to paginate stops the whole pagination.
			if (!result)
				breakPagination = true;
			return result;
		}

		public override void CalculateDesignSize(
			Size parentSize,
			LayoutContext context)
		{
			Rect bounds;
			bounds = new Rect();
			// Use the designated page dimensions
			if (m_pageOrientation == PageOrientation.Portrait)
				bounds = new Rect(0, 0, parentSize.Width, parentSize.Height);
			else
				// Swap width and height for landscape
				bounds = new Rect(0, 0, parentSize.Height, parentSize.Width);

			this.DesignBounds = bounds;

			// Layout the report items
			Size layoutSize = BoundsCalculator.Size(this.DesignBounds);
			// Only the width is reduced by the margins; the height passed on is the full page
			// height.
			layoutSize.Width -= m_pageMargin.Left + m_pageMargin.Right;
			base.CalculateDesignSize(layoutSize, context);
		}

		
		public override void CalculateSectionBounds(LayoutContext context)
		{
			Rect full = this.DesignBounds;

			full.Width -= m_pageMargin.Left + m_pageMargin.Right;
			full.Height -= m_pageMargin.Top + m_pageMargin.Bottom;

			// Layout header
			full.Height -= this.HeaderHeight + this.FooterHeight;
			if (HeaderNode != null)
			{
				Rect location = full; 
				// The header sits directly above the content rectangle, its top at the content top
				// minus its own height.
				location.Y -= HeaderNode.DesignBounds.Height;
				location.Height = HeaderNode.DesignBounds.Height;
				HeaderNode.Bounds = HeaderNode.DesignBounds = location;
				HeaderNode.CalculateChildrenBounds(context);
			}

			// Layout footer
			if (FooterNode != null)
			{
				Rect location = full;
				// The footer starts at the content bottom.
				location.Y = full.Bottom;
				location.Height = FooterNode.DesignBounds.Height;
				FooterNode.Bounds = FooterNode.DesignBounds = location;
				FooterNode.CalculateChildrenBounds(context);
			}
		}

		public override LayoutNode CreateInstance(
			PageTracker progress, LayoutNode parentNode)
		{
			PageNode result = new PageNode(
				this.Item as Page, parentNode,
				m_pageMargin, m_pageOrientation);
			result.CopyBounds(this);

			// Create instances for header & footer
			if (HeaderNode != null)
			    HeaderNode.CreateInstance(progress, result);
			if (FooterNode != null)
			    FooterNode.CreateInstance(progress, result);

			// Numbering starts at 0, which makes the first instance IsFirstInstance.
			result.m_pageNumber = m_instanceCount;
			m_instanceCount++;
			return result;
		}

		public override void DiscardInstance(PageTracker progress, LayoutNode instance)
		{
			base.DiscardInstance(progress, instance);
			// Decrementing lets the next created instance reuse the discarded number.
			m_instanceCount--;
		}

		
		public override Thickness Padding
		{
			get
			{
				// Right and bottom padding are always dropped; top padding applies only to the
				// first page instance, so later pages do not repeat it.
				Thickness r = base.Padding;
				r.Right = 0;
				r.Bottom = 0;
				
				if (!this.IsFirstInstance)
					r.Top = 0;

				return r;
			}
		}

		public override bool CanSplit
		{
			get { return true; }
		}

		public override bool WrapChildren
		{
			get { return true; }
		}

		public override double RequiredHead
		{
			// Zero required head and tail let page content split at any point.
			get { return 0; }
		}

		public override double RequiredTail
		{
			get { return 0; }
		}

		public Thickness PageMargin 
		{
			get { return m_pageMargin; }
		}

		public PageOrientation Orientation
		{
			get { return m_pageOrientation; }
		}

		protected override bool IsFirstInstance
		{
			get { return m_pageNumber == 0; }
		}
	}

	internal class TextFormatState
	{
		private GraphicsUnit m_measureUnit;
		private object m_dataContext;
		private FontFamily m_fontFamily;
		private double m_fontSize;
		private FontWeight m_fontWeight;
		private FontStyle m_fontStyle;

		/// <summary>
		/// Initializes a new instance of the <see cref="TextFormatState"/> class.
		/// </summary>
		public TextFormatState(TextFormatState prototype)
		{
			// A null prototype leaves every setting at its default.
			if (prototype != null)
			{
				this.MeasureUnit = prototype.MeasureUnit;
				this.DataContext = prototype.DataContext;
				this.FontFamily = prototype.FontFamily;
				this.FontSize = prototype.FontSize;
				this.FontWeight = prototype.FontWeight;
				this.FontStyle = prototype.FontStyle;
			}
		}

		public GraphicsUnit MeasureUnit
		{
			get { return m_measureUnit; }
			set { m_measureUnit = value; }
		}

		
		public object DataContext
		{
			get { return m_dataContext; }
			set { m_dataContext = value; }
		}

		
		public FontFamily FontFamily
		{
			get { return m_fontFamily; }
			set { m_fontFamily = value; }
		}

		
		public double FontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		
		public FontWeight  FontWeight
		{
			get { return m_fontWeight; }
			set { m_fontWeight = value; }
		}

		
		public FontStyle FontStyle
		{
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}
	}
	#endregion
}
