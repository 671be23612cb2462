/*
 * Builds a light blue panel in code, stretched to fill its container. It holds a black border of
 * thickness 1 that wraps a centred text block.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace IxvoTran.Diagramming
{
    public partial class FilledRectangle : Grid
    {

        public FilledRectangle()
        {
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;
            Background = Brushes.LightBlue;

            Border rect = new Border() {
                BorderThickness = new Thickness(1),
                BorderBrush = Brushes.Black,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                VerticalAlignment = VerticalAlignment.Stretch,
            };


            // A fixed width of 160 with wrapping makes longer text break onto several lines, and
            // the margin of 8 keeps the text clear of the border.
            TextBlock tbx = new TextBlock() {
                Text = Strings.tf + uiState11,
                TextWrapping = TextWrapping.Wrap,
                TextAlignment = TextAlignment.Center,
                Width = 160,
                Margin = new Thickness(8),
                VerticalAlignment = VerticalAlignment.Center,
            };
            rect.Child = tbx;
            Children.Add(rect);
        }
    }
}
