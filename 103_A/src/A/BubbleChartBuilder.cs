/*
 * Builds bubble series for the axes chart. Values from XA go to Y, X comes from GA when it returns
 * data and otherwise from FA positions, and label fonts copy the chart's text settings.
 */
using System.Windows;
using System.Windows.Media;

using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;


namespace A
{
  internal class BubbleChartBuilder : AxesChartBuilder
  {
    public BubbleChartBuilder(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart)
      : base(chart)
    {
    }

    protected override ChartSeries CreateCoreSeries(IxvoTran.Charting.Wpf.Chart chart, Series series)
    {
      IxvoTran.Charting.Wpf.BubbleSeries bubbleSeries = new IxvoTran.Charting.Wpf.BubbleSeries();
      
      double[] values = this.XA(series);
      bubbleSeries.YData = new DoubleCollection(values);
      
      double[] xValues = this.GA(series);
      // A null from GA falls back to one FA position per value.
      bubbleSeries.XData = xValues != null ? new DoubleCollection(xValues) : 
        new DoubleCollection((FA(values.Length, 1)));

      string[] labels = this.OA(series);
      if (labels != null)
      {
        bubbleSeries.Labels = new DoubleCollection(values);
      }

      // The label font follows the chart's main font name, size, bold and italic flags.
      bubbleSeries.LabelFontFamily = new FontFamily(this.Chart.FontName);
      bubbleSeries.LabelFontSize = this.Chart.FontSize.SZ();
      bubbleSeries.LabelFontWeight = this.Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
      bubbleSeries.LabelFontStyle = this.Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

      return bubbleSeries;
    }

  }
}
