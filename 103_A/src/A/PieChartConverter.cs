/*
 * Builds pie and donut series from a spreadsheet chart. CreateCoreSeries makes a PieSeries and
 * takes its pie type from the chart type and its data from JQ. For exploded types it detaches
 * every slice by the same offset. It adds value labels from VQ when there are any, and copies the
 * chart's font settings into the labels. ApplySeriesProperties then runs the base step and adds
 * fills: the series' own fill when one is set, otherwise one generated colour per data value.
 */
using System;
using IxvoTran.Spreadsheet.Wpf.Charts;
using IxvoTran.Spreadsheet.Wpf;
using windows = System.Windows;
using media = System.Windows.Media;
using wpfChart = IxvoTran.Charting.Wpf.Chart;
using wpfCharts = IxvoTran.Charting.Wpf;

namespace A;

internal class PieChartConverter : GWV
{
    public PieChartConverter(Chart chart) : base(chart)
    {
    }

    /// <inheritdoc />
    protected internal override void SetCoreChartProperties(wpfChart chart)
    {
        base.SetCoreChartProperties(chart);
    }

    /// <inheritdoc />
    protected override wpfCharts.ChartSeries CreateCoreSeries(wpfChart chart, Series series)
    {
        wpfCharts.PieSeries pieSeries = new wpfCharts.PieSeries();
        pieSeries.PieType = SMV.K(base.Chart.Type);
        double[] values = JQ(series);
        pieSeries.Data = new media::DoubleCollection(values);
        // PieExploded and DonutExploded get one detached-slice entry of 10.0 for each data value.
        // For example, four values give four entries of 10.0, so every slice is offset equally.
        if (base.Chart.Type == ChartType.PieExploded || base.Chart.Type == ChartType.DonutExploded)
        {
            pieSeries.DetachedSlicesList = new media::DoubleCollection();
            foreach (double value in pieSeries.Data)
            {
                pieSeries.DetachedSlicesList.Add(10.0);
            }
        }

        string[] labels = VQ(series);
        // When VQ returns null, no inner labels or label type are set, and the pie keeps the
        // defaults of PieSeries.
        if (labels != null)
        {
            pieSeries.InnerLabel = labels;
            pieSeries.InnerLabelType = wpfCharts.LabelType.Value;
        }

        ((wpfCharts::ChartSeries)pieSeries).LabelFontFamily = new media::FontFamily(base.Chart.FontName);
        ((wpfCharts::ChartSeries)pieSeries).LabelFontSize = Utilities.GetPixelsFromPoints(base.Chart.FontSize);
        ((wpfCharts::ChartSeries)pieSeries).LabelFontWeight = (base.Chart.FontBold ? windows::FontWeights.Bold : windows::FontWeights.Normal);
        ((wpfCharts::ChartSeries)pieSeries).LabelFontStyle = (base.Chart.FontItalic ? windows::FontStyles.Italic : windows::FontStyles.Normal);
        return pieSeries;
    }

    /// <inheritdoc />
    protected override void ApplySeriesProperties(Series series, wpfCharts.ChartSeries chartSeries, int index)
    {
        base.ApplySeriesProperties(series, chartSeries, index);
        // A series-level fill gives the whole series a single brush, and the return skips the
        // per-value colours.
        if (series.Fill != null)
        {
            chartSeries.Fills.Add(series.Fill);
            return;
        }

        // One colour per data value is added, taken from JO by index and data value count.
        double[] values = JQ(series);
        // The colour count equals the value count. For example, three values add JO(0,3), JO(1,3)
        // and JO(2,3).
        for (int i = 0; i < values.Length; i++)
        {
            chartSeries.Fills.Add(new media::SolidColorBrush(base.Chart.JO(i, values.Length)));
        }
    }
}
