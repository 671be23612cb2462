/*
 * Side-by-side container: children start from a common origin, the container resumes from the
 * furthest point any child reached, and it draws a bordered background at its bounds. XM keeps
 * processing its remaining children after one of them requests a new page.
 */
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class QOP : ZIP
	{
		public QOP(SideBySideContainer item,EIP parent) : base(item,parent)
		{
		}

		public override string ToString()
		{
			return LOP.W(4778);
		}

		public override void BP(RenderTargetOptions target)
		{
			SideBySideContainer container=Item as SideBySideContainer;
			target.RenderTarget.Render(new Border()
			{
				Width=Bounds.Width,
				Height=Bounds.Height,
				Background=container.Background,
				BorderBrush=container.BorderBrush,
				BorderThickness=container.BorderThickness,
			},Bounds.X,Bounds.Y);
		}

		/// <summary>
		/// Shift into the container and reset MaxOffset so the children record their furthest
		/// extent from this point.
		/// </summary>
		protected override void UP(MIP layout)
		{
			base.UP(layout);
			Point offset=layout.Offset;
			offset.X+=DesignBounds.Left;
			offset.Y+=DesignBounds.Top;
			layout.Offset=offset;
			layout.MaxOffset=offset;
		}

		/// <summary>
		/// Resume from the furthest extent the children reached, shifted back by the design edges,
		/// before growing to enclose the children.
		/// </summary>
		protected override void TP(MIP layout)
		{
			Point offset=layout.MaxOffset;
			offset.X-=DesignBounds.Left;
			offset.Y-=DesignBounds.Bottom;
			layout.Offset=offset;
			base.TP(layout);
			HM(false);
		}

		public override EIP GP(PaginationState context,EIP parent)
		{
			QOP copy=new QOP(Item as SideBySideContainer,parent);
			copy.VM(this);
			return copy;
		}

		public override bool CanSplit=> true;

		public override bool WrapChildren=> true;

		public override Thickness Padding=> EmptyMargin;
	}
}
