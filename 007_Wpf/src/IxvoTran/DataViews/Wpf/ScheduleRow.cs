namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Lays out the bars of a schedule row along its column's timeline: each bar from its start to
	/// its end, in its lane of the row (a milestone as a square on its start).
	/// </summary>
	public class ScheduleRow : Panel
	{
		private readonly ScheduleColumn column;

		internal ScheduleRow(ScheduleColumn column)
		{
			this.column = column;
			ClipToBounds = true;
		}

		protected override Size MeasureOverride(Size availableSize)
		{
			foreach (UIElement child in InternalChildren)
				child.Measure(availableSize);
			return new Size(0, 0);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			foreach (UIElement child in InternalChildren)
			{
				IScheduleBar bar = child as IScheduleBar;
				if (bar == null)
				{
					child.Arrange(new Rect(finalSize));
					continue;
				}

				double laneHeight = finalSize.Height / Math.Max(1, bar.LaneCount);
				double left = column.ya(bar.StartTime);
				double width = Math.Max(0, column.ya(bar.EndTime) - left);
				if (bar.EndTime <= bar.StartTime)
				{
					left -= laneHeight / 2;
					width = laneHeight;
				}
				Rect bounds = new Rect(left, laneHeight * bar.Lane, width, laneHeight);
				child.Arrange(bounds);
				bar.OnPlaced(bounds);
			}
			return finalSize;
		}
	}
}
