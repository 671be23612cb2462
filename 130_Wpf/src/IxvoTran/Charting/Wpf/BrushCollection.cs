using System.Collections.ObjectModel;
using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The fills or strokes of a series, a legend or a grid, used in turn by index.
	/// </summary>
	public class BrushCollection : ObservableCollection<Brush>
	{
	}
}
