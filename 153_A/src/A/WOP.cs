/*
 * Container that remembers its start offset; unless keepOffset is set, the offset returns there
 * after layout so the next sibling starts at the same point, while MaxOffset records the furthest
 * reach.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class WOP : ZIP
	{
		private Point startOffset;

		private bool keepOffset;

		private Thickness padding;

		public WOP(ReportItem item,EIP parent,bool keepOffset) : base(item,parent)
		{
			this.keepOffset=keepOffset;
		}

		public override string ToString()
		{
			return LOP.W(4823);
		}

		public override void BP(RenderTargetOptions target)
		{
		}

		protected override void UP(MIP layout)
		{
			base.UP(layout);
			startOffset=layout.Offset;
		}

		protected override void TP(MIP layout)
		{
			base.TP(layout);
			Point offset=layout.Offset;
			// The net advance is design height plus growth because base TP already added both
			// paddings; for example, height 100, padding 10 and 5 and growth 20 give 120.
			offset.Y+=DesignBounds.Height-(Padding.Top+Padding.Bottom);
			layout.Offset=offset;
			layout.MaxOffset=new Point(
				Math.Max(layout.MaxOffset.X,layout.Offset.X),
				Math.Max(layout.MaxOffset.Y,layout.Offset.Y));
			if (!keepOffset)
			{
				layout.Offset=startOffset;
			}
			HM(false);
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			WOP copy=new WOP(Item as ReportItem,parent,keepOffset);
			copy.VM(this);
			// The clone takes this node's current padding value as its own stored padding.
			copy.padding=Padding;
			return copy;
		}

		public override bool CanSplit=> true;

		public override bool WrapChildren=> true;

		public override Thickness Padding
		{
			get
			{
				return padding;
			}
		}
	}
}
