/*
 * Builds a stretching grid with the default fill behind a one-pixel black border that holds
 * wrapped, centred placeholder text.
 */
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Provides a rectangle with text that stretches to fill available space.
	/// </summary>
	public class FilledRectangle : Grid
	{
		public FilledRectangle()
		{
			HorizontalAlignment = HorizontalAlignment.Stretch;
			VerticalAlignment = VerticalAlignment.Stretch;
			Background = Brushes.DefaultFill;

			// The border and its text block are the only child, so they cover the whole grid area
			// over the background.
			Children.Add(new Border()
			{
				BorderThickness = new Thickness(1),
				BorderBrush = Brushes.Black,
				HorizontalAlignment = HorizontalAlignment.Stretch,
				VerticalAlignment = VerticalAlignment.Stretch,
				Child = new TextBlock()
				{
					Text = "ControlNode",
					TextWrapping = TextWrapping.Wrap,
					TextAlignment = TextAlignment.Center,
					VerticalAlignment = VerticalAlignment.Center,
				},
			});
		}
	}
}
