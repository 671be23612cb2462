/*
 * Turns a spreadsheet chart's settings and data into an axes-based core chart with one X and one Y
 * axis. SetCoreChartProperties builds the axes and plot-area look through SetupAxes.
 * AddDataToCoreChart then runs AnalyzeValues, which totals each category position across series
 * into maxValues and minValues. NormalizeValuesTo100 and the stacked range both read those totals,
 * so AnalyzeValues must run first. IsHorizontal, supplied by subclasses, decides the orientation:
 * the numeric range goes to the X axis when it is true and to the Y axis otherwise, and the other
 * axis gets the category labels. SetValuesAxisSettings picks the numeric bounds, interval and
 * label format.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    abstract class AxesChartAdapter : ChartAdapter
    {
        const double maxValue = 100;    // worksheet fractions must be normalized to value 100

        public AxesChartAdapter(Charts.Chart chart)
            : base(chart)
        {
        }

        /// <summary>
        /// Only when a border brush is set are the border brush and thickness copied; a missing
        /// border size falls back to 1 pixel. The cast to AxesChart throws if any other kind of
        /// core chart is passed.
        /// </summary>
        protected internal override void SetCoreChartProperties(IxvoTran.Charting.Wpf.Chart coreChart)
        {
            base.SetCoreChartProperties(coreChart);

            AxesChart axesChart = (AxesChart)coreChart;

            SetupAxes(axesChart);

            axesChart.PlotAreaFill = Chart.PlotFill;
            if (Chart.PlotBorderBrush != null)
            {
                axesChart.PlotAreaStroke = this.Chart.PlotBorderBrush;

                double plotBorderSize = Chart.PlotBorderSize != null ?
                    Chart.PlotBorderSize.ConvertToPixels() : 1;
                axesChart.PlotAreaStrokeThickness = new Thickness(plotBorderSize);
            }
        }

        /// <summary>
        /// When the chart type is scaled to fill, the series data are rewritten in place before the
        /// min/max scan, so the scan sees the normalized values.
        /// </summary>
        protected internal override void AddDataToCoreChart(IxvoTran.Charting.Wpf.Chart coreChart)
        {
            base.AddDataToCoreChart(coreChart);

            AnalyzeValues(coreChart);

            if (IsScaledToFill())
                NormalizeValuesTo100(coreChart);

            AxesChart axesChart = (AxesChart)coreChart;
            // Stacking is decided by whether the chart type's enum name contains a looked-up
            // string, independently of the ScaleToFill attribute.
            bool stacked = Chart.Type.ToString().Contains(_("ksnCPID"));

            // If no value is seen, both stay at these extremes; SetValuesAxisSettings then sets
            // both to 0, because minY is positive and maxY, the most negative double, is below 0.
            double minY = Double.MaxValue, maxY = Double.MinValue;
            if (stacked)
            {
                // Each category position is one stack. maxValues holds its sum of absolute values
                // and minValues its sum of negatives, so their total is the sum of positives,
                // which is the stack's top. Values 3 and -2 give 5 and -2, so the range is -2 to
                // 3; after normalization they give 100 and -40, so the range is -40 to 60.
                for (int i = 0; i < maxValues.Length; i++)
                {
                    double positiveSum = maxValues[i];
                    double negativeSum = minValues[i];

                    minY = System.Math.Min(minY, negativeSum);
                    maxY = System.Math.Max(maxY, positiveSum + negativeSum);
                }
            }
            else
            {
                // Without stacking, the range is the plain minimum and maximum over every point of
                // every non-null series.
                foreach (AxesSeries series in coreChart.Series)
                {
                    if (series == null)
                        continue;

                    DoubleCollection tableValues = IsHorizontal() ? series.XData : series.YData;
                    foreach (double value in tableValues)
                    {
                        minY = System.Math.Min(minY, value);
                        maxY = System.Math.Max(maxY, value);
                    }
                }
            }

            // The numeric axis takes YAxisSettings in both orientations.
            SetValuesAxisSettings(IsHorizontal() ? axesChart.XAxes[0] : axesChart.YAxes[0], minY, maxY,
                    Chart.YAxisSettings, IsScaledToFill());

            Axis valueAxis = IsHorizontal() ? axesChart.YAxes[0] : axesChart.XAxes[0];
            // IntervalCount is set only for two or more series; otherwise it stays as SetupAxes
            // created it.
            if (axesChart.Series.Count > 1)
                valueAxis.IntervalCount = axesChart.Series.Count;
            // Labels come from the spreadsheet chart's first series; when there is no series or
            // GetLabels returns null, the axis shows numbers instead.
            valueAxis.Labels = GetCategoryAxisLabels(Chart);
            if (valueAxis.Labels != null)
                valueAxis.LabelType = LabelType.Labels;
            else
                valueAxis.LabelType = LabelType.Numeric;
        }

        string[] GetCategoryAxisLabels(Chart chart)
        {
            if (chart.Series.Count > 0)
                return GetLabels(chart.Series[0]);
            return null;
        }

        /// <summary>
        /// Clears any existing axes before adding one fresh X and one fresh Y axis, so repeated
        /// calls do not pile up axes. Stroke and stroke thickness are bindings to the spreadsheet
        /// chart, so later changes to those properties reach the axes, with thickness passed
        /// through MeasureValueConverter. Titles, ticks, fonts, grid lines and grid fills are set
        /// as plain values.
        /// </summary>
        void SetupAxes(AxesChart axesChart)
        {
            MeasureValueConverter converter = new MeasureValueConverter();

            axesChart.XAxes.Clear();
            axesChart.YAxes.Clear();

            Axis xAxis = new Axis();
            Axis yAxis = new Axis();

            axesChart.XAxes.Add(xAxis);
            axesChart.YAxes.Add(yAxis);

            xAxis.SetBinding(Axis.StrokeProperty, new Binding(_("ksnCPIv")) { Source = Chart });
            yAxis.SetBinding(Axis.StrokeProperty, new Binding(_("ksnCPIv")) { Source = Chart });

            xAxis.SetBinding(Axis.StrokeThicknessProperty, new Binding(_("ksnCPIM")) { Source = Chart, Converter = converter });
            yAxis.SetBinding(Axis.StrokeThicknessProperty, new Binding(_("ksnCPIM")) { Source = Chart, Converter = converter });

            xAxis.LabelStroke = Chart.TextBrush;
            yAxis.LabelStroke = Chart.TextBrush;

            // The axis held in valueAxis here is the one that AddDataToCoreChart later gives
            // category labels. It takes its title and tick settings from XAxisSettings, while
            // categoryAxis takes YAxisSettings. Both title brushes fall back to the chart's text
            // brush.
            Axis valueAxis = IsHorizontal() ? yAxis : xAxis;
            Axis categoryAxis = IsHorizontal() ? xAxis : yAxis;

            AxisSettings xAxisSettings = this.Chart.XAxisSettings;
            AxisSettings yAxisSettings = this.Chart.YAxisSettings;

            valueAxis.TitleStroke = xAxisSettings.TitleTextBrush ?? Chart.TextBrush;
            categoryAxis.TitleStroke = yAxisSettings.TitleTextBrush ?? Chart.TextBrush;

            // Each title font property falls back to the chart-wide font when the axis setting is
            // null; an axis without a title gets an empty string.
            if (xAxisSettings.Title != null)
            {
                valueAxis.Title = xAxisSettings.Title;

                valueAxis.TitleFontFamily = new FontFamily(
                    xAxisSettings.TitleFontName ?? Chart.FontName);
                valueAxis.TitleFontSize = Utilities.GetPixelsFromPoints(
                    xAxisSettings.TitleFontSize ?? Chart.FontSize);

                bool bold = xAxisSettings.TitleFontBold ?? Chart.FontBold;
                valueAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;

                bool italic = xAxisSettings.TitleFontItalic ?? Chart.FontItalic;
                valueAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
            }
            else
            {
                valueAxis.Title = "";
            }

            // A fixed tick of 4 is used when major ticks are shown, 0 otherwise.
            if (xAxisSettings.ShowMajorTicks)
            {
                valueAxis.Tick = 4;
            }
            else
            {
                valueAxis.Tick = 0;
            }
            valueAxis.LabelFontFamily = new FontFamily(Chart.FontName);
            valueAxis.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);

            if (yAxisSettings.Title != null)
            {
                categoryAxis.Title = yAxisSettings.Title;

                categoryAxis.TitleFontFamily = new FontFamily(
                    yAxisSettings.TitleFontName ?? Chart.FontName);
                categoryAxis.TitleFontSize = Utilities.GetPixelsFromPoints(
                    yAxisSettings.TitleFontSize ?? Chart.FontSize);

                bool bold = yAxisSettings.TitleFontBold ?? Chart.FontBold;
                categoryAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;

                bool italic = yAxisSettings.TitleFontItalic ?? Chart.FontItalic;
                categoryAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
            }
            else
            {
                categoryAxis.Title = "";
            }

            if (yAxisSettings.ShowMajorTicks)
            {
                categoryAxis.Tick = 4;
            }
            else
            {
                categoryAxis.Tick = 0;
            }
            categoryAxis.LabelFontFamily = new FontFamily(Chart.FontName);
            categoryAxis.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);

            // The grid flag of XAxisSettings maps to horizontal lines and that of YAxisSettings to
            // vertical ones; both flags together give Both.
            if (this.Chart.XAxisSettings.ShowMajorGridLines &&
                this.Chart.YAxisSettings.ShowMajorGridLines)
            {
                axesChart.GridType = GridType.Both;
            }
            else if (this.Chart.XAxisSettings.ShowMajorGridLines)
            {
                axesChart.GridType = GridType.Horizontal;
            }
            else if (this.Chart.YAxisSettings.ShowMajorGridLines)
            {
                axesChart.GridType = GridType.Vertical;
            }
            else
            {
                axesChart.GridType = GridType.None;
            }

            // A new list is built on each call: the optional grid fill brush comes first and a
            // transparent brush always follows, so the list is never empty.
            axesChart.GridFills = new List<Brush>();
            if (this.Chart.GridFillBrush != null)
            {
                axesChart.GridFills.Add(this.Chart.GridFillBrush);
            }
            axesChart.GridFills.Add(Brushes.Transparent);

            // Grid strokes are set only when some grid is shown; without GridLineSize the core
            // chart keeps its own stroke thickness.
            if (axesChart.GridType != GridType.None)
            {
                axesChart.GridStrokes = new List<Brush>();
                axesChart.GridStrokes.Add(this.Chart.GridLineBrush);
                if (this.Chart.GridLineSize != null)
                {
                    axesChart.GridStrokeThickness =
                        Chart.GridLineSize.ConvertToPixels();
                }
            }
        }

        /// <summary>
        /// Uses reflection to find the ChartType enum member named by Chart.Type, and returns true
        /// when that member carries ScaleToFillAttribute.
        /// </summary>
        bool IsScaledToFill()
        {
            Type type = typeof(ChartType);

            var attribute = type.GetMember(Chart.Type.ToString())[0].
                GetCustomAttributes(typeof(ScaleToFillAttribute), false);

            return attribute.Length != 0;
        }

        /// <summary>
        /// Rescales every category position so that its absolute values sum to 100. For example,
        /// values 1 and 3 total 4, giving a factor of 25 and results of 25 and 75. Positions whose
        /// total is within Epsilon of zero are left unchanged, and series too short for a position
        /// are skipped. minValues gets the same factor and every maxValues entry becomes 100, so
        /// the totals match the changed data.
        /// </summary>
        void NormalizeValuesTo100(IxvoTran.Charting.Wpf.Chart coreChart)
        {
            double max = maxValue;

            for (int index = 0; index < maxValues.Length; index++)
            {
                double sum = maxValues[index];

                if (System.Math.Abs(sum) < NumberUtilities.Epsilon)
                    continue;

                double factor = max / sum;

                foreach (AxesSeries series in coreChart.Series)
                {
                    DoubleCollection seriesValues = IsHorizontal() ? series.XData : series.YData;
                    if (seriesValues.Count > index)
                        seriesValues[index] *= factor;
                }
            }

            for (int index = 0; index < minValues.Length; index++)
            {
                // The IsZero guard avoids dividing by a zero total; the minimum at such a position
                // becomes 0.
                minValues[index] *= NumberUtilities.IsZero(maxValues[index]) ? 0 :
                    max / maxValues[index];
            }

            for (int index = 0; index < maxValues.Length; index++)
                maxValues[index] = max;
        }

        /// <summary>
        /// The computed interval is 2, 5 or 10 times a power of ten, derived from the larger of the
        /// maximum and the absolute minimum after any user bounds are applied.
        /// </summary>
        static void SetValuesAxisSettings(Axis axis, double minValue, double maxValue, AxisSettings settings, bool isScaledToFill)
        {
            // If the graph is all above 0 or below, in order to calculate
            // intervals correctly, we actually add 0 to the domain, so that
            // we can try to make one axis cross the 
            if (minValue > 0)
                minValue = 0;
            if (maxValue < 0)
                maxValue = 0;

            // minValue and maxValue have been introduced to work with the actual
            // data we have. This is needed, instead of just using 0 and 100,
            // because if we just use 0 and 100, the eventual major units
            // will always be 20 on the axes. However, if we use minValue and
            // maxValue, those actually Cartesian boundaries will expand/contract 
            // according to the actual data input. The reason this needed to work
            // is because the major unit value needs to be based on the actual data,
            // not the fixed boundaries.

            if (settings.Minimum != null)
                minValue = settings.Minimum.Value;
            if (settings.Maximum != null)
                maxValue = settings.Maximum.Value;

            // For data from 0 to 47: 47/10 = 4.7, which moves up the 2/5/10 ladder to 5. For data
            // from -30 to 50, the range crosses zero, so 50/5 = 10, which stays 10. For data from
            // 0 to 0.37: 0.074, scaled by 100 to 7.4, mapped to 10 and scaled back to 0.1.
            double range = System.Math.Max(maxValue, System.Math.Abs(minValue));
            if (range < 10 || (minValue < 0 && maxValue > 0))
                range /= 5;
            else
                range /= 10;

            // Any range below 0.00005 rounds to 0, skips the scaling and ends as an interval of 2.
            range = System.Math.Round(range, 4);


            const double rangeDefaultMin = 5.0;
            const double powerMin = 10;

            int powerOfTenAdjustment = 0;

            // A zero range would never reach 1 in the multiplying loop, so scaling is skipped.
            if (System.Math.Abs(range) > NumberUtilities.Epsilon)
            {
                if (range < 1)
                {
                    while (range < 1)
                    {
                        range *= 10.0;
                        powerOfTenAdjustment--;
                    }
                }
                else
                {
                    while (range > powerMin)
                    {
                        range /= 10.0;
                        powerOfTenAdjustment++;
                    }
                }
            }

            if (range <= 2)
                range = 2;
            else if (range <= 5)
                range = 5;
            else
                range = rangeDefaultMin * 2;

            range *= System.Math.Pow(10, powerOfTenAdjustment);

            // User bounds are used as given. Scaled-to-fill axes keep the data bounds. Otherwise
            // each bound is passed with the interval to Functions.Ceiling and may be widened by
            // one interval. A zero minimum stays 0 because the result is multiplied by its sign.
            if (settings.Minimum == null)
            {
                if (isScaledToFill)
                {
                    axis.MinValue = minValue;
                }
                else
                {
                    axis.MinValue = IxvoTran.Spreadsheet.Wpf.Expressions.Functions.Ceiling(
                        System.Math.Abs(minValue), range, 0) * System.Math.Sign(minValue);

                    // When the minimum value is near the lower bound, the chart
                    // will not show a label for it. To avoid it, here we extend
                    // the lower bound to cover the label.
                    if (System.Math.Abs(minValue - axis.MinValue) < range / 3)
                        axis.MinValue += range * System.Math.Sign(axis.MinValue);
                }
            }
            else
            {
                axis.MinValue = settings.Minimum.Value;
            }

            if (settings.Maximum == null)
            {
                if (isScaledToFill)
                {
                    axis.MaxValue = maxValue;
                }
                else
                {
                    axis.MaxValue = IxvoTran.Spreadsheet.Wpf.Expressions.Functions.Ceiling(maxValue, range, 0);

                    // Same widening as for the minimum, upward only.
                    if (System.Math.Abs(maxValue - axis.MaxValue) < range / 3)
                        axis.MaxValue += range;
                }
            }
            else
            {
                axis.MaxValue = settings.Maximum.Value;
            }

            // MajorUnit overrides only the interval, never the computed bounds.
            if (settings.MajorUnit == null)
            {
                axis.Interval = range;
            }
            else
            {
                axis.Interval = settings.MajorUnit.Value;
            }

            double resultantInterval = range;
            if (settings.MajorUnit != null)
            {
                resultantInterval = settings.MajorUnit.Value;
            }
            // A fractional interval such as 0.1 selects a fractional label format and a whole
            // interval such as 5 selects a whole-number one; scaled-to-fill charts get their own
            // format in each pair.
            if (System.Math.Abs(resultantInterval - System.Math.Floor(resultantInterval)) >
                NumberUtilities.Epsilon)
            {
                if (isScaledToFill)
                    axis.LabelFormat = _("ksnCPGg");
                else
                    axis.LabelFormat = _("ksnCPGi");
            }
            else
            {
                if (isScaledToFill)
                    axis.LabelFormat = _("ksnCGEJ");
                else
                    axis.LabelFormat = _("ksnCGEW");
            }

            axis.LabelType = LabelType.Numeric;
        }

        /// <summary>
        /// Sizes maxValues and minValues to the longest series. It then adds each point's absolute
        /// value into maxValues, and each negative point into minValues, at the point's index.
        /// Series [1, -2] and [4] give maxValues 5, 2 and minValues 0, -2.
        /// </summary>
        void AnalyzeValues(IxvoTran.Charting.Wpf.Chart coreChart)
        {
            foreach (AxesSeries series in coreChart.Series)
            {
                DoubleCollection tableValues = IsHorizontal() ? series.XData : series.YData;
                seriesCount = System.Math.Max(seriesCount, tableValues.Count);
            }

            maxValues = new double[seriesCount];
            minValues = new double[seriesCount];

            foreach (AxesSeries series in coreChart.Series)
            {
                DoubleCollection tableValues = IsHorizontal() ? series.XData : series.YData;
                for (int i = 0; i < tableValues.Count; i++)
                {
                    double currValue = tableValues[i];
                    maxValues[i] += System.Math.Abs(currValue);

                    // remember that stacked charts can have negative values
                    if (currValue < 0)
                        minValues[i] += currValue;
                }
            }
        }

        /// <summary>
        /// The largest point count across series; AnalyzeValues only ever raises it, including
        /// across calls.
        /// </summary>
        int seriesCount;
        /// <summary>
        /// For each category index, the sum of absolute values across series; NormalizeValuesTo100
        /// later sets every entry to 100.
        /// </summary>
        double[] maxValues;
        /// <summary>
        /// For each category index, the sum of negative values, or 0 where there are none.
        /// </summary>
        double[] minValues;
    }
}
