/*
 * Root node of the report: it has no parent, spans the whole given size from the origin, and after
 * layout recomputes its bounds from its children through HM. Its clone is also created without a
 * parent.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class XOP : EIP
	{
		public XOP(Report report) : base(report,null)
		{
		}

		public override void BP(RenderTargetOptions target)
		{
		}

		public override string ToString()
		{
			return LOP.W(1665);
		}

		public override void ZP(Size size,VIP renderContext)
		{
			DesignBounds=new Rect(new Point(0.0,0.0),size);
			base.ZP(FAP.P(DesignBounds),renderContext);
		}

		protected override void TP(MIP layout)
		{
			base.TP(layout);
			HM(true);
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			XOP copy=new XOP(Item as Report);
			copy.VM(this);
			return copy;
		}

		public override Thickness Padding=> EmptyMargin;

		public override bool CanSplit=> true;

		public override bool WrapChildren=> true;
	}
}
