/*
 * Turns a spreadsheet Chart model into a charting control. Reconstruct builds the series, and
 * Format copies fonts, fill, title and legend settings onto the control. Series creation first
 * prepares a shared EvaluationContext for the chart's worksheet. For each model series it then
 * asks the subclass for a control series through the abstract CreateSeries, adds it to the chart,
 * and applies the common title, fill, line and label formatting. ReadValues, ReadLabels and
 * ReadLabelsText resolve a series' data from an evaluated expression or a stored cell reference,
 * reading one column down or one row across. They use the context field, so they only work after
 * series creation has set it.
 */
using System;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using IxvoTran.Charting.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Charts;
using Expression = IxvoTran.Spreadsheet.Wpf.Expressions.Expression;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    /// <summary>
    /// Subclasses supply the concrete series type and may override the reconstruction, formatting
    /// and per-series steps.
    /// </summary>
    internal abstract class ChartReconstructor
    {
        private Chart chart;
        /// <summary>
        /// Created and prepared anew on each series build. The series name expression and every
        /// expression evaluated by the read helpers go through it, so it is null until that build
        /// runs.
        /// </summary>
        private EvaluationContext context;

        /// <summary>
        /// Returns the control series for one model series. The series is added to the chart before
        /// the shared formatting runs on it, so any fills it already holds are kept.
        /// </summary>
        protected abstract ChartSeries CreateSeries(IxvoTran.Charting.Wpf.Chart wpfChart, Series s);

        public ChartReconstructor(Chart c)
        {
            Chart = c;
        }

        /// <summary>
        /// Only rebuilds the series; chart-level formatting is a separate call to Format.
        /// </summary>
        protected internal virtual void Reconstruct(IxvoTran.Charting.Wpf.Chart wpfChart)
        {
            CreateSeries(wpfChart);
        }

        /// <summary>
        /// Applies chart-level settings only; series-level formatting happens during
        /// reconstruction.
        /// </summary>
        protected internal virtual void Format(IxvoTran.Charting.Wpf.Chart wpfChart)
        {
            wpfChart.CornerRadius = new CornerRadius(0);
            wpfChart.Background = Chart.Fill;
            wpfChart.Title = Chart.Title;
            wpfChart.PlotAreaMargin = new Thickness(2);
            wpfChart.TitleMargin = new Thickness(0, 2, 0, 0);

            // The chart-wide TextBrush is the fallback when no title brush is set.
            wpfChart.Foreground = Chart.TitleTextBrush ?? Chart.TextBrush; 

            // Title
            wpfChart.TitleFontFamily = new FontFamily(
                Chart.TitleFontName ?? Chart.FontName);
            // Title size, weight and style each fall back separately to the chart-wide value, so a
            // title with only TitleFontBold set still uses the chart's font size and italic flag.
            // Point sizes are turned into pixels through Utilities.GetPixelsFromPoints.
            wpfChart.TitleFontSize =
                Utilities.GetPixelsFromPoints(Chart.TitleFontSize.HasValue ? Chart.TitleFontSize.Value : Chart.FontSize);
            bool titleBold = Chart.TitleFontBold.HasValue ? Chart.TitleFontBold.Value : Chart.FontBold;
            wpfChart.TitleFontWeight = titleBold ? FontWeights.Bold : FontWeights.Normal;
            bool titleItalic = Chart.TitleFontItalic.HasValue ? Chart.TitleFontItalic.Value : Chart.FontItalic;
            wpfChart.TitleFontStyle = titleItalic ? FontStyles.Italic : FontStyles.Normal; 

            // Labels
            wpfChart.LabelFontFamily = new FontFamily(Chart.FontName);
            // Axis labels always use the chart-wide font, with no separate override.
            wpfChart.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);
            wpfChart.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
            wpfChart.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

            // Legends
            wpfChart.Legends.Clear();
            // Legends are cleared first so that repeated Format calls do not stack legends; at
            // most one is added.
            if (Chart.ShowLegend)
            {
                wpfChart.Legends.Add(CreateLegend());
            }
        }

        /// <summary>
        /// Builds the single legend. Each frame and text setting falls back to the chart-wide one,
        /// just as the title settings do.
        /// </summary>
        IxvoTran.Charting.Wpf.ChartLegend CreateLegend()
        {
            ChartLegend legend = new ChartLegend();
            // Frame
            legend.Background = Chart.LegendFill;
            legend.BorderBrush = Chart.LegendBorderBrush;
            legend.CornerRadius = new CornerRadius(0);
            // With no border size the legend keeps the control's default border thickness.
            // Otherwise the measure is converted to pixels and applied to all four sides.
            if (Chart.LegendBorderSize != null)
                legend.BorderThickness = new Thickness(
                    Chart.LegendBorderSize.ConvertTo(MeasureUnit.Pixel).Amount);

            // Text formatting
            legend.Foreground = Chart.LegendTextBrush ?? Chart.TextBrush;
            legend.FontFamily = new FontFamily(Chart.LegendFontName ?? Chart.FontName);
            legend.FontSize = Utilities.GetPixelsFromPoints(Chart.LegendFontSize.HasValue ? Chart.LegendFontSize.Value : Chart.FontSize);
            bool titleBold = Chart.LegendFontBold.HasValue ? Chart.LegendFontBold.Value : Chart.FontBold;
            legend.FontWeight = titleBold ? FontWeights.Bold : FontWeights.Normal;
            bool titleItalic = Chart.LegendFontItalic.HasValue ? Chart.LegendFontItalic.Value : Chart.FontItalic;
            legend.FontStyle = titleItalic ? FontStyles.Italic : FontStyles.Normal;

            // Legend position
            switch (Chart.LegendPosition)
            {
                // Each position sets both the dock side in the layout panel and the alignment
                // within it. A value not handled by this switch leaves the legend at the control's
                // defaults.
                case LegendPosition.Left:
                    LayoutPanel.SetDock(legend, Dock.Left);
                    legend.HorizontalAlignment = HorizontalAlignment.Left;
                    legend.VerticalAlignment = VerticalAlignment.Center;
                    break;

                case LegendPosition.Top:
                    LayoutPanel.SetDock(legend, Dock.Top);
                    legend.HorizontalAlignment = HorizontalAlignment.Center;
                    legend.VerticalAlignment = VerticalAlignment.Top;
                    break;

                // The three right-hand positions share Dock.Right and differ only in vertical
                // alignment.
                case LegendPosition.RightUp:
                    LayoutPanel.SetDock(legend, Dock.Right);
                    legend.HorizontalAlignment = HorizontalAlignment.Right;
                    legend.VerticalAlignment = VerticalAlignment.Top;
                    break;

                case LegendPosition.RightMiddle:
                    LayoutPanel.SetDock(legend, Dock.Right);
                    legend.HorizontalAlignment = HorizontalAlignment.Right;
                    legend.VerticalAlignment = VerticalAlignment.Center;
                    break;

                case LegendPosition.RightDown:
                    LayoutPanel.SetDock(legend, Dock.Right);
                    legend.HorizontalAlignment = HorizontalAlignment.Right;
                    legend.VerticalAlignment = VerticalAlignment.Bottom;
                    break;

                case LegendPosition.Bottom:
                    LayoutPanel.SetDock(legend, Dock.Bottom);
                    legend.HorizontalAlignment = HorizontalAlignment.Center;
                    legend.VerticalAlignment = VerticalAlignment.Bottom;
                    break;
            }

            return legend;
        }

        /// <summary>
        /// Clears existing series and prepares the evaluation context at row and column zero of the
        /// chart's worksheet. It then handles each model series in order, passing its zero-based
        /// position as the index used for default names and colours.
        /// </summary>
        private void CreateSeries(IxvoTran.Charting.Wpf.Chart wpfChart)
        {
            Workbook book = Chart.Worksheet.Workbook;

            context = new EvaluationContext(book);
            context.Prepare(Chart.Worksheet, 0, 0);

            // Create series
            wpfChart.Series.Clear();
            string[] labels = null;
            int index = 0;
            foreach (var s in Chart.Series)
            {
                ChartSeries wpfSeries = CreateSeries(wpfChart, s);
                wpfChart.Series.Add(wpfSeries);

                // Category text is read from the first series only.
                if (labels == null)
                    labels = ReadLabelsText(s);

                // The control series is already in the chart when its shared formatting is
                // applied.
                CreateSeries(s, wpfSeries, index);

                index++;
            }
        }

        /// <summary>
        /// Applies the formatting common to all chart kinds to a control series; overrides can add
        /// to it.
        /// </summary>
        protected virtual void CreateSeries(Series s, ChartSeries wpfSeries, int index)
        {
            Workbook book = Chart.Worksheet.Workbook;
            CultureInfo locale = book.Locale;

            Measure lineSize;

            // Legend
            // NB: Name is string, NameExpression is always an expression
            if (string.IsNullOrEmpty(s.Name))
            {
                // An empty Name is checked before the expression and reference. Such a series gets
                // the default format filled with its 1-based position, so index 2 produces 3.
                wpfSeries.Title = string.Format(Chart.DefaultSeriesNameFormat, index + 1);
            }
            else if (s.NameExpression != null)
            {
                // A null or Error result leaves the title unchanged; other values are formatted in
                // the workbook locale.
                object val = s.NameExpression.Evaluate(context);
                if (val != null && !(val is Error))
                    wpfSeries.Title = ((IConvertible)val).ToString(locale);
            }
            else if (s.NameRef != null)
            {
                var cellRef = s.NameRef;
                // A sheet reference that names no worksheet falls back to the chart's own sheet.
                // Only the top-left cell of the reference gives the title.
                Worksheet sheet = book.Worksheets[cellRef.SheetRef];

                if (sheet == null)
                    sheet = Chart.Worksheet;

                wpfSeries.Title = sheet.Cells[cellRef.Left, cellRef.Top].GetDisplayValue();
            }
            else
                wpfSeries.Title = s.Name;

            // Fill
            if (wpfSeries.Fills.Count == 0)
            {
                // Only a series with no fills yet is given one, so fills added while the subclass
                // created the series survive. The default colour depends on the index and on the
                // total series count.
                if (s.Fill != null)
                    wpfSeries.Fills.Add(s.Fill);
                else
                    wpfSeries.Fills.Add(new SolidColorBrush(Chart.GetDefaultSeriesColor(index, Chart.Series.Count)));
            }

            // Line formatting
            lineSize = s.LineSize ?? Chart.DefaultLineSize;
            // A series without its own line size uses the chart default, converted to pixels.
            wpfSeries.StrokeThickness = lineSize.ConvertTo(MeasureUnit.Pixel).Amount;
            // A stroke brush or dash pattern is only applied when the series defines one;
            // otherwise the control keeps its own.
            if (s.LineBrush != null)
                wpfSeries.Strokes.Add(s.LineBrush);
            if (s.LineStyle != null)
                wpfSeries.StrokeDashArray = s.LineStyle.Dashes;

            // Data labels formatting
            wpfSeries.LabelFontFamily = new FontFamily(Chart.FontName);
            // Data labels use the chart-wide font, not the title or legend overrides.
            wpfSeries.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);
            wpfSeries.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
            wpfSeries.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;
        }

        /// <summary>
        /// Returns one double per cell along the range or array, or an empty array when nothing
        /// resolves. An expression takes precedence over the stored Values text. A Reference result
        /// supplies the range, and an ArrayValue result is read directly.
        /// </summary>
        protected double[] ReadValues(Series series)
        {
            CellRef range = null;

            Workbook book = Chart.Worksheet.Workbook;
            Expression expr = series.ValuesExpression;
            object evalres = null;

            if (expr != null)
            {
                evalres = expr.EvaluateRaw(context);
                var evalRef = evalres as Reference;
                if (evalRef != null)
                {
                    range = evalRef.Value;
                }
            }
            else if (!string.IsNullOrEmpty(series.Values))
            {
                range = series.ValuesRef;
            }

            if (range != null)
            {
                Worksheet sheet = book.Worksheets[range.SheetRef];
                // An unknown sheet ends in the empty array returned at the bottom.
                if (sheet != null)
                {
                    // Only cells present in the sheet's storage are visited, so missing or
                    // non-numeric cells leave 0 in their slot.
                    var cells = sheet.CellStorage.Where(c => range.Contains(c.Column, c.Row));
                    double[] values = null;
                    // One column means the values go down the rows; any wider range is read along
                    // the columns of its first row.
                    if (range.Width == 1)
                    {
                        // The slot is the row offset from the top. With Top 2 and Height 4 the
                        // array has 4 slots, and a cell in row 4 goes to slot 2.
                        values = new double[range.Height];

                        foreach (var item in cells)
                        {
                            if (item.Value is Numeric)
                                values[item.Row - range.Top] =
                                    (item.Value as Numeric).Value;
                        }
                    }
                    else
                    {
                        // Only the top row of a wider range is read, so a range 3 wide and 2 high
                        // yields 3 values and its lower row is skipped.
                        values = new double[range.Width];

                        foreach (var item in cells)
                        {
                            if (item.Row == range.Top && item.Value is Numeric)
                                values[item.Column - range.Left] =
                                    (item.Value as Numeric).Value;
                        }
                    }

                    return values;
                }
            }
            else if (evalres is ArrayValue)
            {
                ArrayValue arr = evalres as ArrayValue;
                // Only the first row of the array is used, one value per column. An empty array
                // falls through to the empty result.
                if (arr.Columns > 0 && arr.Rows > 0)
                {
                    double[] values = new double[arr.Columns];

                    for (int x = 0; x < arr.Columns; x++)
                    {
                        Base val = arr.Value[x, 0];
                        if (val is Numeric)
                            values[x] = (val as Numeric).Value;
                    }

                    return values;
                }
            }

            return new double[0];
        }

        /// <summary>
        /// Uses the same sources and shape as ReadValues. Any non-numeric stored cell or array item
        /// makes the whole result null, so numeric labels can be told apart from text. Null is also
        /// returned when nothing resolves.
        /// </summary>
        protected double[] ReadLabels(Series series)
        {
            CellRef range = null;

            Workbook book = Chart.Worksheet.Workbook;
            Expression expr = series.LabelsExpression;
            object evalres = null;

            if (expr != null)
            {
                evalres = expr.EvaluateRaw(context);
                var evalRef = evalres as Reference;
                if (evalRef != null)
                {
                    range = evalRef.Value;
                }
            }
            else if (!string.IsNullOrEmpty(series.Labels))
            {
                range = series.LabelsRef;
            }

            if (range != null)
            {
                Worksheet sheet = book.Worksheets[range.SheetRef];
                if (sheet != null)
                {
                    var cells = sheet.CellStorage.Where(c =>
                        range.Left <= c.Column && c.Column <= range.Right &&
                        range.Top <= c.Row && c.Row <= range.Bottom);
                    double[] labels = null;
                    if (range.Width == 1)
                    {
                        labels = new double[range.Height];

                        foreach (var item in cells)
                        {
                            // The check stops at the first non-numeric stored cell. Cells missing
                            // from storage do not trigger it and stay 0.
                            if (!(item.Value is Numeric))
                            {
                                labels = null;
                                break;
                            }
                            labels[item.Row - range.Top] =
                                (item.Value as Numeric).Value;
                        }
                    }
                    else
                    {
                        // A wider range is indexed by each cell's column offset from Left.
                        labels = new double[range.Width];

                        foreach (var item in cells)
                        {
                            if (!(item.Value is Numeric))
                            {
                                labels = null;
                                break;
                            }
                            labels[item.Column - range.Left] =
                                (item.Value as Numeric).Value;
                        }
                    }

                    return labels;
                }
            }
            else if (evalres is ArrayValue)
            {
                ArrayValue arr = evalres as ArrayValue;
                if (arr.Columns > 0 && arr.Rows > 0)
                {
                    // Only the first row of the array is checked and copied.
                    double[] labels = new double[arr.Columns];

                    for (int x = 0; x < arr.Columns; x++)
                    {
                        Base val = arr.Value[x, 0];
                        if (!(val is Numeric))
                        {
                            labels = null;
                            break;
                        }
                        labels[x] = (val as Numeric).Value;
                    }

                    return labels;
                }
            }

            return null;
        }

        /// <summary>
        /// Text counterpart of ReadLabels. It reads every position of the range through the sheet's
        /// cell indexer rather than only stored cells, using the display text or an empty string
        /// when that is null. A resolved range therefore yields no null entries.
        /// </summary>
        protected string[] ReadLabelsText(Series series)
        {
            Workbook book = Chart.Worksheet.Workbook;
            CultureInfo locale = book.Locale;
            Expression expr = series.LabelsExpression;
            object evalres = null;
            CellRef range = null;
            if (expr != null)
            {
                evalres = expr.EvaluateRaw(context);
                var evalRef = evalres as Reference;
                if (evalRef != null)
                {
                    range = evalRef.Value;
                }
            }
            else if (!string.IsNullOrEmpty(series.Labels))
            {
                range = series.LabelsRef;
            }

            if (range != null)
            {
                var sheet = book.Worksheets[range.SheetRef];
                if (sheet != null)
                {
                    string[] labels = null;

                    if (range.Width == 1)
                    {
                        labels = new string[range.Height];
                        for (int y = range.Top; y <= range.Bottom; y++)
                        {
                            var ch = sheet.Cells[range.Left, y];
                            labels[y - range.Top] = ch.GetDisplayValue() ?? "";
                        }
                    }
                    else
                    {
                        labels = new string[range.Width];
                        for (int x = range.Left; x <= range.Right; x++)
                        {
                            var ch = sheet.Cells[x, range.Top];
                            labels[x - range.Left] = ch.GetDisplayValue() ?? "";
                        }
                    }

                    return labels;
                }
            }
            else if (evalres is ArrayValue)
            {
                ArrayValue arr = evalres as ArrayValue;
                if (arr.Columns > 0 && arr.Rows > 0)
                {
                    string[] labels = new string[arr.Columns];

                    for (int x = 0; x < arr.Columns; x++)
                    {
                        Base val = arr.Value[x, 0];
                        // Null array items stay null in the result; others are converted with the
                        // workbook locale.
                        if (val != null)
                            labels[x] = ((IConvertible)val).ToString(locale);
                    }

                    return labels;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns n consecutive values starting at F: n = 3 and F = 1 give {1, 2, 3}. n = 0 gives
        /// an empty array, and a negative n makes the array creation throw OverflowException.
        /// </summary>
        protected double[] CreateSequence(int n, double F)
        {
            double[] v = new double[n];
            for (int i = 0; i < n; i++)
            {
                v[i] = F + i;
            }

            return v;
        }

        /// <summary>
        /// Off by default; subclasses whose chart kind can swap data axes override it.
        /// </summary>
        protected virtual bool SupportsSwitchingDataAxes()
        {
            return false;
        }

        /// <summary>
        /// Set by the constructor; every read of chart settings in this class goes through this
        /// property.
        /// </summary>
        protected Chart Chart
        {
            get { return chart; }
            set { chart = value; }
        }
    }
}
