using System.Collections.ObjectModel;
using System.Windows.Media;

namespace IxvoTran.Mapping.Silverlight
{
	/// <summary>
	/// Represents a list of map layers.
	/// </summary>
	public class LayerList : ObservableCollection<Layer<Color, XamlPalette>>
	{
		/// <summary>
		/// Starts empty; layers are added later and each change raises collection notifications.
		/// </summary>
		public LayerList()
			: base()
		{}
	}
}
