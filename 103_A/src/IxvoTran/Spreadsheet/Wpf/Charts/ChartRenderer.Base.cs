/*
 * Maps a spreadsheet chart model onto a WPF chart control. Initialize builds one WPF series for
 * each model series, using the subclass's abstract factory, and then styles each one. Update
 * copies chart-wide appearance: background, title fonts, label fonts and legend. GetValues,
 * GetNumericLabels and GetLabels read series data, either from an evaluated expression or from a
 * stored cell reference. They share one ExpressionContext, and that context is created during
 * Initialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using IxvoTran.Spreadsheet.Wpf.Charts;
using IxvoTran.Spreadsheet.Wpf.Expressions;

using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	using Wpf = IxvoTran.Charting.Wpf;

	/// <summary>
	/// Subclasses supply the concrete WPF series type through the abstract CreateWpfSeries overload
	/// and can extend InitializeWpfSeries. The base class holds the model chart and the shared
	/// expression context.
	/// </summary>
	abstract class ChartRenderer
	{
		protected Chart Chart
		{
			get { return chart; }
			set { chart = value; }
		}

		public ChartRenderer(Chart chart)
		{
			Chart = chart;
		}

		/// <summary>
		/// In this base class, Initialize only builds the series and applies per-series styling.
		/// Chart-wide appearance is applied separately by Update.
		/// </summary>
		protected internal virtual void Initialize(Wpf.Chart wpfChart)
		{
			CreateWpfSeries(wpfChart);
		}

		/// <summary>
		/// The private CreateWpfSeries calls this once per model series, in model order. It adds
		/// the returned series to the chart before InitializeWpfSeries styles it.
		/// </summary>
		protected abstract Wpf.ChartSeries CreateWpfSeries(Wpf.Chart wpfChart, Series chartSeries);

		protected internal virtual void Update(Wpf.Chart wpfChart)
		{
			wpfChart.CornerRadius = new System.Windows.CornerRadius(0);
			wpfChart.Background = Chart.Fill;

			// Chart title.
			wpfChart.Title = Chart.Title;
			wpfChart.PlotAreaMargin = new System.Windows.Thickness(2);

			wpfChart.TitleMargin = new System.Windows.Thickness(0, 2, 0, 0);
			// Each title setting falls back to the matching chart-wide setting when its own
			// nullable value is absent. For example, a null TitleFontSize uses FontSize, and both
			// pass through ToWpfTextSize.
			wpfChart.Foreground = Chart.TitleTextBrush ?? Chart.TextBrush;
			wpfChart.TitleFontFamily = new System.Windows.Media.FontFamily(Chart.TitleFontName ?? Chart.FontName);
			wpfChart.TitleFontSize = Chart.TitleFontSize.HasValue ? Chart.TitleFontSize.Value.ToWpfTextSize() : Chart.FontSize.ToWpfTextSize();

			bool titleFontBold = Chart.TitleFontBold.HasValue ? Chart.TitleFontBold.Value : Chart.FontBold;
			wpfChart.TitleFontWeight = titleFontBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;

			bool titleFontItalic = Chart.TitleFontItalic.HasValue ? Chart.TitleFontItalic.Value : Chart.FontItalic;
			wpfChart.TitleFontStyle = titleFontItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

			// Series labels.
			wpfChart.LabelFontFamily = new System.Windows.Media.FontFamily(Chart.FontName);
			wpfChart.LabelFontSize = Chart.FontSize.ToWpfTextSize();
			wpfChart.LabelFontWeight = Chart.FontBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
			wpfChart.LabelFontStyle = Chart.FontItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

			// Legend.
			wpfChart.Legends.Clear();
			if (Chart.ShowLegend)
				wpfChart.Legends.Add(CreateLegend());
		}

		/// <summary>
		/// Every legend property follows the same rule as the title: the legend-specific value when
		/// set, otherwise the chart-wide one.
		/// </summary>
		private Wpf.ChartLegend CreateLegend()
		{
			Wpf.ChartLegend legend = new Wpf.ChartLegend();

			legend.Background = Chart.LegendFill;
			legend.BorderBrush = Chart.LegendBorderBrush;
			legend.CornerRadius = new System.Windows.CornerRadius(0);
			// Border thickness is assigned only when a size exists, converted to pixels. Otherwise
			// the control's own default thickness stays.
			if (Chart.LegendBorderSize != null)
				legend.BorderThickness = new System.Windows.Thickness(Chart.LegendBorderSize.ConvertTo(MeasureUnit.Pixel).Amount);

			legend.Foreground = Chart.LegendTextBrush ?? Chart.TextBrush;
			legend.FontFamily = new System.Windows.Media.FontFamily(Chart.LegendFontName ?? Chart.FontName);
			legend.FontSize = (Chart.LegendFontSize.HasValue ? Chart.LegendFontSize.Value : Chart.FontSize).ToWpfTextSize();

			bool fontBold = Chart.LegendFontBold.HasValue ? Chart.LegendFontBold.Value : Chart.FontBold;
			legend.FontWeight = fontBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;

			bool fontItalic = Chart.LegendFontItalic.HasValue ? Chart.LegendFontItalic.Value : Chart.FontItalic;
			legend.FontStyle = fontItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;

			// Dock chooses which side of the layout panel holds the legend, and the alignments
			// place it within that side. A LegendPosition value not listed here leaves dock and
			// alignment untouched.
			switch (Chart.LegendPosition)
			{
				case LegendPosition.Left:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Left);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					break;

				case LegendPosition.Top:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Top);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Top;
					break;

				case LegendPosition.RightUp:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Top;
					break;

				case LegendPosition.RightMiddle:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Center;
					break;

				case LegendPosition.RightDown:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Right);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
					break;

				case LegendPosition.Bottom:
					Wpf.LayoutPanel.SetDock(legend, System.Windows.Controls.Dock.Bottom);
					legend.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
					legend.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
					break;
			}

			return legend;
		}

		/// <summary>
		/// Creates the expression context anchored at cell 0,0 of the chart's own worksheet. The
		/// series initialisation and the data readers evaluate against this context. It is replaced
		/// each time this runs.
		/// </summary>
		private void CreateWpfSeries(Wpf.Chart wpfChart)
		{
			Workbook workbook = this.Chart.Worksheet.Workbook;
			exprContext = new ExpressionContext(workbook);
			exprContext.SetSource(this.Chart.Worksheet, 0, 0);

			wpfChart.Series.Clear();
			string[] labels = null;
			// k is the zero-based series position, used later for default names and colours.
			int k = 0;
			foreach (Series series in this.Chart.Series)
			{
				Wpf.ChartSeries wpfSeries = this.CreateWpfSeries(wpfChart, series);
				wpfChart.Series.Add(wpfSeries);

				if (labels == null)
					labels = this.GetLabels(series);

				this.InitializeWpfSeries(series, wpfSeries, k);
				k++;
			}
		}

		/// <summary>
		/// The title is resolved in this order: default format, then name expression, then cell
		/// reference, then literal name. Fill, stroke and label fonts follow.
		/// </summary>
		protected virtual void InitializeWpfSeries(Series chartSeries, Wpf.ChartSeries wpfSeries, int serAndLabelsOffset)
		{
			Workbook workbook = this.Chart.Worksheet.Workbook;
			CultureInfo locale = workbook.Locale;

			// An unnamed series gets DefaultSeriesNameFormat with a one-based index. For example,
			// the third series (offset 2) formats with 3.
			if (string.IsNullOrEmpty(chartSeries.Name))
			{
				wpfSeries.Title = string.Format(
					this.Chart.DefaultSeriesNameFormat,
					serAndLabelsOffset + 1);
			}
			else
			{
				SeriesValueExpression nameExpr = chartSeries.NameExpression;
				if (nameExpr != null)
				{
					object nameValue = nameExpr.EvaluateValue(exprContext);
					// A null or Error result leaves the title unset. Other values are converted
					// with the workbook's locale.
					if (nameValue != null && !(nameValue is Error))
						wpfSeries.Title = ((IConvertible)nameValue).ToString(locale);
				}
				else
				{
					CellRef nameRef = chartSeries.NameRef;
					if (CellRef.IsNotNullOrEmpty(nameRef))
					{
						Worksheet sheet = workbook.Worksheets[nameRef.SheetRef];
						// A reference whose sheet isn't found in the workbook falls back to the
						// chart's own worksheet.
						if (sheet == null) sheet = this.Chart.Worksheet;
						// Only the reference's top-left cell supplies the title. Cells are indexed
						// column first, then row.
						wpfSeries.Title = sheet.Cells[nameRef.Left, nameRef.Top].GetString();
					}
					else
					{
						wpfSeries.Title = chartSeries.Name;
					}
				}
			}

			// Fills already present after series creation are kept. Otherwise the series gets the
			// model fill, or a colour generated from its position and the total series count.
			if (wpfSeries.Fills.Count == 0)
			{
				if (chartSeries.Fill != null)
					wpfSeries.Fills.Add(chartSeries.Fill);
				else
					wpfSeries.Fills.Add(new System.Windows.Media.SolidColorBrush(this.Chart.GetSeriesColor(serAndLabelsOffset, this.Chart.Series.Count)));
			}

			// Without a series line size, the chart default is used, converted to pixels for WPF.
			Measure lineSize = chartSeries.LineSize ?? this.Chart.DefaultLineSize;
			wpfSeries.StrokeThickness = lineSize.ConvertTo(MeasureUnit.Pixel).Amount;

			if (chartSeries.LineBrush != null)
				wpfSeries.Strokes.Add(chartSeries.LineBrush);

			if (chartSeries.LineStyle != null)
				wpfSeries.StrokeDashArray = chartSeries.LineStyle.Dashes;

			// Series labels.
			wpfSeries.LabelFontFamily = new System.Windows.Media.FontFamily(this.Chart.FontName);
			wpfSeries.LabelFontSize = this.Chart.FontSize.ToWpfTextSize();
			wpfSeries.LabelFontWeight = this.Chart.FontBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
			wpfSeries.LabelFontStyle = this.Chart.FontItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
		}

		/// <summary>
		/// An expression result that is a Reference is read from cells, while an ExpressionList is
		/// read from its first row. If nothing resolves, or the referenced sheet is missing, the
		/// method returns an empty array.
		/// </summary>
		protected double[] GetValues(Series chartSeries)
		{
			Workbook workbook = this.Chart.Worksheet.Workbook;
			SeriesValueExpression valueExpr = chartSeries.ValuesExpression;
			object exprVal = null;

			CellRef valuesRef = null;
			if (valueExpr != null)
			{
				exprVal = valueExpr.Evaluate(exprContext);
				if (exprVal is Reference)
					valuesRef = ((Reference)exprVal).Value;
			}
			else
			{
				if (!string.IsNullOrEmpty(chartSeries.Values))
					valuesRef = chartSeries.ValuesRef;
			}

			if (CellRef.IsNotNullOrEmpty(valuesRef))
			{
				Worksheet sheet = workbook.Worksheets[valuesRef.SheetRef];
				if (sheet != null)
				{
					// Only stored cells are scanned. Their order doesn't matter because each
					// value's index comes from its own row or column.
					IEnumerable<CellData> cells = sheet.CellStorage
						.Where(c => valuesRef.IncludesCell(c.Column, c.Row));

					double[] values = null;
					// A one-column range is read down its rows; any wider range is read along the
					// columns of its first row.
					if (valuesRef.Width == 1)
					{
						// Slots for empty or non-numeric cells stay 0. For example, A1:A3 with
						// text in A2 gives [A1, 0, A3].
						values = new double[valuesRef.Height];
						foreach (CellData cell in cells)
						{
							if (cell.Value is Numeric)
								values[cell.Row - valuesRef.Top] = ((Numeric)cell.Value).Value;
						}
					}
					else
					{
						// For a range like B2:D4, this gives three slots taken from B2, C2 and D2.
						// Cells in lower rows are ignored.
						values = new double[valuesRef.Width];
						foreach (CellData cell in cells)
						{
							if (cell.Row == valuesRef.Top && cell.Value is Numeric)
								values[cell.Column - valuesRef.Left] = ((Numeric)cell.Value).Value;
						}
					}

					return values;
				}
			}
			else if (exprVal is ExpressionList)
			{
				ExpressionList seriesValues = (ExpressionList)exprVal;
				// List items are read along the first row, with the column as the first index.
				// Non-numeric items stay 0.
				if (seriesValues.Columns > 0 && seriesValues.Rows > 0)
				{
					double[] values = new double[seriesValues.Columns];
					for (int i = 0; i < seriesValues.Columns; i++)
					{
						Base val = seriesValues.Value[i, 0];
						if (val is Numeric)
							values[i] = ((Numeric)val).Value;
					}

					return values;
				}
			}

			return new double[0];
		}

		/// <summary>
		/// Resolves labels the same way GetValues resolves values. The difference is that any
		/// non-numeric stored cell or list item makes the whole result null. When nothing resolves,
		/// the result is also null rather than an empty array.
		/// </summary>
		protected double[] GetNumericLabels(Series chartSeries)
		{
			Workbook workbook = this.Chart.Worksheet.Workbook;
			SeriesValueExpression labelsExpr = chartSeries.LabelsExpression;
			object exprVal = null;

			CellRef labelsRef = null;
			if (labelsExpr != null)
			{
				exprVal = labelsExpr.Evaluate(exprContext);
				if (exprVal is Reference)
					labelsRef = ((Reference)exprVal).Value;
			}
			else
			{
				if (!string.IsNullOrEmpty(chartSeries.Labels))
					labelsRef = chartSeries.LabelsRef;
			}

			if (CellRef.IsNotNullOrEmpty(labelsRef))
			{
				Worksheet sheet = workbook.Worksheets[labelsRef.SheetRef];
				if (sheet != null)
				{
					IEnumerable<CellData> cells = sheet.CellStorage
						.Where(c => labelsRef.Left <= c.Column && c.Column <= labelsRef.Right &&
							labelsRef.Top <= c.Row && c.Row <= labelsRef.Bottom);

					double[] labels = null;
					// Empty cells are absent from storage and so keep 0. Only stored cells that
					// hold non-numeric values cause the null result.
					if (labelsRef.Width == 1)
					{
						labels = new double[labelsRef.Height];
						foreach (CellData cell in cells)
						{
							if (!(cell.Value is Numeric))
							{
								labels = null;
								break;
							}

							labels[cell.Row - labelsRef.Top] = ((Numeric)cell.Value).Value;
						}
					}
					else
					{
						labels = new double[labelsRef.Width];
						foreach (CellData cell in cells)
						{
							if (!(cell.Value is Numeric))
							{
								labels = null;
								break;
							}

							labels[cell.Column - labelsRef.Left] = ((Numeric)cell.Value).Value;
						}
					}

					return labels;
				}
			}
			else if (exprVal is ExpressionList)
			{
				ExpressionList seriesLabels = (ExpressionList)exprVal;
				if (seriesLabels.Columns > 0 && seriesLabels.Rows > 0)
				{
					double[] labels = new double[seriesLabels.Columns];
					for (int i = 0; i < seriesLabels.Columns; i++)
					{
						Base val = seriesLabels.Value[i, 0];
						if (!(val is Numeric))
						{
							labels = null;
							break;
						}

						labels[i] = ((Numeric)val).Value;
					}

					return labels;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns text labels. Unlike the numeric readers, it visits every cell in the range
		/// through sheet.Cells, so empty cells become "" instead of being skipped. Returns null
		/// when nothing resolves or the sheet is missing.
		/// </summary>
		protected string[] GetLabels(Series chartSeries)
		{
			Workbook workbook = this.Chart.Worksheet.Workbook;
			CultureInfo locale = workbook.Locale;

			SeriesValueExpression labelsExpr = chartSeries.LabelsExpression;
			object exprVal = null;

			CellRef labelsRef = null;
			if (labelsExpr != null)
			{
				exprVal = labelsExpr.Evaluate(exprContext);
				if (exprVal is Reference)
					labelsRef = ((Reference)exprVal).Value;
			}
			else
			{
				if (!string.IsNullOrEmpty(chartSeries.Labels))
					labelsRef = chartSeries.LabelsRef;
			}

			if (CellRef.IsNotNullOrEmpty(labelsRef))
			{
				Worksheet sheet = workbook.Worksheets[labelsRef.SheetRef];
				if (sheet != null)
				{
					string[] labels = null;
					if (labelsRef.Width == 1)
					{
						labels = new string[labelsRef.Height];
						int rows = labelsRef.Top;
						while (rows <= labelsRef.Bottom)
						{
							Cell cell = sheet.Cells[labelsRef.Left, rows];
							labels[rows - labelsRef.Top] = cell.GetString() ?? "";
							rows++;
						}
					}
					else
					{
						labels = new string[labelsRef.Width];
						// A wider range reads its top row from left to right. For example, B2:D2
						// yields three strings.
						for (int dy = labelsRef.Left; dy <= labelsRef.Right; dy++)
						{
							Cell cell = sheet.Cells[dy, labelsRef.Top];
							labels[dy - labelsRef.Left] = cell.GetString() ?? "";
						}
					}

					return labels;
				}
			}
			else if (exprVal is ExpressionList)
			{
				ExpressionList seriesLabels = (ExpressionList)exprVal;
				if (seriesLabels.Columns > 0 && seriesLabels.Rows > 0)
				{
					string[] labels = new string[seriesLabels.Columns];
					for (int i = 0; i < seriesLabels.Columns; i++)
					{
						Base val = seriesLabels.Value[i, 0];
						// Null list items stay null in the array. Other items are converted with
						// the workbook's locale.
						if (val != null)
							labels[i] = ((IConvertible)val).ToString(locale);
					}

					return labels;
				}
			}

			return null;
		}

		/// <summary>
		/// Produces consecutive numbers. For example, count 3 with start 1 gives [1, 2, 3], and
		/// count 0 gives an empty array.
		/// </summary>
		protected double[] CreateValues(int count, double start)
		{
			double[] values = new double[count];
			for (int i = 0; i < count; i++)
				values[i] = start + i;

			return values;
		}

		/// <summary>
		/// False in this base class. Subclasses may override it.
		/// </summary>
		protected virtual bool MinAutomatic
		{
			get { return false; }
		}

		private Chart chart;
		/// <summary>
		/// Null until Initialize has run CreateWpfSeries. Expression evaluation in the data readers
		/// depends on it.
		/// </summary>
		private ExpressionContext exprContext;
	}
}
