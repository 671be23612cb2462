using System.Collections.ObjectModel;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The legends of a chart.
	/// </summary>
	public class LegendsCollection : ObservableCollection<Legend>
	{
	}
}
