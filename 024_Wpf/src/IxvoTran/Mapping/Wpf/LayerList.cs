using System.Collections.ObjectModel;
using System.Xaml;
using System.Windows.Media;

namespace IxvoTran.Mapping.Wpf
{
/// <summary>
/// Provides a collection for map layers, notifies about adding or removal of layers
/// </summary>
	public class LayerList : System.Collections.ObjectModel.ObservableCollection<Layer<Color, XamlPalette>>
	{
	}
}
