/*
 * Reserves vertical space in a report layout. KN records where the item starts, and CN moves the
 * offset down by the design height less the vertical padding and widens the maximum extent. VN
 * copies the item, with its padding, under a new parent.
 */
using System;
using System.Windows;

namespace A
{
	internal class SBN : CAN
	{
		public SBN(IxvoTran.Reporting.Wpf.ReportItem item, VAN prototype, bool overlay)
			: base(item, prototype)
		{
			this.overlay = overlay;
		}

		public override string ToString()
		{
			return string.Empty;
		}

		public override void EN(HFN context) { }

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

		public override System.Windows.Thickness Padding
		{
			get
			{
				return this.padding;
			}
		}

		protected override void KN(MFN layout)
		{
			base.KN(layout);
			this.startOffset = layout.Offset;
		}
		protected override void CN(MFN layout)
		{
			base.CN(layout);

			System.Windows.Point offset = layout.Offset;
			// For example, a height of 100 with top and bottom padding of 5 moves Y down by 90.
			offset.Y += this.DesignBounds.Height - (this.Padding.Top + this.Padding.Bottom);
			layout.Offset = offset;
			layout.MaxOffset = new System.Windows.Point(Math.Max(layout.MaxOffset.X, layout.Offset.X), Math.Max(layout.MaxOffset.Y, layout.Offset.Y));

			// Without overlay, the content that follows resumes at the recorded start point.
			if (!this.overlay)
				layout.Offset = this.startOffset;

			this.QP(false);
		}

		public override VAN VN(MAN context, VAN parent)
		{
			SBN placeholder = new SBN(base.Item as IxvoTran.Reporting.Wpf.ReportItem, parent, this.overlay);
			placeholder.IP(this);
			// Padding is copied here because the constructor leaves it at its default.
			placeholder.padding = this.Padding;
			return placeholder;
		}

		private System.Windows.Point startOffset;
		private bool overlay;
		private System.Windows.Thickness padding;
	}
}
