namespace IxvoTran.Spreadsheet.Wpf
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Represents a button selecting the entire worksheet cells.
	/// </summary>
	public class CornerHeader
		: Control
	{
		#region Constructors

		static CornerHeader()
		{
			// The theme style for the corner button is found by the CornerHeader type key.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CornerHeader),
				new FrameworkPropertyMetadata(typeof(CornerHeader)));
		}

		#endregion
	}
}
