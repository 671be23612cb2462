/*
 * Places the labels of an axes chart and measures the space they need. PrepareAxisData picks, by
 * axis and label type, one of twelve Prepare methods. Each method walks the chart's point arrays
 * and matches every point's calculated value to an axis entry by exact equality. It then replaces
 * the axis label list with brushed clones and moves the point onto the matched entry's coordinate.
 * The sizing methods write the chart's data-size fields, which CalculateAxisSize later reads, so
 * sizes must be set before an axis length is asked for. CorrectCoordsWithOffset moves already
 * placed points and labels by chart.Offset.
 */
using IxvoTran.Drawing;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Brush = IxvoTran.Drawing.Brush;


namespace IxvoTran.Charting
{
	/// <summary>
	/// Abstract base for measurers of charts with X, Y and Y2 axes. Derived classes can override
	/// CalculateDataSize and the two hooks with empty bodies, CorrectAxisLengthForMinMax and
	/// AddDepth3DSpace.
	/// </summary>
	internal abstract class AxesChartMeasurer : ChartMeasurer
	{
		/// <summary>
		/// The same chart object the base class receives, kept typed as AxesChart so that axis
		/// settings, point arrays and label lists can be reached directly.
		/// </summary>
		private AxesChart chart;
		/// <summary>
		/// Height of each series' X label row. PrepareXCustomData and PrepareXChartData add
		/// xHeights[index] to the offset after each series so that rows stack downward. In this
		/// class only the constructor assigns it, so stacking adds nothing unless a derived class
		/// fills it.
		/// </summary>
		protected float[] xHeights;
		/// <summary>
		/// Width of each series' Y label column. The Y custom and chart-data methods read it the
		/// same way to push later columns further left.
		/// </summary>
		protected float[] yWidths;
		/// <summary>
		/// Width of each Y2 label column. calculateY2DataSize fills it, and the Y2 custom and
		/// chart-data methods read it to push later columns further right.
		/// </summary>
		protected float[] y2Widths;

		/// <summary>
		/// Initializes a new instance of the <see cref="AxesChartMeasurer"/> class.
		/// </summary>
		/// <param name="theChart">The chart to measure.</param>
		protected internal AxesChartMeasurer(AxesChart theChart)
			:
			base(theChart)
		{
			// Kept as AxesChart here, while the base keeps its own reference to the same object.
			this.chart = theChart;

			// Empty arrays instead of null let the index < Length guards in the Prepare methods
			// skip stacking until widths are measured.
			xHeights = new float[0];
			yWidths = new float[0];
			y2Widths = new float[0];
		}

		/// <summary>
		/// Gathers all labels which will be rendered on the axis.
		/// </summary>
		/// <param name="axisType">Determines the axis to gather data for.</param>
		internal void PrepareAxisData(AxisType axisType)
		{			
            // Sends the requested axis to the routine for its label type. A label type other than
            // Automatic, ChartData, CustomText or Empty leaves the axis data unchanged.
            if (chart.XAxisSettings.LabelType == AxisLabelType.Automatic && axisType == AxisType.XAxis)
			{
				PrepareXAutoScaleData();
			}

			else if (chart.YAxisSettings.LabelType == AxisLabelType.Automatic && axisType == AxisType.YAxis)
			{
				PrepareYAutoScaleData();
			}

			else if (chart.Y2AxisSettings.LabelType == AxisLabelType.Automatic && axisType == AxisType.Y2Axis)
			{
				PrepareY2AutoScaleData();
			}

			else if (chart.XAxisSettings.LabelType == AxisLabelType.ChartData && axisType == AxisType.XAxis)
			{
				PrepareXChartData();
			}

			else if (chart.YAxisSettings.LabelType == AxisLabelType.ChartData && axisType == AxisType.YAxis)
			{
				PrepareYChartData();
			}

			else if (chart.Y2AxisSettings.LabelType == AxisLabelType.ChartData && axisType == AxisType.Y2Axis)
			{
				PrepareY2ChartData();
			}

			else if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText && axisType == AxisType.XAxis)
			{
				PrepareXCustomData();
			}

			else if (chart.YAxisSettings.LabelType == AxisLabelType.CustomText && axisType == AxisType.YAxis)
			{
				PrepareYCustomData();
			}

			else if (chart.Y2AxisSettings.LabelType == AxisLabelType.CustomText && axisType == AxisType.Y2Axis)
			{
				PrepareY2CustomData();
			}

            else if (chart.XAxisSettings.LabelType == AxisLabelType.Empty && axisType == AxisType.XAxis)
			{
				PrepareXEmptyData();
			}

            else if (chart.YAxisSettings.LabelType == AxisLabelType.Empty && axisType == AxisType.YAxis)
			{
				PrepareYEmptyData();
			}

            else if (chart.Y2AxisSettings.LabelType == AxisLabelType.Empty && axisType == AxisType.Y2Axis)
			{
				PrepareY2EmptyData();
			}
		}

		/// <summary>
		/// Sets one axis's data size. For Automatic labels it measures the longest formatted
		/// interval value, then adds the label offset and the division marker length across the
		/// axis: height for X, width for Y and Y2. Empty labels reserve only the marker length.
		/// Other label types leave the size untouched here.
		/// </summary>
		internal virtual void CalculateDataSize(AxisType axisType, ArrayList intervals)
		{
			// CalculateLongestTextSize takes an IList, so the intervals are copied into a new
			// list. The copy is only filled in the Automatic branches.
			IList intervalsCopy = new ArrayList(intervals.Count);

			if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.Automatic)
			{

				for (int i = 0; i < intervals.Count; i++)
					intervalsCopy.Add(intervals[i]);

				// Example: a longest label 40 wide and 12 high, with LabelOffset 5 and marker 4,
				// gives XDataSize 40 by 21.
				chart.XDataSize = CalculateLongestTextSize(axisType, intervalsCopy);
				chart.XDataSize.Height += chart.XAxisSettings.LabelOffset;
				chart.XDataSize.Height += chart.xDivMarkerLength;
			}

			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.Automatic)
			{
				for (int i = 0; i < intervals.Count; i++)
					intervalsCopy.Add(intervals[i]);

				chart.YDataSize = CalculateLongestTextSize(axisType, intervalsCopy);
				chart.YDataSize.Width += chart.YAxisSettings.LabelOffset;
				chart.YDataSize.Width += chart.yDivMarkerLength;
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.Automatic)
			{
				for (int i = 0; i < intervals.Count; i++)
					intervalsCopy.Add(intervals[i]);

				chart.Y2DataSize = CalculateLongestTextSize(axisType, intervalsCopy);
				chart.Y2DataSize.Width += chart.Y2AxisSettings.LabelOffset;
				chart.Y2DataSize.Width += chart.y2DivMarkerLength;
			}

			else if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.Empty)
			{
				// Empty labels take no text space, so only the tick marker length is reserved.
				chart.XDataSize = new SizeF(0, 0);
				chart.XDataSize.Height += chart.xDivMarkerLength;
			}

			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.Empty)
			{
				chart.YDataSize = new SizeF(0, 0);
				chart.YDataSize.Width += chart.yDivMarkerLength;
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.Empty)
			{
				chart.Y2DataSize = new SizeF(0, 0);
				chart.Y2DataSize.Width += chart.y2DivMarkerLength;
			}
		}

		/// <summary>
		/// Measures one column per inner list of labelsData and sums the widths into Y2DataSize,
		/// keeping the tallest height. Every column after the first also adds LabelSpan. Example:
		/// columns 30 and 20 wide with LabelSpan 4 record y2Widths [30, 24] and a sum of 54, then
		/// the marker length and label offset are added. An empty labelsData leaves width 0 and
		/// skips those additions.
		/// </summary>
		protected void calculateY2DataSize(IList labelsData)
        {
            y2Widths = new float[labelsData.Count];
            // Width is reset before summing, but height is only ever raised, so a taller height
            // from an earlier call stays.
            chart.Y2DataSize.Width = 0;

			for (int i = 0; i < labelsData.Count; i++)
			{
				SizeF textSize = CalculateLongestTextSize(AxisType.Y2Axis, (IList)labelsData[i]);

                if (i > 0)
                {
                    textSize.Width += chart.Y2AxisSettings.LabelSpan;
                }

                y2Widths[i] = textSize.Width;
				chart.Y2DataSize.Width += textSize.Width;

				if (chart.Y2DataSize.Height < textSize.Height)
					chart.Y2DataSize.Height = textSize.Height;
			}

			if (chart.Y2DataSize.Width > 0)
			{
				chart.Y2DataSize.Width += chart.Y2AxisSettings.DivMarkerLength;
				chart.Y2DataSize.Width += chart.Y2AxisSettings.LabelOffset;
			}
		}

		/// <summary>
		/// Estimates how long an axis must be to hold its labels. Automatic labels take one label
		/// extent plus 10 units per interval: 5 intervals with XDataSize.Width 40 give 5 * 50 =
		/// 250. Y and Y2 use label height, since their labels stack vertically. CustomText and
		/// ChartData fall through to the last three branches and count the entries of data instead.
		/// </summary>
		internal float CalculateAxisSize(AxisType axisType, ArrayList intervals, IList data)
		{
			float size = 0;

			if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.Automatic)
			{
                size = intervals.Count * (chart.XDataSize.Width + 10f);
			}

			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.Automatic)
			{
                size = intervals.Count * (chart.YDataSize.Height + 10f);
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.Automatic)
			{
                size = intervals.Count * (chart.Y2DataSize.Height + 10f);
			}

			else if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.Empty)
			{
				// Empty labels take the absolute value of the last entry of data, which must be a
				// boxed double. An empty data list throws on the Count - 1 index.
				size = (float)System.Math.Abs((double)data[data.Count - 1]);
			}

			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.Empty)
			{
				size = (float)System.Math.Abs((double)data[data.Count - 1]);
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.Empty)
			{
				size = (float)System.Math.Abs((double)data[data.Count - 1]);
			}

			else if (axisType == AxisType.XAxis)
			{
                size = data.Count * (chart.XDataSize.Width + 10f);
			}

			else if (axisType == AxisType.YAxis)
			{
                size = data.Count * (chart.YDataSize.Height + 10f);
			}

			else if (axisType == AxisType.Y2Axis)
			{
                size = data.Count * (chart.Y2DataSize.Height + 10f);
			}

			return size;
		}


		#region Auto scale

		/// <summary>
		/// Automatic X labels. Each X division entry gets the first series brush, formatted text
		/// and a downward shift by marker plus offset. Then every point of every series is matched
		/// to the X axis entry whose Number equals its calculated x value. A clone of that entry
		/// joins the new label list and the point takes its X. Points with no equal entry keep
		/// their X and add no label.
		/// </summary>
		private void PrepareXAutoScaleData()
		{
			AxisData data;
			ArrayList newXData = new ArrayList(chart.XAxisData.Count);
			PointF[] coords;
			IList xesCalc = new ArrayList();
			// The default brush stays in use when the chart has no brushes; brushIndex -1 marks
			// that case through every loop below.
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			if (brushIndex != -1)
			{
				seriesBrush = chart.ChartBrushes[0];
			}

			/* Prepare X data */

			for (int i = 0; i < chart.XAxis_AxisData.Count; i++)
			{
				data = chart.XAxis_AxisData[i] as AxisData;
				data.AxisDataBrush = seriesBrush;
				data.Text = chart.formatNumber(data.Number, AxisType.XAxis);

				// Labels sit below the axis, past the tick marker and then the label offset.
				data.Coordinate.Y += chart.xDivMarkerLength;
				data.Coordinate.Y += chart.XAxisSettings.LabelOffset;
			}

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				coords = (PointF[])chart.Coordinates[i];
				// A series without its own value list reuses the last list. If there are no lists,
				// xesCalc stays the empty list from above and every value becomes 0.
				if (i < chart.xDataCalc.Count)
					xesCalc = chart.xDataCalc[i] as IList;
				else
				{
					if (chart.xDataCalc.Count > 0)
						xesCalc = chart.xDataCalc[chart.xDataCalc.Count - 1] as IList;
				}

				// Wraps the brush cycle; with 3 brushes the indices run 0, 1, 2, 0 and so on.
				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					double xCalc = 0;
					// Points past the end of the value list repeat its last value; an empty list
					// yields 0.
					if (j < xesCalc.Count)
						xCalc = (double)xesCalc[j];

					else
						if (xesCalc.Count > 0)
							xCalc = (double)xesCalc[xesCalc.Count - 1];


					for (int k = 0; k < chart.XAxisData.Count; k++)
					{
						AxisData d = chart.XAxisData[k] as AxisData;
						// Exact double equality: a calculated value that differs from every
						// division value, even by rounding, finds no entry.
						if (xCalc == d.Number)
						{
							data = (AxisData)d.Clone();
							data.AxisDataBrush = seriesBrush;
							newXData.Add(data);
							coords[j].X = data.Coordinate.X;
							break;
						}
					}

					// Multi-coloured bars change brush per point, while multi-coloured lines
					// change it per series below. So with 3 brushes, 5 bars use brushes 0, 1, 2,
					// 0, 1.
					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				// The points were edited in place, so this stores back the same array reference.
				chart.Coordinates[i] = coords;
			}

			// The old list is replaced, not merged. The new one holds one clone per matched point,
			// in series order and then point order.
			chart.XAxisData = newXData;
		}

		/// <summary>
		/// Automatic Y2 labels. The Y2 division entries get the first Y2 brush, formatted text and
		/// a rightward shift by marker plus offset. Each Y2 point then takes its Y from the
		/// matching Y2 axis entry and its X from the primary point with the same series and point
		/// index. This lines Y2 points up with the primary X positions.
		/// </summary>
		private void PrepareY2AutoScaleData()
		{
            AxisData data;
            PointF[] newY2Coords;
            PointF[] coords;
			Brush seriesBrush = chart.CreateDefaultBrush();
			int brushIndex = -1;
			if (chart.Y2ChartBrushes.Count > 0)
				brushIndex = 0;

			if (brushIndex != -1)
			{
				seriesBrush = chart.Y2ChartBrushes[brushIndex];
			}

			IList y2esCalc = new ArrayList(1);
			ArrayList newY2Data = new ArrayList(chart.Y2AxisData.Count);

			/* Prepare Y2 data */

			for (int i = 0; i < chart.Y2Axis_AxisData.Count; i++)
			{
				data = chart.Y2Axis_AxisData[i] as AxisData;
				data.AxisDataBrush = seriesBrush;
				data.Text = chart.formatNumber(data.Number, AxisType.Y2Axis);
				data.Coordinate.X += chart.y2DivMarkerLength;
				data.Coordinate.X += chart.Y2AxisSettings.LabelOffset;
			}

			for (int i = 0; i < chart.Coordinates2.Count; i++)
			{
				y2esCalc = new ArrayList(1);
				if (i < chart.y2DataCalc.Count)
					y2esCalc = chart.y2DataCalc[i] as IList;
				else
				{
					if (chart.y2DataCalc.Count > 0)
						y2esCalc = chart.y2DataCalc[chart.y2DataCalc.Count - 1] as IList;
				}

				newY2Coords = (PointF[])chart.Coordinates2[i];
                coords = new PointF[0];
				// Series beyond the primary list borrow the last primary series. With no primary
				// series, coords stays empty and X falls back to 0.
				if (i < chart.Coordinates.Count)
                    coords = (PointF[])chart.Coordinates[i];
				else
				{
					if (chart.Coordinates.Count > 0)
                        coords = (PointF[])chart.Coordinates[chart.Coordinates.Count - 1];
				}

				if (brushIndex >= chart.Y2ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.Y2ChartBrushes[brushIndex];
				}

				for (int j = 0; j < newY2Coords.Length; j++)
				{
					double y2Calc = 0;
					if (j < y2esCalc.Count)
						y2Calc = (double)y2esCalc[j];

					else
						if (y2esCalc.Count > 0)
							y2Calc = (double)y2esCalc[y2esCalc.Count - 1];

					float x = 0;
					// A point past the end of the primary series takes that series' last X.
					if (j < coords.Length)
						x = coords[j].X;
					else
					{
						if (coords.Length > 0)
							x = coords[coords.Length - 1].X;
					}


					if (brushIndex >= chart.Y2ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.Y2ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.Y2AxisData.Count; k++)
					{
						AxisData d = chart.Y2AxisData[k] as AxisData;

						if (y2Calc == d.Number)
						{
							data = (AxisData)d.Clone();
							data.AxisDataBrush = seriesBrush;
							newY2Data.Add(data);
							// X is set only together with Y on a match; unmatched Y2 points keep
							// both coordinates.
							newY2Coords[j].Y = data.Coordinate.Y;
							newY2Coords[j].X = x;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;


				chart.Coordinates2[i] = newY2Coords;
			}

			/* Y2 data preparation finished */

			chart.Y2AxisData = newY2Data;
		}

		/// <summary>
		/// Automatic Y labels mirror the X case. Division entries move left by marker plus offset,
		/// and matched points take the entry's Y.
		/// </summary>
		private void PrepareYAutoScaleData()
		{
            AxisData data;
            PointF[] coords;
			Brush seriesBrush = chart.CreateDefaultBrush();
			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			if (brushIndex != -1)
			{
				seriesBrush = chart.ChartBrushes[brushIndex];
			}

			IList yesCalc = new ArrayList(1);
            ArrayList newYData = new ArrayList(chart.YAxisData.Count);
			
			/* Prepare Y data */

			for (int i = 0; i < chart.YAxis_AxisData.Count; i++)
			{
				data = chart.YAxis_AxisData[i] as AxisData;
				data.AxisDataBrush = seriesBrush;
				data.Text = chart.formatNumber(data.Number, AxisType.YAxis);

				// Y labels sit left of the axis, so both amounts are subtracted.
				data.Coordinate.X -= chart.yDivMarkerLength;
				data.Coordinate.X -= chart.YAxisSettings.LabelOffset;
			}

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
                coords = (PointF[])chart.Coordinates[i];
				yesCalc = new ArrayList(1);
				if (i < chart.yDataCalc.Count)
					yesCalc = chart.yDataCalc[i] as IList;
				else
				{
					if (chart.yDataCalc.Count > 0)
						yesCalc = chart.yDataCalc[chart.yDataCalc.Count - 1] as IList;
				}

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					double yCalc = 0;
					if (j < yesCalc.Count)
						yCalc = (double)yesCalc[j];

					else
						if (yesCalc.Count > 0)
							yCalc = (double)yesCalc[yesCalc.Count - 1];


					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.YAxisData.Count; k++)
					{
                        AxisData d = chart.YAxisData[k] as AxisData;
						if (yCalc == d.Number)
						{
							data = (AxisData)d.Clone();
							data.AxisDataBrush = seriesBrush;
							newYData.Add(data);
							coords[j].Y = data.Coordinate.Y;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				chart.Coordinates[i] = coords;
			}

			chart.YAxisData = newYData;
		}

		#endregion


		#region Custom Text

		/// <summary>
		/// Custom text X labels. Positions come from matching values to X axis entries as in the
		/// automatic case, but each text is the series' own label at the same point index in
		/// xLabelsCalc. wOffset starts at label offset plus marker. Unless SingleSeriesLabels is
		/// set, it grows by xHeights[index] after each series. Example: offset 5, marker 4 and
		/// xHeights [12, 14] place series 0 labels at +9 and series 1 labels at +21.
		/// </summary>
		private void PrepareXCustomData()
		{
			float wOffset = 0;
			wOffset += chart.XAxisSettings.LabelOffset;
			wOffset += chart.xDivMarkerLength;

			ArrayList newXData = new ArrayList(chart.XAxisData.Count);
			AxisData data;
			double xCalc;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			IList xes, xesCalc;
			PointF[] coords;
			int index = 0;
			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				coords = (PointF[])chart.Coordinates[i];
				xes = new ArrayList(1);
				// With SingleSeriesLabels, only the series at LabelSeriesIndex gets text. Every
				// other series keeps the empty list, so its entries are still placed but carry
				// empty text.
				if (chart.XAxisSettings.SingleSeriesLabels)
				{
					if (i == chart.XAxisSettings.LabelSeriesIndex && i < chart.xLabelsCalc.Count)
					{
						xes = chart.xLabelsCalc[i] as IList;
					}
				}
				else
				{
					if (i < chart.xLabelsCalc.Count)
						xes = chart.xLabelsCalc[i] as IList;
					else
						xes = new ArrayList(coords.Length);
				}

				xesCalc = new ArrayList(1);
				// index carries over between series. When xDataCalc is empty it stays 0, the guard
				// below leaves xesCalc empty, and every value becomes 0.
				if (i < chart.xDataCalc.Count)
					index = i;
				else
				{
					if (chart.xDataCalc.Count > 0)
						index = chart.xDataCalc.Count - 1;
				}

				if (index < chart.xDataCalc.Count)
					xesCalc = chart.xDataCalc[index] as IList;

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					xCalc = 0;
					if (j < xesCalc.Count)
						xCalc = (double)xesCalc[j];

					else
						if (xesCalc.Count > 0)
							xCalc = (double)xesCalc[xesCalc.Count - 1];


					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.XAxisData.Count; k++)
					{
						AxisData d = chart.XAxisData[k] as AxisData;
						if (d.Number == xCalc)
						{
							data = (AxisData)d.Clone();

							// Labels are taken by point position, so a shorter label list blanks
							// the trailing points.
							if (xes.Count > j)
								data.Text = xes[j].ToString();
							else
								data.Text = "";

							// Every matched clone in one series gets the same row offset.
							data.Coordinate.Y += wOffset;
							data.AxisDataBrush = seriesBrush;
							newXData.Add(data);
							coords[j].X = data.Coordinate.X;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

                // index, not i, selects the row height, so a series that reuses the last value
                // list also reuses that list's row height.
                if (!chart.XAxisSettings.SingleSeriesLabels)
                {
                    if (index < xHeights.Length)
                    {
                        wOffset += xHeights[index];
                    }
                }

                chart.Coordinates[i] = coords;
			}

			chart.XAxisData = newXData;
		}

		/// <summary>
		/// Custom text Y labels follow the X flow. Texts come from yLabelsCalc, label X moves left
		/// by hOffset, and hOffset grows by yWidths[index] after each series unless
		/// SingleSeriesLabels is set.
		/// </summary>
		private void PrepareYCustomData()
		{
			float hOffset = 0;

			hOffset += chart.yDivMarkerLength;
			hOffset += chart.YAxisSettings.LabelOffset;

			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			AxisData data;
			ArrayList newYData = new ArrayList(chart.YAxisData.Count);
			double yCalc;
			IList yes, yesCalc;
			PointF[] coords;
			int index = 0;
			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				coords = (PointF[])chart.Coordinates[i];
				yes = new ArrayList(1);
				if (chart.YAxisSettings.SingleSeriesLabels)
				{
					if (i == chart.YAxisSettings.LabelSeriesIndex && i < chart.yLabelsCalc.Count)
					{
						yes = chart.yLabelsCalc[i] as IList;
					}
				}
				else
				{
					if (i < chart.yLabelsCalc.Count)
						yes = chart.yLabelsCalc[i] as IList;
					else
						yes = new ArrayList(coords.Length);
				}

				yesCalc = new ArrayList(1);
				if (i < chart.yDataCalc.Count)
					index = i;
				else
				{
					if (chart.yDataCalc.Count > 0)
						index = chart.yDataCalc.Count - 1;
				}

				if (index < chart.yDataCalc.Count)
					yesCalc = chart.yDataCalc[index] as IList;

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					yCalc = 0;
					if (j < yesCalc.Count)
						yCalc = (double)yesCalc[j];

					else
						if (yesCalc.Count > 0)
							yCalc = (double)yesCalc[yesCalc.Count - 1];

					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.YAxisData.Count; k++)
					{
						AxisData d = chart.YAxisData[k] as AxisData;
						if (d.Number == yCalc)
						{
							data = (AxisData)d.Clone();

							if (yes.Count > j)
								data.Text = yes[j].ToString();
							else
								data.Text = "";

							// Subtracted because Y label columns extend leftward from the axis.
							data.Coordinate.X -= hOffset;
							data.AxisDataBrush = seriesBrush;
							newYData.Add(data);
							coords[j].Y = data.Coordinate.Y;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

                if (!chart.YAxisSettings.SingleSeriesLabels)
                {
                    if (index < yWidths.Length)
                    {
                        hOffset += yWidths[index];
                    }
                }

				chart.Coordinates[i] = coords;
			}

			chart.YAxisData = newYData;
		}

		/// <summary>
		/// Custom text Y2 labels. Texts come from y2LabelsCalc for each Y2 series, and label X
		/// moves right by hOffset. Points take Y from the matched Y2 entry and X from the primary
		/// series. There is no SingleSeriesLabels check here, so every series with a label list
		/// labels its points.
		/// </summary>
		private void PrepareY2CustomData()
		{
			float hOffset = 0;

			hOffset += chart.Y2AxisSettings.LabelOffset;
			hOffset += chart.y2DivMarkerLength;

			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.Y2ChartBrushes.Count != 0)
				brushIndex = 0;

			AxisData data;
			ArrayList newY2Data = new ArrayList(chart.Y2AxisData.Count);
			double y2Calc;
			IList y2es, y2esCalc;
			PointF[] newY2Coords;
			PointF[] coords;
			int index = 0;
			for (int i = 0; i < chart.Coordinates2.Count; i++)
			{
				newY2Coords = (PointF[])chart.Coordinates2[i];
                coords = new PointF[0];

				y2es = new ArrayList(1);
				if (i < chart.y2LabelsCalc.Count)
					y2es = chart.y2LabelsCalc[i] as IList;
				else
					y2es = new ArrayList(newY2Coords.Length);

                y2esCalc = new ArrayList(1);
                if (i < chart.y2DataCalc.Count)
                    index = i;
                else
                {
                    if (chart.y2DataCalc.Count > 0)
                        index = chart.y2DataCalc.Count - 1;
                }

                if (index < chart.y2DataCalc.Count)
                    y2esCalc = chart.y2DataCalc[index] as IList;

				// With no primary series, coords stays empty and X falls back to 0, as in the
				// other Y2 methods.
				if (i < chart.Coordinates.Count)
                    coords = (PointF[])chart.Coordinates[i];
				else if (chart.Coordinates.Count > 0)
                    coords = (PointF[])chart.Coordinates[chart.Coordinates.Count - 1];


				if (brushIndex >= chart.Y2ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.Y2ChartBrushes[brushIndex];
				}

				// The loop runs over the Y2 points. Points without text get an empty label.
				for (int j = 0; j < newY2Coords.Length; j++)
				{
					y2Calc = 0;
					if (j < y2esCalc.Count)
						y2Calc = (double)y2esCalc[j];

					else
						if (y2esCalc.Count > 0)
							y2Calc = (double)y2esCalc[y2esCalc.Count - 1];

					float x = 0;
					if (j < coords.Length)
						x = coords[j].X;
					else
					{
						if (coords.Length > 0)
							x = coords[coords.Length - 1].X;
					}


					if (brushIndex >= chart.Y2ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.Y2ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.Y2AxisData.Count; k++)
					{
						AxisData d = chart.Y2AxisData[k] as AxisData;
						if (d.Number == y2Calc)
						{
							data = (AxisData)d.Clone();

							if (j < y2es.Count)
								data.Text = y2es[j].ToString();
							else
								data.Text = "";

							// Added because Y2 columns extend rightward from the axis.
							data.Coordinate.X += hOffset;

							data.AxisDataBrush = seriesBrush;
							newY2Data.Add(data);
							newY2Coords[j].Y = data.Coordinate.Y;
							newY2Coords[j].X = x;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				// hOffset advances after every series, even one without labels, so later columns
				// land past all earlier widths.
				if (index < y2Widths.Length)
				{
					hOffset += y2Widths[index];
				}

                chart.Coordinates2[i] = newY2Coords;
			}

			chart.Y2AxisData = newY2Data;
		}

		#endregion


		#region Empty data

		/// <summary>
		/// Empty X labels. Points are matched and moved as in the other modes, and each matched
		/// point still adds a brushed clone. Each clone's text is cleared, so positions and brushes
		/// remain but no text shows.
		/// </summary>
		private void PrepareXEmptyData()
		{
			AxisData data;
            ArrayList newXData = new ArrayList(chart.XAxisData.Count);
			double xCalc;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			IList xesCalc;
			PointF[] coords;

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				coords = (PointF[])chart.Coordinates[i];
				xesCalc = new ArrayList(1);
				if (i < chart.xDataCalc.Count)
					xesCalc = chart.xDataCalc[i] as IList;
				else
				{
					if (chart.xDataCalc.Count > 0)
						xesCalc = chart.xDataCalc[chart.xDataCalc.Count - 1] as IList;
				}

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					xCalc = 0;
					if (j < xesCalc.Count)
						xCalc = (double)xesCalc[j];

					else
						if (xesCalc.Count > 0)
							xCalc = (double)xesCalc[xesCalc.Count - 1];


					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.XAxisData.Count; k++)
					{
						AxisData d = chart.XAxisData[k] as AxisData;
						if (d.Number == xCalc)
						{
							data = (AxisData)d.Clone();
							data.Text = "";
							data.AxisDataBrush = seriesBrush;
							newXData.Add(data);
							coords[j].X = data.Coordinate.X;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				chart.Coordinates[i] = coords;
				
			}

			chart.XAxisData = newXData;
		}

		/// <summary>
		/// Empty Y labels work as for X, with points taking the matched entry's Y.
		/// </summary>
		private void PrepareYEmptyData()
		{
			AxisData data;
            ArrayList newYData = new ArrayList(chart.YAxisData.Count);
			double yCalc;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			ArrayList yesCalc;
			PointF[] coords;

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				yesCalc = new ArrayList(1);
				if (chart.yDataCalc.Count > i)
					yesCalc = chart.yDataCalc[i] as ArrayList;
				else
				{
					if (chart.yDataCalc.Count > 0)
						yesCalc = chart.yDataCalc[chart.yDataCalc.Count - 1] as ArrayList;
				}

				coords = (PointF[])chart.Coordinates[i];

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				// The loop runs over the points. Points beyond the value list use its last value.
				for (int j = 0; j < coords.Length; j++)
				{
					yCalc = 0;
					if (j < yesCalc.Count)
						yCalc = (double)yesCalc[j];

					else if (yesCalc.Count > 0)
							yCalc = (double)yesCalc[yesCalc.Count - 1];


					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.YAxisData.Count; k++)
					{
						AxisData d = chart.YAxisData[k] as AxisData;
						if (d.Number == yCalc)
						{
							data = (AxisData)d.Clone();
							data.Text = "";
							data.AxisDataBrush = seriesBrush;
							newYData.Add(data);
							coords[j].Y = data.Coordinate.Y;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				chart.Coordinates[i] = coords;
			}

			chart.YAxisData = newYData;

		}

		/// <summary>
		/// Empty Y2 labels. Y comes from the matched Y2 entry and X from the primary series at the
		/// same indices, and the text is cleared.
		/// </summary>
		private void PrepareY2EmptyData()
		{
			AxisData data;
            ArrayList newY2Data = new ArrayList(chart.Y2AxisData.Count);
			double y2Calc;
			
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.Y2ChartBrushes.Count > 0)
				brushIndex = 0;


			for (int i = 0; i < chart.Coordinates2.Count; i++)
			{
				IList y2esCalc = new ArrayList(1);
				if (chart.y2DataCalc.Count > i)
					y2esCalc = chart.y2DataCalc[i] as IList;
				else
				{
					if (chart.y2DataCalc.Count > 0)
						y2esCalc = chart.y2DataCalc[chart.y2DataCalc.Count - 1] as IList;
				}

				PointF[] Y2coords = (PointF[])chart.Coordinates2[i];
				// Without a primary series this stays empty, and every Y2 point gets X 0.
				PointF[] coords = new PointF[0];

				if (i < chart.Coordinates.Count)
					coords = (PointF[])chart.Coordinates[i];
				else
				{
					if (chart.Coordinates.Count > 0)
						coords = (PointF[])chart.Coordinates[chart.Coordinates.Count - 1];
				}

				if (brushIndex >= chart.Y2ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.Y2ChartBrushes[brushIndex];
				}

				// As in the Y empty case, the loop runs over the Y2 points.
				for (int j = 0; j < Y2coords.Length; j++)
				{
					y2Calc = 0;
					if (j < y2esCalc.Count)
						y2Calc = (double)y2esCalc[j];

					else
						if (y2esCalc.Count > 0)
							y2Calc = (double)y2esCalc[y2esCalc.Count - 1];

					float x = 0;
					if (j < coords.Length)
						x = coords[j].X;
					else
					{
						if (coords.Length > 0)
							x = coords[coords.Length - 1].X;
					}


					if (brushIndex >= chart.Y2ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.Y2ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.Y2AxisData.Count; k++)
					{
						AxisData d = chart.Y2AxisData[k] as AxisData;
						if (d.Number == y2Calc)
						{
							data = (AxisData)d.Clone();
							data.Text = "";
							data.AxisDataBrush = seriesBrush;
							newY2Data.Add(data);
							Y2coords[j].Y = data.Coordinate.Y;
							Y2coords[j].X = x;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				chart.Coordinates2[i] = Y2coords;
			}

			chart.Y2AxisData = newY2Data;


		}
		#endregion


		#region Chart data

		/// <summary>
		/// Chart data X labels. The text is the formatted calculated value itself, and matched
		/// decides whether a series shows it. A series with its own value list shows text; a series
		/// reusing the last list does not. With SingleSeriesLabels, only the series at
		/// LabelSeriesIndex shows text, and only if it has its own list. Rows stack downward by
		/// xHeights[index] as in the custom text case.
		/// </summary>
		private void PrepareXChartData()
		{
			IList xesCalc = new ArrayList(1);
			PointF[] coords = new PointF[1];
			AxisData data;
            ArrayList newXData = new ArrayList(chart.XAxisData.Count);
			double xCalc;
			int index = 0;
			float hOffset = 0;
			hOffset += chart.XAxisSettings.LabelOffset;
			hOffset += chart.xDivMarkerLength;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			bool matched = true;

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				xesCalc = new ArrayList(1);
                matched = true;

				if (i < chart.xDataCalc.Count)
					index = i;
				else
				{
					if (chart.xDataCalc.Count > 0)
					{
						index = chart.xDataCalc.Count - 1;
						// A series that borrows the last value list gets empty text. When there
						// are no lists at all, matched stays true and labels show the formatted 0.
						matched = false;
					}
				}

				if (index < chart.xDataCalc.Count)
					xesCalc = chart.xDataCalc[index] as IList;

				// SingleSeriesLabels overrides the decision above for every series.
				if (chart.XAxisSettings.SingleSeriesLabels)
				{
					if (chart.XAxisSettings.LabelSeriesIndex == i && i < chart.xDataCalc.Count)
					{
						matched = true;
					}
					else
					{
						matched = false;
					}
				}


				coords = (PointF[])chart.Coordinates[i];

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					xCalc = 0;
					if (j < xesCalc.Count)
						xCalc = (double)xesCalc[j];

					else
						if (xesCalc.Count > 0)
							xCalc = (double)xesCalc[xesCalc.Count - 1];


					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					for (int k = 0; k < chart.XAxisData.Count; k++)
					{
						AxisData d = chart.XAxisData[k] as AxisData;
						if (d.Number == xCalc)
						{
							data = (AxisData)d.Clone();

							// xCalc equals d.Number here, so the text shows the matched entry's
							// value.
							if (matched)
								data.Text = chart.formatNumber(xCalc, AxisType.XAxis);
							else
								data.Text = "";

							data.Coordinate.Y += hOffset;
							data.AxisDataBrush = seriesBrush;
							newXData.Add(data);
							coords[j].X = data.Coordinate.X;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				chart.Coordinates[i] = coords;

				// This checks XAxisSettings.SingleSeriesLabels to decide whether X label rows
				// stack.
				if (!chart.XAxisSettings.SingleSeriesLabels)
				{
					if (index < xHeights.Length)
					{
						hOffset += xHeights[index];
					}
				}
			}

			chart.XAxisData = newXData;
		}

		/// <summary>
		/// Chart data Y labels follow the X version. Texts come from formatted y values, label X
		/// moves left by hOffset, and columns stack by yWidths[index] unless SingleSeriesLabels is
		/// set.
		/// </summary>
		private void PrepareYChartData()
		{
            ArrayList newYData = new ArrayList(chart.YAxisData.Count);
			AxisData data;
			double yCalc;
			PointF[] coords;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.ChartBrushes.Count > 0)
				brushIndex = 0;

			IList yesCalc;
			bool matched = false;
			int index = 0;

			float hOffset = 0;
			hOffset += chart.yDivMarkerLength;
			hOffset += chart.YAxisSettings.LabelOffset;

			for (int i = 0; i < chart.Coordinates.Count; i++)
			{
				yesCalc = new ArrayList(1);
				matched = true;
				if (i < chart.yDataCalc.Count)
					index = i;
				else
				{
					if (chart.yDataCalc.Count > 0)
					{
						index = chart.yDataCalc.Count - 1;
						matched = false;
					}
				}

				if (chart.YAxisSettings.SingleSeriesLabels)
				{
					if (chart.YAxisSettings.LabelSeriesIndex == i && i < chart.yDataCalc.Count)
					{
						matched = true;
					}
					else
					{
						matched = false;
					}
				}

				if (index < chart.yDataCalc.Count)
					yesCalc = chart.yDataCalc[index] as IList;

				coords = (PointF[])chart.Coordinates[i];

				if (brushIndex >= chart.ChartBrushes.Count)
					brushIndex = 0;

				if (brushIndex != -1)
				{
					seriesBrush = chart.ChartBrushes[brushIndex];
				}

				for (int j = 0; j < coords.Length; j++)
				{
					if (brushIndex >= chart.ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.ChartBrushes[brushIndex];
					}

					yCalc = 0;
					if (j < yesCalc.Count)
						yCalc = (double)yesCalc[j];

					else
						if (yesCalc.Count > 0)
							yCalc = (double)yesCalc[yesCalc.Count - 1];


					for (int k = 0; k < chart.YAxisData.Count; k++)
					{
						AxisData d = chart.YAxisData[k] as AxisData;
						if (d.Number == yCalc)
						{
							data = (AxisData)d.Clone();

							if (matched)
								data.Text = chart.formatNumber(yCalc, AxisType.YAxis);
							else
								data.Text = "";

							data.Coordinate.X -= hOffset;
							data.AxisDataBrush = seriesBrush;
							newYData.Add(data);
							coords[j].Y = data.Coordinate.Y;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				if (!chart.YAxisSettings.SingleSeriesLabels)
				{
					if (index < yWidths.Length)
					{
						hOffset += yWidths[index];
					}
				}

				chart.Coordinates[i] = coords;
			}

			chart.YAxisData = newYData;

		}

		/// <summary>
		/// Chart data Y2 labels. Y comes from the matched Y2 entry, X from the primary series, and
		/// text from the formatted y2 value. matched is set only when a series borrows the last
		/// value list, and such series get empty text. There is no SingleSeriesLabels check, and
		/// hOffset grows by y2Widths[index] after every series.
		/// </summary>
		private void PrepareY2ChartData()
		{
			float hOffset = 0;
			hOffset += chart.Y2AxisSettings.LabelOffset;
			hOffset += chart.y2DivMarkerLength;

            ArrayList newY2Data = new ArrayList(chart.Y2AxisData.Count);
			AxisData data;
			double y2Calc;
			PointF[] y2Coords;
			PointF[] coords;
			Brush seriesBrush = chart.CreateDefaultBrush();

			int brushIndex = -1;
			if (chart.Y2ChartBrushes.Count > 0)
				brushIndex = 0;

			IList y2esCalc;
			bool matched = false;
			int index = 0;

			for (int i = 0; i < chart.Coordinates2.Count; i++)
			{
				y2Coords = (PointF[])chart.Coordinates2[i];

				matched = false;

				y2esCalc = new ArrayList(1);
				if (i < chart.y2DataCalc.Count)
					index = i;
				else
				{
					if (chart.y2DataCalc.Count > 0)
					{
                        index = chart.y2DataCalc.Count - 1;
                        // Marks a borrowed list, which blanks the labels through the !matched test
                        // below.
                        matched = true;
					}
				}

				if (chart.y2DataCalc.Count > index)
					y2esCalc = chart.y2DataCalc[index] as IList;

				coords = new PointF[0];
				if (i < chart.Coordinates.Count)
					coords = (PointF[])chart.Coordinates[i];
				else
				{
					if (chart.Coordinates.Count > 0)
						coords = (PointF[])chart.Coordinates[chart.Coordinates.Count - 1];
				}

				for (int j = 0; j < y2Coords.Length; j++)
				{
					if (brushIndex >= chart.Y2ChartBrushes.Count)
						brushIndex = 0;

					if (brushIndex != -1)
					{
						seriesBrush = chart.Y2ChartBrushes[brushIndex];
					}

					y2Calc = 0;
					if (j < y2esCalc.Count)
						y2Calc = (double)y2esCalc[j];

					else
						if (y2esCalc.Count > 0)
							y2Calc = (double)y2esCalc[y2esCalc.Count - 1];


					float x = 0;
					if (j < coords.Length)
						x = coords[j].X;
					else
					{
						if (coords.Length > 0)
							x = coords[coords.Length - 1].X;
					}

					for (int k = 0; k < chart.Y2AxisData.Count; k++)
					{
						AxisData d = chart.Y2AxisData[k] as AxisData;
						if (d.Number == y2Calc)
						{
							data = (AxisData)d.Clone();

							if (!matched)
								data.Text = chart.formatNumber(y2Calc, AxisType.Y2Axis);
							else
								data.Text = "";

							// Every entry in one series shares the same column offset.
							data.Coordinate.X += hOffset;

							data.AxisDataBrush = seriesBrush;
							newY2Data.Add(data);
							y2Coords[j].Y = data.Coordinate.Y;
							y2Coords[j].X = x;
							break;
						}
					}

					if (chart.MultiColored && chart.ChartType == ChartTypes.Bar && brushIndex != -1)
						brushIndex++;
				}

				if (chart.MultiColored && chart.ChartType == ChartTypes.Line && brushIndex != -1)
					brushIndex++;

				if (index < y2Widths.Length)
				{
					hOffset += y2Widths[index];
				}

				chart.Coordinates2[i] = y2Coords;
			}

			chart.Y2AxisData = newY2Data;
		}
		#endregion


		/// <summary>
		/// Calculates the size of the summary labels.
		/// </summary>
		/// <param name="summaries">The summary labels to measure.</param>
		/// <param name="XAxis">True if the summaries are on X axis; false if the labels are on Y axis.</param>
		/// <returns>The size of the specified summaries.</returns>
		protected SizeF CalculateSummarySize(ArrayList summaries, bool XAxis)
		{
			// Measures summary labels by the target axis's label type: numbers for Automatic and
			// ChartData, texts for CustomText. Any other type leaves titles empty. The non-X
			// branch reads YAxisSettings. A nonzero result gets LabelSpan added across the axis.
			AxisLabelType labelType;
			if (XAxis)
				labelType = chart.XAxisSettings.LabelType;
			else
				labelType = chart.YAxisSettings.LabelType;

			SizeF size = new SizeF(0, 0);

			ArrayList titles = new ArrayList(1);
            if (labelType == AxisLabelType.Automatic || labelType == AxisLabelType.ChartData)
			{
				foreach (AxisData data in summaries)
				{
					// Numbers are added boxed, and CalculateLongestTextSize unboxes them as
					// double.
					titles.Add(data.Number);
				}
			}
			else if (labelType == AxisLabelType.CustomText)
			{
				foreach (AxisData data in summaries)
				{
					titles.Add(data.Text);
				}
			}

			if (XAxis)
			{
				size = CalculateLongestTextSize(AxisType.XAxis, titles);
                if (size.Height > 0)
                {
                    size.Height += chart.XAxisSettings.LabelSpan;
                }
			}
			else
			{
				size = CalculateLongestTextSize(AxisType.YAxis, titles);
                if (size.Width > 0)
                {
                    size.Width += chart.YAxisSettings.LabelSpan;
                }
			}

			return size;
		}

		/// <summary>
		/// A hook with an empty body in this class; derived measurers may override it.
		/// </summary>
		public virtual void CorrectAxisLengthForMinMax(bool XAxis, double minVal, double maxVal)
		{
		}

		/// <summary>
		/// Measures an axis title together with its division text, which always uses
		/// chart.LabelFont. BottomToTop and TopToBottom measure both through the chart's measurer
		/// and place them side by side: widths add and the height is the larger. InColumn does the
		/// same with this measurer's own MeasureString and different flags. Any other orientation
		/// measures at rotAngle and stacks them: heights add and the width is the larger. Example:
		/// a title 80 by 14 and a division 30 by 12 give 80 by 26.
		/// </summary>
		private SizeF calcAxesLabelsSize(LabelOrientation labelOrientation, string labelText, string divText, Font labelFont, float rotAngle)
		{
			SizeF size = SizeF.Empty;
			
			switch (labelOrientation)
			{
				case (LabelOrientation.BottomToTop):
				case (LabelOrientation.TopToBottom):
					RectangleF divRect;
					RectangleF rect;
					rect = chart.ChartMeasurer.MeasureString(labelText, labelFont, 0, true, false);
					divRect = chart.ChartMeasurer.MeasureString(divText, chart.LabelFont, 0, true, false);
					size.Width += rect.Width;
					size.Width += divRect.Width;
					if (divRect.Height > rect.Height)
						size.Height = divRect.Height;
					else
						size.Height = rect.Height;
					break;

				case (LabelOrientation.InColumn):
					rect = MeasureString(labelText, labelFont, 0, false, true);
					divRect = MeasureString(divText, chart.LabelFont, 0, false, true);
					size.Width += rect.Width;
					size.Width += divRect.Width;
					if (divRect.Height > rect.Height)
						size.Height = divRect.Height;
					else
						size.Height = rect.Height;
					break;
				default:
					RectangleF labelRect = chart.ChartMeasurer.MeasureString(labelText, labelFont, rotAngle, false, false);
					RectangleF divisionRect = chart.ChartMeasurer.MeasureString(divText, chart.LabelFont, rotAngle, false, false);
					size.Height += labelRect.Height;
					size.Height += divisionRect.Height;
					if (divisionRect.Width > labelRect.Width)
						size.Width = divisionRect.Width;
					else
						size.Width = labelRect.Width;
					break;
			}

			return size;
		}

		/// <summary>
		/// Calculates the size of the label displayed on as axis title.
		/// </summary>
		/// <param name="axisType">Determines the axis the label is with.</param>
		/// <returns>The size of the axis title label.</returns>
		internal SizeF CalcAxisLabelsSize(AxisType axisType)
		{
			// Gets the size of one axis's title block. Any axis type other than X or Y is treated
			// as Y2. rotAngle is always 0 here.
			SizeF size = SizeF.Empty;
			if (axisType == AxisType.XAxis)
			{
				size += calcAxesLabelsSize(chart.XAxisSettings.TitleLabelOrientation, chart.XAxisSettings.TitleLabel, chart.XAxisSettings.DivisionLabel, chart.XAxisSettings.TitleLabelFont, 0);
				// The title offset is added only when the block has size across the axis, so a
				// zero-size block stays zero.
				if (size.Height > 0)
					size.Height += chart.XAxisSettings.TitleLabelOffset;
			}
			else if (axisType == AxisType.YAxis)
			{
				size += calcAxesLabelsSize(chart.YAxisSettings.TitleLabelOrientation, chart.YAxisSettings.TitleLabel, chart.YAxisSettings.DivisionLabel, chart.YAxisSettings.TitleLabelFont, 0);
				if (size.Width > 0)
					size.Width += chart.YAxisSettings.TitleLabelOffset;
			}
			else
			{
				size += calcAxesLabelsSize(chart.Y2AxisSettings.TitleLabelOrientation, chart.Y2AxisSettings.TitleLabel, chart.Y2AxisSettings.DivisionLabel, chart.Y2AxisSettings.TitleLabelFont, 0);
				if (size.Width > 0)
					size.Width += chart.Y2AxisSettings.TitleLabelOffset;
			}

			return size;
		}

		/// <summary>
		/// Calculates the size of an axis labels.
		/// </summary>
		/// <param name="axisType">The type of axis containing the label.</param>
		/// <param name="data">Custom labels.</param>
		/// <returns>The size of the longest label found on the axis.</returns>
		internal SizeF CalculateLongestTextSize(AxisType axisType, IList data)
		{
			// Picks the label with the most characters, not the widest rendering; on ties the
			// first one is kept. It then measures that label with the axis's label font. Numbers
			// are formatted first for ChartData and Automatic, while CustomText needs strings.
			// Empty or any other label type returns zero size.
			float rotationAngle = 0;

			if (axisType == AxisType.XAxis)
				rotationAngle = chart.XAxisSettings.RotationAngle;

			string longestLabel = "";
            SizeF size = new SizeF(0, 0);

			if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.ChartData
                || axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.Automatic)
			{
				double labelValue;
				for (int i = 0; i < data.Count; i++)
				{
					labelValue = (double)data[i];
					string actualText = chart.formatNumber(labelValue, AxisType.XAxis);

					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}
				
				size = CalculateTextSize(longestLabel, chart.XAxisSettings.LabelFont);
				// Only X labels rotate. The width shrinks linearly toward the height as the angle
				// nears 90, and the lost width moves into the height, so width plus height stays
				// the same. Example: 60 by 12 at 45 degrees gives 30 by 42; at 90 the width clamps
				// to 12, giving 12 by 60.
				float actualWidth = (float)(size.Width * (90 - rotationAngle) / 90);
				if (actualWidth < size.Height)
					actualWidth = size.Height;

				float actualHeight = size.Width + size.Height - actualWidth;
				size.Width = actualWidth;
				size.Height = actualHeight;
			}
			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.ChartData
                || axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.Automatic)
			{
				double labelValue;
				for (int i = 0; i < data.Count; i++)
				{
					labelValue = (double)data[i];
					string actualText = chart.formatNumber(labelValue, AxisType.YAxis);

					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}
				
				// Y and Y2 labels are not rotated; the measured size is returned as is.
				size = CalculateTextSize(longestLabel, chart.YAxisSettings.LabelFont);
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.ChartData
                || axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.Automatic)
			{
				double labelValue;
				for (int i = 0; i < data.Count; i++)
				{
					labelValue = (double)data[i];
					string actualText = chart.formatNumber(labelValue, AxisType.Y2Axis);

					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}
				
				size = CalculateTextSize(longestLabel, chart.Y2AxisSettings.LabelFont);
			}

			else if (axisType == AxisType.XAxis && chart.XAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				// foreach casts each element to string, so every entry must be a string.
				foreach (string actualText in data)
				{
					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}

				size = CalculateTextSize(longestLabel, chart.XAxisSettings.LabelFont);
				float actualWidth = (float)(size.Width * (90 - rotationAngle) / 90);
				if (actualWidth < size.Height)
					actualWidth = size.Height;

				float actualHeight = size.Width + size.Height - actualWidth;
				size.Width = actualWidth;
				size.Height = actualHeight;
			}
			
			else if (axisType == AxisType.YAxis && chart.YAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				foreach (string actualText in data)
				{
					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}
				
				size = CalculateTextSize(longestLabel, chart.YAxisSettings.LabelFont);
			}

			else if (axisType == AxisType.Y2Axis && chart.Y2AxisSettings.LabelType == AxisLabelType.CustomText)
			{
				foreach (string actualText in data)
				{
					if (actualText.Length > longestLabel.Length)
					{
						longestLabel = actualText;
					}
				}
				
				size = CalculateTextSize(longestLabel, chart.Y2AxisSettings.LabelFont);
			}

			return size;
		}

		#region Coordinates Correction

		/// <summary>
		/// Adds chart.Offset to the value axis length and moves the affected items to match. For a
		/// horizontal chart it works on Y. All-positive data moves the X axis start and the axes
		/// crossing down. All-negative data moves every Y label, division entry and point. Mixed
		/// data moves the X axis line and only the items at or below its old position.
		/// </summary>
		internal void CorrectCoordsWithOffset()
		{
			if (chart.Horizontal)
			{
				if (chart.yDataType == DataType.Positive)
				{
					chart.yAxisLengthCalc += chart.Offset;
					chart.XAxis_StartCoord.Y += chart.Offset;
					chart.axesCrossPoint.Y += chart.Offset;
				}
				else if (chart.yDataType == DataType.Negative)
				{
					AxisData data;
					chart.yAxisLengthCalc += chart.Offset;
					for (int i = 0; i < chart.YAxisData.Count; i++)
					{
						data = chart.YAxisData[i] as AxisData;
						data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.Y2AxisData.Count; i++)
					{
						data = chart.Y2AxisData[i] as AxisData;
						data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.YAxis_AxisData.Count; i++)
					{
						data = chart.YAxis_AxisData[i] as AxisData;
						data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.Y2Axis_AxisData.Count; i++)
					{
						data = chart.Y2Axis_AxisData[i] as AxisData;
						data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.Coordinates.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates[i];
						for (int j = 0; j < coords.Length; j++)
						{
							coords[j].Y += chart.Offset;
						}
					}
					for (int i = 0; i < chart.Coordinates2.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates2[i];
						for (int j = 0; j < coords.Length; j++)
						{
							coords[j].Y += chart.Offset;
						}
					}
				}
				else
				{
					AxisData data;
					chart.yAxisLengthCalc += chart.Offset;
					// The old line position is saved so that the tests below are not affected by
					// the shift.
					float startY = chart.XAxis_StartCoord.Y;
					chart.XAxis_StartCoord.Y += chart.Offset;
					chart.axesCrossPoint.Y += chart.Offset;
					for (int i = 0; i < chart.Coordinates.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates[i];
						for (int j = 0; j < coords.Length; j++)
						{
							// This compares against the start line as it was before the shift.
							// Points exactly on it also move.
							if (coords[j].Y >= startY)
								coords[j].Y += chart.Offset;
						}
					}
					for (int i = 0; i < chart.Coordinates2.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates2[i];
						for (int j = 0; j < coords.Length; j++)
						{
							if (coords[j].Y >= startY)
								coords[j].Y += chart.Offset;
						}
					}
					for (int i = 0; i < chart.YAxisData.Count; i++)
					{
						data = chart.YAxisData[i] as AxisData;
						// Per-point labels at exactly 0 move too (<= 0), but the division entries
						// in the loops below move only when strictly negative.
						if (data.Number <= 0)
							data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.Y2AxisData.Count; i++)
					{
						data = chart.Y2AxisData[i] as AxisData;
						if (data.Number <= 0)
							data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.YAxis_AxisData.Count; i++)
					{
						data = chart.YAxis_AxisData[i] as AxisData;
						if (data.Number < 0)
							data.Coordinate.Y += chart.Offset;
					}
					for (int i = 0; i < chart.Y2Axis_AxisData.Count; i++)
					{
						data = chart.Y2Axis_AxisData[i] as AxisData;
						if (data.Number < 0)
							data.Coordinate.Y += chart.Offset;
					}
				}
			}
			else
			{
				// Vertical chart. All-positive X data moves every X label, division entry and
				// point right, along with the Y2 axis start. All-negative data only lengthens the
				// axis and moves the crossing and both Y axis starts. Mixed data moves only what
				// lies at or right of the Y axis start.
				if (chart.xDataType == DataType.Positive)
				{
					AxisData data;
					chart.xAxisLengthCalc += chart.Offset;
					for (int i = 0; i < chart.XAxisData.Count; i++)
					{
						data = chart.XAxisData[i] as AxisData;
						data.Coordinate.X += chart.Offset;
					}
					for (int i = 0; i < chart.XAxis_AxisData.Count; i++)
					{
						data = chart.XAxis_AxisData[i] as AxisData;
						data.Coordinate.X += chart.Offset;
					}
					for (int i = 0; i < chart.Coordinates.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates[i];
						for (int j = 0; j < coords.Length; j++)
						{
							coords[j].X += chart.Offset;
						}
					}
					for (int i = 0; i < chart.Coordinates2.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates2[i];
						for (int j = 0; j < coords.Length; j++)
						{
							coords[j].X += chart.Offset;
						}
					}
					// The Y2 axis start moves with the shifted points; the Y axis start stays
					// where it is.
					chart.Y2Axis_StartCoord.X += chart.Offset;
				}
				else if (chart.xDataType == DataType.Negative)
				{
					chart.xAxisLengthCalc += chart.Offset;
					chart.axesCrossPoint.X += chart.Offset;
					chart.YAxis_StartCoord.X += chart.Offset;
					chart.Y2Axis_StartCoord.X += chart.Offset;
				}
				else
				{
					AxisData data;
					for (int i = 0; i < chart.Coordinates.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates[i];
						for (int j = 0; j < coords.Length; j++)
						{
							// Coordinates, and Coordinates2 below, are shifted only to the right
							// of the Y axis.
							if (coords[j].X >= chart.YAxis_StartCoord.X)
								coords[j].X += chart.Offset;
						}
					}
					chart.xAxisLengthCalc += chart.Offset;
					for (int i = 0; i < chart.XAxisData.Count; i++)
					{
						data = chart.XAxisData[i] as AxisData;
						if (data.Coordinate.X >= chart.YAxis_StartCoord.X)
							data.Coordinate.X += chart.Offset;
					}
					for (int i = 0; i < chart.XAxis_AxisData.Count; i++)
					{
						data = chart.XAxis_AxisData[i] as AxisData;
						if (data.Coordinate.X >= chart.YAxis_StartCoord.X)
							data.Coordinate.X += chart.Offset;
					}
					for (int i = 0; i < chart.Coordinates2.Count; i++)
					{
						PointF[] coords = (PointF[])chart.Coordinates2[i];
						for (int j = 0; j < coords.Length; j++)
						{
							if (coords[j].X >= chart.YAxis_StartCoord.X)
								coords[j].X += chart.Offset;
						}
					}
					chart.Y2Axis_StartCoord.X += chart.Offset;
				}
			}
		}

		#endregion

		/// <summary>
		/// A hook with an empty body in this class; derived measurers may override it.
		/// </summary>
		internal virtual void AddDepth3DSpace()
		{
		}
	}
}
