/*
 * Builds WPF radar charts and their series from a spreadsheet chart. InitChart styles the inner
 * axis and the grid rings. CreateSeries sets the data and labels, and hides the stroke or fill
 * depending on the radar variant. InitSeries adds markers for the marked variants. UpateChartYAxis
 * scans the values of all series and hands their extent to CreateYAxis, which picks rounded bounds
 * and a ring interval unless the axis settings fix them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using IxvoTran.Charting.Wpf;
using IxvoTran.Spreadsheet.Wpf.Charts;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	internal class RadarChartCreator : ChartCreator
	{
		public RadarChartCreator(Chart chart)
			: base(chart)
		{
		}

		#region Internal methods

		protected internal override void InitChart(IxvoTran.Charting.Wpf.Chart wpfChart)
		{
			base.InitChart(wpfChart);
			RadarChart wpfRadarChart = (RadarChart)wpfChart;
			wpfRadarChart.InnerAxisStroke = Chart.AxisBrush;
			if (Chart.AxisSize != null)
				wpfRadarChart.InnerStrokeThickness = Chart.AxisSize.V();
			else
				wpfRadarChart.InnerStrokeThickness = 1;
			if (Chart.AxisStyle != null)
				wpfRadarChart.InnerStrokeDashArray = Chart.AxisStyle.Dashes;

			// When major grid lines are off, the rings and the outer axis are drawn with a
			// transparent brush rather than removed.
			if (Chart.YAxisSettings.ShowMajorGridLines)
			{
				wpfRadarChart.SectionStrokes = new List<Brush>() { Chart.GridLineBrush };
				wpfRadarChart.OuterAxisStroke = Chart.GridLineBrush;
			}
			else
			{
				wpfRadarChart.SectionStrokes = new List<Brush>() { Brushes.Transparent };
				wpfRadarChart.OuterAxisStroke = Brushes.Transparent;
			}
		}

		protected internal override void UpateChartYAxis(IxvoTran.Charting.Wpf.Chart wpfChart)
		{
			base.UpateChartYAxis(wpfChart);

			// Starting from the opposite extremes, any value lowers the minimum and raises the
			// maximum. With no values the pair stays inverted; CreateYAxis then clamps both to 0,
			// which gives a step of 2 and an axis from 0 to 2.
			double minimum = double.MaxValue;
			double maximum = double.MinValue;
			foreach (RadarSeries radarSeries in wpfChart.Series)
			{
				if (radarSeries != null)
				{
					foreach (double d in radarSeries.Data)
					{
						minimum = Math.Min(minimum, d);
						maximum = Math.Max(maximum, d);
					}
				}
			}
			// Passing false means the computed bounds are rounded to the step unless the settings
			// fix them.
			CreateYAxis((RadarChart)wpfChart, minimum, maximum, Chart.YAxisSettings, false);
		}

		protected override IxvoTran.Charting.Wpf.ChartSeries CreateSeries(IxvoTran.Charting.Wpf.Chart wpfChart, Series series)
		{
			RadarSeries wpfSeries = new RadarSeries();
			wpfSeries.ScatterType = LineTypeTransfer.GetWpfScatterType(Chart.Type);

			// RadarWithMarks gets both transparent strokes and transparent fills, so only its
			// markers show.
			if (IsEmptySeris())
				wpfSeries.Strokes = new BrushCollection() { Brushes.Transparent };

			if(IsUnfilled())
				wpfSeries.Fills = new BrushCollection() { Brushes.Transparent };

			double[] data = GetDataSeries(series);
		 	wpfSeries.Data = new DoubleCollection(data);

			string[] labels = GetLabels(series);
			if (labels != null)
			{
				wpfSeries.Labels = labels;
				wpfSeries.LabelType = LabelType.CustomText;
			}

			return wpfSeries;
		}

		protected override void InitSeries(Series series, IxvoTran.Charting.Wpf.ChartSeries wpfSeries, int seriesContribution)
		{
 			base.InitSeries(series, wpfSeries, seriesContribution);

			RadarSeries wpfRadar = (RadarSeries)wpfSeries;

			if (IsMarked())
			{
				if (Chart.MarkShape != null)
					wpfRadar.ScatterType = LineTypeTransfer.GetWpfScatterType(Chart.MarkShape.Value);
				else
					wpfRadar.ScatterType = LineTypeTransfer.GetWpfScatterType(seriesContribution);
				wpfRadar.ScatterSize = 10;
			}
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Picks a step of 2, 5 or 10 times a power of ten from one fifth of the largest magnitude,
		/// so about five rings cover the range. Example: max 37, min 0: 37/5 = 7.4, rounds up to
		/// step 10, max rounds up to 40, and 40 - 37 = 3 is under 10/3, so the max becomes 50 with
		/// step 10.
		/// </summary>
		private static void CreateYAxis(RadarChart chart, double lowestMinVal, double highestMaxVal, AxisSettings settings, bool isXMajorUnitNotNull)
		{
			// The range always includes 0, so both bounds are measured out from zero.
			if (lowestMinVal > 0)
				lowestMinVal = 0;

			if (highestMaxVal < 0)
				highestMaxVal = 0;

			if (settings.Minimum != null) 
				lowestMinVal = (double)settings.Minimum;

			if (settings.Maximum != null)
				highestMaxVal = (double)settings.Maximum;

			// The larger magnitude on either side sets the step. A user Minimum or Maximum counts
			// here too, because it has replaced the data value above.
			double testme = Math.Max(highestMaxVal, Math.Abs(lowestMinVal));

			testme /= 5;
			testme = Math.Round(testme, 4);
			int decimals = 0;

			// The loops scale the value into the range 1 to 10 and count the powers of ten in
			// decimals. For example, 0.08 becomes 8 with decimals -2, giving a step of 10 × 10^-2
			// = 0.1. A zero value skips the scaling and ends as a step of 2.
			if (Math.Abs(testme) > MathUtils.Epsilon)
			{
				if (testme < 1)
				{
					while (testme < 1)
					{
						testme *= 10;
						decimals--;
					}
				}
				else
				{
					while (testme > 10)
					{
						testme /= 10;
						decimals++;
					}
				}
			}

			if (testme <= 2)
				testme = 2;
			else if (testme <= 5)
				testme = 5;
			else
				testme = 10;

			testme *= Math.Pow(10, decimals);

			// Example with min -12 and max 8: the step is 5 (12/5 = 2.4), the min becomes -15 and
			// the max becomes 10. Neither bound is within a third of a step of its value, so no
			// extra step is added.
			if (settings.Minimum != null)
				chart.MinValue = (double)settings.Minimum;
			else 
				if (isXMajorUnitNotNull)
					chart.MinValue = lowestMinVal;
				else
				{
					// Negative minimums are rounded up by magnitude and the sign reapplied, so the
					// bound moves away from zero.
					chart.MinValue = Math.Ceiling(Math.Abs(lowestMinVal) / testme) * testme * Math.Sign(lowestMinVal);
					if (Math.Abs(lowestMinVal - chart.MinValue) < testme / 3)
						chart.MinValue += testme * Math.Sign(chart.MinValue);
				}

			if (settings.Maximum != null)
				chart.MaxValue = (double)settings.Maximum;
			else
				if (isXMajorUnitNotNull)
					chart.MaxValue = highestMaxVal;
				else
				{
					chart.MaxValue = Math.Ceiling(highestMaxVal / testme) * testme;
					if (Math.Abs(highestMaxVal - chart.MaxValue) < testme / 3)
						chart.MaxValue += testme;
				}

			// An explicit MajorUnit sets the interval but does not change the step used above to
			// round the bounds.
			if (settings.MajorUnit == null)
				chart.Interval = testme;
			else
				chart.Interval = (double)settings.MajorUnit;
		}

		private bool IsEmptySeris()
		{
			return Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarFilled || Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarWithMarks;
		}

		private bool IsUnfilled()
		{
			return Chart.Type != IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarFilled && Chart.Type != IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarFilledWithLines;
		}

		private bool IsMarked()
		{
			return Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarWithMarks || Chart.Type == IxvoTran.Spreadsheet.Wpf.Charts.ChartType.RadarWithLinesAndMarks;
		}

		#endregion
	}
}
