namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;

	/// <summary>
	/// The cell of a schedule row: it stretches over the row and holds the bars of the row item
	/// that the chart makes (an activity, or the allocations of a resource).
	/// </summary>
	public class ScheduleGridCell : GridCell
	{
		internal ScheduleGridCell(ScheduleColumn column, object item)
			: base(column)
		{
			Width = double.NaN;
			Padding = new Thickness(0);
			BorderThickness = new Thickness(0);
			ScheduleRow row = new ScheduleRow(column);
			BaseChart chart = column.Grid != null ? column.Grid.Chart : null;
			if (chart != null)
				foreach (UIElement presenter in chart.CreatePresenters(item))
					row.Children.Add(presenter);
			Child = row;
		}
	}
}
