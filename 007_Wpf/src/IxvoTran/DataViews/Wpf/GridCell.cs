namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// A cell of a grid row: the value of its column for the row item, as wide as the column.
	/// </summary>
	public class GridCell : Border
	{
		internal GridCell(GridColumn column)
		{
			Column = column;
			Width = column.Width;
			Padding = new Thickness(4, 0, 4, 0);
			BorderBrush = ColumnHeader.LineBrush;
			BorderThickness = new Thickness(0, 0, 1, 0);
		}

		/// <summary>Gets the column of the cell.</summary>
		public GridColumn Column { get; private set; }
	}
}
