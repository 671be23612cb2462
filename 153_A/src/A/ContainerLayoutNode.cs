/*
 * Tracks how far a container moves the layout cursor. NQ saves the context offset. AQ then moves
 * it down by the design height less vertical padding and widens MaxOffset. Unless advancing was
 * requested, AQ puts the cursor back at the saved point. MQ copies the flag and padding into a new
 * node.
 */
using System;
using System.Linq;
using System.Windows;
using IxvoTran.Reporting.Wpf;
namespace A
{
	class ContainerLayoutNode : QNQ
	{
		private Point startOffset;

		private bool advanceOffset;
		
		private Thickness padding;

		public ContainerLayoutNode(ReportItem item , TNQ parent , bool advance) : base(item, parent)
		{
			advanceOffset = advance;
		}

		public override string ToString()
		{
			return JNQ.U(4823);
		}

		public override void ZQ(XGQ context)
		{
		}

		protected override void NQ(CZQ context)
		{
			base.NQ(context);
			// AQ restores this value, so NQ must run first for the saved point to be current.
			startOffset = context.Offset;
		}

		protected override void AQ(CZQ context)
		{
			base.AQ(context);
			Point offset = context.Offset;
			// Example: offset Y 100, height 50, padding top 5 and bottom 5 gives Y 140.
			offset.Y += DesignBounds.Height - (Padding.Top + Padding.Bottom);
			context.Offset = offset;
			context.MaxOffset = new Point(Math.Max(context.MaxOffset.X, context.Offset.X), Math.Max(context.MaxOffset.Y, context.Offset.Y));
			// Without advancing, the height still counts toward MaxOffset, but the next content
			// starts where this one began.
			if (!advanceOffset)
			{
				context.Offset = startOffset;
			}
			UD(false);
		}

		public override TNQ MQ(UNQ context , TNQ parent)
		{
			ContainerLayoutNode copy = new ContainerLayoutNode(Item as ReportItem, parent, advanceOffset);
			copy.CD(this);
			copy.padding = Padding;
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
				return padding;
			}
		}
	}
}
