/*
 * Configures a charting-library radar chart from a spreadsheet chart definition.
 * SetCoreChartProperties copies axis stroke, thickness and dashes, and uses the grid-line setting
 * to show or hide the rings. AddDataToCoreChart scans every radar series value for the overall
 * minimum and maximum. SetAxisRange turns those into axis limits and a step rounded to 2, 5 or 10
 * times a power of ten. CreateCoreSeries builds each series with its data, labels and per-type
 * transparent strokes or fills, and ApplySeriesProperties then sets marker shapes for the marker
 * variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace         A
{
    internal class RadarChartBuilder : MIP
    {
        public RadarChartBuilder(Chart chart) : base(chart)
        {
        }

        protected internal override void SetCoreChartProperties(IxvoTran.Charting.Wpf.Chart target)
        {
            // The base call runs first, so the radar-specific assignments below are the last ones
            // this method writes.
            base.SetCoreChartProperties(target);
       
            // The target must be a RadarChart; any other chart type makes this cast throw.
            IxvoTran.Charting.Wpf.RadarChart chart = (IxvoTran.Charting.Wpf.RadarChart)target;            
            chart.InnerAxisStroke = Chart.AxisBrush;

            // Without an axis size, the inner axis falls back to a thickness of 1.
            if (Chart.AxisSize != null)
                chart.InnerStrokeThickness = Chart.AxisSize.O();
            else
                chart.InnerStrokeThickness = 1;

            // Without an axis style, the dash array is left as it was.
            if (Chart.AxisStyle != null)
                chart.InnerStrokeDashArray = Chart.AxisStyle.Dashes;

            // Hidden major grid lines are drawn with a transparent brush, so the rings and outer
            // axis disappear without any layout change.
            if (Chart.YAxisSettings.ShowMajorGridLines)
            {
                chart.SectionStrokes = new System.Collections.Generic.List<Brush>(new Brush[] { Chart.GridLineBrush });
                chart.OuterAxisStroke = Chart.GridLineBrush;
            }
            else
            {
                chart.SectionStrokes = new System.Collections.Generic.List<Brush>(new Brush[] { Brushes.Transparent });
                chart.OuterAxisStroke = Brushes.Transparent;
            }
        }

        protected internal override void AddDataToCoreChart(IxvoTran.Charting.Wpf.Chart target)
        {
            // The scan below runs after the base call and reads target.Series, so it covers
            // whatever series exist at that point.
            base.AddDataToCoreChart(target);
            // The sentinels start inverted. With no values at all, SetAxisRange clamps both to 0.
            double min = double.MaxValue;
            double max = double.MinValue;

            foreach (var item in target.Series)
            {
                // The null check only skips null entries; a series of another type makes the cast
                // throw.
                IxvoTran.Charting.Wpf.RadarSeries serie = (IxvoTran.Charting.Wpf.RadarSeries)item;

                if (serie == null)
                    continue;

                foreach (double item1 in serie.Data)
                {
                    min = Math.Min(min, item1);
                    max = Math.Max(max, item1);
                }
            }
            
            // exact is false, so both limits are rounded outward to whole steps.
            SetAxisRange((IxvoTran.Charting.Wpf.RadarChart)target, min, max, Chart.YAxisSettings, false);
        }

        protected override IxvoTran.Charting.Wpf.ChartSeries CreateCoreSeries(IxvoTran.Charting.Wpf.Chart target, Series series)
        {
            IxvoTran.Charting.Wpf.RadarSeries res = new IxvoTran.Charting.Wpf.RadarSeries();
            // This initial scatter type may be replaced in ApplySeriesProperties for the marker
            // variants.
            res.ScatterType = SLP.I(Chart.Type);


            // RadarFilled and RadarWithMarks hide their outline strokes.
            if (HasTransparentStrokes())
            {
                res.Strokes = new IxvoTran.Charting.Wpf.BrushCollection
                              {
                                  Brushes.Transparent
                              };
            }
            
            // Every type except RadarFilled and RadarFilledWithLines gets transparent fills,
            // leaving only lines or markers.
            if (HasTransparentFills())
            {
                res.Fills  = new IxvoTran.Charting.Wpf.BrushCollection
                             {
                                 Brushes.Transparent,
                             };
            }
            double[] data = LN(series);
            res.Data = new DoubleCollection(data);
            // When names exist, they are attached as labels and the label type is set to show Y
            // values.
            string[] names = PN(series);
            if (names != null)
            {
                res.Labels = names;
                res.LabelType = IxvoTran.Charting.Wpf.LabelType.YValue;
            }
            return res;
        }

        protected override void ApplySeriesProperties(Series series, IxvoTran.Charting.Wpf.ChartSeries chartSeries, int index)
        {
            base.ApplySeriesProperties(series, chartSeries, index);
            IxvoTran.Charting.Wpf.RadarSeries s = (IxvoTran.Charting.Wpf.RadarSeries)chartSeries;
            // Markers apply only to the two marker variants. A set MarkShape gives every series
            // the same shape; otherwise the shape comes from the series index. Marker size is
            // fixed at 10.
            if (HasMarkers())
            {
                if (Chart.MarkShape != null)
                {
                    s.ScatterType = SLP.I(Chart.MarkShape.Value);
                }
                else
                {
                    s.ScatterType = SLP.I(index);
                }
                s.ScatterSize = 10;
            }
        }

        /// <summary>
        /// Example with min -3 and max 17: the step base is max(17, 3) / 5 = 3.4. That lies between
        /// 1 and 10, so exp stays 0, and 3.4 snaps up to a step of 5. The limits are then rounded
        /// through MQP.K.
        /// </summary>
        private static void SetAxisRange(IxvoTran.Charting.Wpf.RadarChart chart, double min, double max, AxisSettings settings, bool exact)
        {
            // Both limits are clamped so the computed range always includes zero, e.g. min 3 and
            // max 8 become 0 and 8. Explicit settings applied next can still override this.
            if (min > 0)
                min = 0;
            if (max < 0)
                max = 0;

            if (settings.Minimum.HasValue)
                min = settings.Minimum.Value;
            if (settings.Maximum.HasValue)
                max = settings.Maximum.Value;

            // The span is the larger of max and |min|, divided into five intervals and rounded to
            // four decimals.
            double difference = Math.Max(max, Math.Abs(min));
            difference /= 5;
            difference = Math.Round(difference, 4);

            int exp = 0;
            // This normalizes the step into the 1 to 10 band and records the power of ten in exp.
            // For example, 0.034 becomes 3.4 with exp -2, and 340 becomes 3.4 with exp 2.
            if (Math.Abs(difference) > QPP.W)
            {
                if (difference < 1)
                {
                    while (difference < 1)
                    {
                        difference *= 10;
                        exp--;
                    }
                }
                else
                    while (difference > 10)
                    {
                        difference /= 10;
                        exp++;
                    }
            }

            // The normalized step snaps up to 2, 5 or 10. It is then scaled back, so 3.4 with exp
            // -2 gives 0.05.
            if (difference <= 2)
                difference = 2;
            else if (difference <= 5)
                difference = 5;
            else
                difference = 10;
            difference *= Math.Pow(10, exp);

            if (!settings.Minimum.HasValue)
            {
                if (exact)
                    chart.MinValue = min;
                else
                {
                    // Rounding uses |min| and then restores the sign. When min is 0, the sign is
                    // 0, so a finite MQP.K result gives a minimum of 0 and the nudge below adds
                    // nothing.
                    chart.MinValue = MQP.K(Math.Abs(min), difference, 0) * Math.Sign(min);
                    // If the rounded minimum is within a third of a step of the data, it is pushed
                    // one more step away from zero to leave a margin.
                    if (Math.Abs(min - chart.MinValue) < difference / 3.0)
                        chart.MinValue += difference * Math.Sign(chart.MinValue);
                }
            }
            else
                chart.MinValue = settings.Minimum.Value;

            if (!settings.Maximum.HasValue)
            {
                if (exact)
                    chart.MaxValue = max;
                else
                {
                    // The maximum gets the same treatment: it is rounded to a step and raised one
                    // more step when it lies within a third of a step of the data.
                    chart.MaxValue = MQP.K(max, difference, 0);
                    if (Math.Abs(max - chart.MaxValue) < difference / 3.0)
                        chart.MaxValue += difference;
                }
            }
            else
                chart.MaxValue = settings.Maximum.Value;

            // An explicit major unit replaces the computed step; the limits computed above are not
            // changed by it.
            if (!settings.MajorUnit.HasValue)
                chart.Interval = difference;
            else
                chart.Interval = settings.MajorUnit.Value;
        }

        /// <summary>
        /// Outline strokes are hidden only for RadarFilled and RadarWithMarks.
        /// </summary>
        private bool HasTransparentStrokes()
        {
            return Chart.Type == ChartType.RadarFilled || Chart.Type == ChartType.RadarWithMarks;
        }

        private bool HasTransparentFills()
        {
            return Chart.Type != ChartType.RadarFilled && Chart.Type != ChartType.RadarFilledWithLines;
        }

        /// <summary>
        /// Only RadarWithMarks and RadarWithLinesAndMarks draw markers.
        /// </summary>
        private bool HasMarkers()
        {
            return Chart.Type == ChartType.RadarWithMarks || Chart.Type == ChartType.RadarWithLinesAndMarks;
        }

    }
}
