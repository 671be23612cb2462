namespace IxvoTran.DataViews.Wpf
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	/// <summary>
	/// A column of a <see cref="DataGrid"/>: its header, width and the path of the row item's value
	/// its cells show.
	/// </summary>
	public class GridColumn
	{
		public GridColumn()
		{
			Width = 90;
		}

		/// <summary>Gets or sets the header's content.</summary>
		public object Header { get; set; }

		/// <summary>Gets or sets the width of the column's header and cells.</summary>
		public double Width { get; set; }

		/// <summary>Gets or sets the binding path, from the row item, of the value the cells show.</summary>
		public string BindingPath { get; set; }

		/// <summary>Gets or sets the format of the value, e.g. "d" for a date.</summary>
		public string StringFormat { get; set; }

		/// <summary>Creates the header of the column.</summary>
		internal virtual ColumnHeader CreateHeader()
		{
			return new ColumnHeader(this);
		}

		/// <summary>Creates the cell of the column for a row item: its value as text.</summary>
		internal virtual GridCell CreateCell(object item)
		{
			TextBlock text = new TextBlock { VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis };
			if (!string.IsNullOrEmpty(BindingPath))
				text.SetBinding(TextBlock.TextProperty, new Binding(BindingPath) { Source = item, Mode = BindingMode.OneWay, StringFormat = StringFormat });
			return new GridCell(this) { Child = text };
		}
	}
}
