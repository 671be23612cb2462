/*
 * Represents a page: it sizes itself from the given size and orientation, tells pagination how
 * much content fits between the margins, header and footer, and is cloned once per output page. GP
 * numbers each clone from the design node's instanceCount, and SM gives the number back when an
 * empty clone is removed, so IsFirstInstance holds only for the first page that is kept.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class POP : EIP
	{
		private Thickness pageMargin;

		private PageOrientation orientation;

		private int instanceIndex;

		private int instanceCount;

		public POP(Page page,EIP parent,Thickness margin,PageOrientation defaultOrientation) : base(page,parent)
		{
			pageMargin=margin;
			if (!page.PageOrientation.HasValue)
			{
				orientation=defaultOrientation;
			}
			else
			{
				orientation=page.PageOrientation.Value;
			}
			instanceIndex=0;
			instanceCount=0;
		}

		public override string ToString()
		{
			return LOP.W(4769);
		}

		public override void BP(RenderTargetOptions target)
		{
			// Rect from OIP.V with the page margin, shrunk by the header and footer heights and
			// moved to the origin before the item renders into it.
			Rect content=OIP.V(DesignBounds,pageMargin);
			content.Y+=HeaderHeight;
			content.Height-=HeaderHeight+FooterHeight;
			content.X-=content.X;
			content.Y-=content.Y;
			(Item as ReportItem).QP(content,target);
		}

		/// <summary>
		/// Children are laid out against this area at the origin, which serves as both
		/// available-space limits.
		/// </summary>
		protected override void UP(MIP layout)
		{
			Rect content=OIP.V(DesignBounds,pageMargin);
			content.X=0.0;
			content.Y=0.0;
			layout.AvailableSpace=content;
			layout.ParentAvailableSpace=layout.AvailableSpace;
			base.UP(layout);
		}

		/// <summary>
		/// After the children, grow to enclose them and continue the offset from the page's bottom.
		/// </summary>
		protected override void TP(MIP layout)
		{
			base.TP(layout);
			HM(true);
			Point offset=layout.Offset;
			offset.Y=Bounds.Bottom;
			layout.Offset=offset;
		}

		protected override void PM(PaginationState context)
		{
			// For example, an 800×1000 page with margins of 50 on each side, a header of 40 and a
			// footer of 30 gives 700×830 of content.
			context.PageContentSize=new Size(
				DesignBounds.Width-(pageMargin.Left+pageMargin.Right),
				DesignBounds.Height-(pageMargin.Top+pageMargin.Bottom+HeaderHeight+FooterHeight));
			base.PM(context);
		}

		protected override void MM(PaginationState context)
		{
			Point offset=context.Offset;
			offset.Y=Bounds.Bottom;
			context.Offset=offset;
			base.MM(context);
		}

		/// <summary>
		/// An unfinished page forces a new page so the caller starts another pass.
		/// </summary>
		public override bool XM(PaginationState context,ref bool newPage)
		{
			bool complete=base.XM(context,ref newPage);
			if (!complete)
			{
				newPage=true;
			}
			return complete;
		}

		public override void ZP(Size size,VIP renderContext)
		{
			Rect pageBounds;
			pageBounds=default(Rect);
			// Landscape swaps the width and height of the given size.
			if (orientation==PageOrientation.Portrait)
			{
				pageBounds=new Rect(0.0,0.0,size.Width,size.Height);
			}
			else
			{
				pageBounds=new Rect(0.0,0.0,size.Height,size.Width);
			}
			DesignBounds=pageBounds;
			Size contentSize=FAP.P(DesignBounds);
			contentSize.Width-=pageMargin.Left+pageMargin.Right;
			base.ZP(contentSize,renderContext);
		}

		/// <summary>
		/// Places the header directly above the content rect and the footer starting at its bottom,
		/// then lays out each one.
		/// </summary>
		public override void NP(VIP renderContext)
		{
			Rect content=DesignBounds;
			content.Width-=pageMargin.Left+pageMargin.Right;
			content.Height-=pageMargin.Top+pageMargin.Bottom;
			content.Height-=HeaderHeight+FooterHeight;
			if (HeaderNode!=null)
			{
				Rect headerBounds=content;
				headerBounds.Y-=HeaderNode.DesignBounds.Height;
				headerBounds.Height=HeaderNode.DesignBounds.Height;
				HeaderNode.Bounds=headerBounds;
				HeaderNode.DesignBounds=headerBounds;
				HeaderNode.CM(renderContext);
			}
			if (FooterNode!=null)
			{
				Rect footerBounds=content;
				footerBounds.Y=content.Bottom;
				footerBounds.Height=FooterNode.DesignBounds.Height;
				FooterNode.Bounds=footerBounds;
				FooterNode.DesignBounds=footerBounds;
				FooterNode.CM(renderContext);
			}
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			// The constructor does not copy the header or footer; cloning them with the copy as
			// parent registers them in its slots.
			POP copy=new POP(Item as Page,parent,pageMargin,orientation);
			copy.VM(this);
			if (HeaderNode!=null)
			{
				EIP headerCopy=HeaderNode.GP(context,copy);
			}
			if (FooterNode!=null)
			{
				EIP footerCopy=FooterNode.GP(context,copy);
			}
			// The index is taken before the increment, so the first clone gets 0 and the second
			// gets 1.
			copy.instanceIndex=instanceCount;
			instanceCount++;
			return copy;
		}

		public override void SM(PaginationState context,EIP node)
		{
			base.SM(context,node);
			instanceCount--;
		}

		/// <summary>
		/// Only left and top padding apply, and top only on the first page instance, so later pages
		/// start at the content top.
		/// </summary>
		public override Thickness Padding
		{
			get
			{
				Thickness padding=base.Padding;
				padding.Right=0.0;
				padding.Bottom=0.0;
				if (!IsFirstInstance)
				{
					padding.Top=0.0;
				}
				return padding;
			}
		}

		public override bool CanSplit=> true;

		public override bool WrapChildren=> true;

		public override double RequiredHead=> 0.0;

		public override double RequiredTail=> 0.0;

		public Thickness PageMargin
		{
			get
			{
				return pageMargin;
			}
		}

		public PageOrientation Orientation
		{
			get
			{
				return orientation;
			}
		}

		protected override bool IsFirstInstance=> instanceIndex==0;
	}
}
