/*
 * Treats the bar, stacked bar and 100% stacked bar types as horizontal, so their values run along
 * X.
 */
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace A {
	internal class BarChartConverter : AxesChartConverter {
		public BarChartConverter(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart) : base(chart) {
		}

		protected override bool IsHorizontal() {
			if (Chart.Type != ChartType.Bar && Chart.Type != ChartType.BarStacked) {
				return Chart.Type == ChartType.BarStacked100Percent;
			}
			return true;
		}
	}
}
