/*
 * A compact, zero-margin button with a font size of 9, a transparent background and a one-pixel
 * border in the system dark control colour, centred in its slot and hidden from editor completion
 * lists. It looks up a default style keyed to its own type rather than Button's.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class OutlineButton : Button
	{
		static OutlineButton()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(OutlineButton),
				new FrameworkPropertyMetadata(typeof(OutlineButton)));
		}

		public OutlineButton()
		{
			this.Margin = new Thickness(0);
			this.Padding = new Thickness(0);
			this.FontSize = 9;
			this.Background = Brushes.Transparent;
			this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
			this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
			this.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
			this.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
			this.BorderBrush = SystemColors.ControlDarkBrush;
			this.BorderThickness = new Thickness(1);
		}
	}
}
