namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// An element drawn for one series of a chart.
	/// </summary>
	public interface IChartSeries
	{
		int SeriesIndex { get; }
	}
}
