/*
 * Turns a spreadsheet chart model into a configured chart control. ConfigureDefaultChart copies
 * the background, title, label font and legend settings, and ConfigureChart rebuilds the control's
 * series. Series setup first creates one evaluation context for the chart's worksheet. It then
 * asks the subclass for a core series for each model series through CreateCoreSeries, adds it, and
 * applies shared title, fill, stroke and label-font settings. GetValues, GetXValues and GetLabels
 * read a series' data from an evaluated expression or from a stored cell reference, and depend on
 * the context SetupChart creates.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    /// <summary>
    /// Base class for chart adapters. Provides common functionality.
    /// </summary>
    abstract class ChartAdapter
    {
		/// <summary>
		/// The spreadsheet chart model this adapter reads; every setting and every series comes
		/// from it through the Chart property.
		/// </summary>
		private Chart chart;
        /// <summary>
        /// Created anew by SetupChart on each pass; the expression lookups in
        /// ApplySeriesProperties, GetValues, GetXValues and GetLabels evaluate against it, so
        /// SetupChart must run before them.
        /// </summary>
        private EvaluationContext evaluationContext;

		public ChartAdapter(Chart chart)
		{
			Chart = chart;
		}
		
		/// <summary>
		/// The base version hands all series work to SetupChart; an override that skips it leaves
		/// the evaluation context unset.
		/// </summary>
		protected internal virtual void ConfigureChart(IxvoTran.Charting.Wpf.Chart coreChart)
		{
			SetupChart(coreChart);
		}
		
		/// <summary>
		/// Applies the settings that do not depend on series: square corners and fixed 2-pixel
		/// margins. Each title font setting uses the title-specific value when it is set and the
		/// chart-wide value otherwise.
		/// </summary>
		protected internal virtual void ConfigureDefaultChart(IxvoTran.Charting.Wpf.Chart coreChart)
		{
			coreChart.CornerRadius = new CornerRadius(0);
			coreChart.Background = Chart.Fill;

			coreChart.Title = Chart.Title;
			coreChart.PlotAreaMargin = new Thickness(2);
			coreChart.TitleMargin = new Thickness(0, 2, 0, 0);
			// For example, a null TitleTextBrush falls back to TextBrush.
			coreChart.Foreground = Chart.TitleTextBrush ?? Chart.TextBrush;
			coreChart.TitleFontFamily = new System.Windows.Media.FontFamily(Chart.TitleFontName ?? Chart.FontName);
			// Font sizes are stored in points and converted to pixels for WPF.
			coreChart.TitleFontSize = Utilities.GetPixelsFromPoints(Chart.TitleFontSize ?? Chart.FontSize);
			bool fontBold = Chart.TitleFontBold ?? Chart.FontBold;
			coreChart.TitleFontWeight = fontBold ? FontWeights.Bold : FontWeights.Normal;
			bool fontItalic = Chart.TitleFontItalic ?? Chart.FontItalic;
			coreChart.TitleFontStyle = fontItalic ? FontStyles.Italic : FontStyles.Normal;
			
			// Label fonts take only the chart-wide settings, with no label-specific overrides.
			coreChart.LabelFontFamily = new System.Windows.Media.FontFamily(Chart.FontName);
			coreChart.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);
			coreChart.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
			coreChart.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

            // Clearing first keeps repeated calls from stacking legends; one is added back only
            // when ShowLegend is set.
            coreChart.Legends.Clear();
            if (Chart.ShowLegend)
                coreChart.Legends.Add(CreateLegend());
		}

		/// <summary>
		/// Builds the single legend, whose text settings fall back to the chart-wide ones in the
		/// same way as the title's.
		/// </summary>
		private IxvoTran.Charting.Wpf.ChartLegend CreateLegend()
		{
			var legend = new IxvoTran.Charting.Wpf.ChartLegend();
			legend.Background = Chart.LegendFill;
			legend.BorderBrush = Chart.LegendBorderBrush;
			legend.CornerRadius = new CornerRadius(0);
			// With no size given, the control's own border thickness stays. Otherwise the measure
			// is converted to pixels and used on all four sides.
			if (Chart.LegendBorderSize != null)
				legend.BorderThickness = new Thickness(Chart.LegendBorderSize.ConvertTo(MeasureUnit.Pixel).Amount);

			legend.Foreground = Chart.LegendTextBrush ?? Chart.TextBrush;
			legend.FontFamily = new System.Windows.Media.FontFamily(Chart.LegendFontName ?? Chart.FontName);
			legend.FontSize = Utilities.GetPixelsFromPoints(Chart.LegendFontSize ?? Chart.FontSize);
			bool fontBold = Chart.LegendFontBold ?? Chart.FontBold;
			legend.FontWeight = fontBold ? FontWeights.Bold : FontWeights.Normal;
			bool fontItalic = Chart.LegendFontItalic ?? Chart.FontItalic;
			legend.FontStyle = fontItalic ? FontStyles.Italic : FontStyles.Normal;

			// Maps each position to a dock side plus an alignment within it. The three right-hand
			// positions share Dock.Right and differ only in vertical alignment. A position not
			// listed leaves the default docking.
			switch (Chart.LegendPosition)
			{
				case LegendPosition.Left:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Left);
					legend.HorizontalAlignment = HorizontalAlignment.Left;
					legend.VerticalAlignment = VerticalAlignment.Center;
					break;
				case LegendPosition.Top:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Top);
					legend.HorizontalAlignment = HorizontalAlignment.Center;
					legend.VerticalAlignment = VerticalAlignment.Top;
					break;
				case LegendPosition.RightUp:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = HorizontalAlignment.Right;
					legend.VerticalAlignment = VerticalAlignment.Top;
					break;
				case LegendPosition.RightMiddle:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = HorizontalAlignment.Right;
					legend.VerticalAlignment = VerticalAlignment.Center;
					break;
				case LegendPosition.RightDown:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = HorizontalAlignment.Right;
					legend.VerticalAlignment = VerticalAlignment.Bottom;
					break;
				case LegendPosition.Bottom:
					Charting.Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Bottom);
					legend.HorizontalAlignment = HorizontalAlignment.Center;
					legend.VerticalAlignment = VerticalAlignment.Bottom;
					break;
			}

			return legend;
		}

		/// <summary>
		/// Rebuilds the series list: a fresh evaluation context prepared on the chart's worksheet
		/// at row and column 0, then one core series per model series, in model order.
		/// </summary>
		private void SetupChart(Charting.Wpf.Chart coreChart)
		{
			Workbook wkb = Chart.Worksheet.Workbook;
			evaluationContext = new EvaluationContext(wkb);
			evaluationContext.Prepare(Chart.Worksheet, 0, 0);

			coreChart.Series.Clear();			

			string[] labels = null;
			for (int i = 0; i < Chart.Series.Count; ++i)
			{
				var series = Chart.Series[i];
				// The core series is added before ApplySeriesProperties runs, and index i is
				// passed so that default titles and colors follow the series order.
				var coreSeries = CreateCoreSeries(coreChart, series);
				coreChart.Series.Add(coreSeries);
			    if (labels == null) labels = GetLabels(series);

				ApplySeriesProperties(series, coreSeries, i);
			}
		}

		/// <summary>
		/// Applies the settings shared by every chart kind after the subclass has created the
		/// series.
		/// </summary>
		protected virtual void ApplySeriesProperties(Series series, Charting.Wpf.ChartSeries coreSeries, int seriesIndex)
		{
			Workbook wkb = Chart.Worksheet.Workbook;
			var locale = wkb.Locale;

			// The title is chosen in this order: a numbered default when there is no name, then
			// the name expression, then the cell reference, then the literal name.
			if (string.IsNullOrEmpty(series.Name))
			{
				// The number in the title is 1-based, so the first series (index 0) is formatted
				// with 1.
				coreSeries.Title = string.Format(Chart.DefaultSeriesNameFormat, seriesIndex + 1);
			}
			else
			{
				var nameExp = series.NameExpression;
				if (nameExp != null)
				{
					var result = nameExp.Evaluate(evaluationContext);
					// A null or error result leaves the title unchanged; any other result is
					// converted to text with the workbook locale.
					if (result != null && !(result is Expressions.Error))
					{
						coreSeries.Title = ((IConvertible)result).ToString(locale);
					}
				}
				else
				{
					CellRef nameRef = series.NameRef;
					if (nameRef != null)
					{
						// A reference to a sheet that is not found falls back to the chart's own
						// worksheet.
						var worksheet = wkb.Worksheets[nameRef.SheetRef];
						if (worksheet == null)
							worksheet = Chart.Worksheet;

						// Only the displayed text of the reference's top-left cell becomes the
						// title.
						coreSeries.Title = worksheet.Cells[nameRef.Left, nameRef.Top].GetDisplayValue();
					}
					else
					{
						coreSeries.Title = series.Name;
					}
				}
			}

			// Fills are added only when CreateCoreSeries left none, so fills a subclass sets are
			// kept. Otherwise the series fill is used, or a default color chosen from the series
			// index and the series count.
			if (coreSeries.Fills.Count == 0)
            {
				if (series.Fill != null)
				{
					coreSeries.Fills.Add(series.Fill);
                }
                else
                {
					coreSeries.Fills.Add(new SolidColorBrush(Chart.GetDefaultColor(seriesIndex, Chart.Series.Count)));
                }
            }

			// Uses the series line size, or the chart default when the series has none, converted
			// to pixels.
			var pen = series.LineSize ?? Chart.DefaultLineSize;
			coreSeries.StrokeThickness = pen.ConvertTo(MeasureUnit.Pixel).Amount;

            // Strokes and the dash pattern are set only when the series defines them; otherwise
            // the core series keeps its own.
            if (series.LineBrush != null)
			{
				coreSeries.Strokes.Add(series.LineBrush);
			}

			if (series.LineStyle != null)
			{
				coreSeries.StrokeDashArray = series.LineStyle.Dashes;
			}

			// Series labels use the chart-wide font, matching the chart's label font.
			coreSeries.LabelFontFamily = new System.Windows.Media.FontFamily(Chart.FontName);
			coreSeries.LabelFontSize = Utilities.GetPixelsFromPoints(Chart.FontSize);
			coreSeries.LabelFontWeight = Chart.FontBold ? FontWeights.Bold : FontWeights.Normal;
			coreSeries.LabelFontStyle = Chart.FontItalic ? FontStyles.Italic : FontStyles.Normal;

		}

		/// <summary>
		/// Creates the kind of core series that matches the subclass's chart type. It is called
		/// after the evaluation context exists, so the data readers below work from it.
		/// </summary>
		abstract protected Charting.Wpf.ChartSeries CreateCoreSeries(Charting.Wpf.Chart chart, Series series);

		/// <summary>
		/// Returns one number per cell: a single-column range gives one value per row, and a wider
		/// range gives one value per column of its top row. Absent or non-numeric cells stay 0. For
		/// example, B3:B6 gives 4 values, and a number in B5 lands at index 5 - 3 = 2.
		/// </summary>
		protected double[] GetValues(Series series)
        {
            Workbook wkb = Chart.Worksheet.Workbook;

            Expressions.Expression exp = series.ValuesExpression;
            object val = null;
            CellRef valueRef = null;
            // An expression takes precedence over the stored reference. If it evaluates to a
            // reference, those cells are read; otherwise its raw value is kept for the array case.
            if (exp != null)
            {
                val = exp.EvaluateRaw(evaluationContext);
                if (val is Expressions.Reference)
                {
                    valueRef = ((Expressions.Reference)val).Value;
                }
            }
            else if (!string.IsNullOrEmpty(series.Values))
            {
				valueRef = series.ValuesRef;
            }

            if (valueRef != null)
            {
                // When the sheet is not in the workbook nothing is read, and the method falls
                // through to the empty array.
                Worksheet worksheet = wkb.Worksheets[valueRef.SheetRef];
                if (worksheet != null)
                {
                    // Only stored cells inside the range are visited, so empty cells leave their
                    // slot at 0.
                    var cells = worksheet.CellStorage.Where(cell => valueRef.Contains(cell.Column, cell.Row));
                    double[] result = null;
                    if (valueRef.Width == 1)
                    {
                        result = new double[valueRef.Height];
                        foreach (var cell in cells)
                        {
                            if (cell.Value is Expressions.Numeric)
                            {
                                result[cell.Row - valueRef.Top] = ((Expressions.Numeric)cell.Value).Value;
                            }
                        }
                    }
                    else
                    {
                        result = new double[valueRef.Width];
                        foreach (var cell in cells)
                        {
                            if (cell.Row == valueRef.Top && cell.Value is Expressions.Numeric)
                            {
                                result[cell.Column - valueRef.Left] = ((Expressions.Numeric)cell.Value).Value;
                            }
                        }
                    }

                    return result;
                }
            }
            else if (val is Expressions.Matrix)
            {
                var m = (Expressions.Matrix)val;
                // Reads element [i, 0] for each i below Columns, one value per column index;
                // non-numeric entries stay 0.
                if (m.Columns > 0 && m.Rows > 0)
                {
                    var result = new double[m.Columns];
                    for (int i = 0; i < m.Columns; ++i)
                    {
                        var a = m.Value[i, 0];
                        if (a is Expressions.Numeric)
                        {
                            result[i] = ((Expressions.Numeric)a).Value;
                        }
                    }

                    return result;
                }
            }

            // With no usable source the result is an empty array, not null.
            return new double[] { };
        }

		/// <summary>
		/// Reads the label range as numeric x coordinates, resolving the range and the sheet as
		/// GetValues does. One stored non-numeric cell makes the whole result null, so callers can
		/// tell the labels are not numbers. Cells that are not stored stay 0.
		/// </summary>
		protected double[] GetXValues(Series series)
		{
			Workbook wkb = Chart.Worksheet.Workbook;

			Expressions.Expression exp = series.LabelsExpression;
			object val = null;
			CellRef cellRef = null;
			if (exp != null)
			{
				val = exp.EvaluateRaw(evaluationContext);
				if (val is Expressions.Reference)
					cellRef = ((Expressions.Reference)val).Value;
			}
			else if (!string.IsNullOrEmpty(series.Labels))
			{
				cellRef = series.LabelsRef;
			}

			if (cellRef != null)
			{
				Worksheet worksheet = wkb.Worksheets[cellRef.SheetRef];
				if (worksheet != null)
				{
					var cells = worksheet.CellStorage.Where(cell =>
						cellRef.Left <= cell.Column && cell.Column <= cellRef.Right &&
						cellRef.Top <= cell.Row && cell.Row <= cellRef.Bottom);
					double[] result = null;
					if (cellRef.Width == 1)
					{
						result = new double[cellRef.Height];
						foreach (var cell in cells)
						{
							if (cell.Value is Expressions.Numeric)
								result[cell.Row - cellRef.Top] = ((Expressions.Numeric)cell.Value).Value;
							else
							{
								// A single text cell, such as a category name, is enough to
								// discard every x value.
								result = null;
								break;
							}
						}
					}
					else
					{
						result = new double[cellRef.Width];
						foreach (var cell in cells)
						{
							if (cell.Value is Expressions.Numeric)
								result[cell.Column - cellRef.Left] = ((Expressions.Numeric)cell.Value).Value;
							else
							{
								result = null;
								break;
							}
						}
					}

					return result;
				}
			}
			else if (val is Expressions.Matrix)
			{
				var m = (Expressions.Matrix)val;
				if (m.Columns > 0 && m.Rows > 0)
				{
					var result = new double[m.Columns];
					for (int i = 0; i < m.Columns; ++i)
					{
						var a = m.Value[i, 0];
						if (a is Expressions.Numeric)
							result[i] = ((Expressions.Numeric)a).Value;
						else
						{
							result = null;
							break;
						}
					}

					return result;
				}
			}

			// Returning null, unlike GetValues, signals that no numeric x data exists.
			return null;
		}

		/// <summary>
		/// Returns the display text of each cell in the label range, reading every position through
		/// the Cells indexer. A single column gives one label per row, and a wider range gives one
		/// per column of the top row.
		/// </summary>
		protected string[] GetLabels(Series series)
        {
            Workbook wkb = Chart.Worksheet.Workbook;
            var locale = wkb.Locale;

            Expressions.Expression exp = series.LabelsExpression;
            object val = null;
            CellRef cellRef = null;
            if (exp != null)
            {
                val = exp.EvaluateRaw(evaluationContext);
                if (val is Expressions.Reference)
                    cellRef = ((Expressions.Reference)val).Value;
            }
			else if (!string.IsNullOrEmpty(series.Labels))
            {
				cellRef = series.LabelsRef;
            }

            if (cellRef != null)
            {
                Worksheet worksheet = wkb.Worksheets[cellRef.SheetRef];
                if (worksheet != null)
                {
                    string[] result = null;
                    if (cellRef.Width == 1)
                    {
                        result = new string[cellRef.Height];
                        // For example, A2:A4 gives three labels from rows 2, 3 and 4, at indices 0
                        // to 2.
                        for (int i = cellRef.Top; i <= cellRef.Bottom; ++i)
                        {
                            Cell cell = worksheet.Cells[cellRef.Left, i];
                            var text = cell.GetDisplayValue();
                            // A null display value becomes an empty string, so the label count
                            // always matches the range size.
                            result[i - cellRef.Top] = text != null ? text : "";
                        }
                    }
                    else
                    {
                        result = new string[cellRef.Width];
                        for (int i = cellRef.Left; i <= cellRef.Right; ++i)
                        {
                            Cell cell = worksheet.Cells[i, cellRef.Top];
                            var text = cell.GetDisplayValue();
                            result[i - cellRef.Left] = text != null ? text : "";
                        }
                    }

                    return result;
                }
            }
            else if (val is Expressions.Matrix)
            {
                var m = (Expressions.Matrix)val;
                if (m.Columns > 0 && m.Rows > 0)
                {
                    var result = new string[m.Columns];
                    for (int i = 0; i < m.Columns; ++i)
                    {
                        var a = m.Value[i, 0];
                        // Null array entries leave a null label; the others are converted with the
                        // workbook locale.
                        if (a != null)
                        {
                            result[i] = ((IConvertible)a).ToString(locale);
                        }
                    }

                    return result;
                }
            }

            // Null when there is no source or the sheet is missing.
            return null;
        }

		/// <summary>
		/// Fills an array with start, start + 1 and so on; for example, size 3 from 1 gives {1, 2,
		/// 3}, and size 0 gives an empty array.
		/// </summary>
		protected double[] GetConsecutiveValues(int arraySize, double start)
		{
			var result = new double[arraySize];
			var j = 0;
			while (j < arraySize)
			{
				result[j] = start + j;
				j++;
			}

			return result;
		}

		virtual protected bool IsHorizontal() { return false; }

		protected Chart Chart { get { return chart; } set { chart = value; } }
	}
}
