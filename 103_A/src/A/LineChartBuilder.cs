/*
 * Adds line-chart details on top of the shared YWV series setup. After the base setup in QQ, chart
 * types that have marks get a marker shape, a marker size of 10 points in pixels, and copies of
 * the series' fill and stroke brushes as marker brushes. The marker decision comes from
 * HasMarkers, which lists the marked types. IsStacked lists the stacked line types in the same
 * way. XQ and UQ use reflection to check whether the current ChartType member carries a ZMV or TMV
 * attribute. Every check reads the current Chart.Type, so the results follow that value.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;
using windows = System.Windows;
using wpfChart = IxvoTran.Charting.Wpf.Chart;
using wpfCharts = IxvoTran.Charting.Wpf;

namespace A;

/// <summary>
/// The Chart passed in goes to YWV, and every check below reads it through base.Chart.
/// </summary>
internal class LineChartBuilder : YWV
{
    public LineChartBuilder(Chart V) : base(V)
    {
    }

    /// <inheritdoc />
    protected override void QQ(Series V, wpfCharts.ChartSeries K, int J)
    {
        // The base setup runs first, so the marker changes below are applied to whatever the base
        // has already configured.
        base.QQ(V, K, J);
        // Throws InvalidCastException if the series passed in is not a LineSeries.
        wpfCharts.LineSeries lineSeries = (wpfCharts.LineSeries)K;
        if (HasMarkers())
        {
            // An explicit MarkShape on the chart takes precedence. Without one, the shape comes
            // from SMV.W applied to the series index J, so the choice depends on the series
            // position.
            if (base.Chart.MarkShape.HasValue)
            {
                lineSeries.ScatterType = SMV.W(base.Chart.MarkShape.Value);
            }
            else
            {
                lineSeries.ScatterType = SMV.W(J);
            }

            // The marker size is fixed at 10 points, converted to pixels, and does not depend on
            // the series or the chart font.
            lineSeries.ScatterSize = Utilities.GetPixelsFromPoints(10.0);
            // Brushes are appended to the existing ScatterFills without clearing it. Markers
            // therefore gain each series fill, in the same order, after any entries already
            // present.
            foreach (windows::Media.Brush fill in ((wpfCharts::ChartSeries)lineSeries).Fills)
            {
                lineSeries.ScatterFills.Add(fill);
            }

            // Stroke brushes are appended the same way, so marker outlines match the series
            // strokes.
            foreach (windows::Media.Brush stroke in ((wpfCharts::ChartSeries)lineSeries).Strokes)
            {
                lineSeries.ScatterStrokes.Add(stroke);
            }
        }
    }

    /// <summary>
    /// Returns true for eight types: LineStacked and LineStacked100Percent, plus their with-marks,
    /// smooth and smooth-with-marks variants. Any other type returns false.
    /// </summary>
    private bool IsStacked()
    {
        if (base.Chart.Type != ChartType.LineStacked)
        {
            if (base.Chart.Type != ChartType.LineStacked100Percent)
            {
                if (base.Chart.Type != ChartType.LineWithMarksStacked)
                {
                    if (base.Chart.Type != ChartType.LineWithMarksStacked100Percent)
                    {
                        if (base.Chart.Type != ChartType.SmoothLineStacked)
                        {
                            if (base.Chart.Type != ChartType.SmoothLineStacked100Percent)
                            {
                                if (base.Chart.Type != ChartType.SmoothLineWithMarksStacked)
                                {
                                    return base.Chart.Type == ChartType.SmoothLineWithMarksStacked100Percent;
                                }

                                return true;
                            }

                            return true;
                        }

                        return true;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// True for line and scatter types with marks.
    /// </summary>
    private bool HasMarkers()
    {
        // The nested checks match nine types: LineMarks, LineWithMarks, the two stacked with-marks
        // types, the three smooth with-marks types, and the three scatter types with marks. Any
        // other type gives false.
        if (base.Chart.Type != ChartType.LineMarks)
        {
            if (base.Chart.Type != ChartType.LineWithMarks)
            {
                if (base.Chart.Type != ChartType.LineWithMarksStacked && base.Chart.Type != ChartType.LineWithMarksStacked100Percent)
                {
                    if (base.Chart.Type != ChartType.SmoothLineWithMarks)
                    {
                        if (base.Chart.Type != ChartType.SmoothLineWithMarksStacked)
                        {
                            if (base.Chart.Type != ChartType.SmoothLineWithMarksStacked100Percent)
                            {
                                if (base.Chart.Type != ChartType.ScatterWithMarks)
                                {
                                    if (base.Chart.Type != ChartType.ScatterWithLinesAndMarks)
                                    {
                                        return base.Chart.Type == ChartType.ScatterWithSmoothLinesAndMarks;
                                    }

                                    return true;
                                }

                                return true;
                            }

                            return true;
                        }

                        return true;
                    }

                    return true;
                }

                return true;
            }

            return true;
        }

        return true;
    }

    /// <summary>
    /// Finds the ChartType member by the name that ToString returns, and reports whether it carries
    /// a ZMV attribute declared directly on it. If the value is not a single named member, for
    /// example an undefined number, GetMember returns an empty array and the [0] index throws
    /// IndexOutOfRangeException.
    /// </summary>
    protected bool XQ()
    {
        Type type = typeof(ChartType);
        object[] customAttributes = type.GetMember(base.Chart.Type.ToString())[0].GetCustomAttributes(typeof(ZMV), inherit: false);
        return customAttributes.Length != 0;
    }

    /// <summary>
    /// Works like XQ but checks for a TMV attribute, with the same requirement that Chart.Type be a
    /// single named member.
    /// </summary>
    protected bool UQ()
    {
        Type type = typeof(ChartType);
        object[] customAttributes = type.GetMember(base.Chart.Type.ToString())[0].GetCustomAttributes(typeof(TMV), inherit: false);
        return customAttributes.Length != 0;
    }
}
