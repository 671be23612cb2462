namespace IxvoTran.Spreadsheet.Wpf
{
	using System.Windows;

	/// <summary>
	/// Represents a button above each column of the first visible row.
	/// Pressing the button selects the entire column.
	/// </summary>
	public class ColumnHeader
		: Header
	{
		#region Constructors

		static ColumnHeader()
		{
			// Overriding the default style key makes WPF look up the theme style keyed to
			// ColumnHeader instead of the one for Header.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ColumnHeader),
				new FrameworkPropertyMetadata(typeof(ColumnHeader)));
		}

		#endregion
	}
}
