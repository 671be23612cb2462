using System.Linq;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The layout steps of the line and bar charts, over the drawing helpers in
	/// <see cref="Utilities"/>: the space of each axis group, the preparation of the bars, lines and
	/// candles in data space, and their drawing.
	/// </summary>
	internal static class BarChartLayouts
	{
		/// <summary>
		/// Measures the labels of an axis group.
		/// </summary>
		static void MeasureLabels(System.Collections.Generic.IEnumerable<Axis> axes)
		{
			foreach (Axis axis in axes)
				foreach (TextBlock label in axis.labelTextBlocks)
					Utilities.CalculateLabelSize(label);
		}

		/// <summary>
		/// Sets the space an axis group takes from its measured labels, tick and offsets; the next
		/// layout leaves it around the plot area.
		/// </summary>
		static void ReserveSpace(System.Collections.Generic.IEnumerable<Axis> axes)
		{
			foreach (Axis axis in axes)
				axis.LayoutSpace = axis.Visibility == System.Windows.Visibility.Visible
					? axis.LabelSize.Height + axis.Tick + axis.LabelOffset + axis.AxisOffset : 0;
		}

		internal static void PreCalculateXAxis(AxesChart chart) { MeasureLabels(chart.XAxes); }
		internal static void PostCalculateXAxis(AxesChart chart) { ReserveSpace(chart.XAxes); }
		internal static void PreCalculateYAxis(AxesChart chart) { MeasureLabels(chart.YAxes); }
		internal static void PostCalculateYAxis(AxesChart chart) { ReserveSpace(chart.YAxes); }
		internal static void PreCalculateX2Axis(AxesChart chart) { MeasureLabels(chart.X2Axes); }
		internal static void PostCalculateX2Axis(AxesChart chart) { ReserveSpace(chart.X2Axes); }

		/// <summary>
		/// Lays the line series out in data space (points, markers, labels).
		/// </summary>
		internal static void PreCalculateXBarSpace(AxesChart chart)
		{
			Utilities.PrepareLineElements(chart);
		}

		/// <summary>
		/// Takes the line labels into the space of the plot area.
		/// </summary>
		internal static void CalculateXBarSpace(AxesChart chart)
		{
			Utilities.AddSeriesLabelsSize(chart);
		}

		/// <summary>
		/// Measures the label blocks of the line series.
		/// </summary>
		internal static void PostCalculateXBarSpace(AxesChart chart)
		{
			foreach (LineSeries series in chart.Series.OfType<LineSeries>())
				foreach (TextBlock label in series.LabelBlocks)
					Utilities.CalculateLabelSize(label);
		}

		/// <summary>
		/// Lays the bars out in data space and reads their label texts.
		/// </summary>
		internal static void PreCalculateYBarSpace(AxesChart chart)
		{
			Utilities.PrepareBarRects(chart);
			foreach (BarSeries series in chart.Series.OfType<BarSeries>())
				Utilities.CheckSeriesLabels(chart, series);
		}

		/// <summary>
		/// Makes and measures the bar labels.
		/// </summary>
		internal static void PostCalculateYBarSpace(AxesChart chart)
		{
			Utilities.MeasureBarLabels(chart);
		}

		/// <summary>
		/// Lays the candles out in data space and reads their label texts.
		/// </summary>
		internal static void PreCalculateCandlestickSpace(AxesChart chart)
		{
			Utilities.PrepareCandlestickRects(chart);
			foreach (CandlestickSeries series in chart.Series.OfType<CandlestickSeries>())
				Utilities.CheckSeriesLabels(chart, series);
		}

		/// <summary>
		/// Makes and measures the candle labels.
		/// </summary>
		internal static void PostCalculateCandlestickSpace(AxesChart chart)
		{
			Utilities.MeasureCandleLabels(chart);
		}

		/// <summary>
		/// Draws the bars and their labels; the helpers draw every bar series at once, so this
		/// runs for the chart's first bar series.
		/// </summary>
		internal static void CalculateBarSeriesPoints(AxesChart chart, BarSeries series)
		{
			if (chart.Series.OfType<BarSeries>().First() != series)
				return;
			Utilities.CreateBarSeriesElements(chart);
			Utilities.CreateBarLabels(chart);
		}

		/// <summary>
		/// Draws the candles and their labels, for the chart's first candlestick series.
		/// </summary>
		internal static void CalculateCandlestickSeriesPoints(AxesChart chart, CandlestickSeries series)
		{
			if (chart.Series.OfType<CandlestickSeries>().First() != series)
				return;
			Utilities.CreateCandlestickElements(chart);
			Utilities.CreateCandleLabels(chart);
		}

		/// <summary>
		/// Reads the labels of a line series from the data source through its LabelPath.
		/// </summary>
		internal static void CalculateLineSeriesPoints(AxesChart chart, LineSeries series)
		{
			Utilities.ReadDataBoundLineLabels(chart, series);
		}
	}
}
