/*
 * Builds radar charts from a spreadsheet chart. SetCoreChartProperties styles the inner axis from
 * the chart's axis brush, size and dash settings. It shows or hides the section and outer strokes
 * depending on whether major Y grid lines are on. CreateCoreSeries makes a RadarSeries for each
 * series, with data and optional value labels, and uses transparent strokes or fills according to
 * the chart type. ApplySeriesProperties sets marker shape and size for marked types.
 * AddDataToCoreChart scans all series data for the minimum and maximum, and SetAxisRange turns
 * these into a rounded value range and grid interval.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf.Charts;
using windows = System.Windows;
using media = System.Windows.Media;
using wpfChart = IxvoTran.Charting.Wpf.Chart;
using wpfCharts = IxvoTran.Charting.Wpf;

namespace A;

internal class RadarChartConverter : GWV
{
    public RadarChartConverter(Chart chart) : base(chart)
    {
    }

    /// <inheritdoc />
    protected internal override void SetCoreChartProperties(wpfChart chart)
    {
        base.SetCoreChartProperties(chart);
        wpfCharts.RadarChart radarChart = (wpfCharts.RadarChart)chart;
        // The inner axis always uses AxisBrush. Its thickness is AxisSize in pixels, or 1.0 when
        // AxisSize is null. Its dash pattern is set only when AxisStyle is present.
        radarChart.InnerAxisStroke = base.Chart.AxisBrush;
        if (base.Chart.AxisSize != null)
        {
            radarChart.InnerStrokeThickness = base.Chart.AxisSize.ConvertToPixels();
        }
        else
        {
            radarChart.InnerStrokeThickness = 1.0;
        }

        if (base.Chart.AxisStyle != null)
        {
            radarChart.InnerStrokeDashArray = base.Chart.AxisStyle.Dashes;
        }

        // When grid lines are off, the section and outer strokes become transparent rather than
        // being removed.
        if (base.Chart.YAxisSettings.ShowMajorGridLines)
        {
            radarChart.SectionStrokes = new List<media::Brush> { base.Chart.GridLineBrush };
            radarChart.OuterAxisStroke = base.Chart.GridLineBrush;
        }
        else
        {
            radarChart.SectionStrokes = new List<media::Brush> { media::Brushes.Transparent };
            radarChart.OuterAxisStroke = media::Brushes.Transparent;
        }
    }

    /// <inheritdoc />
    protected internal override void AddDataToCoreChart(wpfChart chart)
    {
        base.AddDataToCoreChart(chart);
        // These start values mean that the first data value replaces both. If there is no data at
        // all, they stay at double.MaxValue and double.MinValue, and SetAxisRange clamps both to
        // 0.0.
        double min = double.MaxValue;
        double max = double.MinValue;
        // The foreach casts each series to RadarSeries, so a series of another type throws
        // InvalidCastException. Null entries are skipped.
        foreach (wpfCharts.RadarSeries item in chart.Series)
        {
            if (item != null)
            {
                foreach (double value in item.Data)
                {
                    min = Math.Min(min, value);
                    max = Math.Max(max, value);
                }
            }
        }

        // Passing false for exactRange means limits that are not configured get rounded out to
        // step multiples, instead of matching the data exactly.
        SetAxisRange((wpfCharts.RadarChart)chart, min, max, base.Chart.YAxisSettings, false);
    }

    /// <inheritdoc />
    protected override wpfCharts.ChartSeries CreateCoreSeries(wpfChart chart, Series series)
    {
        wpfCharts.RadarSeries radarSeries = new wpfCharts.RadarSeries();
        // This initial scatter type comes from the chart type. ApplySeriesProperties replaces it
        // for the two marked radar types.
        radarSeries.ScatterType = SMV.W(base.Chart.Type);
        if (HasTransparentStrokes())
        {
            ((wpfCharts::ChartSeries)radarSeries).Strokes = new wpfCharts::BrushCollection { media::Brushes.Transparent };
        }

        if (HasTransparentFills())
        {
            ((wpfCharts::ChartSeries)radarSeries).Fills = new wpfCharts::BrushCollection { media::Brushes.Transparent };
        }

        double[] values = JQ(series);
        radarSeries.Data = new media::DoubleCollection(values);
        string[] labels = VQ(series);
        if (labels != null)
        {
            radarSeries.Labels = labels;
            radarSeries.LabelType = wpfCharts.LabelType.Value;
        }

        return radarSeries;
    }

    /// <inheritdoc />
    protected override void ApplySeriesProperties(Series series, wpfCharts.ChartSeries chartSeries, int index)
    {
        base.ApplySeriesProperties(series, chartSeries, index);
        wpfCharts.RadarSeries radarSeries = (wpfCharts.RadarSeries)chartSeries;
        if (HasMarkers())
        {
            if (base.Chart.MarkShape.HasValue)
            {
                radarSeries.ScatterType = SMV.W(base.Chart.MarkShape.Value);
            }
            else
            {
                radarSeries.ScatterType = SMV.W(index);
            }

            radarSeries.ScatterSize = 10.0;
        }
    }

    /// <summary>
    /// Always includes zero in the range, then lets configured Minimum and Maximum override the
    /// data. The step is the larger of maximum and |minimum|, divided by 5 and rounded to 4 places.
    /// Its mantissa is scaled into roughly 1 to 10 and snapped up to 2, 5 or 10. For example, a
    /// maximum of 12 with a minimum of -3 gives 2.4, which snaps to 5. A maximum of 0.3 gives 0.06,
    /// which scales to 6 with exponent -2, snaps to 10, and becomes 0.1.
    /// </summary>
    private static void SetAxisRange(wpfCharts.RadarChart chart, double minimum, double maximum, AxisSettings settings, bool exactRange)
    {
        if (minimum > 0.0)
        {
            minimum = 0.0;
        }

        if (maximum < 0.0)
        {
            maximum = 0.0;
        }

        if (settings.Minimum.HasValue)
        {
            minimum = settings.Minimum.Value;
        }

        if (settings.Maximum.HasValue)
        {
            maximum = settings.Maximum.Value;
        }

        double step = Math.Max(maximum, Math.Abs(minimum));
        step /= 5.0;
        step = Math.Round(step, 4);
        int exponent = 0;
        // A step whose magnitude is at most TCV.V skips normalisation, and its exponent stays 0.
        if (Math.Abs(step) > TCV.V)
        {
            if (step < 1.0)
            {
                while (step < 1.0)
                {
                    step *= 10.0;
                    exponent--;
                }
            }
            else
            {
                while (step > 10.0)
                {
                    step /= 10.0;
                    exponent++;
                }
            }
        }

        if (step <= 2.0)
        {
            step = 2.0;
        }
        else if (step <= 5.0)
        {
            step = 5.0;
        }
        else
        {
            step = 10.0;
        }

        step *= Math.Pow(10.0, exponent);
        if (!settings.Minimum.HasValue)
        {
            if (exactRange)
            {
                chart.MinValue = minimum;
            }
            else
            {
                // The minimum is rounded on its magnitude and the sign is restored afterwards. A
                // minimum of 0 has sign 0, so MinValue stays 0 even after the adjustment below.
                chart.MinValue = EBV.O(Math.Abs(minimum), step, 0) * Math.Sign(minimum);
                // If the rounded limit lands within a third of a step of the data, it moves one
                // step further from zero.
                if (Math.Abs(minimum - chart.MinValue) < step / 3.0)
                {
                    chart.MinValue += step * Math.Sign(chart.MinValue);
                }
            }
        }
        else
        {
            chart.MinValue = settings.Minimum.Value;
        }

        if (!settings.Maximum.HasValue)
        {
            if (exactRange)
            {
                chart.MaxValue = maximum;
            }
            else
            {
                // If the rounded maximum lands within a third of a step of the data maximum, one
                // more step is added.
                chart.MaxValue = EBV.O(maximum, step, 0);
                if (Math.Abs(maximum - chart.MaxValue) < step / 3.0)
                {
                    chart.MaxValue += step;
                }
            }
        }
        else
        {
            chart.MaxValue = settings.Maximum.Value;
        }

        // A configured MajorUnit replaces the computed step as the interval. The limits above were
        // still rounded using the computed step.
        if (!settings.MajorUnit.HasValue)
        {
            chart.Interval = step;
        }
        else
        {
            chart.Interval = settings.MajorUnit.Value;
        }
    }

    /// <summary>
    /// Strokes are transparent only for RadarFilled and RadarWithMarks.
    /// </summary>
    private bool HasTransparentStrokes()
    {
        if (base.Chart.Type != ChartType.RadarFilled)
        {
            return base.Chart.Type == ChartType.RadarWithMarks;
        }

        return true;
    }

    /// <summary>
    /// Returns true for every type except RadarFilled and RadarFilledWithLines, so only those two
    /// keep visible fills.
    /// </summary>
    private bool HasTransparentFills()
    {
        if (base.Chart.Type != ChartType.RadarFilled)
        {
            return base.Chart.Type != ChartType.RadarFilledWithLines;
        }

        return false;
    }

    /// <summary>
    /// Only RadarWithMarks and RadarWithLinesAndMarks get a marker shape and a fixed marker size of
    /// 10.0.
    /// </summary>
    private bool HasMarkers()
    {
        if (base.Chart.Type != ChartType.RadarWithMarks)
        {
            return base.Chart.Type == ChartType.RadarWithLinesAndMarks;
        }

        return true;
    }
}
