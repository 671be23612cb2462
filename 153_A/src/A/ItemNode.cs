using IxvoTran.Reporting.Wpf;
using System.Windows;

namespace A
{
	internal class ItemNode : LayoutNode
	{
		public ItemNode(ReportItem item, LayoutNode parent) : base(item, parent)
		{
		}

		public override string ToString()
		{
			return this.Item.GetType().Name;
		}

		public override void Draw(FWY target)
		{
			ReportItem reportItem = this.Item as ReportItem;
			reportItem.VY(this.UntransformedBounds, target);
		}

		/// <summary>
		/// Measures the item, offsets it by its margin, and lets its content size increase the
		/// height but never decrease it.
		/// </summary>
		public override void Measure(Size available, TEY data)
		{
			ReportItem reportItem = this.Item as ReportItem;
			Rect rect = reportItem.EY(available);
			Thickness margin = this.Margin;
			rect.X += margin.Left;
			rect.Y += margin.Top;
			// Layout size before content growth. Both the rotation center and the growth baseline
			// are taken from this.
			Rect rect2 = rect;
			Size? size = reportItem.WY(rect);
			if (size.HasValue)
			{
				if (rect.Height < size.Value.Height)
				{
					rect.Height = size.Value.Height;
				}
			}
			Rect rect3 = this.Transform(rect2, YZY.O(rect2));
			if (this.HasTransform)
			{
				// Rotates the grown rectangle's corners around the original center, then shifts
				// them so they do not start left of or above the rotated original box.
				Point[] array = YZY.PY(rect);
				this.Transform(array, YZY.O(rect2));
				rect = YZY.YY(array);
				if (rect.X < rect3.X)
				{
					YZY.QY(array, rect3.X - rect.X, 0.0);
					rect.X += rect3.X - rect.X;
				}
				if (rect.Y < rect3.Y)
				{
					YZY.QY(array, 0.0, rect3.Y - rect.Y);
					rect.Y += rect3.Y - rect.Y;
				}
				// Rotates back around the new center to get the untransformed box that is drawn.
				this.InverseTransform(array, YZY.O(rect));
				this.UntransformedDesignBounds = YZY.YY(array);
			}
			// Growth is how far the grown bottom goes past the original bottom. Example: bottom 50
			// growing to 80 gives 30.
			this.Growth = rect.Bottom - rect3.Bottom;
			this.DesignBounds = rect;
			Size childSize = RWY.P(this.DesignBounds);
			// Children get an unbounded height so they can grow freely.
			childSize.Height = double.PositiveInfinity;
			base.Measure(childSize, data);
		}

		public override LayoutNode CreateInstance(GEY context, LayoutNode parent)
		{
			ItemNode instance = new ItemNode(this.Item as ReportItem, parent);
			instance.CopyBounds(this);
			return instance;
		}

		public override void Prepare(GEY context)
		{
			(this.Item as ReportItem).UY(context);
		}
	}
}
