using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Converts a Word Wrap boolean value to <see cref="TextWrapping"/>.
    /// </summary>
    public partial class TextWrappingConverter : IValueConverter
    {
    }
}
