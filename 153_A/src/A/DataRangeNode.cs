/*
 * Handles a repeating data range. While arranging, it shifts the offset by its design position,
 * opens a row for its items, and afterwards either leaves the offset below the items or returns it
 * to the start when CollideOnRun is false. Its header and footer are placed directly above and
 * below the arranged bounds. The range itself draws nothing; only its children and header or
 * footer render.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class DataRangeNode : ItemNode
	{
		private Point startOffset;

		public DataRangeNode(DataRange range, LayoutNode parent) : base(range, parent)
		{
		}

		public override string ToString()
		{
			return HZY.I(2263);
		}

		public override void Draw(FWY target)
		{
		}

		protected override void OnBeginArrange(ArrangeContext context)
		{
			base.OnBeginArrange(context);
			Point offset = context.Offset;
			offset.X += base.DesignBounds.Left;
			offset.Y += base.DesignBounds.Top;
			context.Offset = offset;
			// Recorded after the Left/Top shift, so the reset in OnEndArrange returns to this
			// shifted Y.
			this.startOffset = context.Offset;
			context.PushRow(offset);
		}

		protected override void OnEndArrange(ArrangeContext context)
		{
			// Closes the row opened in OnBeginArrange; the offset becomes the row start plus its
			// tallest item.
			context.PopRow();
			Point offset = context.Offset;
			offset.X -= base.DesignBounds.Left;
			offset.Y -= base.DesignBounds.Bottom;
			// When the range may not push following content down, Y returns to where the range
			// began.
			if (!(this.Item as DataRange).CollideOnRun)
			{
				offset.Y = this.startOffset.Y;
			}
			context.Offset = offset;
			base.OnEndArrange(context);
			// The second argument selects the alternate child union in UpdateBounds.
			this.UpdateBounds(false, true);
		}

		/// <summary>
		/// Example: with Bounds at Y 200 and a header 30 high, the header occupies Y 170 to 200.
		/// The footer starts at Bounds.Bottom with its own design height.
		/// </summary>
		public override void ArrangeHeaderFooter(TEY data)
		{
			Rect bounds = base.Bounds;
			if (base.HeaderNode != null)
			{
				Rect headerBounds = bounds;
				headerBounds.Y -= base.HeaderNode.DesignBounds.Height;
				headerBounds.Height = base.HeaderNode.DesignBounds.Height;
				base.HeaderNode.Bounds = headerBounds;
				base.HeaderNode.DesignBounds = headerBounds;
				base.HeaderNode.ZQ(data);
			}
			if (base.FooterNode != null)
			{
				Rect footerBounds = bounds;
				footerBounds.Y = bounds.Bottom;
				footerBounds.Height = base.FooterNode.DesignBounds.Height;
				base.FooterNode.Bounds = footerBounds;
				base.FooterNode.DesignBounds = footerBounds;
				base.FooterNode.ZQ(data);
			}
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			DataRangeNode instance = new DataRangeNode(this.Item as DataRange, parent);
			instance.CopyBounds(this);
			if (base.HeaderNode != null)
			{
				// The returned nodes are discarded; passing the new instance as parent is what
				// attaches them.
				base.HeaderNode.CreateInstance(context, instance);
			}
			if (base.FooterNode != null)
			{
				base.FooterNode.CreateInstance(context, instance);
			}
			return instance;
		}

		public override Thickness Margin
		{
			get
			{
				return (this.Item as DataRange).Margin;
			}
		}

		/// <summary>
		/// False keeps this range's Margin out of RequiredHead.
		/// </summary>
		public override bool UseMargin
		{
			get
			{
				return false;
			}
		}

		public override Thickness Padding
		{
			get
			{
				return LayoutNode.EmptyMargin;
			}
		}

		/// <summary>
		/// The DataRange's ArrangeByX setting decides whether child containers try to sit side by
		/// side.
		/// </summary>
		public override bool IsHorizontal
		{
			get
			{
				return (this.Item as DataRange).ArrangeByX;
			}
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
	}
}
