/*
 * Turns each spreadsheet series into a BubbleSeries whose Y data are the series values. The X data
 * are the series' own X values or, when it has none, whatever GetConsecutiveValues returns for the
 * value count and 1. Label fonts follow the chart-wide font name, size, weight and style.
 */
using System.Windows;

using IxvoTran.Charting.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    class BubbleChartAdapter : AxesChartAdapter
    {
        public BubbleChartAdapter(Chart chart)
            : base(chart)
        {
        }

        protected override ChartSeries CreateCoreSeries(IxvoTran.Charting.Wpf.Chart coreChart, Series series)
        {
            BubbleSeries coreSeries = new BubbleSeries();
            
            double[] yValues = GetValues(series);
            coreSeries.YData = new System.Windows.Media.DoubleCollection(yValues);

            double[] xValues = GetXValues(series);
            coreSeries.XData = xValues != null ? new System.Windows.Media.DoubleCollection(xValues) :
                new System.Windows.Media.DoubleCollection(GetConsecutiveValues(yValues.Length, 1));

            if (GetLabels(series) != null)
            {
                // Labels are set only when the series has labels, and they are filled with the
                // numeric Y values.
                coreSeries.Labels = new System.Windows.Media.DoubleCollection(yValues);
            }

            coreSeries.LabelFontFamily = new System.Windows.Media.FontFamily(this.Chart.FontName);
            coreSeries.LabelFontSize = Utilities.GetPixelsFromPoints(this.Chart.FontSize);

            coreSeries.LabelFontWeight = this.Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
            coreSeries.LabelFontStyle = this.Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

            return coreSeries;
        }
    }
}
