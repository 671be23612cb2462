using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A style for a chart and the styles handed in turn to its series.
	/// </summary>
	public class ChartTheme
	{
		/// <summary>
		/// Gets or sets the style of the chart.
		/// </summary>
		public Style ThemeStyle { get; set; }

		/// <summary>
		/// Gets the styles given to the series, in turn.
		/// </summary>
		public List<Style> SeriesStyles { get; } = new List<Style>();
	}
}
