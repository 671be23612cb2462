/*
 * Builds a 3D bar chart on top of AxesChart3D. BuildSeries widens the axis ranges so that bars fit
 * and include zero. Rebuild then turns each BarSeries point into one box or cylinder mesh in
 * SelectableMeshes and adds a translucent ground plate last. Each mesh sits at slot startIndex +
 * barIndex, and a Bar record is appended to chartBars in the same order, so a mesh index found by
 * HitTest maps straight to its Bar. Meshes are reused by slot and surplus ones are trimmed. In
 * ChangeValue mode, holding a mouse button on a bar starts a timer that raises or lowers that
 * bar's value by 1 on every tick until the button is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Point = System.Windows.Point;
using System.ComponentModel;
using System.Windows.Threading;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Represents a 3d bar chart, using element of Axes3dChart.
	/// </summary>
	public class BarChart3D : AxesChart3D
	{
		/// <summary>
		/// Identifies the <see cref="BarType3D"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BarType3DProperty =
				DependencyProperty.Register("BarType3D",
					typeof(BarType3D), typeof(BarChart3D),
					new ChartPropertyMetadata(BarType3D.Vertical, Chart3D.OnRebuildPropertyChanged, true, "BarType3D"));
		
		/// <summary>
		/// Identifies the <see cref="SeriesWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SeriesWidthProperty =
				DependencyProperty.Register("SeriesWidth",
					typeof(double), typeof(BarChart3D),
					new ChartPropertyMetadata(0.8, Chart3D.OnRebuildPropertyChanged, true, "SeriesWidth"));
		
		/// <summary>
		/// Identifies the <see cref="ModelOffset"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ModelOffsetProperty =
				DependencyProperty.Register("ModelOffset",
					typeof(double), typeof(BarChart3D),
					new ChartPropertyMetadata(0.2, Chart3D.OnRebuildPropertyChanged, true, "ModelOffset"));

		/// <summary>
		/// Identifies the <see cref="RoundCornerType"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RoundCornerTypeProperty =
				DependencyProperty.Register("RoundCornerType",
					typeof(RoundCornerType), typeof(BarChart3D),
					new ChartPropertyMetadata(RoundCornerType.All, Chart3D.OnRebuildPropertyChanged, true, "RoundCornerType"));

		/// <summary>
		/// Identifies the <see cref="CornerRadius3D"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadius3DProperty =
				DependencyProperty.Register("CornerRadius3D",
					typeof(double), typeof(BarChart3D),
					new ChartPropertyMetadata(0.2, Chart3D.OnRebuildPropertyChanged, true, "CornerRadius3D"));

		/// <summary>
		/// Identifies the <see cref="BarModel3D"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BarModel3DProperty =
				DependencyProperty.Register("BarModel3D",
					typeof(BarModel3D), typeof(BarChart3D),
					new ChartPropertyMetadata(BarModel3D.Bar, Chart3D.OnRebuildPropertyChanged, true, "BarModel3D"));


		/// <summary>
		/// Identifies the <see cref="GroundLevelY"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroundLevelYProperty =
				DependencyProperty.Register("GroundLevelY",
					typeof(double), typeof(AxesChart3D),
					new ChartPropertyMetadata(double.NaN, Chart3D.OnRebuildPropertyChanged, false, "GroundLevelY"));

		/// <summary>
		/// Identifies the <see cref="GroundLevelX"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty GroundLevelXProperty =
				DependencyProperty.Register("GroundLevelX",
					typeof(double), typeof(AxesChart3D),
					new ChartPropertyMetadata(double.NaN, Chart3D.OnRebuildPropertyChanged, false, "GroundLevelX"));

		/// <summary>
		/// Identifies the <see cref="AllowGroundLevelSelection"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowGroundLevelSelectionProperty =
				DependencyProperty.Register("AllowGroundLevelSelection",
					typeof(bool), typeof(AxesChart3D),
					new ChartPropertyMetadata(false, Chart3D.OnRebuildPropertyChanged, false, "AllowGroundLevelSelection"));

		/// <summary>
		/// Drives the hold-to-change behaviour. HandleMouseDown enables it when a bar is hit,
		/// HandleMouseUp disables it, and each tick calls Timer_Tick.
		/// </summary>
		private DispatcherTimer timer;
		/// <summary>
		/// The ground-plate model that DrawGrid3d last appended to SelectableMeshes. Rebuild
		/// removes it first so that the plate never occupies a slot that a bar mesh will reuse.
		/// </summary>
		private GeometryModel3D splitStaticchartModel;
		/// <summary>
		/// One Bar per drawn mesh, in mesh order, so chartBars[k] describes
		/// SelectableMeshes.Children[k] for every k below chartBars.Count. Rebuild clears it and
		/// the draw methods refill it.
		/// </summary>
		private List<Bar> chartBars;
		/// <summary>
		/// Direction of the timed change: 1 adds 1 per tick and 0 subtracts 1 per tick. Any other
		/// value leaves the data unchanged.
		/// </summary>
		private int barChangeValue;
		/// <summary>
		/// The bar under the mouse when a button went down in ChangeValue mode, or null when no
		/// change is running. Timer_Tick returns at once while it is null.
		/// </summary>
		private Bar changingBar;

		/// <summary>
		/// Initializes new instance of the BarChart3D class.
		/// </summary>
		public BarChart3D()
		{
			// The defaults below are assigned while Initializing is true, and the flag is cleared
			// once they are all set.
			Initializing = true;

			// Starts disabled and with a one-tick interval, so once enabled it fires as often as
			// the dispatcher lets it. That makes the value change continuous while a button is
			// held.
			timer = new DispatcherTimer();
			timer.IsEnabled = false;
			timer.Interval = TimeSpan.FromTicks(1);
			timer.Tick += Timer_Tick;

 			// Bars use the Z axis only to place series in depth, so its labels are turned off.
 			ZAxisSettings.LabelType = LabelType.Empty;

			// An X interval of 1 gives each category one unit of width. DrawBarSeries splits that
			// unit among the series and BuildSeries pads the range by it.
			XAxisSettings.Interval = 1;
			ModelDepth = 15;
			// Created last in the constructor. Rebuild, HitTest and the draw methods all read or
			// clear this list.
			chartBars = new List<Bar>();

			Initializing = false;
		}

		/// <summary>
		/// Applies one step of the hold-to-change edit. It picks the value list the bar grows
		/// along: YData for the vertical types and XData for the horizontal types. It then adds or
		/// subtracts 1 at the bar's index. Only the data is changed here; the mesh is redrawn
		/// through whatever reacts to the data change.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (changingBar == null)
				return;

			DoubleCollection dc = null;
			// The three vertical types draw height from YData, so Y holds the editable value.
			// Every other type draws its length from XData.
			if (BarType3D == BarType3D.Vertical || BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.VerticalStack)
			{
				dc = (Series[changingBar.SeriesIndex] as BarSeries).YData;
			}
			else
			{
				dc = (Series[changingBar.SeriesIndex] as BarSeries).XData;
			}

			// Guards against a series that has shrunk since the press, or one with no list, so the
			// index never runs past the end.
			if (dc != null && dc.Count > changingBar.BarIndex)
			{
				if (barChangeValue == 1)
				{
					dc[changingBar.BarIndex] += 1;
				}
				else if (barChangeValue == 0)
				{
					dc[changingBar.BarIndex] -= 1;
				}
			}
		}

		/// <summary>
		/// Lets the base handle the press first, then starts a value change only in ChangeValue
		/// mode and only when the press lands on a chart element.
		/// </summary>
		internal override void HandleMouseDown(object sender, MouseButtonEventArgs e)
		{
			base.HandleMouseDown(sender, e);

			if (Behavior == Behavior3D.ChangeValue)
			{
				// The mouse is captured to the viewport so that the matching release still reaches
				// HandleMouseUp, which stops the timer, even if the pointer has left the bar.
				Mouse.Capture(Viewport, CaptureMode.Element);
				// HitTest below fills ChartElements with the Bar whose mesh was hit, so element 0
				// is that bar whenever a bar mesh was under the point.
				ChartHitTestResult3D result = HitTest(e.GetPosition(this));

				if (result.ChartElements != null && result.ChartElements.Count > 0)
				{
					// The as cast yields null when element 0 is not a Bar. In that case the timer
					// still starts, but Timer_Tick returns on every tick.
					Bar bar = result.ChartElements[0] as Bar;
					changingBar = bar;

					// Left alone raises the value and right alone lowers it. If both buttons or
					// neither are pressed, barChangeValue keeps its previous value.
					if (e.LeftButton == MouseButtonState.Pressed && e.RightButton == MouseButtonState.Released)
					{
						barChangeValue = 1;
					}
					if (e.LeftButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Pressed)
					{
						barChangeValue = 0;
					}
					// From here on, every timer tick changes the bar's value until HandleMouseUp
					// runs.
					timer.IsEnabled = true;
				}
			}
		}

		internal override void HandleMouseMove(object sender, MouseEventArgs e)
		{
			base.HandleMouseMove(sender, e);
		}

		/// <summary>
		/// Ends any running value change: capture is released, the timer is stopped and the bar is
		/// forgotten, so a later tick does nothing.
		/// </summary>
		internal override void HandleMouseUp(object sender, MouseButtonEventArgs e)
		{
			base.HandleMouseUp(sender, e);
			Mouse.Capture(Viewport, CaptureMode.None);
			timer.IsEnabled = false;
			changingBar = null;
		}

		/// <summary>
		/// Retrieves the chart element that was hit by the specified chart point.
		/// </summary>
		/// <param name="p">The hit test point.</param>
		/// <returns>A ChartHitTestResult3D value that retrieves information about the hit test.</returns>
		public override ChartHitTestResult3D HitTest(Point p)
		{
			// The base result carries the raw ray-mesh hit, if there was one. This override only
			// adds the matching Bar to its element list.
			ChartHitTestResult3D baseResult = base.HitTest(p);
			RayMeshGeometry3DHitTestResult result = baseResult._3DResult;

			if (result != null)
			{
				if (result.MeshHit != null)
				{
					// The hit model's position among SelectableMeshes.Children is its draw slot.
					// Bars fill slots 0 to chartBars.Count − 1 and the ground plate comes after
					// them.
					int index = SelectableMeshes.Children.IndexOf(result.ModelHit as GeometryModel3D);

					// The upper bound drops hits on the ground plate and on any other model beyond
					// the bar slots. IndexOf returns −1 for a model that is not a child.
					if (index > -1 && index < chartBars.Count)
					{
						Bar selectedPoint = chartBars[index];
						baseResult.ChartElements.Add(selectedPoint);
					}
				}
			}
			return baseResult;
		}

		///<inheritdoc/>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
		}

		///<inheritdoc/>
		internal override void BuildSeries(string name, bool b)
		{
			// The base pass computes calculated axis ranges from the data. This override then
			// reshapes them for bars: it pads one end by an interval, adds zero to the value axis,
			// and for stacks sizes the value axis to the largest stack.
			base.BuildSeries(name, b);

			// Working copies of the base ranges. They are written back at the end only for axes
			// whose MinValue or MaxValue is NaN.
			double x1 = XAxisSettings.calculatedMinValue;
			double x2 = XAxisSettings.calculatedMaxValue;
			double y1 = YAxisSettings.calculatedMinValue;
			double y2 = YAxisSettings.calculatedMaxValue;

			if (BarType3D == BarType3D.Vertical || BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.VerticalStack)
			{
				// For vertical types X is the category axis. An unset (NaN) interval is treated as
				// 1 for this padding.
				double intervalStep = double.IsNaN(XAxisSettings.Interval) ? 1d : XAxisSettings.Interval;
				// Bars are centred on their X value and extend half an interval to each side, so
				// the range starts one interval lower. For example, data at X = 1..5 with interval
				// 1 gives x1 = 0.
				x1 -= intervalStep;

				if(BarType3D == BarType3D.VerticalStack)
				{
					// For stacked bars the value range comes from the tallest stack, not from
					// single values. negMax and posMax stay 0 unless values of that sign exist.
					double negMax = 0;
					double posMax = 0;
					double maxSize = 0;
					// maxSize becomes the longest YData among the BarSeries, which is the number
					// of stacks to measure.
					for(int i = 0; i < Series.Count; i++)
					{
						if(Series[i] is BarSeries)
						{
							BarSeries bs = Series[i] as BarSeries;
							if(bs.YData.Count > maxSize)
								maxSize = bs.YData.Count;
						}
					}

					// The sign flags record whether any value is above or below zero. maxValuesSum
					// keeps the largest per-category sum of absolute values.
					bool hasPosValues = false;
					bool hasNegValues = false;
					double maxValuesSum = 0;
					// For each category index i, the absolute values of every series that has an
					// element at i are summed.
					for (int i = 0; i < maxSize; i++)
					{
						double currentValuesSum = 0;

						for (int j = 0; j < Series.Count; j++)
						{
							BarSeries bs = Series[j] as BarSeries;
							if (bs.YData.Count > i)
							{
								if (bs.YData[i] > 0)
								{
									hasPosValues = true;
								}
								if (bs.YData[i] < 0)
								{
									hasNegValues = true;
								}
								// Absolute values are summed because DrawBarSeries stacks each
								// series away from zero by its magnitude. For example, series A =
								// [3, −2] and B = [4, 1] give sums 7 and 3, so maxValuesSum = 7.
								currentValuesSum += Math.Abs(bs.YData[i]);
							}
						}

						if (currentValuesSum > maxValuesSum)
							maxValuesSum = currentValuesSum;
					}

					// With both signs present the range becomes −7..7 in the example above. With
					// only positive values it is 0..7, and with only negatives it is −7..0.
					if(hasPosValues)
						posMax = maxValuesSum;
					if (hasNegValues)
						negMax = -maxValuesSum;

					y1 = negMax;
					y2 = posMax;
				}
				else
				{
					// For non-stacked vertical bars the value axis is widened to include zero, so
					// each bar has a base line to grow from. For example, −3..8 stays as it is,
					// 2..8 becomes 0..8, and −5..−1 becomes −5..0.
					y1 = y1 > 0 ? 0 : y1;
					y2 = y2 < 0 ? 0 : y2;
				}
			}
			else if (BarType3D == BarType3D.Horizontal || BarType3D == BarType3D.HorizontalInColumn || BarType3D == BarType3D.HorizontalStack)
			{
				// The horizontal types mirror the vertical ones: Y is the category axis, so it
				// gets the interval padding, and X carries the values.
				double intervalStep = double.IsNaN(YAxisSettings.Interval) ? 1d : YAxisSettings.Interval;
				y1 -= intervalStep;

				// Same tallest-stack measurement as the vertical stack, taken over XData.
				if (BarType3D == BarType3D.HorizontalStack)
				{
					double negMax = 0;
					double posMax = 0;
					double maxSize = 0;
					for (int i = 0; i < Series.Count; i++)
					{
						if (Series[i] is BarSeries)
						{
							BarSeries bs = Series[i] as BarSeries;
							if (bs.XData.Count > maxSize)
								maxSize = bs.XData.Count;
						}
					}

					bool hasPosValues = false;
					bool hasNegValues = false;
					double maxValuesSum = 0;

					for (int i = 0; i < maxSize; i++)
					{
						double currentValuesSum = 0;

						for (int j = 0; j < Series.Count; j++)
						{
							BarSeries bs = Series[j] as BarSeries;
							if (bs.XData.Count > i)
							{
								if (bs.XData[i] > 0)
								{
									hasPosValues = true;
								}
								if (bs.XData[i] < 0)
								{
									hasNegValues = true;
								}
								currentValuesSum += Math.Abs(bs.XData[i]);
							}
						}

						if (currentValuesSum > maxValuesSum)
							maxValuesSum = currentValuesSum;
					}

					if(hasPosValues)
						posMax = maxValuesSum;
					if (hasNegValues)
						negMax = -maxValuesSum;

					x1 = negMax;
					x2 = posMax;
				}
				else
				{
					// As in the vertical case, the value range on X is stretched to reach zero.
					x1 = x1 > 0 ? 0 : x1;
					x2 = x2 < 0 ? 0 : x2;
				}
			}

			// Z holds series depth. The InColumn types give each series its own unit slot along Z,
			// so Z runs from 0 to the series count, or to 1 when there are no series. All other
			// types share the single slot 0..1.
			ZAxisSettings.calculatedMinValue = 0;
			if (BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.HorizontalInColumn)
			{
				ZAxisSettings.calculatedMaxValue = Math.Max(Series.Count, 1);
			}
			else
			{
				ZAxisSettings.calculatedMaxValue = 1;
			}

			// Computed values only replace ranges the user left unset (NaN). A fixed MinValue or
			// MaxValue is kept as given.
			bool isVerticalType = BarType3D == BarType3D.Vertical || BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.VerticalStack;
			if(double.IsNaN(XAxisSettings.MinValue))
				XAxisSettings.calculatedMinValue = x1;
			if(double.IsNaN(XAxisSettings.MaxValue))
			{
				XAxisSettings.calculatedMaxValue = x2;
				// Pads the category end by one interval to match the lower padding. For example,
				// data at 1..5 with interval 1 gives X 0..6, so the outer bars' half-widths fit.
				if(isVerticalType)
					XAxisSettings.calculatedMaxValue += XAxisSettings.Interval;
			}
			if(double.IsNaN(YAxisSettings.MinValue))
				YAxisSettings.calculatedMinValue = y1;
			if(double.IsNaN(YAxisSettings.MaxValue))
			{
				YAxisSettings.calculatedMaxValue = y2;
				// Horizontal types pad the top of the Y category axis in the same way.
				if(!isVerticalType)
					YAxisSettings.calculatedMaxValue += YAxisSettings.Interval;
			}
		}
		
		///<inheritdoc/>
		internal override void Rebuild(bool b, string name, object o)
		{
			// Runs the base rebuild, then redraws every bar mesh and the ground plate. Nothing is
			// drawn while AllowRebuild is false or there are no series.
			base.Rebuild(b, name, o);
			if (!AllowRebuild || Series == null)
				return;
			
			//clear grid
			SelectableMeshes.Children.Remove(splitStaticchartModel);

			//remove unused models
			int neededModelsNum = 0;
			// Counts the meshes this pass will need: one per point that has both an X and a Y
			// value in each BarSeries.
			for (int i = 0; i < Series.Count; i++)
			{
				if (Series[i] is BarSeries)
				{
					BarSeries bar = Series[i] as BarSeries;
					int numElementsToDraw = Math.Min(bar.XData.Count, bar.YData.Count);

					neededModelsNum += numElementsToDraw;
				}
			}
			// Surplus models are removed from the end so that the remaining ones keep their slots
			// for reuse by the draw methods.
			for (int i = SelectableMeshes.Children.Count - 1; i >= neededModelsNum; i--)
			{
				SelectableMeshes.Children.Remove(SelectableMeshes.Children[i]);
			}

			// startIndex is the slot of the current series' first bar. It advances by each series'
			// drawn count, so the slots of all series run on without gaps.
			int startIndex = 0;
			// Cleared before drawing because each draw call appends one Bar. The list must grow in
			// exactly the slot order for HitTest's index mapping to hold.
			chartBars.Clear();

			foreach (ChartSeries series in Series)
			{
				if (series is BarSeries)
				{
					BarSeries bar = series as BarSeries;

					DrawBarSeries(bar, startIndex);

					int numElementsToDraw = Math.Min(bar.XData.Count, bar.YData.Count);
					// Uses the same count as DrawBarSeries so that the next series starts right
					// after the last slot of this one.
					startIndex += numElementsToDraw;
				}
			}

			// The ground plate is added last, after every bar slot, which keeps it outside the
			// index range that HitTest maps to bars.
			DrawGrid3d();
		}

		/// <summary>
		/// Computes the position, width (depth) and Z thickness (modelHeight) of each point's bar
		/// for the current BarType3D, then passes each bar to DrawBar. Only the first
		/// min(XData.Count, YData.Count) points are drawn.
		/// </summary>
		void DrawBarSeries(BarSeries bar, int startIndex)
		{
			int numElementsToDraw = Math.Min(bar.XData.Count, bar.YData.Count);

			// The series' position in Series sets its side-by-side slot for the plain types and
			// its Z slot for the InColumn types.
			int series_Index = Series.IndexOf(bar);
			// Both fractions are capped at 1, so bars never exceed their allotted space. No lower
			// limit is applied.
			double newSeriesWidth = Math.Min(SeriesWidth, 1d);
			double newBarWidth = Math.Min(bar.BarWidth, 1d);

			if (BarType3D == BarType3D.Vertical)
			{
				// With several series, SeriesWidth of the interval is shared among the group. A
				// single series gets the whole interval.
				double barPlaceWidth = Series.Count > 1 ? XAxisSettings.Interval * newSeriesWidth : XAxisSettings.Interval;
				// Each series receives an equal share of the group width, and the bar fills
				// BarWidth of that share.
				double seriesPlaceWidth = barPlaceWidth / Series.Count;

				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (XAxisSettings.Interval - barPlaceWidth) / 2 + (seriesPlaceWidth - depth) / 2;

				// Z thickness is the BarWidth fraction of the unit Z slot. zValue centres it: a
				// width of 0.8 gives z from 0.1 to 0.9.
				double modelHeight = newBarWidth;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					// Centres the group on the X value. With interval 1, SeriesWidth 0.8, two
					// series and BarWidth 0.8: place 0.4, depth 0.32, shift 0.14. At X = 3, series
					// 0 spans 2.64..2.96 and series 1 spans 3.04..3.36.
					double x = bar.XData[i] - XAxisSettings.Interval / 2 + series_Index * seriesPlaceWidth + shifting;
					double y = bar.YData[i];
					double z = zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}
			else if (BarType3D == BarType3D.VerticalInColumn)
			{
				// In the InColumn layout every series gets the full interval width, because the
				// series are separated along Z instead of side by side.
				double seriesPlaceWidth = XAxisSettings.Interval;
				
				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (seriesPlaceWidth - depth) / 2;

				// With several series, SeriesWidth also thins each bar along Z, leaving gaps
				// between neighbouring Z slots.
				double bcd = Series.Count > 1 ? newSeriesWidth * newBarWidth : newBarWidth;
				double modelHeight = bcd;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					double x = bar.XData[i] - XAxisSettings.Interval / 2 + shifting;
					double y = bar.YData[i];
					// series_Index moves each series into its own unit Z slot, which matches the Z
					// range of 0..series count set in BuildSeries.
					double z = series_Index + zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}
			else if (BarType3D == BarType3D.VerticalStack)
			{
				// Stacked bars share one full-width position per category. Each segment is raised
				// by the series that come before it.
				double seriesPlaceWidth = XAxisSettings.Interval;
				
				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (seriesPlaceWidth - depth) / 2;

				double modelHeight = newBarWidth;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					double x = bar.XData[i] - XAxisSettings.Interval / 2 + shifting;
					//includes values of the rest series
					double y = bar.YData[i];
					// Each earlier series that has a value at i adds its magnitude in the
					// direction of this bar's sign. For example, 3 then 2 puts the second
					// segment's top at 5, and −3 then −2 puts its end at −5. A zero value counts
					// as negative.
					for (int j = 0; j < series_Index; j++)
					{
						if (Series[j] is BarSeries && (Series[j] as BarSeries).YData.Count > i)
						{
							// DrawBoxBar and DrawCylinder later recover the segment's base as this
							// position minus the bar's own value, for example 5 − 2 = 3.
							if (y > 0)
							{
								y += Math.Abs((Series[j] as BarSeries).YData[i]);
							}
							else
							{
								y -= Math.Abs((Series[j] as BarSeries).YData[i]);
							}
						}
					}

					double z = zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}

			// The horizontal layouts repeat the vertical ones with the axes swapped: Y holds
			// categories and X holds values.
			if (BarType3D == BarType3D.Horizontal)
			{
				double barPlaceWidth = Series.Count > 1 ? YAxisSettings.Interval * newSeriesWidth : YAxisSettings.Interval;
				double seriesPlaceWidth = barPlaceWidth / Series.Count;

				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (YAxisSettings.Interval - barPlaceWidth) / 2 + (seriesPlaceWidth - depth) / 2;

				double modelHeight = newBarWidth;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					double x = bar.XData[i];
					// Same centring as the vertical grouping, applied along Y.
					double y = bar.YData[i] - YAxisSettings.Interval / 2 + series_Index * seriesPlaceWidth + shifting;
					double z = zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}
			else if (BarType3D == BarType3D.HorizontalInColumn)
			{
				double seriesPlaceWidth = YAxisSettings.Interval;
				
				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (seriesPlaceWidth - depth) / 2;

				// As in VerticalInColumn, SeriesWidth thins bars along Z when there are several
				// series.
				double bcd = Series.Count > 1 ? newSeriesWidth * newBarWidth : newBarWidth;
				double modelHeight = bcd;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					double x = bar.XData[i];
					double y = bar.YData[i] - YAxisSettings.Interval / 2 + shifting;
					// Each series takes its own unit Z slot.
					double z = series_Index + zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}
			else if (BarType3D == BarType3D.HorizontalStack)
			{
				double seriesPlaceWidth = YAxisSettings.Interval;

				//calculate width of the bar
				double depth = seriesPlaceWidth * newBarWidth;

				//calculate shift so that all bars are in column
				double shifting = (seriesPlaceWidth - depth) / 2;

				double modelHeight = newBarWidth;
				double zValue = (1 - modelHeight) / 2;

				for (int i = 0; i < numElementsToDraw; i++)
				{
					//includes values of the rest series
					double x = bar.XData[i];
					double y = bar.YData[i] - YAxisSettings.Interval / 2 + shifting;
					// Stacks along X using earlier series' XData magnitudes. The same sign rule
					// applies: any value that is not positive grows toward negative.
					for (int j = 0; j < series_Index; j++)
					{
						if (Series[j] is BarSeries && (Series[j] as BarSeries).XData.Count > i)
						{
							if (x > 0)
							{
								x += Math.Abs((Series[j] as BarSeries).XData[i]);
							}
							else
							{
								x -= Math.Abs((Series[j] as BarSeries).XData[i]);
							}
						}
					}

					double z = zValue;
					DrawBar(new Point3D(x, y, z), depth, modelHeight, bar, i, startIndex);
				}
			}
		}

		/// <summary>
		/// BarModel3D.Bar draws a box. Every other model value draws a cylinder. Both take the same
		/// layout values and fill the same slot.
		/// </summary>
		private void DrawBar(Point3D position, double depth, double modelHeight, BarSeries bar, int barIndex, int startIndex)
		{
			if (BarModel3D == BarModel3D.Bar)
			{
				DrawBoxBar(position, depth, modelHeight, bar, barIndex, startIndex);
			}
			else
			{
				DrawCylinder(position, depth, modelHeight, bar, barIndex, startIndex);
			}
		}

		/// <summary>
		/// Builds a cylindrical bar mesh into slot startIndex + barIndex, reusing that slot's
		/// geometry when one exists, and appends its Bar record.
		/// </summary>
		private void DrawCylinder(Point3D position, double depth, double modelHeight, BarSeries bar, int barIndex, int startIndex)
		{
			MeshGeometry3D geometry = null;
			// A slot that already exists keeps its MeshGeometry3D object, which is given new
			// vertex collections below instead of being replaced.
			if (SelectableMeshes.Children.Count > startIndex + barIndex)
			{
				geometry = (SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).Geometry as MeshGeometry3D;
			}
			else
			{
				geometry = new MeshGeometry3D();
			}

			// New collections are built on every call, so nothing from a previous shape remains.
			// The dictionary is handed to each AddRoundedCylinder call of this mesh.
			Point3DCollection positions = new Point3DCollection();
			PointCollection texcoords = new PointCollection();
			Int32Collection triangles = new Int32Collection();
			Dictionary<Point3D, int> vertexIndexDictionary = new Dictionary<Point3D,int>();

			double currDepth = depth;
			double xMove = 0;
			double currModelHeight = modelHeight;
			double yMove = 0;
			double zMove = 0;

			double offset = 0;
			// For stacks, offset is the segment's base, which is the stacked position minus the
			// bar's own value. Other types start at 0.
			if (BarType3D == BarType3D.VerticalStack || BarType3D == BarType3D.HorizontalStack)
			{
				if (BarType3D == BarType3D.VerticalStack)
				{
					offset = position.Y - bar.YData[barIndex];
				}
				else
				{
					offset = position.X - bar.XData[barIndex];
				}
			}
			// With back faces rendered, the base is moved 0.05 along the value axis, away from the
			// value zero line.
			if (RenderBackSides)
				offset += 0.05;

			#region Vertical bars

			if (BarType3D == BarType3D.Vertical || BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.VerticalStack)
			{
				double x = position.X + xMove;
				double y = position.Y;
				double z = position.Z + zMove;

				// ya and yb are the scaled base and end. Their absolute difference gives the
				// cylinder length for both upward and downward bars.
				double ya = ScaleToModel(offset, YAxisSettings, false);
				double yb = ScaleToModel(y, YAxisSettings, false);
				// A downward bar starts its cylinder at its negative end, so the cylinder always
				// extends from the lower point.
				double yc = y >= 0 ? offset : y;

				// The cylinder axis passes through the centre of the bar's footprint: half the
				// depth along X and half the thickness along Z.
				var turnedSideCorners = TransformToModel(new Point3D(x + currDepth / 2, yc, z + currModelHeight / 2));
				double xSide = ScaleToModel(XAxisSettings.calculatedMinValue + currDepth, XAxisSettings, false);
				double zSide = ScaleToModel(currModelHeight, ZAxisSettings, false);
				// Compares the scaled X depth with the scaled Z thickness. The half of the smaller
				// one becomes the radius, so the cylinder fits inside the bar's footprint.
				double radiusSide = xSide < zSide ? ScaleToModel(currDepth / 2, XAxisSettings, false) : ScaleToModel(currModelHeight / 2, ZAxisSettings, false);
				// The rounding radius is CornerRadius3D/2 of the same smaller side, capped at half
				// of it. The default 0.2 gives a tenth of the side.
				double cornerRadius = xSide < zSide ? ScaleToModel(currDepth * Math.Min(CornerRadius3D / 2, 0.5), XAxisSettings, false) : ScaleToModel(currModelHeight * Math.Min(CornerRadius3D / 2, 0.5), ZAxisSettings, false);

				double vertexFrequency = 13;
				// The desired edge length is a thirteenth of the radius, scaled by MeshFaceSize,
				// so a larger MeshFaceSize gives a coarser mesh.
				double edgeLengthDesired = radiusSide / vertexFrequency * MeshFaceSize;

				// Adds one cylinder with 0 and 360 as its angle pair, rounded at the ends chosen
				// by RoundCornerType.
				AddRoundedCylinder(this, turnedSideCorners, 0, 360, 0, radiusSide, RoundCornerType, cornerRadius, 0, Math.Abs(yb - ya), edgeLengthDesired, false, true, Orientation.Horizontal, positions, 
					texcoords, triangles, vertexIndexDictionary);
			}

			#endregion

			#region Horizntal bars

			if (BarType3D == BarType3D.Horizontal || BarType3D == BarType3D.HorizontalInColumn || BarType3D == BarType3D.HorizontalStack)
			{
				double x = position.X;
				double y = position.Y + yMove;
				double z = position.Z + zMove;

				double xa = ScaleToModel(offset, XAxisSettings, false);
				double xb = ScaleToModel(x, XAxisSettings, false);
				double xc = x >= 0 ? offset : x;

				// Horizontal cylinders start at xc, the base or negative end, and are centred
				// across Y and Z.
				var turnedSideCorners = TransformToModel(new Point3D(xc, y + currDepth / 2, z + currModelHeight / 2));
				double ySide = ScaleToModel(YAxisSettings.calculatedMinValue + currDepth, YAxisSettings, false);
				double zSide = ScaleToModel(currModelHeight, ZAxisSettings, false);
				// Picks the radius from the smaller of the scaled Y depth and Z thickness, as in
				// the vertical case.
				double radiusSide = ySide < zSide ? ScaleToModel(YAxisSettings.calculatedMinValue + currDepth / 2, YAxisSettings, false) : ScaleToModel(currModelHeight / 2, ZAxisSettings, false);

				double cornerRadius = ySide < zSide ? ScaleToModel(YAxisSettings.calculatedMinValue + currDepth * Math.Min(CornerRadius3D / 2, 0.5), YAxisSettings, false) : ScaleToModel(currModelHeight * Math.Min(CornerRadius3D / 2, 0.5), ZAxisSettings, false);
				double vertexFrequency = 13;
				double edgeLengthDesired = radiusSide / vertexFrequency * MeshFaceSize;

				// The same cylinder call as the vertical one, with 90 in place of 0 as the third
				// argument and the X extent |xb − xa| as the length.
				AddRoundedCylinder(this, turnedSideCorners, 0, 360, 90, radiusSide, RoundCornerType, cornerRadius, 0, Math.Abs(xb - xa), edgeLengthDesired, false, true, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
			}

			#endregion
			// The new collections replace the old ones on the reused or new geometry object.
			geometry.Positions = positions;
			geometry.TextureCoordinates = texcoords;
			geometry.TriangleIndices = triangles;

			Brush brush = bar.GetFill(barIndex);
			DiffuseMaterial material = new DiffuseMaterial(brush);

			// A slot at or past the end gets a new model. Because bars are drawn in slot order,
			// the insert lands at the end of the children. An existing slot only has its material
			// refreshed.
			if (SelectableMeshes.Children.Count <= startIndex + barIndex)
			{
				GeometryModel3D model = new GeometryModel3D(geometry, material);
				if (RenderBackSides)
					model.BackMaterial = material;
				// The slot index must match the Bar appended below, so that HitTest finds the
				// right record.
				SelectableMeshes.Children.Insert(startIndex + barIndex, model);
			}
			else
			{
				(SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).Material = material;
				if (RenderBackSides)
					(SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).BackMaterial = material;
			}

			// Records series index, point index, the Y value and the fill. It is appended in draw
			// order, so its index in chartBars equals its mesh slot.
			Bar point = new Bar()
			{
				_seriesIndex = Series.IndexOf(bar),
				_barIndex = barIndex,
				_value = bar.YData[barIndex],
				_fill = bar.GetFill(barIndex)
			};

			chartBars.Add(point);
		}

		/// <summary>
		/// Builds a box bar mesh into slot startIndex + barIndex. When RoundCornerType is not None,
		/// the faces are shrunk by the corner radius and quarter cylinders fill the edges and
		/// corners. Otherwise a plain box is made from three extruded faces. The slot and Bar
		/// handling at the end are the same as in DrawCylinder.
		/// </summary>
		private void DrawBoxBar(Point3D position, double depth, double modelHeight, BarSeries bar, int barIndex, int startIndex)
		{
			MeshGeometry3D geometry = null;
			// A slot that already exists keeps its geometry object. Its vertex collections are
			// replaced below.
			if (SelectableMeshes.Children.Count > startIndex + barIndex)
			{
				geometry = (SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).Geometry as MeshGeometry3D;
			}
			else
			{
				geometry = new MeshGeometry3D();
			}

			Point3DCollection positions = new Point3DCollection();
			PointCollection texcoords = new PointCollection();
			Int32Collection triangles = new Int32Collection();
			Dictionary<Point3D, int> vertexIndexDictionary = new Dictionary<Point3D, int>();
			// boxCorners holds the four corners of one face at a time. It is refilled for each
			// face, and the rounding code later reuses the last top-face corners.
			Point3D[] boxCorners = new Point3D[4];

			double currDepth = depth;
			double xMove = 0;
			double currModelHeight = modelHeight;
			double yMove = 0;
			double zMove = 0;

			double offset = 0;
			// The stack base offset and the 0.05 back-side nudge follow the same rules as in
			// DrawCylinder.
			if (BarType3D == BarType3D.VerticalStack || BarType3D == BarType3D.HorizontalStack)
			{
				if (BarType3D == BarType3D.VerticalStack)
				{
					offset = position.Y - bar.YData[barIndex];
				}
				else
				{
					offset = position.X - bar.XData[barIndex];
				}
			}
			if (RenderBackSides)
				offset += 0.05;

			#region Vertical bars
		
			if (BarType3D == BarType3D.Vertical || BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.VerticalStack)
			{
				double x = position.X + xMove;
				double y = position.Y;
				double z = position.Z + zMove;

				// Scaled sizes of the bar: xa is the depth along X, za the Z thickness, ya the
				// length from base to end, and yb the base.
				double xa = ScaleToModel(XAxisSettings.calculatedMinValue + currDepth, XAxisSettings, false);
				double za = ScaleToModel(currModelHeight, ZAxisSettings, false);
				// The length comes from the magnitudes, |y| − |offset|. For a stacked segment from
				// 3 to 5 that is 2, and for one from −3 to −5 it is also 2.
				double ya = ScaleToModel(YAxisSettings.calculatedMinValue + Math.Abs(y) - Math.Abs(offset), YAxisSettings, false);
				double yb = ScaleToModel(offset, YAxisSettings, false);

				if (this.RoundCornerType != RoundCornerType.None)
				{
					// The radius is CornerRadius3D/2 of the smaller scaled footprint side, capped
					// at half that side.
					double cornerRadius = Math.Min(xa, za) * Math.Min(CornerRadius3D / 2, 0.5);
					double remainingHeight = ya;

					bool needsRounding = true;
					// A short bar cannot hold two full roundings, so the radius is capped at half
					// the length. With All, rounded top and bottom then meet and the flat sides
					// have no height left.
					if (cornerRadius > remainingHeight / 2)
					{
						cornerRadius = remainingHeight / 2;
						needsRounding = false;
					}

					// The desired edge length is the smaller footprint side divided by 26 and
					// scaled by MeshFaceSize.
					double edgeLengthDesired = Math.Min(xa, za) / 26 * MeshFaceSize;
					// The flat side faces are skipped only when the radius was capped and both
					// ends are rounded. In that case the corner cylinders cover the whole side.
					if (needsRounding || this.RoundCornerType != RoundCornerType.All)
					{
						//BarSide1
						boxCorners[0] = TransformToModel(new Point3D(x + currDepth, offset, z + currModelHeight));
						// The front face, at z + modelHeight, spans from the base (offset) to the
						// end (y).
						boxCorners[1] = TransformToModel(new Point3D(x + currDepth, y, z + currModelHeight));
						boxCorners[2] = TransformToModel(new Point3D(x, y, z + currModelHeight));
						boxCorners[3] = TransformToModel(new Point3D(x, offset, z + currModelHeight));

						// The face is pulled in along X by the radius on both edges. It is also
						// pulled in along Y at each end that is rounded, with the shift direction
						// taken from the sign of y.
						boxCorners[0].X -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[0].Y = y >= 0 ? boxCorners[0].Y + cornerRadius : boxCorners[0].Y - cornerRadius;
						boxCorners[1].X -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[1].Y = y >= 0 ? boxCorners[1].Y - cornerRadius : boxCorners[1].Y + cornerRadius;
						boxCorners[2].X += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[2].Y = y >= 0 ? boxCorners[2].Y - cornerRadius : boxCorners[2].Y + cornerRadius;
						boxCorners[3].X += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[3].Y = y >= 0 ? boxCorners[3].Y + cornerRadius : boxCorners[3].Y - cornerRadius;
						// For a downward bar the corner order is reversed, so the face winds the
						// same way as it does for an upward bar.
						if(y >= 0)
							AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);
						else
							AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);

						//BarSide2
						boxCorners[0] = TransformToModel(new Point3D(x + currDepth, offset, z + currModelHeight));
						// The side face, at x + depth, is trimmed along Z and at the rounded ends,
						// in the same way as the front face.
						boxCorners[1] = TransformToModel(new Point3D(x + currDepth, offset, z));
						boxCorners[2] = TransformToModel(new Point3D(x + currDepth, y, z));
						boxCorners[3] = TransformToModel(new Point3D(x + currDepth, y, z + currModelHeight));
						boxCorners[0].Z -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[0].Y = y >= 0 ? boxCorners[0].Y + cornerRadius : boxCorners[0].Y - cornerRadius;
						boxCorners[1].Z += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[1].Y = y >= 0 ? boxCorners[1].Y + cornerRadius : boxCorners[1].Y - cornerRadius;
						boxCorners[2].Z += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[2].Y = y >= 0 ? boxCorners[2].Y - cornerRadius : boxCorners[2].Y + cornerRadius;
						boxCorners[3].Z -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[3].Y = y >= 0 ? boxCorners[3].Y - cornerRadius : boxCorners[3].Y + cornerRadius;
						if(y >= 0)
							AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8328), xa, vertexIndexDictionary);
						else
							AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8328), xa, vertexIndexDictionary);
					}
					{
						//TopSurface
						double topSurface = y >= 0 ? y : 0 + offset;
						// For a downward bar the top face is placed at the base offset, since the
						// ternary picks offset when y is negative. The face is then inset by the
						// radius on all four sides and extruded by the length ya.
						boxCorners[0] = TransformToModel(new Point3D(x + currDepth, topSurface, z + currModelHeight));
						boxCorners[1] = TransformToModel(new Point3D(x + currDepth, topSurface, z));
						boxCorners[2] = TransformToModel(new Point3D(x, topSurface, z));
						boxCorners[3] = TransformToModel(new Point3D(x, topSurface , z + currModelHeight));
						boxCorners[0].X -= cornerRadius;
						boxCorners[0].Z -= cornerRadius;
						boxCorners[1].X -= cornerRadius;
						boxCorners[1].Z += cornerRadius;
						boxCorners[2].X += cornerRadius;
						boxCorners[2].Z += cornerRadius;
						boxCorners[3].X += cornerRadius;
						boxCorners[3].Z -= cornerRadius;
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8587), ya, vertexIndexDictionary);
					}

					//round top
					{
						// topCenter is the model-space Y of the bar's upper end: the inset top
						// face for upward bars, or the scaled base yb for downward ones. The
						// corner pieces below hang down by ya from it.
						var topCenter = y >= 0 ? boxCorners[3].Y : yb;

						// Edge cylinders run along the flat parts of the edges, which are the
						// footprint sides less one radius at each end.
						double newXa = xa - (cornerRadius * 2);
						double newZa = za - (cornerRadius * 2);
						RoundCornerType roundingType = RoundCornerType;
						// A downward bar is flipped in model space, so the requested Top rounding
						// belongs at the lower end there and Bottom at the upper end.
						if (roundingType == RoundCornerType.Bottom && y < 0)
							roundingType = RoundCornerType.Top;
						else if (roundingType == RoundCornerType.Top && y < 0)
							roundingType = RoundCornerType.Bottom;
						// Four vertical quarter cylinders, one per inset top corner, with angle
						// pairs 270, 180, 90 and 0, each with 90. Each runs the full length ya and
						// is rounded per roundingType.
						AddRoundedCylinder(this, new Point3D(boxCorners[3].X, topCenter - ya, boxCorners[3].Z), 270, 90, 0, cornerRadius, roundingType, cornerRadius, 0, ya, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(boxCorners[0].X, topCenter - ya, boxCorners[0].Z), 180, 90, 0, cornerRadius, roundingType, cornerRadius, 0, ya, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(boxCorners[1].X, topCenter - ya, boxCorners[1].Z), 90, 90, 0, cornerRadius, roundingType, cornerRadius, 0, ya, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(boxCorners[2].X, topCenter - ya, boxCorners[2].Z), 0, 90, 0, cornerRadius, roundingType, cornerRadius, 0, ya, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						// switcher records which end stays flat: 1 for the upper end and 2 for the
						// lower end. It remains 0 with All, when both ends are rounded.
						int switcher = 0;
						// A rounded upper end gets four horizontal quarter cylinders along its
						// edges, two running along Z and two along X, at one radius below
						// topCenter.
						if (roundingType == RoundCornerType.All || roundingType == RoundCornerType.Top)
						{
							AddRoundedCylinder(this, new Point3D(boxCorners[1].X, topCenter - cornerRadius, boxCorners[1].Z), 90, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
							AddRoundedCylinder(this, new Point3D(boxCorners[2].X, topCenter - cornerRadius, boxCorners[2].Z), 0, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);

							AddRoundedCylinder(this, new Point3D(boxCorners[3].X, topCenter - cornerRadius, boxCorners[3].Z), 270, 90, 90, cornerRadius, RoundCornerType.None, 0, 0, newXa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
							AddRoundedCylinder(this, new Point3D(boxCorners[2].X, topCenter - cornerRadius, boxCorners[2].Z), 0, 90, 90, cornerRadius, RoundCornerType.None, 0, 0, newXa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						}
						else
						{
							switcher = 1;
						}
						// A rounded lower end gets the same four edge pieces one radius above the
						// bottom, at topCenter − ya + radius.
						if (roundingType == RoundCornerType.All || roundingType == RoundCornerType.Bottom)
						{
							AddRoundedCylinder(this, new Point3D(boxCorners[1].X, topCenter - ya + cornerRadius, boxCorners[1].Z), 180, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
							AddRoundedCylinder(this, new Point3D(boxCorners[2].X, topCenter - ya + cornerRadius, boxCorners[2].Z), 270, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);

							AddRoundedCylinder(this, new Point3D(boxCorners[3].X, topCenter - ya  + cornerRadius, boxCorners[3].Z), 180, 90, 90, cornerRadius, RoundCornerType.None, 0, 0, newXa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
							AddRoundedCylinder(this, new Point3D(boxCorners[2].X, topCenter - ya + cornerRadius, boxCorners[2].Z), 90, 90, 90, cornerRadius, RoundCornerType.None, 0, 0, newXa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						}
						else
						{
							switcher = 2;
						}
						// A flat end has a gap between the inset top face and the bar's outline.
						// Four strips, each one radius wide, close it at that end's height.
						if(switcher > 0)
						{
							// The strips sit at topCenter for a flat upper end and at the bottom,
							// topCenter − ya, for a flat lower end.
							var heightXValue = switcher == 1 ? topCenter : topCenter - ya;
							bool isSmallerCylinders = (switcher != 1);

							Point3D[] cornersSide = new Point3D[4];
							// Each pass fills the strip along one side of the inset rectangle,
							// using the corners of the top face built above.
							for (int i = 0; i < 4; i++)
							{
								if (i == 0)
								{
									cornersSide[0] = new Point3D(boxCorners[0].X, heightXValue, boxCorners[0].Z);
									cornersSide[1] = new Point3D(boxCorners[0].X + cornerRadius, heightXValue, boxCorners[0].Z);
									cornersSide[2] = new Point3D(boxCorners[1].X + cornerRadius, heightXValue, boxCorners[1].Z);
									cornersSide[3] = new Point3D(boxCorners[1].X, heightXValue, boxCorners[1].Z);
								}
								if (i == 1)
								{
									cornersSide[0] = new Point3D(boxCorners[3].X, heightXValue, boxCorners[3].Z);
									cornersSide[1] = new Point3D(boxCorners[2].X, heightXValue, boxCorners[2].Z);
									cornersSide[2] = new Point3D(boxCorners[2].X - cornerRadius, heightXValue, boxCorners[2].Z);
									cornersSide[3] = new Point3D(boxCorners[3].X - cornerRadius, heightXValue, boxCorners[3].Z);
								}
								if (i == 2)
								{
									cornersSide[0] = new Point3D(boxCorners[2].X, heightXValue, boxCorners[2].Z);
									cornersSide[1] = new Point3D(boxCorners[1].X, heightXValue, boxCorners[1].Z);
									cornersSide[2] = new Point3D(boxCorners[1].X, heightXValue, boxCorners[1].Z - cornerRadius);
									cornersSide[3] = new Point3D(boxCorners[2].X, heightXValue, boxCorners[2].Z - cornerRadius);
								}
								if (i == 3)
								{
									cornersSide[0] = new Point3D(boxCorners[3].X, heightXValue, boxCorners[3].Z);
									cornersSide[1] = new Point3D(boxCorners[3].X, heightXValue, boxCorners[3].Z + cornerRadius);
									cornersSide[2] = new Point3D(boxCorners[0].X, heightXValue, boxCorners[0].Z + cornerRadius);
									cornersSide[3] = new Point3D(boxCorners[0].X, heightXValue, boxCorners[0].Z);
								}
								// Strips at the lower end are wound in reverse so that they face
								// the opposite way from those at the upper end.
								if (!isSmallerCylinders)
								{
									AddQuadPoints(cornersSide[0], cornersSide[1], cornersSide[2], cornersSide[3], positions, triangles, texcoords, Orientation.Horizontal, vertexIndexDictionary);
								}
								else
								{
									AddQuadPoints(cornersSide[0], cornersSide[3], cornersSide[2], cornersSide[1], positions, triangles, texcoords, Orientation.Horizontal, vertexIndexDictionary);
								}
							}
						}
					}
				}
				else
				{
					//BarSide1
					boxCorners[0] = TransformToModel(new Point3D(x + currDepth, offset, z + currModelHeight));
					// Without rounding, the bar is three faces (front, side and top), each
					// extruded across the bar. The sign of y chooses the corner order, as in the
					// rounded path.
					boxCorners[1] = TransformToModel(new Point3D(x + currDepth, y, z + currModelHeight));
					boxCorners[2] = TransformToModel(new Point3D(x, y, z + currModelHeight));
					boxCorners[3] = TransformToModel(new Point3D(x, offset, z + currModelHeight));
					if(y >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);

					//BarSide2
					boxCorners[0] = TransformToModel(new Point3D(x + currDepth, offset, z + currModelHeight));
					boxCorners[1] = TransformToModel(new Point3D(x + currDepth, offset, z));
					boxCorners[2] = TransformToModel(new Point3D(x + currDepth, y, z));
					boxCorners[3] = TransformToModel(new Point3D(x + currDepth, y, z + currModelHeight));
					if(y >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8328), xa, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8328), xa, vertexIndexDictionary);
					
					//TopSurface
					boxCorners[0] = TransformToModel(new Point3D(x + currDepth, y, z + currModelHeight));
					boxCorners[1] = TransformToModel(new Point3D(x + currDepth, y, z));
					boxCorners[2] = TransformToModel(new Point3D(x, y, z));
					boxCorners[3] = TransformToModel(new Point3D(x, y, z + currModelHeight));
					// The top face's extrusion is the scaled end minus the scaled base, remainder
					// − yb.
					double remainder = ScaleToModel(y, YAxisSettings, false);
					if(y >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8587), remainder - yb, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8587), remainder - yb, vertexIndexDictionary);
				}
			}

			#endregion

			#region Horizontal bars

			if (BarType3D == BarType3D.Horizontal || BarType3D == BarType3D.HorizontalInColumn || BarType3D == BarType3D.HorizontalStack)
			{
				double x = position.X;
				double y = position.Y + yMove;
				double z = position.Z + zMove;

				// Horizontal counterpart: xa is the scaled length along X from the base, xb the
				// scaled base, and ya the depth along Y.
				double xa = ScaleToModel(XAxisSettings.calculatedMinValue + Math.Abs(x) - Math.Abs(offset), XAxisSettings, false);
				double xb = ScaleToModel(offset, XAxisSettings, false);
				double za = ScaleToModel(currModelHeight, ZAxisSettings, false);
				double ya = ScaleToModel(YAxisSettings.calculatedMinValue + currDepth, YAxisSettings, false);

				if (this.RoundCornerType != RoundCornerType.None)
				{
					// The same radius rule, taken from the smaller of the Y depth and Z thickness
					// and capped at half the length.
					double cornerRadius = Math.Min(ya, za) * Math.Min(CornerRadius3D / 2, 0.5);
					double remainingHeight = xa;
					
					bool needsRounding = true;
					if (cornerRadius > remainingHeight / 2)
					{
						cornerRadius = remainingHeight / 2;
						needsRounding = false;
					}

					double edgeLengthDesired = Math.Min(ya, za) / 26 * MeshFaceSize;

					// The side faces are skipped when the radius was capped and both ends are
					// rounded, as in the vertical path.
					if (needsRounding || this.RoundCornerType != RoundCornerType.All)
					{
						//BarSide1
						boxCorners[0] = TransformToModel(new Point3D(offset, y + currDepth, z + currModelHeight));
						boxCorners[1] = TransformToModel(new Point3D(offset, y, z + currModelHeight));
						boxCorners[2] = TransformToModel(new Point3D(x, y, z + currModelHeight));
						boxCorners[3] = TransformToModel(new Point3D(x, y + currDepth, z + currModelHeight));

						// The face is pulled in along Y by the radius, and along X at each rounded
						// end, with the direction set by the sign of x.
						boxCorners[0].Y -= cornerRadius;
						if(this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[0].X = x >= 0 ? boxCorners[0].X + cornerRadius : boxCorners[0].X - cornerRadius;
						boxCorners[1].Y += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[1].X = x >= 0 ? boxCorners[1].X + cornerRadius : boxCorners[1].X - cornerRadius;
						boxCorners[2].Y += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[2].X = x >= 0 ? boxCorners[2].X - cornerRadius : boxCorners[2].X + cornerRadius;
						boxCorners[3].Y -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[3].X = x >= 0 ? boxCorners[3].X - cornerRadius : boxCorners[3].X + cornerRadius;
						if (x >= 0)
							AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);
						else
							AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);

						//BarSide2
						boxCorners[0] = TransformToModel(new Point3D(offset, y + currDepth, z + currModelHeight));
						boxCorners[1] = TransformToModel(new Point3D(x, y + currDepth, z + currModelHeight));
						boxCorners[2] = TransformToModel(new Point3D(x, y + currDepth, z));
						boxCorners[3] = TransformToModel(new Point3D(offset, y + currDepth, z));

						boxCorners[0].Z -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[0].X = x >= 0 ? boxCorners[0].X + cornerRadius : boxCorners[0].X - cornerRadius;
						boxCorners[1].Z -= cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[1].X = x >= 0 ? boxCorners[1].X - cornerRadius : boxCorners[1].X + cornerRadius;
						boxCorners[2].Z += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Top || this.RoundCornerType == RoundCornerType.All)
							boxCorners[2].X = x >= 0 ? boxCorners[2].X - cornerRadius : boxCorners[2].X + cornerRadius;
						boxCorners[3].Z += cornerRadius;
						if (this.RoundCornerType == RoundCornerType.Bottom || this.RoundCornerType == RoundCornerType.All)
							boxCorners[3].X = x >= 0 ? boxCorners[3].X + cornerRadius : boxCorners[3].X - cornerRadius;
						if(x >= 0)
							AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8587), ya, vertexIndexDictionary);
						else
							AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8587), ya, vertexIndexDictionary);
					}

					//TopSurface
					var topSurface = x >= 0 ? x : 0 + offset;
					// The end face is placed at x, or at the base offset for a leftward bar, and
					// inset by the radius along Y and Z.
					boxCorners[0] = TransformToModel(new Point3D(topSurface, y + currDepth, z + currModelHeight));
					boxCorners[1] = TransformToModel(new Point3D(topSurface, y, z + currModelHeight));
					boxCorners[2] = TransformToModel(new Point3D(topSurface, y, z));
					boxCorners[3] = TransformToModel(new Point3D(topSurface, y + currDepth, z));
					boxCorners[0].Y -= cornerRadius;
					boxCorners[0].Z -= cornerRadius;
					boxCorners[1].Y += cornerRadius;
					boxCorners[1].Z -= cornerRadius;
					boxCorners[2].Y += cornerRadius;
					boxCorners[2].Z += cornerRadius;
					boxCorners[3].Y -= cornerRadius;
					boxCorners[3].Z += cornerRadius;
					AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8328), xa, vertexIndexDictionary);
					
					//round top
					var topCenter = x >= 0 ? boxCorners[3].X : xb;

					// Flat edge lengths are the Y depth and Z thickness less one radius at each
					// end.
					double newYa = ya - (cornerRadius * 2);
					double newZa = za - (cornerRadius * 2);
					var roundingType = this.RoundCornerType;
					// A leftward bar swaps Top and Bottom, as a downward vertical bar does.
					if (roundingType == RoundCornerType.Bottom && x < 0)
						roundingType = RoundCornerType.Top;
					else if (roundingType == RoundCornerType.Top && x < 0)
						roundingType = RoundCornerType.Bottom;
					// Four corner quarter cylinders running along X for the whole length xa, one
					// per inset end-face corner, all with Orientation.Vertical and 270 as the
					// third argument.
					AddRoundedCylinder(this, new Point3D(topCenter - xa, boxCorners[1].Y, boxCorners[1].Z), 270, 90, 270, cornerRadius, roundingType, cornerRadius, 0, xa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					AddRoundedCylinder(this, new Point3D(topCenter - xa, boxCorners[0].Y, boxCorners[0].Z), 0, 90, 270, cornerRadius, roundingType, cornerRadius, 0, xa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					AddRoundedCylinder(this, new Point3D(topCenter - xa, boxCorners[3].Y, boxCorners[3].Z), 90, 90, 270, cornerRadius, roundingType, cornerRadius, 0, xa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					AddRoundedCylinder(this, new Point3D(topCenter - xa, boxCorners[2].Y, boxCorners[2].Z), 180, 90, 270, cornerRadius, roundingType, cornerRadius, 0, xa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					// switcher has the same meaning as in the vertical path: 1 for a flat far end,
					// 2 for a flat base end and 0 with All.
					int switcher = 0;
					if (roundingType == RoundCornerType.All || roundingType == RoundCornerType.Top)
					{
						AddRoundedCylinder(this, new Point3D(topCenter - cornerRadius, boxCorners[1].Y, boxCorners[1].Z), 180, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newYa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - cornerRadius, boxCorners[2].Y, boxCorners[2].Z), 90, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newYa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - cornerRadius, boxCorners[2].Y, boxCorners[2].Z), 180, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - cornerRadius, boxCorners[3].Y, boxCorners[3].Z), 90, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					}
					else
					{
						switcher = 1;
					}
					if (roundingType == RoundCornerType.All || roundingType == RoundCornerType.Bottom)
					{
						AddRoundedCylinder(this, new Point3D(topCenter - xa + cornerRadius, boxCorners[1].Y, boxCorners[1].Z), 270, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newYa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - xa + cornerRadius, boxCorners[2].Y, boxCorners[2].Z), 0, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newYa, edgeLengthDesired, false, false, Orientation.Horizontal, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - xa + cornerRadius, boxCorners[2].Y, boxCorners[2].Z), 270, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
						AddRoundedCylinder(this, new Point3D(topCenter - xa + cornerRadius, boxCorners[3].Y, boxCorners[3].Z), 0, 90, 0, cornerRadius, RoundCornerType.None, 0, 0, newZa, edgeLengthDesired, false, false, Orientation.Vertical, positions, texcoords, triangles, vertexIndexDictionary);
					}
					else
					{
						switcher = 2;
					}
					if (switcher > 0)
					{
						// The strips sit at topCenter for a flat far end and at topCenter − xa for
						// a flat base end.
						var heightXValue = switcher == 1 ? topCenter : topCenter - xa;
						bool isSmallerCylinders = (switcher != 1);

						Point3D[] cornersSide = new Point3D[4];
						for (int i = 0; i < 4; i++)
						{
							if (i == 0)
							{
								cornersSide[0] = new Point3D(heightXValue, boxCorners[0].Y, boxCorners[0].Z);
								cornersSide[1] = new Point3D(heightXValue, boxCorners[0].Y, boxCorners[0].Z + cornerRadius);
								cornersSide[2] = new Point3D(heightXValue, boxCorners[1].Y, boxCorners[1].Z + cornerRadius);
								cornersSide[3] = new Point3D(heightXValue, boxCorners[1].Y, boxCorners[1].Z);
							}
							if (i == 1)
							{
								cornersSide[0] = new Point3D(heightXValue, boxCorners[3].Y, boxCorners[3].Z);
								cornersSide[1] = new Point3D(heightXValue, boxCorners[2].Y, boxCorners[2].Z);
								cornersSide[2] = new Point3D(heightXValue, boxCorners[2].Y, boxCorners[2].Z - cornerRadius);
								cornersSide[3] = new Point3D(heightXValue, boxCorners[3].Y, boxCorners[3].Z - cornerRadius);
							}
							if (i == 2)
							{
								cornersSide[0] = new Point3D(heightXValue, boxCorners[2].Y, boxCorners[2].Z);
								cornersSide[1] = new Point3D(heightXValue, boxCorners[1].Y, boxCorners[1].Z);
								cornersSide[2] = new Point3D(heightXValue, boxCorners[1].Y - cornerRadius, boxCorners[1].Z);
								cornersSide[3] = new Point3D(heightXValue, boxCorners[2].Y - cornerRadius, boxCorners[2].Z);
							}
							if (i == 3)
							{
								cornersSide[0] = new Point3D(heightXValue, boxCorners[3].Y, boxCorners[3].Z);
								cornersSide[1] = new Point3D(heightXValue, boxCorners[3].Y + cornerRadius, boxCorners[3].Z);
								cornersSide[2] = new Point3D(heightXValue, boxCorners[0].Y + cornerRadius, boxCorners[0].Z);
								cornersSide[3] = new Point3D(heightXValue, boxCorners[0].Y, boxCorners[0].Z);
							}
							if (!isSmallerCylinders)
							{
								AddQuadPoints(cornersSide[0], cornersSide[1], cornersSide[2], cornersSide[3], positions, triangles, texcoords, Orientation.Horizontal, vertexIndexDictionary);
							}
							else
							{
								AddQuadPoints(cornersSide[0], cornersSide[3], cornersSide[2], cornersSide[1], positions, triangles, texcoords, Orientation.Horizontal, vertexIndexDictionary);
							}
						}
					}
				}
				else
				{
					//BarSide1
					boxCorners[0] = TransformToModel(new Point3D(offset, y + currDepth, z + currModelHeight));
					// The plain horizontal box uses the same three faces, swapped onto the X value
					// axis.
					boxCorners[1] = TransformToModel(new Point3D(offset, y, z + currModelHeight));
					boxCorners[2] = TransformToModel(new Point3D(x, y, z + currModelHeight));
					boxCorners[3] = TransformToModel(new Point3D(x, y + currDepth, z + currModelHeight));
					if (x >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8443), za, vertexIndexDictionary);

					//BarSide2
					boxCorners[0] = TransformToModel(new Point3D(offset, y + currDepth, z + currModelHeight));
					boxCorners[1] = TransformToModel(new Point3D(x, y + currDepth, z + currModelHeight));
					boxCorners[2] = TransformToModel(new Point3D(x, y + currDepth, z));
					boxCorners[3] = TransformToModel(new Point3D(offset, y + currDepth, z));
					if (x >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8587), ya, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8587), ya, vertexIndexDictionary);

					//TopSurface
					boxCorners[0] = TransformToModel(new Point3D(x, y + currDepth, z + currModelHeight));
					boxCorners[1] = TransformToModel(new Point3D(x, y, z + currModelHeight));
					boxCorners[2] = TransformToModel(new Point3D(x, y, z));
					boxCorners[3] = TransformToModel(new Point3D(x, y + currDepth, z));
					// The end face's extrusion is the scaled end minus the scaled base, remainder
					// − xb.
					double remainder = ScaleToModel(x, XAxisSettings, false);
					if (x >= 0)
						AddExtrudedQuad(boxCorners[0], boxCorners[1], boxCorners[2], boxCorners[3], positions, texcoords, triangles, StringResources.GetResource(8328), remainder - xb, vertexIndexDictionary);
					else
						AddExtrudedQuad(boxCorners[0], boxCorners[3], boxCorners[2], boxCorners[1], positions, texcoords, triangles, StringResources.GetResource(8328), remainder - xb, vertexIndexDictionary);
				}
			}

			#endregion

			// The built collections replace the previous ones on the geometry object. Material
			// handling and the Bar record then follow as in DrawCylinder.
			geometry.TriangleIndices = triangles;
			geometry.TextureCoordinates = texcoords;
			geometry.Positions = positions;

			Brush brush = bar.GetFill(barIndex);
			DiffuseMaterial material = new DiffuseMaterial(brush);

			if (SelectableMeshes.Children.Count <= startIndex + barIndex)
			{
				GeometryModel3D model = new GeometryModel3D(geometry, material);
				if (RenderBackSides)
					model.BackMaterial = material;
				SelectableMeshes.Children.Insert(startIndex + barIndex, model);
			}
			else
			{
				(SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).Material = material;
				if (RenderBackSides)
					(SelectableMeshes.Children[startIndex + barIndex] as GeometryModel3D).BackMaterial = material;
			}

			// Stores the YData value even for horizontal types, and is appended in slot order for
			// HitTest.
			Bar point = new Bar()
			{
				_seriesIndex = Series.IndexOf(bar),
				_barIndex = barIndex,
				_value = bar.YData[barIndex],
				_fill = bar.GetFill(barIndex)
			};

			chartBars.Add(point);
		}
		
		/// <summary>
		/// Builds one translucent mesh holding a thin plate at the Y ground level (parallel to XZ)
		/// and/or one at the X ground level (parallel to YZ), and appends it after all bar slots.
		/// </summary>
		private void DrawGrid3d()
		{
			// The plate thickness is twice GridStrokeThickness. The corners are lifted by one
			// thickness before the plate is extruded.
			double grd = GridStrokeThickness;
			bool drawGrid = false;

			MeshGeometry3D grid = new MeshGeometry3D();
			Point3D[] cornersS = new Point3D[4];


			// The plate spans the Z range that BuildSeries set: the series count for the InColumn
			// types and 1 otherwise.
			double grdDepth = 1;
			if(BarType3D == BarType3D.VerticalInColumn || BarType3D == BarType3D.HorizontalInColumn)
				grdDepth = Series.Count;

			// An unset GroundLevelY means zero is used as the ground.
			double groundLevelY = double.IsNaN(GroundLevelY) ? 0 : GroundLevelY;
			// The XZ plate is drawn when GroundLevelY is set, when zero lies strictly inside the Y
			// range, or when there is no grid. For example, −5..10 draws it, while 0..10 does not
			// unless GridType is None.
			if (!double.IsNaN(GroundLevelY) || ((YAxisSettings.calculatedMinValue < groundLevelY && YAxisSettings.calculatedMaxValue > groundLevelY) || GridType == GridType.None))
			{
				drawGrid = true;
				//draw rectangle parallel to xz, at the ground level
				cornersS[0] = TransformToModel(new Point3D(XAxisSettings.calculatedMinValue, groundLevelY, 0));
				cornersS[1] = TransformToModel(new Point3D(XAxisSettings.calculatedMinValue, groundLevelY, grdDepth));
				cornersS[2] = TransformToModel(new Point3D(XAxisSettings.calculatedMaxValue, groundLevelY, grdDepth));
				cornersS[3] = TransformToModel(new Point3D(XAxisSettings.calculatedMaxValue, groundLevelY, 0));

				// The plate's top is raised by grd, so the extrusion of 2·grd leaves it centred on
				// the ground level.
				cornersS[0].Y += grd;
				cornersS[1].Y += grd;
				cornersS[2].Y += grd;
				cornersS[3].Y += grd;

				Utilities.FillMeshGeometry3D(this, cornersS[0], cornersS[1], cornersS[2], cornersS[3], grid, StringResources.GetResource(9590), grd * 2, false);

				// Two edge faces close the plate's far side and right side, each 2·grd tall.
				Point3D cornerD = new Point3D(cornersS[1].X, cornersS[1].Y - grd * 2, cornersS[1].Z);
				Point3D cornerE = new Point3D(cornersS[2].X, cornersS[2].Y - grd * 2, cornersS[2].Z);
				Utilities.FillMeshGeometry3D(this, cornersS[2], cornersS[1], cornerD, cornerE, grid, StringResources.GetResource(9518), 0.0, false);


				cornerD = new Point3D(cornersS[2].X, cornersS[2].Y - grd * 2, cornersS[2].Z);
				cornerE = new Point3D(cornersS[3].X, cornersS[3].Y - grd * 2, cornersS[3].Z);
				Utilities.FillMeshGeometry3D(this, cornersS[3], cornersS[2], cornerD, cornerE, grid, StringResources.GetResource(9527), GetEffectiveWidth(), false);
			}

			// The YZ plate follows the same rules, using GroundLevelX and the X range.
			double groundLevelX = double.IsNaN(GroundLevelX) ? 0 : GroundLevelX;
			if (!double.IsNaN(GroundLevelX) || ((XAxisSettings.calculatedMinValue < groundLevelX && XAxisSettings.calculatedMaxValue > groundLevelX) || GridType == GridType.None))
			{
				drawGrid = true;
				//draw rectangle parallel to yz, at the ground level
				cornersS[0] = TransformToModel(new Point3D(groundLevelX, YAxisSettings.calculatedMinValue, 0));
				cornersS[1] = TransformToModel(new Point3D(groundLevelX, YAxisSettings.calculatedMaxValue, 0));
				cornersS[2] = TransformToModel(new Point3D(groundLevelX, YAxisSettings.calculatedMaxValue, grdDepth));
				cornersS[3] = TransformToModel(new Point3D(groundLevelX, YAxisSettings.calculatedMinValue, grdDepth));

				// Shifts the plate along X by grd, in the same way as the Y plate.
				cornersS[0].X += grd;
				cornersS[1].X += grd;
				cornersS[2].X += grd;
				cornersS[3].X += grd;

				Utilities.FillMeshGeometry3D(this, cornersS[0], cornersS[1], cornersS[2], cornersS[3], grid, StringResources.GetResource(9527), grd * 2, false);

				Point3D cornerD = new Point3D(cornersS[2].X - grd * 2, cornersS[2].Y, cornersS[2].Z);
				Point3D cornerE = new Point3D(cornersS[3].X - grd * 2, cornersS[3].Y, cornersS[3].Z);
				Utilities.FillMeshGeometry3D(this, cornersS[3], cornersS[2], cornerD, cornerE, grid, StringResources.GetResource(9518), 0.0, false);


				cornerD = new Point3D(cornersS[1].X - grd * 2, cornersS[1].Y, cornersS[1].Z);
				cornerE = new Point3D(cornersS[2].X - grd * 2, cornersS[2].Y, cornersS[2].Z);
				Utilities.FillMeshGeometry3D(this, cornersS[2], cornersS[1], cornerD, cornerE, grid, StringResources.GetResource(9590), GetEffectiveHeight(), false);
			}

			// The shared mesh becomes one model, added after every bar slot and remembered so that
			// the next Rebuild removes it before reusing slots.
			if(drawGrid)
			{
				// White at alpha 85 of 255, about one-third opaque, so bars behind the plate stay
				// visible.
				DiffuseMaterial material = new DiffuseMaterial(new SolidColorBrush(Color.FromArgb(85, 255, 255, 255)));
				splitStaticchartModel = new GeometryModel3D(grid, material);
				SelectableMeshes.Children.Add(splitStaticchartModel);

				// The plate model is also handed to ExcludedMesh on the base.
				ExcludedMesh = splitStaticchartModel;
			}
		}

		#region Methods

		internal override void UpdateDataLabels(string workGroup)
		{
			base.UpdateDataLabels(workGroup);
		}

		internal override void RefreshViewport()
		{
			base.RefreshViewport();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the settings of the Z axis.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Axis ZAxisSettings
		{
			// Re-declared with new so that it is hidden from editor browsing. Reads and writes go
			// straight to the base.
			get { return base.ZAxisSettings; }
			set { base.ZAxisSettings = value; }
		}

		/// <summary>
		/// Gets or sets the settings of the secondary Z axis.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new Axis Z2AxisSettings
		{
			get { return base.Z2AxisSettings; }
			set { base.Z2AxisSettings = value; }
		}

		/// <summary>
		/// Gets or sets the labels of the Z axis.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new IList ZLabels
		{
			get { return base.ZLabels; }
			set { base.ZLabels = value; }
		}

		/// <summary>
		/// Gets or sets the labels of the secondary Z axis.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public new IList Z2Labels
		{
			get { return base.Z2Labels; }
			set { base.Z2Labels = value; }
		}

		/// <summary>
		/// Gets or sets the type of the bar chart.
		/// </summary>
		[Category("3DSettings"), Description("The type of the chart.")]
		public BarType3D BarType3D
		{
			// Changing the type triggers a rebuild through OnRebuildPropertyChanged. It also
			// changes which axis holds categories and values in BuildSeries.
			get { return (BarType3D)GetValue(BarType3DProperty); }
			set { SetValue(BarType3DProperty, value); }
		}

		/// <summary>
		/// Gets or sets the series width.
		/// </summary>
		[Category("3DSettings"), Description("The size of the series in the chart.")]
		public double SeriesWidth
		{
			// Values above 1 are treated as 1 in DrawBarSeries. The value only takes effect when
			// there is more than one series.
			get { return (double)GetValue(SeriesWidthProperty); }
			set { SetValue(SeriesWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the offset of the model.
		/// </summary>
		[Category("3DSettings"), Description("The offset of the model in the chart.")]
		public double ModelOffset
		{
			get { return (double)GetValue(ModelOffsetProperty); }
			set { SetValue(ModelOffsetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the type of rounding corners.
		/// </summary>
		[Category("3DSettings"), Description("Specifies which edges of the bar are drawn with rounded corners.")]
		public RoundCornerType RoundCornerType
		{
			// None draws plain boxes. Top and Bottom refer to the value end and the base end, and
			// they are swapped for negative bars in model space.
			get { return (RoundCornerType)GetValue(RoundCornerTypeProperty); }
			set { SetValue(RoundCornerTypeProperty, value); }
		}

		/// <summary>
		/// Gets or sets the corner radius of the bars.
		/// </summary>
		[Category("3DSettings"), Description("The corner radius of the bars.")]
		public double CornerRadius3D
		{
			// Radius as a fraction of the bar's smaller footprint side: half this value, capped at
			// 0.5, and further limited by half the bar length for boxes.
			get { return (double)GetValue(CornerRadius3DProperty); }
			set { SetValue(CornerRadius3DProperty, value); }
		}

		/// <summary>
		/// Gets or sets the model of bars.
		/// </summary>
		[Category("3DSettings"), Description("The model of the bars.")]
		public BarModel3D BarModel3D
		{
			// Bar selects box meshes. Every other value selects cylinders.
			get { return (BarModel3D)GetValue(BarModel3DProperty); }
			set { SetValue(BarModel3DProperty, value); }
		}

		/// <summary>
		/// Gets or sets the groundLevelY.
		/// </summary>
		[Category("3DSettings"), Description("The level of the groundY in the chart.")]
		public double GroundLevelY
		{
			// NaN lets zero be used and makes the plate depend on the Y range. Any number forces
			// the plate at that level.
			get { return (double)GetValue(GroundLevelYProperty); }
			set { SetValue(GroundLevelYProperty, value); }
		}

		/// <summary>
		/// Gets or sets the groundLevelX.
		/// </summary>
		[Category("3DSettings"), Description("The level of the groundX in the chart.")]
		public double GroundLevelX
		{
			// Same as GroundLevelY, but for the plate parallel to YZ.
			get { return (double)GetValue(GroundLevelXProperty); }
			set { SetValue(GroundLevelXProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether ground level selection is allowed.
		/// </summary>
		public bool AllowGroundLevelSelection
		{
			get { return (bool)GetValue(AllowGroundLevelSelectionProperty); }
			set { SetValue(AllowGroundLevelSelectionProperty, value); }
		}

		#endregion

	}

}
