/*
 * Lays out and draws a side-by-side container as a splittable node that wraps its children and has
 * no padding. NO moves the shared layout offset forward by the design bounds and HO moves it back
 * from the maximum offset. KO paints the container's background and border over the node's bounds.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace A
{
	internal class WNO : ONO
	{
		public WNO(SideBySideContainer item, LNO parent)
			: base(item, parent)
		{
		}

		public override string ToString()
		{
			return QNO.U(4778);
		}

		public override void KO(ZDO context)
		{
			SideBySideContainer sideBySideContainer = base.Item as SideBySideContainer;
			IRenderTarget renderTarget = context.RenderTarget;
			Border border = new Border();
			border.Width = base.Bounds.Width;
			border.Height = base.Bounds.Height;
			border.Background = sideBySideContainer.Background;
			border.BorderBrush = sideBySideContainer.BorderBrush;
			border.BorderThickness = sideBySideContainer.BorderThickness;
			renderTarget.Render(border, base.Bounds.X, base.Bounds.Y);
		}

		protected override void NO(EKO layout)
		{
			base.NO(layout);
			// For example, offset (0,0) with design left 10 and top 5 becomes (10,5), which is
			// also stored as MaxOffset.
			Point value = layout.Offset;
			value.X += base.DesignBounds.Left;
			value.Y += base.DesignBounds.Top;
			layout.Offset = value;
			layout.MaxOffset = value;
		}

		protected override void HO(EKO layout)
		{
			// Starts from MaxOffset rather than Offset, then subtracts the design left and bottom.
			Point maxOffset = layout.MaxOffset;
			maxOffset.X -= base.DesignBounds.Left;
			maxOffset.Y -= base.DesignBounds.Bottom;
			layout.Offset = maxOffset;
			base.HO(layout);
			EC(false);
		}

		public override LNO IO(RNO context, LNO parent)
		{
			WNO copy = new WNO(base.Item as SideBySideContainer, parent);
			copy.FC(this);
			return copy;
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

		public override Thickness Padding
		{
			get
			{
				return LNO.EmptyMargin;
			}
		}
	}
}
