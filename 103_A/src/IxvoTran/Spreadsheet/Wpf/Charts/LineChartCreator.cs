/*
 * Turns a spreadsheet chart of a line or scatter type into a WPF line chart and its series.
 * InitChart sets the chart-wide line type from Chart.Type. CreateSeries builds each LineSeries
 * from the series data and binds it to the first X and Y axis. InitSeries then adds marker
 * settings for the marked types. Which variant applies is read from Chart.Type, either through
 * fixed lists of enum values or through attributes placed on the enum members.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	internal class LineChartCreator : AxesChartCreator
	{
		public LineChartCreator(Chart chart)
			: base(chart)
		{
		}

		#region Internal methods

		protected internal override void InitChart(IxvoTran.Charting.Wpf.Chart wpfChart)
		{
			base.InitChart(wpfChart);
			LineChart wpfLineChart = (LineChart)wpfChart;
			wpfLineChart.LineType = LineTypeTransfer.GetWpfChartLineType(Chart.Type);
		}

		protected override IxvoTran.Charting.Wpf.ChartSeries CreateSeries(IxvoTran.Charting.Wpf.Chart wpfChart, Series series)
		{
			LineSeries wpfLine = new LineSeries();
			wpfLine.ScatterType = LineTypeTransfer.GetWpfScatterType(Chart.Type);

			if (IsStacked())
				wpfLine.Fills = new BrushCollection() { Brushes.Transparent };

			if (IsCurve())
				wpfLine.Curve = true;

			double[] data = GetDataSeries(series);
			wpfLine.YData = new DoubleCollection(data);
			wpfLine.XAxis = ((LineChart)wpfChart).XAxes[0];
			wpfLine.YAxis = ((LineChart)wpfChart).YAxes[0];

			// XY types take X values from the series' own X data and fall back to
			// CreateAndFillArray with 1 as the second argument when that is null. Other types use
			// CreateAndFillArray with 0. Both arrays are sized to the Y data so the two
			// collections have the same count.
			if (HasManualXAxis())
			{
				double[] xData = GetXDataSeries(series);
				wpfLine.XData = xData != null ? new DoubleCollection(xData) : new DoubleCollection(CreateAndFillArray(data.Length, 1));
			}
			else
			{
				wpfLine.XData = new DoubleCollection(CreateAndFillArray(data.Length, 0));
			}
			return wpfLine;
		}

		protected override void InitSeries(Series series, IxvoTran.Charting.Wpf.ChartSeries wpfSeries, int seriesContribution)
		{
			base.InitSeries(series, wpfSeries, seriesContribution);

			LineSeries wpfLine = (LineSeries)wpfSeries;
			
			// Only marked types get markers. An explicit Chart.MarkShape applies to every series;
			// otherwise the shape is picked from seriesContribution. Markers reuse the fills and
			// strokes the line holds after base.InitSeries has run.
			if (IsMarked())
			{
				if (Chart.MarkShape != null)
					wpfLine.ScatterType = LineTypeTransfer.GetWpfScatterType(Chart.MarkShape.Value);
				else
					wpfLine.ScatterType = LineTypeTransfer.GetWpfScatterType(seriesContribution);
				wpfLine.ScatterSize = UnitUtils.Scale(10);
				foreach (Brush fill in wpfLine.Fills)
				{
					Brush wpfFill = fill;
					wpfLine.ScatterFills.Add(wpfFill);
				}

				foreach (Brush stroke in wpfLine.Strokes)
				{
					Brush wpfStroke = stroke;
					wpfLine.ScatterStrokes.Add(wpfStroke);
				}
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// True for exactly the eight stacked and 100% stacked line variants: plain, with marks,
		/// smooth, and smooth with marks.
		/// </summary>
		private bool IsStacked()
		{
			if (Chart.Type != ChartType.LineStacked &&
				Chart.Type != ChartType.LineStacked100Percent &&
				Chart.Type != ChartType.LineWithMarksStacked &&
				Chart.Type != ChartType.LineWithMarksStacked100Percent &&
				Chart.Type != ChartType.SmoothLineStacked &&
				Chart.Type != ChartType.SmoothLineStacked100Percent &&
				Chart.Type != ChartType.SmoothLineWithMarksStacked &&
				Chart.Type != ChartType.SmoothLineWithMarksStacked100Percent)
			{
				return false;
			}
			else
				return true;
		}

		/// <summary>
		/// True for the ten types with marks, including the three scatter types with marks.
		/// </summary>
		private bool IsMarked()
		{
			if (Chart.Type != ChartType.LineMarks &&
				Chart.Type != ChartType.LineWithMarks &&
				Chart.Type != ChartType.LineWithMarksStacked &&
				Chart.Type != ChartType.LineWithMarksStacked100Percent &&
				Chart.Type != ChartType.SmoothLineWithMarks &&
				Chart.Type != ChartType.SmoothLineWithMarksStacked &&
				Chart.Type != ChartType.SmoothLineWithMarksStacked100Percent &&
				Chart.Type != ChartType.ScatterWithMarks &&
				Chart.Type != ChartType.ScatterWithLinesAndMarks &&
				Chart.Type != ChartType.ScatterWithSmoothLinesAndMarks)
			{
				return false;
			}
			else
				return true;
		}

		/// <summary>
		/// Looks up the ChartType enum member whose name matches Chart.Type and checks it for
		/// CurveAttribute. A type is drawn smooth only if its enum member carries that attribute.
		/// </summary>
		protected bool IsCurve()
		{
			System.Type sheetType = typeof(ChartType);
			MemberInfo[] memInfo = sheetType.GetMember(Chart.Type.ToString());
			object[] attributes = memInfo[0].GetCustomAttributes(typeof(CurveAttribute), false);
			return attributes.Length > 0;
		}

		/// <summary>
		/// Same lookup as IsCurve but for XYChartAttribute, which decides whether X values come
		/// from the series.
		/// </summary>
		protected bool HasManualXAxis()
		{
			System.Type sheetType = typeof(ChartType);
			MemberInfo[] memInfo = sheetType.GetMember(Chart.Type.ToString());
			object[] attributes = memInfo[0].GetCustomAttributes(typeof(XYChartAttribute), false);
			return attributes.Length > 0;
		}

		#endregion
	}
}
