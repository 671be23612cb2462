/*
 * Places DependencyPresenter children at their DesiredBounds, and computes an activity's rect
 * relative to the grid's vertically scrolled rows.
 */
namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	internal class DependenciesPanel : Panel
	{
		internal Rect GetActivityBounds(IActivityViewModel a, ScheduleGrid gr)
		{
			Rect rect = !a.Bounds.IsEmpty ? a.Bounds : new Rect();
			var sc = (ScheduleColumn)gr.Columns[0];

			var topIndex = gr.ScrollViewer.VerticalOffset;

			// Activities outside the visible rows get a 16-high rect pushed far above or below the
			// viewport.
			if (a.Index < topIndex || topIndex + gr.ScrollViewer.ViewportHeight < a.Index)
			{
				rect.Height = 16;
				rect.Y = a.Index < topIndex ?
					-10000 : 10000;
			}
			else
			{
				rect.Y = 0;
				// Y adds one row height per row between the top visible index and the activity.
				for (int i = (int)topIndex; i < a.Index; ++i)
					rect.Y += gr.eq(a).Height;
			}

			rect.X = sc.ya(a.StartTime);
			if (a.IsMilestone)
			{
				// Milestones become a square centred on the start: height 16 shifts X left by 8,
				// width 16.
				rect.X -= rect.Height / 2;
				rect.Width = rect.Height;
			}
			else
			{
				rect.Width = Math.Max(0, sc.ya(a.EndTime) - rect.X);
			}

			return rect;
		}
		protected override Size MeasureOverride(Size size)
		{
			base.MeasureOverride(size);

			foreach (DependencyPresenter dp in InternalChildren)
			{
				dp.Measure(size);
			}

			if (size.Height == double.PositiveInfinity ||
				size.Width == double.PositiveInfinity)
				return new Size(0, 0);

			return size;
		}

		protected override Size ArrangeOverride(Size size)
		{
			base.ArrangeOverride(size);

			foreach (DependencyPresenter dp in InternalChildren)
			{
				Rect presenterBounds = dp.DesiredBounds;
				// Presenters with empty bounds stay unarranged.
				if (!presenterBounds.IsEmpty)					
					dp.Arrange(presenterBounds);
			}

			return size;
		}
	}
}
