using System.Collections.ObjectModel;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The series of a chart.
	/// </summary>
	public class ChartSeriesCollection : ObservableCollection<ChartSeries>
	{
	}
}
