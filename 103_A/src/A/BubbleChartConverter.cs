/*
 * Builds bubble series whose Y values come from JQ. X values come from DQ, or from BQ with the Y
 * count and 1.0 when DQ returns null. Labels are styled with the chart font, and its point size is
 * converted to pixels.
 */
using System.Windows;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace A {
	internal class BubbleChartConverter : AxesChartConverter {
		public BubbleChartConverter(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart) : base(chart) {
		}

		protected override ChartSeries CreateCoreSeries(IxvoTran.Charting.Wpf.Chart chart, IxvoTran.Spreadsheet.Wpf.Charts.Series series) {
			var bubbleSeries = new BubbleSeries();
			double[] array = JQ(series);
			bubbleSeries.YData = new DoubleCollection(array);

			double[] array2 = DQ(series);
			bubbleSeries.XData = new DoubleCollection(array2 ?? BQ(array.Length, 1.0));
			// Labels reuse the Y values and are set only when VQ returns a non-null result.
			if (VQ(series) != null) {
				bubbleSeries.Labels = new DoubleCollection(array);
			}

			bubbleSeries.LabelFontFamily = new FontFamily(Chart.FontName);
			bubbleSeries.LabelFontSize = IxvoTran.Spreadsheet.Wpf.Utilities.GetPixelsFromPoints(Chart.FontSize);
			bubbleSeries.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
			bubbleSeries.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;
			return bubbleSeries;
		}
	}
}
