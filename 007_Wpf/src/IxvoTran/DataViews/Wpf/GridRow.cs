namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// A row of a <see cref="DataGrid"/>: one cell per column for its item.
	/// </summary>
	public class GridRow : Border
	{
		/// <summary>Gets the row item.</summary>
		public object Item { get; private set; }

		/// <summary>Makes the row's cells for an item (again when the container is reused).</summary>
		internal virtual void Build(DataGrid grid, object item)
		{
			Item = item;
			Height = grid.RowHeight;
			BorderBrush = ColumnHeader.LineBrush;
			BorderThickness = new Thickness(0, 0, 0, 1);
			StackPanel cells = new StackPanel { Orientation = Orientation.Horizontal };
			foreach (GridColumn column in grid.Columns)
				cells.Children.Add(column.CreateCell(item));
			Child = cells;
		}
	}
}
