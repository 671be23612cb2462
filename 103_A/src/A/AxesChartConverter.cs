/*
 * Converts a spreadsheet chart with a category axis and a value axis into a core axes chart.
 * SetCoreChartProperties rebuilds both axes from the spreadsheet axis settings and copies the
 * plot-area styling. AddDataToCoreChart lets the base fill the series, then totals the values at
 * each index. For types marked as stacked it rescales those values to percentages, and it then
 * sizes the value axis from the data range. CalculateSums fills the three fields, and
 * ConvertToPercentages and the stacked range loop read them, so it must run first. IsHorizontal,
 * supplied by derived classes, picks XData or YData as the value data throughout.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace A {
	/// <summary>
	/// Base for charts with a value axis and a category axis; derived classes decide through IsHorizontal
	/// whether values run along the X axis (horizontal bars) or the Y axis.
	/// </summary>
	internal abstract class AxesChartConverter : GWV {
		/// <summary>The maximum number of values across all series.</summary>
		private int maxValueCount;
		/// <summary>Contains the sum of the absolute values of all series at each index.</summary>
		private double[] absoluteSums; 
		/// <summary>Stores the sum of all negative values of all series at each index.</summary>
		private double[] negativeSums;

		public AxesChartConverter(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart) : base(chart) {

		}

		protected internal override void SetCoreChartProperties(IxvoTran.Charting.Wpf.Chart chart) {
			base.SetCoreChartProperties(chart);
			IxvoTran.Charting.Wpf.AxesChart axesChart = (IxvoTran.Charting.Wpf.AxesChart)chart;

			// The existing axes should be cleared before adding the new ones.
			CreateAxes(axesChart);

			axesChart.PlotAreaFill = Chart.PlotFill;
			// A set border brush also sets the stroke thickness, which defaults to 1 pixel when
			// PlotBorderSize is null.
			if (Chart.PlotBorderBrush != null) {
				axesChart.PlotAreaStroke = Chart.PlotBorderBrush;
				axesChart.PlotAreaStrokeThickness = new Thickness(Chart.PlotBorderSize == null ? 1d : Chart.PlotBorderSize.ConvertToPixels());
			}
		}

		protected internal override void AddDataToCoreChart(IxvoTran.Charting.Wpf.Chart chart) {
			base.AddDataToCoreChart(chart);
			// The base call must come first because the sums read the series data it adds, and the
			// sums must exist before the percentage conversion and the stacked range loop use
			// them.
			CalculateSums(chart);
			if (IsStacked()) {
				ConvertToPercentages(chart);
			}

			IxvoTran.Charting.Wpf.AxesChart axesChart = (IxvoTran.Charting.Wpf.AxesChart)chart;

			// Stacked and 100% stacked bar charts require the YAxes to show the sum of the 
			// series values.
			bool stacked = Chart.Type.ToString().Contains("Stacked");
			double min = double.MaxValue;
			double max = double.MinValue;
			// For each index the low end is the negative sum, and absolute plus negative sum is
			// the positive sum. Example: series [3,-2] and [1] give absoluteSums [4,2] and
			// negativeSums [0,-2], so min -2 and max 4. With no values min stays double.MaxValue
			// and max stays double.MinValue, and SetupValueAxis clamps both to 0.
			if (stacked) {
				for (int i = 0; i < this.absoluteSums.Length; ++i) {
					double k = this.absoluteSums[i];
					double j = this.negativeSums[i];
					min = Math.Min(min, j);
					max = Math.Max(max, k + j);
				}
			}
			else {
				// Unstacked charts take the range over every single value of every series.
				foreach (ChartSeries chartSeries in chart.Series) {
					IxvoTran.Charting.Wpf.AxesSeries series = (IxvoTran.Charting.Wpf.AxesSeries)chartSeries;
					if (series != null) {
						foreach (double value in IsHorizontal() ? series.XData : series.YData) {
							min = Math.Min(min, value);
							max = Math.Max(max, value);
						}
					}
				}
			}

			// The value axis always takes the spreadsheet Y settings, whichever core axis it is.
			SetupValueAxis(IsHorizontal() ? axesChart.XAxes[0] : axesChart.YAxes[0], min, max, Chart.YAxisSettings, IsStacked());
			var ax = IsHorizontal() ? axesChart.YAxes[0] : axesChart.XAxes[0];
			// With more than one series, the category axis gets one interval per series.
			if (axesChart.Series.Count > 1) {
				ax.IntervalCount = axesChart.Series.Count;
			}

			// Because the values on the axis are numeric they should be bound to
			// the category names, otherwise the labels will be shown for all ticks,
			// including minor ones.
			ax.Labels = GetCategoryNames(Chart);
			// Null labels, from a chart with no series, fall back to AutoScale.
			if (ax.Labels != null) {
				ax.LabelType = IxvoTran.Charting.Wpf.LabelType.CustomText;
			}
			else {
				ax.LabelType = IxvoTran.Charting.Wpf.LabelType.AutoScale;
			}
		}

		/// <summary>
		/// Names come from the first series only.
		/// </summary>
		private string[] GetCategoryNames(IxvoTran.Spreadsheet.Wpf.Charts.Chart chart) {
			if (chart.Series.Count > 0) {
				return VQ(chart.Series[0]);
			}

			return null;
		}

		/// <summary>
		/// Clears both collections and adds one new axis to each, so XAxes[0] and YAxes[0] always
		/// exist afterwards. Title brushes fall back to the chart text brush. For horizontal charts
		/// the core X axis takes the Y settings' brush, and the core Y axis takes the X settings'
		/// brush.
		/// </summary>
		private void CreateAxes(IxvoTran.Charting.Wpf.AxesChart chart) {
			// Binding converter that lets the axes inherit the plot border
			// thickness of the chart.
			var mvc = new MeasureValueConverter();
			chart.XAxes.Clear();
			chart.YAxes.Clear();
			var xax = new IxvoTran.Charting.Wpf.Axis();
			var yax = new IxvoTran.Charting.Wpf.Axis();
			chart.XAxes.Add(xax);
			chart.YAxes.Add(yax);
			xax.SetBinding(IxvoTran.Charting.Wpf.Axis.StrokeProperty,
				new Binding("PlotAreaStroke") { Source = Chart });
			yax.SetBinding(IxvoTran.Charting.Wpf.Axis.StrokeProperty,
				new Binding("PlotAreaStroke") { Source = Chart });
			xax.SetBinding(IxvoTran.Charting.Wpf.Axis.StrokeThicknessProperty,
				new Binding("PlotAreaStrokeThickness")
					{ Source = Chart, Converter = mvc });
			yax.SetBinding(IxvoTran.Charting.Wpf.Axis.StrokeThicknessProperty,
				new Binding("PlotAreaStrokeThickness")
					{ Source = Chart, Converter = mvc });
			xax.TitleStroke = (IsHorizontal() ? Chart.YAxisSettings.TitleTextBrush : Chart.XAxisSettings.TitleTextBrush) ?? Chart.TextBrush;
			yax.TitleStroke = (IsHorizontal() ? Chart.XAxisSettings.TitleTextBrush : Chart.YAxisSettings.TitleTextBrush) ?? Chart.TextBrush;

			xax.LabelStroke = Chart.TextBrush;
			yax.LabelStroke = Chart.TextBrush;

			// yAxis receives the spreadsheet X settings. It is the core X axis for vertical charts
			// and the core Y axis for horizontal charts, where categories run vertically.
			IxvoTran.Charting.Wpf.Axis yAxis = IsHorizontal() ? yax : xax;
			IxvoTran.Charting.Wpf.Axis xAxis = IsHorizontal() ? xax : yax;

			IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings xAS = Chart.XAxisSettings;
			IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings yAS = Chart.YAxisSettings;
			if (xAS.Title != null) {
				yAxis.Title = xAS.Title;
				yAxis.TitleFontFamily = new FontFamily(xAS.TitleFontName ?? Chart.FontName);
				yAxis.TitleFontSize = IxvoTran.Spreadsheet.Wpf.Utilities.GetPixelsFromPoints(xAS.TitleFontSize ?? Chart.FontSize);
				bool bold = xAS.TitleFontBold ?? Chart.FontBold;
				yAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
				bool italic = xAS.TitleFontItalic ?? Chart.FontItalic;
				yAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
			}
			else {
				yAxis.Title = "";
			}

			// A major tick is 4 units long, or 0 to hide it.
			yAxis.Tick = xAS.ShowMajorTicks ? 4d : 0d;
			
			yAxis.LabelFontFamily = new FontFamily(Chart.FontName);
			yAxis.LabelFontSize = IxvoTran.Spreadsheet.Wpf.Utilities.GetPixelsFromPoints(Chart.FontSize);

			if (yAS.Title != null) {
				xAxis.Title = yAS.Title;
				xAxis.TitleFontFamily = new FontFamily(yAS.TitleFontName ?? Chart.FontName);
				xAxis.TitleFontSize = IxvoTran.Spreadsheet.Wpf.Utilities.GetPixelsFromPoints(yAS.TitleFontSize ?? Chart.FontSize);
				bool bold = yAS.TitleFontBold ?? Chart.FontBold;
				xAxis.TitleFontWeight = bold ? FontWeights.Bold : FontWeights.Normal;
				bool italic = yAS.TitleFontItalic ?? Chart.FontItalic;
				xAxis.TitleFontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
			}
			else {
				xAxis.Title = "";
			}

			xAxis.Tick = yAS.ShowMajorTicks ? 4d : 0d;

			xAxis.LabelFontFamily = new FontFamily(Chart.FontName);
			xAxis.LabelFontSize = IxvoTran.Spreadsheet.Wpf.Utilities.GetPixelsFromPoints(Chart.FontSize);

			// Both flags give Crossed, X alone gives Vertical, Y alone gives Horizontal, and
			// neither gives None.
			if (Chart.XAxisSettings.ShowMajorGridLines && Chart.YAxisSettings.ShowMajorGridLines) {
				chart.GridType = IxvoTran.Charting.Wpf.GridType.Crossed;
			}
			else if (Chart.XAxisSettings.ShowMajorGridLines) {
				chart.GridType = IxvoTran.Charting.Wpf.GridType.Vertical;
			}
			else if (Chart.YAxisSettings.ShowMajorGridLines) {
				chart.GridType = IxvoTran.Charting.Wpf.GridType.Horizontal;
			}
			else {
				chart.GridType = IxvoTran.Charting.Wpf.GridType.None;
			}

			// The fill list always ends with Transparent, preceded by GridFillBrush when one is
			// set.
			chart.GridFills = new List<Brush>();
			if (Chart.GridFillBrush != null) {
				chart.GridFills.Add(Chart.GridFillBrush);
			}
			chart.GridFills.Add(Brushes.Transparent);

			// Strokes are set only when a grid is shown, and a null GridLineSize keeps the
			// existing thickness.
			if (chart.GridType != IxvoTran.Charting.Wpf.GridType.None) {
				chart.GridStrokes = new List<Brush> { Chart.GridLineBrush };

				if (Chart.GridLineSize != null) {
					chart.GridStrokeThickness = Chart.GridLineSize.ConvertToPixels();
				}
			}
		}

		/// <summary>
		/// Looks up the ChartType member named by the current type and reports whether it carries a
		/// CMV attribute. This is separate from the name test in AddDataToCoreChart.
		/// </summary>
		private bool IsStacked() {
			Type type = typeof(IxvoTran.Spreadsheet.Wpf.Charts.ChartType);
			return type.GetMember(Chart.Type.ToString())[0].GetCustomAttributes(typeof(CMV), false).Length != 0;
		}

		/// <summary>
		/// Scales each value at index i by 100 / absoluteSums[i], skipping indices whose total lies
		/// within TCV.V of zero. It then scales negativeSums the same way and sets every total to
		/// 100. Example: 3 and 1 become 75 and 25. A lone -2 becomes -100 with a negative sum of
		/// -100, so the range runs from -100 to 100.
		/// </summary>
		private void ConvertToPercentages(IxvoTran.Charting.Wpf.Chart chart) {
			double num = 100.0;
			for (int i = 0; i < this.maxValueCount; i++) {
				double num2 = this.absoluteSums[i];
				if (!(Math.Abs(num2) < TCV.V)) {
					double num3 = num / num2;
					foreach (ChartSeries chartSeries in chart.Series) {
						IxvoTran.Charting.Wpf.AxesSeries axesSeries = (IxvoTran.Charting.Wpf.AxesSeries)chartSeries;
						DoubleCollection doubleCollection = (!IsHorizontal()) ? axesSeries.YData : axesSeries.XData;
						if (doubleCollection.Count > i) {
							doubleCollection[i] *= num3;
						}
					}
				}
			}

			for (int j = 0; j < this.negativeSums.Length; j++) {
				// The negative sum becomes 0 wherever TCV.P reports true for the total.
				this.negativeSums[j] *= (TCV.P(this.absoluteSums[j]) ? 0.0 : (num / this.absoluteSums[j]));
			}

			for (int k = 0; k < this.absoluteSums.Length; k++) {
				this.absoluteSums[k] = num;
			}
		}

		/// <summary>
		/// Picks a step from the larger of max and |min|. That value is divided by 5 when it is
		/// under 10 or the range spans zero, and by 10 otherwise. The result is normalised to a
		/// mantissa with exponent num2, rounded up to 2, 5 or 10, and rescaled. Example: max 0.37
		/// gives 0.074, then 7.4 with num2 -2, so the step is 0.1.
		/// </summary>
		private static void SetupValueAxis(IxvoTran.Charting.Wpf.Axis axis, double min, double max, IxvoTran.Spreadsheet.Wpf.Charts.AxisSettings settings, bool stacked) {
			// Zero always lies in the data range before the settings overrides apply.
			if (min > 0.0) {
				min = 0.0;
			}

			if (max < 0.0) {
				max = 0.0;
			}

			if (settings.Minimum.HasValue) {
				min = settings.Minimum.Value;
			}

			if (settings.Maximum.HasValue) {
				max = settings.Maximum.Value;
			}

			double num = Math.Max(max, Math.Abs(min));
			if (num < 10.0 || (min < 0.0 && max > 0.0)) {
				num /= 5.0;
			}
			else {
				num /= 10.0;
			}

			num = Math.Round(num, 4);
			int num2 = 0;
			// A step of zero would loop forever in the normalisation, so it is skipped.
			if (Math.Abs(num) > TCV.V) {
				if (num < 1.0) {
					while (num < 1.0) {
						num *= 10.0;
						num2--;
					}
				}
				else {
					while (num > 10.0) {
						num /= 10.0;
						num2++;
					}
				}
			}

			if (num <= 2.0) {
				num = 2.0;
			}
			else if (num <= 5.0) {
				num = 5.0;
			}
			else {
				num = 10.0;
			}

			num *= Math.Pow(10.0, (double)num2);
			if (!settings.Minimum.HasValue) {
				// Stacked ranges are used as they are. Otherwise EBV.O applied to the magnitude
				// and step, with the sign restored, gives the limit. That limit moves out one more
				// step when less than a third of a step separates it from the data.
				if (stacked) {
					axis.MinValue = min;
				}
				else {
					axis.MinValue = EBV.O(Math.Abs(min), num, 0) * (double)Math.Sign(min);
					if (Math.Abs(min - axis.MinValue) < num / 3.0) {
						axis.MinValue += num * (double)Math.Sign(axis.MinValue);
					}
				}
			}
			else {
				axis.MinValue = settings.Minimum.Value;
			}

			if (!settings.Maximum.HasValue) {
				if (stacked) {
					axis.MaxValue = max;
				}
				else {
					axis.MaxValue = EBV.O(max, num, 0);
					if (Math.Abs(max - axis.MaxValue) < num / 3.0) {
						axis.MaxValue += num;
					}
				}
			}
			else {
				axis.MaxValue = settings.Maximum.Value;
			}

			if (!settings.MajorUnit.HasValue) {
				axis.Interval = num;
			}
			else {
				axis.Interval = settings.MajorUnit.Value;
			}

			double num3 = num;
			if (settings.MajorUnit.HasValue) {
				num3 = settings.MajorUnit.Value;
			}

			// A fractional step switches to two-decimal labels. Stacked axes use fixed formats and
			// the others use general.
			if (Math.Abs(num3 - Math.Floor(num3)) > TCV.V) {
				if (stacked) {
					axis.LabelFormat = "0.00//:###,###.00";
				}
				else {
					axis.LabelFormat = "general//:###,###.00";
				}
			}
			else if (stacked) {
				axis.LabelFormat = "0//:###,###";
			}
			else {
				axis.LabelFormat = "general";
			}

			axis.LabelType = IxvoTran.Charting.Wpf.LabelType.AutoScale;
		}

		/// <summary>
		/// Sizes both arrays to the longest value list. It then adds each value's magnitude into
		/// absoluteSums and each negative value into negativeSums at its index, so shorter series
		/// add nothing past their end.
		/// </summary>
		private void CalculateSums(IxvoTran.Charting.Wpf.Chart chart) {
			foreach (ChartSeries chartSeries in chart.Series) {
				IxvoTran.Charting.Wpf.AxesSeries axesSeries = (IxvoTran.Charting.Wpf.AxesSeries)chartSeries;
				DoubleCollection doubleCollection = (!IsHorizontal()) ? axesSeries.YData : axesSeries.XData;
				this.maxValueCount = Math.Max(this.maxValueCount, doubleCollection.Count);
			}

			absoluteSums = new double[this.maxValueCount];
			negativeSums = new double[this.maxValueCount];
			foreach (ChartSeries chartSeries2 in chart.Series) {
				IxvoTran.Charting.Wpf.AxesSeries axesSeries2 = (IxvoTran.Charting.Wpf.AxesSeries)chartSeries2;
				DoubleCollection doubleCollection2 = (!IsHorizontal()) ? axesSeries2.YData : axesSeries2.XData;
				for (int i = 0; i < doubleCollection2.Count; i++) {
					double num = doubleCollection2[i];
					this.absoluteSums[i] += Math.Abs(num);
					if (num < 0.0) {
						negativeSums[i] += num;
					}
				}
			}
		}
	}
}
