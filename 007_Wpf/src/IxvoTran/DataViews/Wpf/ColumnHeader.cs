namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// The header of a grid column: the column's header text over its cells.
	/// </summary>
	public class ColumnHeader : Border
	{
		internal static readonly Brush LineBrush = new SolidColorBrush(Color.FromRgb(0xC5, 0xC5, 0xC5));
		internal static readonly Brush HeaderBackground = new SolidColorBrush(Color.FromRgb(0xF0, 0xF0, 0xF0));

		internal ColumnHeader(GridColumn column)
		{
			Column = column;
			Width = column.Width;
			HorizontalAlignment = HorizontalAlignment.Left;
			Background = HeaderBackground;
			BorderBrush = LineBrush;
			BorderThickness = new Thickness(0, 0, 1, 1);
			Child = new TextBlock
			{
				Text = column.Header != null ? column.Header.ToString() : null,
				Margin = new Thickness(4, 0, 4, 2),
				VerticalAlignment = VerticalAlignment.Bottom,
				TextTrimming = TextTrimming.CharacterEllipsis
			};
		}

		/// <summary>Gets the column the header belongs to.</summary>
		public GridColumn Column { get; private set; }
	}
}
