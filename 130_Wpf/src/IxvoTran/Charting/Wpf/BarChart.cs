using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a chart that displays several series as a sequence of bars.
	/// </summary>
	public class BarChart : AxesChart
	{
		#region Constructors

		/// <summary>
		/// Creates a new instance of the BarChart class.
		/// </summary>
		public BarChart ()
			: base ()
		{
		}

		static BarChart ()
		{
			// Defaults to 0.8 of the available space; a change goes through the chart's
			// data-changed callback, so the layout is rebuilt.
			PropertyMetadata metadata = new PropertyMetadata (
				0.8,
				new PropertyChangedCallback (Chart.OnDataChanged));

			SeriesWidthProperty = DependencyProperty.Register (
				"\u0053\u0065\u0072\u0069\u0065\u0073\u0057\u0069\u0064\u0074\u0068",
				typeof (double),
				typeof (BarChart),
				metadata);
		}

		#endregion

		#region Methods


		internal override void LoadSeriesProgress ()
		{
			base.LoadSeriesProgress ();

			var barSeries = Series.OfType<BarSeries> ().ToList ();
			foreach (var series in barSeries)
			{
				// Bound data wins over manually added Progress values whenever a data source and
				// path are both set.
				if (DataSource != null && !string.IsNullOrEmpty (series.ProgressPath))
				{
					FillProgressFromPath (series);
				}
				else
				{
					if (series.Progress.Count > 0)
					{
						foreach (var dataPoint in series.Progress)
						{
							// Manual progress values are appended to the internal list without
							// clearing it first.
							series._progress.Add (dataPoint);
						}
					}
				}
			}
		}

		/// <summary>
		/// Extracts the list of progress points from the data source using the progress path.
		/// </summary>
		/// <param name="series">Current bar series</param>
		private void FillProgressFromPath (BarSeries series)
		{
			// Cleared first so reloading from the data source replaces earlier points instead of
			// appending.
			series._progress.Clear ();
			// The default view enumerates items in its current sort and filter order, so progress
			// points follow what the view exposes.
			CollectionView dataView = (CollectionView) CollectionViewSource.GetDefaultView (DataSource);

			if (dataView == null)
				return;

			foreach (object point in dataView)
			{
				series._progress.Add (GetProgressFromObject (point, series));
			}
		}

		private double GetProgressFromObject (object dataPoint, BarSeries series)
		{
			// The property named by ProgressPath is looked up on each bound item. A value that
			// doesn't parse as a double falls back to 100.
			object bindedValueObj = TypeDescriptor.GetProperties (dataPoint) [series.ProgressPath].GetValue (dataPoint);
			double bindedValue = 100;
			try
			{
				bindedValue = double.Parse (bindedValueObj.ToString ());
			}
			catch (Exception) { }
			return bindedValue;
		}

		internal override void ArrangeAxesAndGrid ()
		{
			base.ArrangeAxesAndGrid ();
			// Axes are set up after the base layout has run, horizontal then vertical then
			// opposing.
			InitializeHorizontalAxis ();
			InitializeVerticalAxis ();
			InitializeOpposingAxis ();
		}

		internal override void ArrangeSeriesOrder ()
		{
			// Layers are positioned against the axis, so nothing is reordered until it exists.
			if (HorizontalAxis == null)
				return;

			base.ArrangeSeriesOrder ();

			// If first series is line and it appears after bar series, it is drawn over them
			// This makes bar appear behind line
			var series = Series.OfType<AxesSeries> ().ToList ();
			// Layers added earlier are drawn under later ones, so the type of the first series
			// decides which kind goes to the back. Every branch still initializes all three kinds.
			if (series.Count > 0)
			{
				if (series[0] is BarSeries)
				{
					InitializeBarStripes ();
					InitializeLineStripes ();
					InitializeCandlestickStripes ();
				}
				else if (series[0] is LineSeries)
				{
					InitializeLineStripes ();
					InitializeBarStripes ();
					InitializeCandlestickStripes ();
				}
				else if (series[0] is CandlestickSeries)
				{
					InitializeCandlestickStripes ();
					InitializeLineStripes ();
					InitializeBarStripes ();
				}
			}
		}

		private void InitializeVerticalAxis ()
		{
			BarChartLayouts.PreCalculateYAxis (this);
			BarChartLayouts.PostCalculateYAxis (this);
		}

		private void InitializeHorizontalAxis ()
		{
			BarChartLayouts.PreCalculateXAxis (this);
			BarChartLayouts.PostCalculateXAxis (this);
		}

		private void InitializeLineStripes ()
		{
			BarChartLayouts.PreCalculateXBarSpace (this);
			BarChartLayouts.CalculateXBarSpace (this);
			BarChartLayouts.PostCalculateXBarSpace (this);
		}

		private void InitializeBarStripes ()
		{
			BarChartLayouts.PreCalculateYBarSpace (this);
			BarChartLayouts.PostCalculateYBarSpace (this);
		}

		private void InitializeCandlestickStripes ()
		{
			BarChartLayouts.PreCalculateCandlestickSpace (this);
			BarChartLayouts.PostCalculateCandlestickSpace (this);
		}

		private void InitializeOpposingAxis ()
		{
			BarChartLayouts.PreCalculateX2Axis (this);
			BarChartLayouts.PostCalculateX2Axis (this);
		}

		internal override void DrawSeries ()
		{
			base.DrawSeries ();

			// Bars are drawn before candlesticks, and line labels are refreshed last.
			foreach (var series in Series.OfType<BarSeries> ().ToList ())
			{
				BarChartLayouts.CalculateBarSeriesPoints (this, series);
			}

			foreach (var series in Series.OfType<CandlestickSeries> ().ToList ())
			{
				BarChartLayouts.CalculateCandlestickSeriesPoints (this, series);
			}

			foreach (var series in Series.OfType<LineSeries> ().ToList ())
			{
				if (series != null)
				{
					// Labels are cleared each pass so they are rebuilt from LabelPath or from the
					// series data, never accumulated.
					series.LabelTexts.Clear ();
					if (!string.IsNullOrEmpty (series.LabelPath))
					{
						BarChartLayouts.CalculateLineSeriesPoints (this, series);
					}
					else
					{
						series.LoadLabelTexts ();
					}
				}
			}
		}

		internal override double GetMaximumValue (List<double> divisions, StackingMode axis)
		{
			// Empty divisions or no series give a bound of 0 before any indexing into divisions.
			if (divisions.Count == 0)
			{
				return 0;
			}

			if (Series.Count == 0)
			{
				return 0;
			}

			List<BarSeries> _barSeries = Series.OfType<BarSeries> ().ToList ();

			if (axis == StackingMode.Horizontal && this.BarType == BarType.HorizontalStack)
			{
				// Queries max applies only to stacked bars
				// Overlaid bars are not concerned because values don't affect bar length
				double maxValue = Double.NegativeInfinity;
				// Indices run to the longest series; a shorter series contributes nothing past its
				// own count.
				int seriesLen = 0;

				// It is not sure that all series has same number of points
				// so we use the length of the longest one
				foreach (BarSeries series in _barSeries)
				{
					if (series._stackedBarsWidth.Count > seriesLen)
					{
						seriesLen = series._stackedBarsWidth.Count;
					}
				}

				// When the top division is positive, only positive segments add to a stack's
				// height, so negatives pulling the other way don't shorten the maximum. Values 3,
				// -2, 4 at one index give 7, not 5; otherwise all values are summed.
				bool showNegativeValues = divisions[divisions.Count - 1] > 0 ? true : false;

				for (int i = 0; i < seriesLen; i++)
				{
					double sum = 0;
					foreach (BarSeries series in _barSeries)
                    {
						if (series._stackedBarsWidth.Count > i)
                        {
							if ((showNegativeValues && series._stackedBarsWidth[i] > 0) || !showNegativeValues)
							{ 
								sum += (double)series._stackedBarsWidth[i];
							}
						}
					}

					if (maxValue < sum)
					{
						maxValue = sum;
					}
				}

				return maxValue;
			}
			else if (axis == StackingMode.Vertical && this.BarType == BarType.VerticalStack)
			{
				double maxValue = Double.NegativeInfinity;
				int seriesLen = 0;

				// It is not sure that all series has same number of points
				// so we use the length of the longest one
				foreach (BarSeries series in _barSeries)
				{
					if (series._stackedBarsheight.Count > seriesLen)
					{
						seriesLen = series._stackedBarsheight.Count;
					}
				}

				bool showNegativeValues = divisions[divisions.Count - 1] > 0 ? true : false;

				for (int i = 0; i < seriesLen; i++)
				{
					double sum = 0;
					foreach (BarSeries series in _barSeries)
					{
						if (series._stackedBarsheight.Count > i)
						{
							if ((showNegativeValues && series._stackedBarsheight[i] > 0) || !showNegativeValues)
							{
								sum += (double)series._stackedBarsheight[i];
							}
						}
					}

					if (maxValue < sum)
					{
						maxValue = sum;
					}
				}

				return maxValue;
			}

			// Side-by-side, overlaid and non-matching axes use the last division unchanged.
			return divisions[divisions.Count - 1];
		}

		internal override double GetMinimumValue (List<double> divisions, StackingMode axis)
		{
			if (divisions.Count == 0)
			{
				return 0;
			}

			if (Series.Count == 0)
			{
				return 0;
			}

			List<BarSeries> _barSeries = Series.OfType<BarSeries> ().ToList ();

			if (axis == StackingMode.Horizontal && this.BarType == BarType.HorizontalStack)
			{
				// Queries min applies only to stacked bars
				// Overlaid bars are not concerned because values don't affect bar length
				double minValue = Double.PositiveInfinity;
				int seriesLen = 0;

				// It is not sure that all series has same number of points
				// so we use the length of the longest one
				foreach (BarSeries series in _barSeries)
				{
					if (series._stackedBarsWidth.Count > seriesLen)
					{
						seriesLen = series._stackedBarsWidth.Count;
					}
				}

				// Mirror of the upper bound: with a negative first division only negative segments
				// are summed, so 3, -2, -4 at one index give -6.
				bool showNegativeValues = divisions[0] < 0 ? true : false;

				for (int i = 0; i < seriesLen; i++)
				{
					double sum = 0;
					foreach (BarSeries series in _barSeries)
                    {
						if (series._stackedBarsWidth.Count > i)
						{
							if ((showNegativeValues && series._stackedBarsWidth[i] < 0) || !showNegativeValues)
							{
								sum += (double)series._stackedBarsWidth[i];
							}
						}
					}

					if (minValue > sum)
					{
						minValue = sum;
					}
				}

				return minValue;
			}
			else if (axis == StackingMode.Vertical && this.BarType == BarType.VerticalStack)
			{
				double minValue = Double.PositiveInfinity;
				int seriesLen = 0;

				// It is not sure that all series has same number of points
				// so we use the length of the longest one
				foreach (BarSeries series in _barSeries)
				{
					if (series._stackedBarsheight.Count > seriesLen)
					{
						seriesLen = series._stackedBarsheight.Count;
					}
				}

				bool showNegativeValues = divisions[0] < 0 ? true : false;

				for (int i = 0; i < seriesLen; i++)
				{
					double sum = 0;
					foreach (BarSeries series in _barSeries)
					{
						if (series._stackedBarsheight.Count > i)
						{
							if ((showNegativeValues && series._stackedBarsheight[i] < 0) || !showNegativeValues)
							{
								sum += (double)series._stackedBarsheight[i];
							}
						}
					}

					if (minValue > sum)
					{
						minValue = sum;
					}
				}

				return minValue;
			}

			// Non-stacked layouts use the first division unchanged.
			return divisions[0];
		}

		internal override bool IsHorizontal ()
		{
			// Every horizontal variant, whether side by side, overlaid or stacked, counts as
			// horizontal.
			if (BarType == BarType.Horizontal || BarType == BarType.HorizontalOverlay || BarType == BarType.HorizontalStack)
			{
				return true;
			}

			return false;
		}
		#endregion


		#region SeriesWidth

		/// <summary>
		/// Gets or sets the thickness of the bar series as a portion of the available space. Values should range from 0 to 1.
		/// </summary>
		[Category ("Appearance")]
		[Description ("Gets or sets the thickness of the bar series as a portion of the available space. Values should range from 0 to 1.")]
		public double SeriesWidth
		{
			get { return (double) GetValue (SeriesWidthProperty); }
			set { SetValue (SeriesWidthProperty, value); }
		}

		static public readonly DependencyProperty SeriesWidthProperty;

		#endregion

	}
}
