/*
 * Builds the core bar chart for bar and column types. It sets the bar style from the chart type's
 * BarTypeAttribute and builds each series with data values on the value axis and FA positions on
 * the category axis. Axes, totals and percent scaling come from AxesChartBuilder.
 */
using System;
using System.Windows.Media;

using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;
using System.Windows;

namespace A
{
  /// <summary>
  /// Builds bar and column charts. IsHorizontal is true for the horizontal Bar types.
  /// </summary>
  internal class BarChartBuilder : AxesChartBuilder
  {
    public BarChartBuilder(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart)
      : base(chart)
    {
    }

    protected internal override void SetCoreChartProperties(IxvoTran.Charting.Wpf.Chart chart)
    {
      base.SetCoreChartProperties(chart);
      IxvoTran.Charting.Wpf.BarChart barChart = (IxvoTran.Charting.Wpf.BarChart)chart;
      // GetBarType returns Simple when the chart type carries no BarTypeAttribute.
      barChart.BarType = BarTypeConverter.GetBarType(this.Chart.Type);
    }

    protected override ChartSeries CreateCoreSeries(IxvoTran.Charting.Wpf.Chart chart, Series series)
    {
      IxvoTran.Charting.Wpf.BarSeries barSeries = new IxvoTran.Charting.Wpf.BarSeries();
      // This indexes XAxes[0] and YAxes[0], which SetupAxes creates.
      barSeries.XAxis = ((IxvoTran.Charting.Wpf.BarChart)chart).XAxes[0];
      barSeries.YAxis = ((IxvoTran.Charting.Wpf.BarChart)chart).YAxes[0];
      // Both intervals are cleared to NaN here; SetupValueAxis sets the value axis interval when
      // AddDataToCoreChart runs.
      barSeries.XAxis.Interval = double.NaN;
      barSeries.YAxis.Interval = double.NaN;

      double[] values = this.XA(series);
      double[] positions = this.FA(values.Length, 1);

      // Horizontal bars put values on X and positions on Y, and columns do the reverse. This
      // matches the axis AxesChartBuilder reads for values.
      if (this.IsHorizontal())
      {
        barSeries.XData = new DoubleCollection(values);
        barSeries.YData = new DoubleCollection(positions);
      }
      else
      {
        barSeries.YData = new DoubleCollection(values);
        barSeries.XData = new DoubleCollection(positions);
      }

      barSeries.TopLabelType = LabelType.Value;

      return barSeries;
    }

    protected override bool IsHorizontal()
    {
      return Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.Bar ||
        Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.BarStacked ||
        Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.BarStacked100Percent;
    }

  }
}
