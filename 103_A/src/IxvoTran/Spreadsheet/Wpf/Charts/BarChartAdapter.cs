/*
 * An axes-chart adapter that reports itself horizontal for the Bar, BarStacked and
 * BarStacked100Percent types, which swaps the roles of the axes.
 */
namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    class BarChartAdapter : AxesChartAdapter
    {
        public BarChartAdapter(Chart chart)
            : base(chart)
        {
        }

        protected override bool IsHorizontal()
        {
            return Chart.Type == ChartType.Bar ||
                Chart.Type == ChartType.BarStacked ||
                Chart.Type == ChartType.BarStacked100Percent;
        }
    }
}
