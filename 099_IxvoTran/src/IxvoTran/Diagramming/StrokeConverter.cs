using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Converts a color value to <see cref="Pen"/> value.
    /// </summary>
    public partial class StrokeConverter : IValueConverter
    {
    }
}
