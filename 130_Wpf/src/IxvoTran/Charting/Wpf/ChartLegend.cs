namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The legend of a chart that lists the chart's series as <see cref="Legend"/> does, beside
	/// <see cref="SeriesLegend"/>, which lists brushes and labels of its own.
	/// Written for the designer metadata (IxvoTran.Charting.Wpf.Design), which offers it for the
	/// chart's Legends.
	/// </summary>
	public class ChartLegend : Legend
	{
	}
}
