/*
 * Lays out a report item as a splittable node that wraps its children. OH records the context's
 * offset on entry. AH then moves the offset down by the content height, grows MaxOffset, and
 * restores the entry offset unless advanceOffset is set.
 */
using System;
using System.Linq;
using System.Windows;
using IxvoTran.Reporting.Wpf;

namespace A
{
	internal class GQH : HQH
	{
		public GQH(ReportItem item, VQH parent, bool advanceOffset)
			: base(item, parent)
		{
			this.advanceOffset = advanceOffset;
		}
		public override string ToString()
		{
			return QQH.U(4823);
		}
		public override void XH(AYH context)
		{
		}
		protected override void OH(ITH context)
		{
			base.OH(context);
			this.startOffset = context.Offset;
		}
		protected override void AH(ITH context)
		{
			base.AH(context);
			Point offset = context.Offset;
			// Example: a design height of 100 with top and bottom padding of 5 each moves the
			// offset down by 90.
			offset.Y += this.DesignBounds.Height - (this.Padding.Top + this.Padding.Bottom);
			context.Offset = offset;
			context.MaxOffset = new Point(Math.Max(context.MaxOffset.X, context.Offset.X), Math.Max(context.MaxOffset.Y, context.Offset.Y));
			// MaxOffset still keeps the reached extent when the offset is rewound here.
			if (!this.advanceOffset)
			{
				context.Offset = this.startOffset;
			}
			this.IU(false);
		}
		public override VQH WH(IQH context, VQH parent)
		{
			GQH copy = new GQH(this.Item as ReportItem, parent, this.advanceOffset);
			copy.NU(this);
			copy.padding = this.Padding;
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
				return this.padding;
			}
		}
		private Point startOffset;
		private bool advanceOffset;
		private Thickness padding;
	}
}
