namespace IxvoTran.DataViews.Wpf
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// The rows panel of a <see cref="ScheduleGrid"/>: behind the rows it shades the project's
	/// non-working days when the timeline shows days or shorter units.
	/// </summary>
	public class ScheduleRowPanel : TreeGridVirtualPanel
	{
		private static readonly Brush NonWorkingBrush = new SolidColorBrush(Color.FromArgb(0x30, 0x80, 0x80, 0x80));

		protected override Size MeasureOverride(Size constraint)
		{
			// The grid redraws the rows through its panel when the timeline moves.
			ScheduleGrid grid = ItemsControl.GetItemsOwner(this) as ScheduleGrid;
			if (grid != null)
				grid.RowsPanel = this;
			return base.MeasureOverride(constraint);
		}

		protected override void OnRender(DrawingContext dc)
		{
			base.OnRender(dc);
			ScheduleGrid grid = ItemsControl.GetItemsOwner(this) as ScheduleGrid;
			ProjectViewModel project = grid != null && grid.Chart != null ? grid.Chart.Project : null;
			if (project == null || project.NonWorkingDays == null || grid.Column.Timeline.Unit > TimeUnit.Day)
				return;

			ScheduleColumn column = grid.Column;
			for (DateTime day = column.Start.Date; column.ya(day) < ActualWidth && day < DateTime.MaxValue.Date; day = day.AddDays(1))
			{
				if (!project.NonWorkingDays.Contains(day.DayOfWeek))
					continue;
				double left = Math.Max(0, column.ya(day));
				double right = Math.Min(ActualWidth, column.ya(day.AddDays(1)));
				if (right > left)
					dc.DrawRectangle(NonWorkingBrush, null, new Rect(left, 0, right - left, ActualHeight));
			}
		}
	}
}
