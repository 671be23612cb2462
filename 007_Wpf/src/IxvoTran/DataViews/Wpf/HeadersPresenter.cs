namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The row of column headers of a grid, with a blank corner above a tree grid's row headers; the
	/// last header (a schedule column's) takes the room left.
	/// </summary>
	public class HeadersPresenter : DockPanel
	{
		internal void Build(DataGrid grid)
		{
			Children.Clear();
			Height = grid.HeaderHeight;
			if (grid is TreeGrid)
			{
				Border corner = new ColumnHeader(new GridColumn { Width = RowHeader.HeaderWidth });
				SetDock(corner, Dock.Left);
				Children.Add(corner);
			}
			foreach (GridColumn column in grid.Columns)
			{
				ColumnHeader header = column.CreateHeader();
				SetDock(header, Dock.Left);
				Children.Add(header);
			}
		}
	}
}
