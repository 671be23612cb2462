namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// The header at the left of a tree grid row: the row's number.
	/// </summary>
	public class RowHeader : Border
	{
		internal const double HeaderWidth = 28;

		internal RowHeader(int number)
		{
			Width = HeaderWidth;
			Background = ColumnHeader.HeaderBackground;
			BorderBrush = ColumnHeader.LineBrush;
			BorderThickness = new Thickness(0, 0, 1, 0);
			Child = new TextBlock { Text = number.ToString(), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
		}
	}
}
