/*
 * A line chart on an axes grid that hands axis and series spacing to BarChartLayouts.
 * ArrangeAxesAndGrid sizes the X, Y and X2 axes. ArrangeSeriesOrder then adds room for bar and
 * candlestick series, in an order set by the first series. When LineType is Area2DStack and
 * stacking is vertical, GetMaximumValue and GetMinimumValue widen the value range to the per-index
 * sums of all line series. DrawSeries computes points for bar and candlestick series and rebuilds
 * labels for line series.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a line chart based on a rectangular x, y grid.
	/// </summary>
	public class LineChart : AxesChart
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LineChart"/> class.
		/// </summary>
		public LineChart()
			: base()
		{

		}

		/// <summary>
		/// The base layout runs first. Then the X, Y and X2 axes each get a pre and post pass, in
		/// that fixed order.
		/// </summary>
		internal override void ArrangeAxesAndGrid()
		{
			base.ArrangeAxesAndGrid();

			CalculateXAxisSpace();
			CalculateYAxisSpace();
			CalculateX2AxisSpace();
		}

		internal override void ArrangeSeriesOrder()
		{
			// Without a horizontal axis nothing is arranged, not even the base ordering.
			if (null == HorizontalAxis)
			{
				return;
			}
			base.ArrangeSeriesOrder();

			IList<AxesSeries> allSeries = Series.OfType<AxesSeries>().ToList();
			// Only the type of the first axes series sets the order of the three spacing passes.
			// All three run whatever the mix of series, and none run when there are no axes
			// series.
			if (allSeries.Count > 0)
			{
				if (allSeries[0] is BarSeries)
				{
					AddYSpaceForBarSeries();
					AddXSpaceForBarSeries();
					AddYSpaceForCandlestickSeries();
				}
				else if (allSeries[0] is LineSeries)
				{
					AddXSpaceForBarSeries();
					AddYSpaceForBarSeries();
					AddYSpaceForCandlestickSeries();
				}
				else if (allSeries[0] is CandlestickSeries)
				{
					AddYSpaceForCandlestickSeries();
					AddXSpaceForBarSeries();
					AddYSpaceForBarSeries();
				}
			}
		}

		#region AxisSpaceCalculations

		private void CalculateXAxisSpace()
		{
			BarChartLayouts.PreCalculateXAxis(this);
			BarChartLayouts.PostCalculateXAxis(this);
		}

		private void CalculateYAxisSpace()
		{
			BarChartLayouts.PreCalculateYAxis(this);
			BarChartLayouts.PostCalculateYAxis(this);
		}

		private void CalculateX2AxisSpace()
		{
			BarChartLayouts.PreCalculateX2Axis(this);
			BarChartLayouts.PostCalculateX2Axis(this);
		}

		#endregion

		#region SeriesSpaceCalculations

		private void AddXSpaceForBarSeries()
		{
			BarChartLayouts.PreCalculateXBarSpace(this);
			BarChartLayouts.CalculateXBarSpace(this);
			BarChartLayouts.PostCalculateXBarSpace(this);
		}

		private void AddYSpaceForBarSeries()
		{
			BarChartLayouts.PreCalculateYBarSpace(this);
			BarChartLayouts.PostCalculateYBarSpace(this);
		}

		private void AddYSpaceForCandlestickSeries()
		{
			BarChartLayouts.PreCalculateCandlestickSpace(this);
			BarChartLayouts.PostCalculateCandlestickSpace(this);
		}

		#endregion

		/// <summary>
		/// Returns the top of the value range. Values are read as ascending, so without stacking
		/// the last element is the maximum, and an empty list gives 0.
		/// </summary>
		internal override double GetMaximumValue(List<double> values, StackingMode axisType)
		{
			if (values.Count == 0)
			{
				return 0;
			}

			IList<AxesSeries> allSeries = Series.OfType<LineSeries>().ToList<AxesSeries>();
			// Stacking applies when the chart's LineType is Area2DStack and at least one
			// LineSeries exists. The type test always passes because the list holds only
			// LineSeries.
			bool hasStackedSeries = false;
			foreach (AxesSeries iterator in allSeries)
			{
				if ((iterator is LineSeries) && (LineType == LineType.Area2DStack))
				{
					hasStackedSeries = true;
					break;
				}
			}

			if ((axisType == StackingMode.Vertical) && hasStackedSeries)
			{

				double result = double.NegativeInfinity;
				int maxNumberOfPoints = 0;
				// If the largest value is positive, only positive points are summed at each index;
				// otherwise every point is summed. For series [1, -2] and [3, 4] the sums are 4
				// and 4, so the result is 4.
				bool sumPositiveSeries = (values[values.Count - 1] > 0);
				foreach (AxesSeries iterator in allSeries)
				{
					if (iterator.yData.Count > maxNumberOfPoints)
					{
						maxNumberOfPoints = iterator.yData.Count;
					}
				}
				// A shorter series stops adding once past its last point. If no series has any
				// points, the result stays at negative infinity.
				for (int index = 0; index < maxNumberOfPoints; ++index)
				{
					double sum = 0;
					foreach (AxesSeries iterator in allSeries)
					{
						if (iterator.yData.Count > index)
						{
							if ((sumPositiveSeries &&
								(iterator.yData[index] > 0)) ||
								!sumPositiveSeries)
							{
								sum += iterator.yData[index];
							}
						}
					}
					if (result < sum)
					{
						result = sum;
					}
				}
				return result;
			}
			else
			{
				return values[values.Count - 1];
			}
		}

		/// <summary>
		/// Mirrors GetMaximumValue: without vertical stacking the first value is the minimum, and
		/// an empty list gives 0.
		/// </summary>
		internal override double GetMinimumValue(List<double> values, StackingMode axisType)
		{
			IList<LineSeries> allSeries = Series.OfType<LineSeries>().ToList();
			if (values.Count == 0)
			{
				return 0;
			}

			bool hasStackedSeries = false;
			foreach (LineSeries iterator in allSeries)
			{
				if ((LineType == LineType.Area2DStack))
				{
					hasStackedSeries = true;
					break;
				}
			}

			if ((axisType == StackingMode.Vertical) && hasStackedSeries)
			{
				double result = double.PositiveInfinity;
				int maxNumberOfPoints = 0;
				// If the smallest value is negative, only negative points are summed. For series
				// [1, -2] and [3, -4] the sums are 0 and -6, so the result is -6. Otherwise all
				// points are summed, and with no points the result stays at positive infinity.
				bool sumNegativeSeries = (values[0] < 0);
				foreach (AxesSeries iterator in allSeries)
				{
					if (iterator.yData.Count > maxNumberOfPoints)
					{
						maxNumberOfPoints = iterator.yData.Count;
					}
				}
				for (int index = 0; index < maxNumberOfPoints; ++index)
				{
					double sum = 0;
					foreach (AxesSeries iterator in allSeries)
					{
						if (iterator.yData.Count > index)
						{
							if ((sumNegativeSeries &&
								(iterator.yData[index] < 0)) ||
								(!sumNegativeSeries))
							{
								sum += iterator.yData[index];
							}
						}
					}
					if (result > sum)
					{
						result = sum;
					}
				}
				return result;
			}
			else
			{
				return values[0];
			}
		}

		/// <summary>
		/// Base drawing runs first. Bar and candlestick points are then computed for each series,
		/// and line series are handled last.
		/// </summary>
		internal override void DrawSeries()
		{
			base.DrawSeries();

			foreach (BarSeries barSeries in Series.OfType<BarSeries>().ToList())
			{
				BarChartLayouts.CalculateBarSeriesPoints(this, barSeries);
			}

			foreach (CandlestickSeries candlestickSeries in Series.OfType<CandlestickSeries>().ToList())
			{
				BarChartLayouts.CalculateCandlestickSeriesPoints(this, candlestickSeries);
			}

			// update all line series.
			foreach (LineSeries lineSeries in Series.OfType<LineSeries>().ToList())
			{
				if (lineSeries != null)
				{
					// Labels are cleared before either branch so each draw rebuilds them. A series
					// with a LabelPath gets its points and labels from the layout helper; any
					// other series loads its label texts itself.
					lineSeries.LabelTexts.Clear();
					if (!string.IsNullOrEmpty(lineSeries.LabelPath))
					{
						BarChartLayouts.CalculateLineSeriesPoints(this, lineSeries);
					}
					else
					{
						lineSeries.LoadLabelTexts();
					}
				}
			}
		}
	}
}
