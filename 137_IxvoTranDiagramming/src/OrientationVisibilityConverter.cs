using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class OrientationVisibilityConverter : IValueConverter
    {
    }
}
