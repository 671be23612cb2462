/*
 * Lays out a container item as a block that either sits beside the previous sibling or starts a
 * new row, depending on its parent's direction and the width left. OnBeginArrange narrows the
 * available space to the container's own design size and saves the parent's space. OnEndArrange
 * measures the finished children, grows the current row, picks the next offset and then restores
 * both spaces. CreateInstance copies bounds and freezes the template's computed padding, so
 * instances keep the same spacing as the template.
 */
using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class ContainerNode : ItemNode
	{
		private Thickness margin;

		private Thickness? padding;

		private Rect savedParentSpace;

		private bool canSplit;

		public ContainerNode(ItemContainer container, LayoutNode parent, bool canSplit) : base(container, parent)
		{
			// The margin is taken from the parent node at construction, not from the container
			// item.
			this.margin = parent.Margin;
			// Null means Padding falls back to the base computation from the children;
			// CreateInstance fills it in.
			this.padding = default(Thickness?);
			this.canSplit = canSplit;
		}

		public override string ToString()
		{
			return HZY.I(2284);
		}

		public override void Draw(FWY target)
		{
			base.Draw(target);
		}

		protected override void OnBeginArrange(ArrangeContext context)
		{
			// Saved here and restored at the end of OnEndArrange, so nested containers unwind in
			// order.
			this.savedParentSpace = context.ParentAvailableSpace;
			context.ParentAvailableSpace = context.AvailableSpace;
			context.AvailableSpace = new Rect(context.Offset.X, context.Offset.Y, base.DesignBounds.Width, base.DesignBounds.Height);
			base.OnBeginArrange(context);
		}

		/// <summary>
		/// Adds the vertical margins, lets the base add padding and growth, then recomputes Bounds
		/// from the children that were just arranged.
		/// </summary>
		protected override void OnEndArrange(ArrangeContext context)
		{
			Point offset = context.Offset;
			offset.Y += this.Margin.Top + this.Margin.Bottom;
			context.Offset = offset;
			base.OnEndArrange(context);
			this.UpdateBounds(false);
			offset = context.Offset;
			offset.Y += base.DesignBounds.Height - (this.Padding.Top + this.Padding.Bottom);
			// The row height includes the vertical margins, so the next row clears this
			// container's margin.
			context.ExpandRow(base.Bounds.Height + (this.Margin.Top + this.Margin.Bottom));
			bool startNewRow = true;
			if (base.ParentNode != null)
			{
				if (base.ParentNode.IsHorizontal)
				{
					Point besideOffset = offset;
					// Example: Bounds.Width 100 with side margins of 5 each at X 0 gives
					// besideOffset.X 110. The container is placed beside the previous one only if
					// 110 + 100 <= ParentAvailableSpace.Right.
					besideOffset.X += base.Bounds.Width + (this.Margin.Left + this.Margin.Right);
					besideOffset.Y = context.TopRowOffset.Y;
					if (besideOffset.X + base.Bounds.Width <= context.ParentAvailableSpace.Right)
					{
						offset = besideOffset;
						startNewRow = false;
					}
				}
			}
			// A vertical parent, or no room left, closes the row and opens a new one at the offset
			// just below it.
			if (startNewRow)
			{
				context.PopRow();
				offset = context.Offset;
				context.PushRow(offset);
			}
			context.Offset = offset;
			context.AvailableSpace = context.ParentAvailableSpace;
			context.ParentAvailableSpace = this.savedParentSpace;
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			ContainerNode instance = new ContainerNode(this.Item as ItemContainer, parent, this.canSplit);
			instance.CopyBounds(this);
			instance.padding = new Thickness?(this.Padding);
			return instance;
		}

		public override bool CanSplit
		{
			get
			{
				return this.canSplit;
			}
		}

		public override bool WrapChildren
		{
			get
			{
				return true;
			}
		}

		public override Thickness Margin
		{
			get
			{
				return this.margin;
			}
		}

		public override Thickness Padding
		{
			get
			{
				Thickness result;
				if (this.padding.HasValue)
				{
					result = this.padding.Value;
				}
				else
				{
					result = base.Padding;
				}
				return result;
			}
		}
	}
}
