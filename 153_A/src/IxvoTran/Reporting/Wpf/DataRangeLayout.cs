/*
 * Lays out a data range as a splittable container whose own rendering draws nothing. Before its
 * children are arranged, it shifts the cursor by the range's design position and opens a row;
 * afterwards it closes that row and removes the design offset. Measuring places the header above
 * the range and the footer below it, and continuations carry both along.
 */
using System.Linq;
using System.Windows;
namespace IxvoTran.Reporting.Wpf
{
	internal class DataRangeLayout : ReportItemLayoutNode
	{
		/// <summary>
		/// Holds the cursor offset captured after the design shift, which OnArrange restores when
		/// the range does not collide on run.
		/// </summary>
		private Point lastOffset;
		public DataRangeLayout(DataRange item, LayoutNode p) : base(item, p)
		{
		}
		public override string ToString()
		{
			return "//";
		}
		public override Thickness Margin
		{
			get
			{
				return (Item as DataRange)!.Margin;
			}
		}
		public override bool UseMargin => false;
		public override Thickness Padding
		{
			get
			{
				return LayoutNode.EmptyMargin;
			}
		}
		public override bool IsHorizontal
		{
			get
			{
				return (Item as DataRange)!.ArrangeByX;
			}
		}
		public override bool CanSplit => true;
		public override bool WrapChildren => true;
		public override void Render(RenderTargetContext ctx)
		{
		}
		protected override void OnBeforeArrange(LayoutCursor ctx)
		{
			base.OnBeforeArrange(ctx);
			// Apply the offset from designer
			Point offset = ctx.Offset;
			offset.X += DesignBounds.Left;
			offset.Y += DesignBounds.Top;
			ctx.Offset = offset;
			lastOffset = ctx.Offset;
			// This row is popped at the start of OnArrange, so the push and pop must stay paired.
			ctx.PushRow(offset);
		}
		protected override void OnArrange(LayoutCursor ctx)
		{
			ctx.PopRow();
			// Zero out the offset from designer
			Point offset = ctx.Offset;
			offset.X -= DesignBounds.Left;
			offset.Y -= DesignBounds.Bottom;
			// Collide on run
			if (!(Item as DataRange)!.CollideOnRun)
				offset.Y = lastOffset.Y;
			ctx.Offset = offset;
			base.OnArrange(ctx);
			FitBoundsToChildren(false, true);
		}
		public override void OnMeasureStart(LayoutContext ctx)
		{
			Rect r = Bounds;
			if (HeaderNode != null)
			{
				Rect hr = r;
				// With bounds at Y 100 and a header of design height 20, the header gets Y 80 and
				// height 20.
				hr.Y -= HeaderNode.DesignBounds.Height;
				hr.Height = HeaderNode.DesignBounds.Height;
				HeaderNode.Bounds = hr;
				HeaderNode.DesignBounds = hr;
				HeaderNode.OnMeasureStart(ctx);
			}
			if (FooterNode != null)
			{
				Rect fr = r;
				// The footer begins at the range's bottom edge.
				fr.Y = fr.Bottom;
				fr.Height = FooterNode.DesignBounds.Height;
				FooterNode.Bounds = fr;
				FooterNode.DesignBounds = fr;
				FooterNode.OnMeasureStart(ctx);
			}
		}
		public override LayoutNode CreateContinuation(LayoutPass ctx, LayoutNode p)
		{
			DataRangeLayout r = new DataRangeLayout(Item as DataRange, p);
			r.CopyStateFrom(this);
			if (HeaderNode != null)
			{
				// The header and footer continuations are parented to the new node, so the split
				// range keeps both.
				HeaderNode.CreateContinuation(ctx, r);
			}
			if (FooterNode != null)
			{
				FooterNode.CreateContinuation(ctx, r);
			}
			return r;
		}
	}
	
}
