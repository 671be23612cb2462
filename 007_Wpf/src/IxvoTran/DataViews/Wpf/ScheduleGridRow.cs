namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// A row of a <see cref="ScheduleGrid"/>: the one schedule cell of its item, stretched over the row.
	/// </summary>
	public class ScheduleGridRow : GridRow
	{
		internal override void Build(DataGrid grid, object item)
		{
			base.Build(grid, item);
			Child = grid.Columns[0].CreateCell(item);
		}
	}
}
