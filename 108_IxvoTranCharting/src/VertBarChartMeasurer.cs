/*
 * Lays out every bar of a vertical bar chart: each value is looked up in the chart's Y-axis data,
 * turned into a Bar with a rectangle, labels and brush, and appended to chart.bars. prepareBars
 * runs the base step and then picks one of six preparation routines by bar type and series layout.
 * Those routines share createBar, two top-left point calculators and the label setters. The label
 * setters read the xHeights and yWidths arrays that the size-calculation overrides fill, so sizes
 * are expected to be measured before bars are prepared. AddDepth3DSpace separately enlarges the
 * plot area so 3D depth fits.
 */
using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Provides methods to manipulate chart bars which direction is vertical.
	/// </summary>
	internal class VertBarChartMeasurer : BarChartMeasurer
	{

		/// <summary>
		/// The same BarChart that is handed to the base class, kept with its concrete type so the
		/// BarChart-specific layout values and collections can be read directly.
		/// </summary>
		BarChart chart;

		protected internal VertBarChartMeasurer(BarChart theChart) : base(theChart)
		{
			chart = theChart;
		}
		
		#region methods
		

		/// <summary>
		/// Linear search of chart.YAxisData for the entry whose Number equals num exactly; the
		/// value must be the same double that was stored there. If nothing matches, a new,
		/// unmatched AxisData is returned.
		/// </summary>
		AxisData getAxisData(double num)
		{
			AxisData ad = new AxisData();

			foreach(AxisData d in chart.YAxisData)
			{
				if (d.Number == num)
				{
					ad = d;
					// Stops at the first match, so when the same number appears twice the earlier
					// entry's coordinate and text are used.
					break;
				}
			}

			return ad;
		}

		/// <summary>
		/// Calculates upper left bar point if bars are in column and are grouped.
		/// </summary>
		private PointF calculateTopLeftPointInColumn(int indexOfSeries, int indexInSeries, AxisData data)
		{
			PointF loc = PointF.Empty;
			
			// Screen Y grows downward. X starts at the X-axis origin plus the chart offset, then
			// moves one bar width plus one gap per position. Example: origin 50, Offset 10, width
			// 20, gap 5, indexInSeries 2 gives 50 + 10 + 2 * 25 = 110.
			loc.X = chart.XAxis_StartCoord.X + chart.Offset;
			loc.X += indexInSeries * (chart.barWidthCalc + chart.distBtwBarsCalc);
	
			//bar is upside
			if (data.Coordinate.Y > chart.XAxis_StartCoord.Y)
			{
				// The value lies below the axis (a negative bar), so the rectangle's top edge is
				// the axis line and its height reaches down to the value.
				loc.Y = chart.XAxis_StartCoord.Y;
			}
			else
			{
				loc.Y = data.Coordinate.Y;
			}

			

			// About 0.7071; converts a distance along the 45-degree receding depth axis into its
			// vertical rise.
			float sin45 = (float)Math.Sin(Math.PI/4);

			if (chart.BarType == BarType.Clustered3D || chart.BarType == BarType.Groups3D)
			{
				// Each series is pushed diagonally back by half of (depth plus series gap).
				// Example: Depth3D 20 and gap 10 give 15, so series 2 moves 30 right and about
				// 21.2 up. AddDepth3DSpace reserves room for this shift.
				float tmp = (chart.Depth3D + chart.distBtwSeriesCalc)/2f;
				
				loc.Y -= indexOfSeries * sin45 * tmp;
				loc.X += indexOfSeries * tmp;

				// A fixed 3D offset applied to every bar, on top of the per-series shift.
				loc.Y -= sin45 * chart.Offset3D;
				loc.X += chart.Offset3D;
			}

			if (chart.BarType == BarType.Single3D)
			{
				loc.Y -= sin45 * chart.Offset3D;
				loc.X += chart.Offset3D;
			}

			return loc;
		}	

		/// <summary>
		/// Calculates upper left bar point if bars are in row and are grouped.
		/// </summary>
		private PointF calculateTopLeftPointInRow(int indexOfSeries, int indexInSeries, AxisData data)
		{
			// X depends on how many bars chart.bars already holds, so each bar must be appended
			// before the next one is created, and bars come out left to right in the order they
			// are added. Example: 3 bars present, width 20, gap 5, series gap 15, indexOfSeries 1
			// gives 60 + 10 + 15 = 85 past origin plus Offset.
			PointF loc = PointF.Empty;
			loc.X = chart.XAxis_StartCoord.X + chart.Offset;
			loc.X += chart.bars.Count * chart.barWidthCalc;
			loc.X += (chart.bars.Count - indexOfSeries)*chart.distBtwBarsCalc;
			loc.X += indexOfSeries*chart.distBtwSeriesCalc;

			//bar is upside
			if (data.Coordinate.Y > chart.XAxis_StartCoord.Y)
			{
				loc.Y = chart.XAxis_StartCoord.Y;
			}
			else
			{
				loc.Y = data.Coordinate.Y;
			}

			// In row layout every 3D bar gets only the fixed Offset3D shift; series are spread
			// along X, not in depth.
			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Groups3D || chart.BarType == BarType.Clustered3D) 
			{
				float sin45 = (float)Math.Sin(Math.PI/4);
				loc.Y -= sin45 * chart.Offset3D;
				loc.X += chart.Offset3D;
			}


			return loc;
		}

		/// <summary>
		/// The label sits at the value's Y and is pushed left of the chosen axis start by the
		/// division marker length, the configured label offset and, in column layout, the widths of
		/// all earlier series' label columns.
		/// </summary>
		private void setBarYLabel( ref Bar bar, int indexOfSeries, int indexInSeries , AxisData data)
		{
			float offset = 0;
			offset += chart.yDivMarkerLength;
			offset += chart.YAxisSettings.LabelOffset;
	
			// Every series gets its own label column; the guard on yWidths.Length means only the
			// measured entries add width, so with one shared entry just that width is used.
			if (chart.BarSeriesLayout == BarSeriesLayout.InColumn && !chart.YAxisSettings.SingleSeriesLabels)
			{
				for (int i = 0; i < indexOfSeries; i++)
				{
					if (yWidths.Length > i)
						offset += yWidths[i];
				}
			}

			bar.yLabel = data.Text;
			if (chart.YAxisSettings.LabelAtTheAxis)
			{
				bar.yLabelCoord = new PointF(chart.YAxis_StartCoord.X, data.Coordinate.Y);
			}
			else
			{
				bar.yLabelCoord = new PointF(chart.XAxis_StartCoord.X, data.Coordinate.Y);
			}

			// The X offset is subtracted because these labels lie to the left of the axis.
			bar.yLabelCoord.X -= offset;
		}

		/// <summary>
		/// Needs bar.layoutRect already placed, because the label is centered under the bar's X.
		/// The text comes from the numeric data or from custom text, selected by the X label type.
		/// </summary>
		private void setBarXLabel(ref Bar bar, int indexOfSeries, int indexInSeries)
		{
			PointF loc = bar.layoutRect.Location;

			// Clustered callers pass the data index first and the series index second. Swapping
			// the two makes xDataCalc[series][index] and the SingleSeriesLabels check work for
			// every type.
			if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				int n = indexOfSeries;
				indexOfSeries = indexInSeries;
				indexInSeries = n;
			}

			// With single-series labels, bars of other series get no X label text and no X label
			// position.
			if (chart.XAxisSettings.SingleSeriesLabels && indexOfSeries!= chart.XAxisSettings.LabelSeriesIndex)
				return;


			if (chart.XAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				if (chart.xDataCalc.Count > indexOfSeries)
				{
					ArrayList data = (ArrayList) chart.xDataCalc[indexOfSeries];
					if (data.Count > indexInSeries)
					{
						// The element is unboxed as double, so xDataCalc entries must hold
						// doubles.
						bar.xLabel = chart.formatNumber((double)data[indexInSeries], AxisType.XAxis);
					}
				}
			}
			else if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				bool shouldLabel = true;
				// When cluster labels exist and bars are grouped or clustered, the cluster labels
				// take the place of per-bar custom X text.
				if (chart.ClusterLabels.Count > 0 && chart.BarType != BarType.Single2D && chart.BarType != BarType.Single3D)
				{
					shouldLabel = false;
				}
		
				if (chart.xLabelsCalc.Count > indexOfSeries)
				{
					if (shouldLabel)
					{
						ArrayList labels = (ArrayList) chart.xLabelsCalc[indexOfSeries];
						if (labels.Count > indexInSeries)
						{
							bar.xLabel = labels[indexInSeries].ToString();
						}
					}
				}
			}

		
			float offset = 0;
			offset += chart.xDivMarkerLength;
			offset += chart.XAxisSettings.LabelOffset;

			// Column layout stacks one label row per earlier series below the axis, so the offset
			// adds those row heights.
			if (chart.BarSeriesLayout == BarSeriesLayout.InColumn && !chart.XAxisSettings.SingleSeriesLabels)
			{
				for (int i = 0; i < indexOfSeries; i++)
				{
					if (xHeights.Length > i)
						offset += xHeights[i];
				}
			}
			
			if (chart.XAxisSettings.LabelAtTheAxis)
			{
				// Horizontally centered under the bar: left edge plus half the bar width.
				bar.xLabelCoord = new PointF(loc.X + chart.barWidthCalc/2, chart.XAxis_StartCoord.Y);
			}
			else
			{
				bar.xLabelCoord = new PointF(loc.X + chart.barWidthCalc/2, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			}

			bar.xLabelCoord.Y += offset;
		}

/// <summary>
/// Creates labels that shows sum/avg/min or max for every bar.
/// </summary>
/// <param name="bar">Target Bar</param>
/// <param name="labelRowIndex">Column index of label</param>
/// <param name="summaryIndex">index of summary in this.SummaryValues</param>
		private void setSummaryXLabel(ref Bar bar, int labelRowIndex, int summaryIndex)
		{
            // Text is the name of a built-in summary when custom text labels are used without
            // cluster labels; otherwise it comes from chart.customSummaries. The label row offset
            // is built from xHeights like the per-bar X labels.
            PointF loc = bar.layoutRect.Location;

			if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText && chart.ClusterLabels.Count == 0 )
			{
				if (summaryIndex < chart.SummaryValues.Count)
				{
					Summary sv = (Summary) chart.SummaryValues[summaryIndex];
					if (sv == Summary.Avg)
						bar.xLabel = "Avg";
					else if (sv == Summary.Max)
						bar.xLabel = "Max";
					else if (sv == Summary.Min)
						bar.xLabel = "Min";
					else if (sv == Summary.Sum)
						bar.xLabel = "Sum";
				}
			}
			else
			{
				// Custom summaries are numbered after the built-in ones, so the index is shifted
				// down by their count.
				summaryIndex -= chart.SummaryValues.Count;
				
				// Only odd positions of customSummaries are read. Example: 2 built-in summaries
				// and summaryIndex 3 give 1, then position 3.
				int cstmSumInInd = 2*summaryIndex + 1;
				if (cstmSumInInd < chart.customSummaries.Count)
				{
					bar.xLabel = chart.customSummaries[cstmSumInInd].ToString();
				}
			}
		
			float offset = 0;
			offset += chart.xDivMarkerLength;
			offset += chart.XAxisSettings.LabelOffset;

			// labelRowIndex picks the label row; each earlier row's height pushes this label
			// further down.
			for (int i = 0; i < labelRowIndex; i++)
			{
				if (xHeights.Length > i)
					offset += xHeights[i];
			}

			//moves XLabel if YAxis labels are greater than 0
			loc.X = chart.XAxis_StartCoord.X + chart.Offset + offset;
		
			if (chart.XAxisSettings.LabelAtTheAxis)
			{
				bar.xLabelCoord = new PointF(loc.X + chart.barWidthCalc/2, chart.XAxis_StartCoord.Y);
			}
			else
			{
				bar.xLabelCoord = new PointF(loc.X + chart.barWidthCalc/2, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			}

			bar.xLabelCoord.Y += offset;
		}

		/// <summary>
		/// Chooses the text above or below the bar's outer end from custom text, the raw value or a
		/// percentage, then places it just outside that end depending on the bar's sign.
		/// </summary>
		private void setBarTopLabel(ref Bar bar, int indexOfSeries, int indexInSeries)
		{
			PointF bLoc = bar.layoutRect.Location;

			// Same swap as in setBarXLabel, so lookups are always [series][index].
			if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				int n = indexOfSeries;
				indexOfSeries = indexInSeries;
				indexInSeries = n;
			}

			switch (chart.TopLabelType)
			{
					#region Top User Label

				case LabelType.CustomText:
					ArrayList userTopLabels = new ArrayList(1);

					// A missing series or index falls back to an empty list, leaving topLabel
					// unchanged.
					if (indexOfSeries < chart.topLabelsCalc.Count)
					{
						userTopLabels = (ArrayList) chart.topLabelsCalc[indexOfSeries];
					}

					if (indexInSeries < userTopLabels.Count)
					{
						bar.topLabel = userTopLabels[indexInSeries].ToString();

					}

					break;
					#endregion

					#region Top Data Label
				case LabelType.Data:
	
					double topVal = 0.0; 					
					
					ArrayList topDataLabels = new ArrayList(1);

					if (indexOfSeries < chart.yDataCalc.Count)
					{
						topDataLabels = (ArrayList) chart.yDataCalc[indexOfSeries];
					}

					if (indexInSeries < topDataLabels.Count)
					{
						topVal = (double)topDataLabels[indexInSeries];
					} 

					// A NaN or zero divisor is ignored. Example: value 2500 with DivisionCoef 1000
					// shows 2.5.
					if (!double.IsNaN(chart.YAxisSettings.DivisionCoef) && chart.YAxisSettings.DivisionCoef != 0)
						topVal /= chart.YAxisSettings.DivisionCoef;
		
					bar.topLabel = chart.formatNumber(topVal, chart.TopLabelFormat, string.Empty, string.Empty);

					break;

					#endregion
					#region Top Percentage label
				case LabelType.Percents:
					// Percentages use absolute values. Clustered charts divide by the sum over all
					// series at the same index; others divide by the sum of the bar's own series.
					// Example: series 10, -30, 60 sums to 100, so the -30 bar shows 30 before
					// formatting.
					double SumTop = 0.0;
					double DataTop = 0.0; 
					if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
					{
						foreach (ArrayList arrLst in chart.yDataCalc)
						{
							if (arrLst.Count > indexInSeries)
							{
								SumTop += Math.Abs((double)arrLst[indexInSeries]);
							} 

						}
					}
					else
					{
						ArrayList arrLst = new ArrayList();
						if (chart.yDataCalc.Count > indexOfSeries)
						{
							arrLst = (ArrayList) chart.yDataCalc[indexOfSeries];
						}
					
						foreach (double dbl in arrLst)
						{
							SumTop += Math.Abs(dbl);
						}
					}

					if (indexOfSeries < chart.yDataCalc.Count)
					{
						ArrayList arrLst = (ArrayList) chart.yDataCalc[indexOfSeries];
						if (arrLst.Count > indexInSeries)
							DataTop = Math.Abs((double)arrLst[indexInSeries]);
						else
							DataTop = 0;
						// The sum includes this bar's own value, so it is zero only when that
						// value is zero too; the guard then leaves 0 and avoids dividing by zero.
						if (SumTop != 0)
							DataTop = DataTop/SumTop;
					}

					string topDataStr = chart.formatNumber(DataTop*100, chart.TopLabelFormat, string.Empty, string.Empty);
					// Inserting at the string's length appends the percent sign after the
					// formatted number.
					topDataStr = topDataStr.Insert(topDataStr.Length, "%");
					bar.topLabel = topDataStr;

					break;
					#endregion
			}

			bool positve = false;
			// A zero value counts as positive unless the Y data type is Negative. The sign decides
			// whether the label goes above the top or below the bottom of the rectangle.
			if (bar.bValue > 0 || (bar.bValue == 0 && chart.yDataType != DataType.Negative))
			{
				positve = true;
			}
			else
			{
				positve = false;
			}

			if (positve)
			{
				// The coordinate is the label's top center. Subtracting the offset, the label
				// height and any border margin leaves the label's bottom that far above the bar.
				bar.topLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, bLoc.Y);
				bar.topLabelCoord.Y -= chart.TopLabelOffset;
				bar.topLabelCoord.Y -= bar.topLabelSize.Height;

				if (chart.TopLabelBorder != Border.None)
				{
					bar.topLabelCoord.Y -= chart.TopLabelMargin;
				}

				bar.topLabelAlignment = StringAlignment.Center;
			}
			else
			{
				// For negative bars the label starts below the rectangle's bottom edge, which is
				// the value end.
				bar.topLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, bLoc.Y + bar.layoutRect.Height);
				bar.topLabelCoord.Y += chart.TopLabelOffset;
				if (chart.TopLabelBorder != Border.None)
				{
					bar.topLabelCoord.Y += chart.TopLabelMargin;
				}
				bar.topLabelAlignment = StringAlignment.Center;
			}
			

		}

		/// <summary>
		/// Chooses the text inside the bar the same way setBarTopLabel does, then anchors it at the
		/// center, the outer end or the axis end of the rectangle according to InnerLabelAlignment
		/// and the bar's sign.
		/// </summary>
		private void setBarInnerLabel(ref Bar bar, int indexOfSeries, int indexInSeries)
		{
			PointF bLoc = bar.layoutRect.Location;
			bool positve = true;

			// The same zero rule as setBarTopLabel, so both labels agree on which end is outer.
			if (bar.bValue < 0 || (bar.bValue == 0 && chart.yDataType == DataType.Negative))
			{
				positve = false;
			}

			if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				int n = indexOfSeries;
				indexOfSeries = indexInSeries;
				indexInSeries = n;
			}

			switch (chart.InnerLabelType)
			{
					#region Inner User Label

				case LabelType.CustomText:
					ArrayList inUserTopLabels = new ArrayList(1);

					if (indexOfSeries < chart.innerLabelsCalc.Count)
					{
						inUserTopLabels = (ArrayList) chart.innerLabelsCalc[indexOfSeries];
					}

					if (indexInSeries < inUserTopLabels.Count)
					{
						bar.innerLabel = inUserTopLabels[indexInSeries].ToString();
					}

					break;
					#endregion

					#region Inner Data Label
				case LabelType.Data:

					double inTopVal = 0.0; 					
					
					ArrayList inDataTopLabels = new ArrayList(1);

					if (indexOfSeries < chart.yDataCalc.Count)
					{
						inDataTopLabels = (ArrayList) chart.yDataCalc[indexOfSeries];
					}

					if (indexInSeries < inDataTopLabels.Count)
					{
						inTopVal = (double)inDataTopLabels[indexInSeries];
					}
					if (!double.IsNaN(chart.YAxisSettings.DivisionCoef) && chart.YAxisSettings.DivisionCoef != 0)
						inTopVal /= chart.YAxisSettings.DivisionCoef;

					bar.innerLabel = chart.formatNumber(inTopVal, chart.InnerLabelFormat, string.Empty, string.Empty);

					break;
					#endregion
					#region Inner Percent label
				case LabelType.Percents:

						double inSumTop = 0.0;
						double inDataTop = 0.0; 

						if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
						{
							foreach (ArrayList arrLst in chart.yDataCalc)
							{
								if (arrLst.Count > indexInSeries)
								{
									inSumTop += Math.Abs((double)arrLst[indexInSeries]);
								} 

							}
						}
						else
						{
							ArrayList inArrLst = new ArrayList();
							if (chart.yDataCalc.Count > indexOfSeries)
							{
								inArrLst = (ArrayList) chart.yDataCalc[indexOfSeries];
							}
					
							foreach (double dbl in inArrLst)
							{
								inSumTop += Math.Abs(dbl);
							}
						}

						if (chart.yDataCalc.Count > indexOfSeries)
						{
							ArrayList arrLst = (ArrayList) chart.yDataCalc[indexOfSeries];
							if (arrLst.Count > indexInSeries)
							{
								inDataTop = Math.Abs((double)arrLst[indexInSeries]);
							}
							else
								inDataTop = 0;
							
							if (inSumTop != 0)
								inDataTop = inDataTop/inSumTop;
						}

						string innerDataStr = chart.formatNumber(inDataTop*100, chart.InnerLabelFormat, string.Empty, string.Empty);
						innerDataStr = innerDataStr.Insert(innerDataStr.Length, "%");
						bar.innerLabel = innerDataStr;
					
					break;

					#endregion
			}

			// Any border margin moves the anchor further into the bar, away from the edge it is
			// attached to.
			switch (chart.InnerLabelAlignment)
			{
				case StringAlignment.Center:

					bar.innerLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, bLoc.Y + bar.layoutRect.Height/2);
					bar.innerLabelAlignment = StringAlignment.Center;
					break;

				// Far anchors at the value end: the top edge for positive bars, the bottom edge
				// for negative ones, with the string alignment flipped to match.
				case StringAlignment.Far:

					if (positve)
					{
						bar.innerLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, bLoc.Y);
						if (chart.InnerLabelBorder != Border.None)
						{
							bar.innerLabelCoord.Y += chart.InnerLabelMargin;
						}
						bar.innerLabelAlignment = StringAlignment.Far;

					}
					else
					{
						bar.innerLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, bLoc.Y + bar.layoutRect.Height);
						if (chart.InnerLabelBorder != Border.None)
						{
							bar.innerLabelCoord.Y -= chart.InnerLabelMargin;
						}
						bar.innerLabelAlignment = StringAlignment.Near;
					}


					break;

				// Near anchors at the axis end: the bottom edge of a positive bar, the top edge of
				// a negative one.
				case StringAlignment.Near:

					float y = bLoc.Y;

					if (positve) y += bar.layoutRect.Height;
			
					bar.innerLabelCoord = new PointF(bLoc.X + chart.barWidthCalc/2, y);

					if (!positve)
					{
						bar.innerLabelAlignment = StringAlignment.Far;

						if (chart.InnerLabelBorder != Border.None)
						{
							bar.innerLabelCoord.Y += chart.InnerLabelMargin;
						}
						

					}
					else
					{
						bar.innerLabelAlignment = StringAlignment.Near;

						if (chart.InnerLabelBorder != Border.None)
						{
							bar.innerLabelCoord.Y -= chart.InnerLabelMargin;
						}
						

					}

					break;
			}


		}

		/// <summary>
		/// Builds one bar from its axis entry. indexOfSeries and indexInSeries mean whatever the
		/// calling routine passes; clustered routines pass data index then series index.
		/// </summary>
		private Bar createBar(AxisData axisData, int indexOfSeries, int indexInSeries)
		{
			Bar bar = new Bar();
			bar.bValue = axisData.Number;
			
			// clusterIndex records the grouping key: the second index for clustered types, the
			// first for grouped types and 0 for single bars.
			if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				bar.clusterIndex = indexInSeries;
			}
			else if (chart.BarType == BarType.Groups2D || chart.BarType == BarType.Groups3D)
			{
				bar.clusterIndex = indexOfSeries;
			}
			else
			{
				bar.clusterIndex = 0;
			}
	
			
			// Height is the distance between the axis line and the value's coordinate, whichever
			// side of the axis the value is on.
			bar.layoutRect.Height = Math.Abs(chart.XAxis_StartCoord.Y - axisData.Coordinate.Y);
			bar.layoutRect.Width = chart.barWidthCalc;
	
			// Single bars always use row placement; other types follow the series layout.
			PointF ulBarIndex = PointF.Empty;
			if (chart.BarType == BarType.Single2D || chart.BarType == BarType.Single3D)
			{
				ulBarIndex = calculateTopLeftPointInRow(indexOfSeries, indexInSeries, axisData);
			}
			else
			{
				if (chart.BarSeriesLayout == BarSeriesLayout.InRow) 
				{
					ulBarIndex = calculateTopLeftPointInRow(indexOfSeries, indexInSeries, axisData);
				}
				else
				{
					ulBarIndex = calculateTopLeftPointInColumn(indexOfSeries, indexInSeries, axisData);
				}
			}

			bar.layoutRect.Location = ulBarIndex;

			// Labels are set only after Location is assigned, because every label setter reads
			// layoutRect.
			if (chart.XAxisSettings.LabelType != AxisLabelType.Empty)
			{
				setBarXLabel(ref bar, indexOfSeries, indexInSeries);
			}

			if (chart.YAxisSettings.LabelType != AxisLabelType.Empty)
			{
				setBarYLabel(ref bar, indexOfSeries, indexInSeries, axisData);
			}

			if (chart.TopLabelType != LabelType.Empty)
			{
				setBarTopLabel(ref bar, indexOfSeries, indexInSeries);
			}

			if (chart.InnerLabelType != LabelType.Empty)
			{
				setBarInnerLabel(ref bar, indexOfSeries, indexInSeries);
			}
			
			return bar;
		}

		/// <summary>
		/// Stacked groups: each series becomes one column whose values are stacked on the axis,
		/// followed by one extra column stacking the summary values.
		/// </summary>
		private void prepareStackedGroupBars()
		{
			int startInd = 0;
			int endInd = 0;

			// Both indexes negative means the whole data range, up to the longest series.
			// Otherwise the chart's inclusive end index gets +1 to become an exclusive bound; an
			// end of 0 stays 0, so no data bars are made.
			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (arrL.Count > endInd)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			// All stacks share one depth row, so one series is reported.
			chart.countOfSeries = 1;

			float positive = 0;
			float negative = 0;
			
			ArrayList locBars = new ArrayList(5);

			for (int i = 0; i < chart.yDataCalc.Count; i++)
			{
				ArrayList serie = (ArrayList) chart.yDataCalc[i];
				positive = 0;
				negative = 0;
				locBars.Clear();

				for (int j = startInd; j < endInd; j++)
				{
					// Series are indexed up to endInd - 1 without a length check, so each must be
					// at least that long.
					double data = (double)serie[j];
					AxisData axisData = getAxisData(data);
					Bar Tempbar = new Bar();
					Tempbar.seriesIndex = i;
					Tempbar.index=j;
					Tempbar.bValue = axisData.Number;
					Tempbar.layoutRect.Height = Math.Abs(chart.XAxis_StartCoord.Y - axisData.Coordinate.Y);
					Tempbar.layoutRect.Width = chart.barWidthCalc;

					// Every segment starts at its own column position; the running totals below
					// then stack it.
					Tempbar.layoutRect.Location = calculateTopLeftPointInColumn(0, i, axisData);

					// Positives grow upward and negatives downward from the axis. Example: heights
					// 40 then 20 put the second segment's top 60 above the axis; a following
					// negative of height 12 starts at the axis and pushes the next negative 12
					// lower.
					if (axisData.Number >= 0)
					{
						Tempbar.layoutRect.Y -= positive;
						positive += Tempbar.layoutRect.Height;
					}
					else
					{
						Tempbar.layoutRect.Y += negative;
						negative += Tempbar.layoutRect.Height;
					}

					if (chart.InnerLabelType != LabelType.Empty)
					{
						setBarInnerLabel(ref Tempbar, i, j);
					}

					if (chart.TopLabelType != LabelType.Empty)
					{
						setBarTopLabel(ref Tempbar, i, j);
					}

					if (chart.XAxisSettings.LabelType != AxisLabelType.Empty)
					{
						setBarXLabel(ref Tempbar, i, j);
					}

					if (chart.YAxisSettings.LabelType != AxisLabelType.Empty)
					{
						setBarYLabel(ref Tempbar, i, j, axisData);
					}
					// Multi-colored charts color by position in the range; otherwise every segment
					// of a series shares the series brush.
					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j-startInd, chart.ChartBrushes, chart.ChartPens);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i, chart.ChartBrushes, chart.ChartPens);
					}
						
					locBars.Add(Tempbar);
				}

				// Segments of one column are ordered by Bar's own comparison before being appended
				// as a block.
				locBars.Sort();
				chart.bars.AddRange(locBars);
				
			}
			
			positive = 0;
			negative = 0;
			locBars.Clear();

			// Summary values form one more stacked column, placed right after the last series
			// column and marked with seriesIndex -1.
			for (int i = 0; i < chart.summaryValuesHolder.Count; i++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[i];
				Bar Tempbar = new Bar();
				Tempbar.seriesIndex = -1;
				Tempbar.index = i;
				Tempbar.bValue = axisData.Number;
				Tempbar.layoutRect.Height = Math.Abs(chart.XAxis_StartCoord.Y - axisData.Coordinate.Y);
				Tempbar.layoutRect.Width = chart.barWidthCalc;

				Tempbar.layoutRect.Location = calculateTopLeftPointInColumn(0, chart.yDataCalc.Count, axisData);

				if (axisData.Number >= 0)
				{
					Tempbar.layoutRect.Y -= positive;
					positive += Tempbar.layoutRect.Height;
				}
				else
				{
					Tempbar.layoutRect.Y += negative;
					negative += Tempbar.layoutRect.Height;
				}

				// Only the first summary segment gets an X label, because the column has a single
				// label slot.
				if (chart.XAxisSettings.LabelType != AxisLabelType.Empty && i == 0)
				{
					setSummaryXLabel(ref Tempbar, 0, i);
				}

				if (chart.MultiColored)
				{
					Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
				}
				else
				{
					Tempbar.brush = chart.getBrush(0, chart.SummaryBrushes, chart.SummaryPens);
				}


				locBars.Add(Tempbar);
			}

			locBars.Sort();
			chart.bars.AddRange(locBars);		
		}

		/// <summary>
		/// Stacked clusters: the transpose of prepareStackedGroupBars. Each data index in the range
		/// becomes one column stacking that index's value from every series; series too short for
		/// the index are skipped.
		/// </summary>
		private void prepareStackedClustBars()
		{
			int startInd = 0;
			int endInd = 0;

			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (arrL.Count > endInd)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			
			chart.countOfSeries = 1;

			float positive = 0;
			float negative = 0;
			
			ArrayList locBars = new ArrayList(5);

			for (int i = startInd; i < endInd; i++)
			{
				positive = 0;
				negative = 0;
				locBars.Clear();
				for (int j = 0; j < chart.yDataCalc.Count; j++)
				{
					ArrayList serie = (ArrayList) chart.yDataCalc[j];
					if (serie.Count > i)
					{
						double data = (double)serie[i];
						AxisData axisData = getAxisData(data);

						Bar Tempbar = new Bar();
						Tempbar.seriesIndex = j;
						Tempbar.index=i;
						Tempbar.bValue = axisData.Number;
						Tempbar.layoutRect.Height = Math.Abs(chart.XAxis_StartCoord.Y - axisData.Coordinate.Y);
						Tempbar.layoutRect.Width = chart.barWidthCalc;

						// Columns are numbered from the start of the range, so the first shown
						// index lands at position 0.
						Tempbar.layoutRect.Location = calculateTopLeftPointInColumn(0, i-startInd, axisData);

						if (axisData.Number >= 0)
						{
							Tempbar.layoutRect.Y -= positive;
							positive += Tempbar.layoutRect.Height;
						}
						else
						{
							Tempbar.layoutRect.Y += negative;
							negative += Tempbar.layoutRect.Height;
						}

						if (chart.InnerLabelType != LabelType.Empty)
						{
							setBarInnerLabel(ref Tempbar, j, i);
						}

						if (chart.TopLabelType != LabelType.Empty)
						{
							setBarTopLabel(ref Tempbar, j, i);
						}

						if (chart.XAxisSettings.LabelType != AxisLabelType.Empty)
						{
							setBarXLabel(ref Tempbar, j, i);
						}

						if (chart.YAxisSettings.LabelType != AxisLabelType.Empty)
						{
							setBarYLabel(ref Tempbar, j, i, axisData);
						}
						if (chart.MultiColored)
						{
							Tempbar.brush = chart.getBrush(j, chart.ChartBrushes, chart.ChartPens);
						}
						else
						{
							Tempbar.brush = chart.getBrush(i, chart.ChartBrushes, chart.ChartPens);
						}

						locBars.Add(Tempbar);
					}
				}

				locBars.Sort();
				chart.bars.AddRange(locBars);

			}
			
			positive = 0;
			negative = 0;
			locBars.Clear();

			for (int i = 0; i < chart.summaryValuesHolder.Count; i++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[i];
	
				Bar Tempbar = new Bar();
				Tempbar.seriesIndex = -1;
				Tempbar.index = i;
				Tempbar.bValue = axisData.Number;
				Tempbar.layoutRect.Height = Math.Abs(chart.XAxis_StartCoord.Y - axisData.Coordinate.Y);
				Tempbar.layoutRect.Width = chart.barWidthCalc;

				// The summary column goes one position past the last data column.
				Tempbar.layoutRect.Location = calculateTopLeftPointInColumn(0, endInd - startInd, axisData);

				if (axisData.Number >= 0)
				{
					Tempbar.layoutRect.Y -= positive;
					positive += Tempbar.layoutRect.Height;
				}
				else
				{
					Tempbar.layoutRect.Y += negative;
					negative += Tempbar.layoutRect.Height;
				}

				if (chart.XAxisSettings.LabelType != AxisLabelType.Empty && i == 0)
				{
					setSummaryXLabel(ref Tempbar, 0, i);
				}
			

				if (chart.MultiColored)
				{
					Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
				}
				else
				{
					Tempbar.brush = chart.getBrush(0, chart.SummaryBrushes, chart.SummaryPens);
				}


				locBars.Add(Tempbar);
			}

			locBars.Sort();
			chart.bars.AddRange(locBars);

		}

		/// <summary>
		/// Row clusters: for each data index, one bar per series that has a value there, followed
		/// by the summary bars. All are appended in order, so the row placement in createBar lays
		/// them out left to right.
		/// </summary>
		private void prepareClustBarsInRow()
		{
			int startInd = 0;
			int endInd = 0;

			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (arrL.Count > endInd)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			chart.countOfSeries = 1;

			int barInd = 0;		
			
			// barInd counts the bars in the current cluster so setClusterLabel can find the
			// cluster's first bar.
			for (int i = startInd; i < endInd; i++)
			{
				 barInd =0;
				for (int j = 0; j < chart.yDataCalc.Count; j++)
				{
					ArrayList serie = (ArrayList) chart.yDataCalc[j];
					if (serie.Count > i)
					{
						double data = (double)serie[i];
						AxisData axisData = getAxisData(data);

						Bar Tempbar = createBar(axisData, i-startInd, j);
				
						Tempbar.seriesIndex = j;
						Tempbar.index=i;

						if (chart.MultiColored)
						{
							Tempbar.brush = chart.getBrush(j);
						}
						else
						{
							Tempbar.brush = chart.getBrush(i);
						}
							
						chart.bars.Add(Tempbar);
						++barInd;
					}
				}

				for (int j = 0; j < chart.summaryValuesHolder.Count; j++)
				{
					AxisData data = (AxisData)chart.summaryValuesHolder[j];

					Bar Tempbar = createBar(data, i, barInd);

					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
					}

					if (chart.XAxisSettings.LabelType != AxisLabelType.Empty)
					{
						setSummaryXLabel(ref Tempbar, 0, j);
					}

					chart.bars.Add(Tempbar);
					++barInd;
				}

				// Called only after the whole cluster is appended, because it centers the label
				// over the last barInd bars in chart.bars.
				setClusterLabel(barInd, i);
			}
		}

		/// <summary>
		/// Grouped bars in column layout: each series is a depth row of bars along X, one per data
		/// index, followed by its summary bars.
		/// </summary>
		private void prepareDataGroupBarsInColumn()
		{
			
			
			int startInd = 0;
			int endInd = 0;

			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (endInd < arrL.Count)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			// Every series is one depth row, so countOfSeries is the number of series.
			chart.countOfSeries = chart.yDataCalc.Count;

			
			// Series are visited from last to first, so chart.bars lists the rows pushed furthest
			// back in 3D before the nearer ones.
			for (int i = chart.yDataCalc.Count-1; i >= 0; i--)
			{
				ArrayList serie = (ArrayList) chart.yDataCalc[i];

				for (int j = startInd; j < endInd; j++)
				{
					if (j < serie.Count)
					{
						double dataInd = (double)serie[j];
						AxisData axisData = getAxisData(dataInd);
	
						Bar Tempbar = createBar(axisData, i, j-startInd);
				
						Tempbar.seriesIndex = i;
						Tempbar.index=j;

						if (chart.MultiColored)
						{
							Tempbar.brush = chart.getBrush(j);
						}
						else
						{
							Tempbar.brush = chart.getBrush(i);
						}
							
						chart.bars.Add(Tempbar);
					}
				}

				for (int j = 0; j < chart.summaryValuesHolder.Count; j++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
					// Summary bars are placed after the series' data positions; each series'
					// summaries use that series' label row.
					Bar Tempbar = createBar(axisData, i, serie.Count+j);
			
					if (chart.XAxisSettings.LabelType != AxisLabelType.Empty)
					{
						setSummaryXLabel(ref Tempbar, i, j);
					}

					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
					}

					chart.bars.Add(Tempbar);
				
				}
			}

			// One cluster label per data index in the range; setClusterLabel ignores indexes with
			// no label.
			if (chart.ClusterLabels.Count > 0)
			{
				for (int i = startInd; i < endInd; i++)
				{
					setClusterLabel( 0, i);
				}
			}
		}

		/// <summary>
		/// Clustered bars in column layout: createBar gets the data index as the depth row and the
		/// series index as the X position. Each data index therefore forms a row of series bars,
		/// and summaries take positions after the last series.
		/// </summary>
		private void prepareClusteredBarsInColumn()
		{
			int startInd = 0;
			int endInd = 0;
			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (arrL.Count > endInd)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			// Depth rows equal the number of data indexes shown.
			chart.countOfSeries = endInd - startInd;

			for (int i = 0; i < chart.yDataCalc.Count; i++)
			{
				ArrayList serie = (ArrayList) chart.yDataCalc[i];

				// Depth rows are visited from last to first, back to front; indexes past a series'
				// end are skipped.
				for (int j = Math.Abs(endInd - startInd)-1; j >= 0; j--)
				{
					if (startInd + j >= serie.Count)
						continue;
					double dataInd = (double)serie[startInd + j];
					AxisData axisData = getAxisData(dataInd);
	
					// Tempbar.index keeps the position within the range, not the absolute data
					// index.
					Bar Tempbar = createBar(axisData, j, i);
				
					Tempbar.seriesIndex = i;
					Tempbar.index=j;

					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i);
					}
							
					chart.bars.Add(Tempbar);
				}
			}

			for (int i = 0; i < chart.summaryValuesHolder.Count; i++)
			{
				for (int j = 0; j < Math.Abs(endInd - startInd); j++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[i];
	
					// One summary bar per depth row, at X position yDataCalc.Count + i; its label
					// row is the one after all data rows.
					Bar Tempbar = createBar(axisData, j, chart.yDataCalc.Count + i);
			
					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
					}
					
					setSummaryXLabel(ref Tempbar, endInd - startInd, i);
				
					// Summary bars are indexed by their position in chart.bars.
					Tempbar.index = chart.bars.Count;
					chart.bars.Add(Tempbar);
				}
			}

			if (chart.ClusterLabels.Count > 0)
			{
				// Loops over chart.Data.Count plus the summary count; labels past
				// ClusterLabels.Count are skipped inside setClusterLabel.
				for (int i = 0; i < chart.Data.Count + chart.summaryValuesHolder.Count ; i++)
				{
					setClusterLabel( 0, i);
				}
			}
		}

		/// <summary>
		/// Grouped bars in row layout: each series' data bars in the range, then the summary bars,
		/// are appended left to right, and the whole group can get one cluster label.
		/// </summary>
		private void prepareDataGroupsBarsInRow()
		{
			int startInd = 0;
			int endInd = 0;
			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				foreach (ArrayList arrL in chart.yDataCalc)
				{
					if (arrL.Count > endInd)
						endInd = arrL.Count;
				}
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}
	
			chart.countOfSeries = 1;
			
			for (int i = 0; i < chart.yDataCalc.Count; i++)
			{
				ArrayList serie = (ArrayList) chart.yDataCalc[i];

				for (int j = startInd; j < endInd; j++)
				{

					if (j >= serie.Count)
						continue;
					AxisData axisData = getAxisData((double)serie[j]);
	
					Bar Tempbar = createBar(axisData, i, j);								
					
					Tempbar.seriesIndex = i;
					Tempbar.index = j;

					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i);
					}
							
					chart.bars.Add(Tempbar);
				}

				for (int j = 0; j < chart.summaryValuesHolder.Count; j++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
					Bar Tempbar = createBar(axisData, (endInd - startInd) + j, i);

					if (chart.MultiColored)
					{
						Tempbar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens);
					}
					else
					{
						Tempbar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
					}
					setSummaryXLabel(ref Tempbar, 0, j);

					chart.bars.Add(Tempbar);
				}

				if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText && chart.ClusterLabels.Count > 0)
				{
					// Counts this group's bars for centering. Example: end 10, series length 6,
					// start 2, two summaries give 4 + 2 = 6.
					setClusterLabel(Math.Max(0, Math.Min(endInd, serie.Count) - startInd) + chart.summaryValuesHolder.Count, i);
				}
			}
		}

		/// <summary>
		/// Single bars use only the first series. With no series the list is empty, so the default
		/// range is empty and no data bars are made.
		/// </summary>
		private void prepareSingleBars()
		{
			int startInd = 0;
			int endInd = 0;

			ArrayList separ = new ArrayList();
			if (chart.yDataCalc.Count > 0)
			{
				 separ = (ArrayList)chart.yDataCalc[0];
			}

			if (chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				// The default range is the whole first series; explicit indexes are turned into an
				// exclusive end as in the other routines.
				endInd = separ.Count;
			}
			else
			{
				startInd = chart.getSeriesStartIndex();
				endInd = chart.getSeriesEndIndex();
				if (endInd > 0)
					endInd += 1;
			}

			chart.countOfSeries = 1;
			
			for (int i = startInd; i < endInd; i++)
			{
				AxisData axisData = getAxisData((double)separ[i]);

				Bar Tempbar = createBar(axisData, 0, i-startInd);

				Tempbar.seriesIndex = 0;
				Tempbar.index=i;

				if (chart.MultiColored)
				{
					Tempbar.brush = chart.getBrush(i-startInd);
				}
				else
				{
					Tempbar.brush = chart.getBrush(0);
				}

				chart.bars.Add(Tempbar);
			}

			for (int i = 0; i < chart.summaryValuesHolder.Count; i++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[i];

				Bar Tempbar = createBar(axisData, endInd-startInd + i, 0);

				// Summary brushes come straight from SummaryBrushes. An empty list leaves the
				// bar's brush as a new Bar has it.
				if (chart.MultiColored && i < chart.SummaryBrushes.Count)
				{
					Tempbar.brush = chart.SummaryBrushes[i];
				}
				else if (chart.SummaryBrushes.Count > 0)
				{
					Tempbar.brush = chart.SummaryBrushes[0];
				}

				setSummaryXLabel(ref Tempbar, 0, i);

				chart.bars.Add(Tempbar);
			}
		}

	#endregion

		/// <summary>
		/// Enlarges chart.plotAreaWLabelsRect so the extra width of 2D groups and the diagonal 3D
		/// depth fit. Single2D adds nothing.
		/// </summary>
		internal override void AddDepth3DSpace()
		{
			float sin45 = (float)Math.Sin(Math.PI/4);
			float additionalHeight = 0;
			float additionalWidth = 0;

			// Clustered2D and Groups2D widen the area by half a bar width per bar slot. Example: 3
			// series and 1 summary with width 20 add 40.
			if (chart.BarType == BarType.Clustered2D)
			{
				additionalWidth = (chart.yDataCalc.Count + chart.summaryValuesHolder.Count)* (chart.barWidthCalc / 2);
			}
			else if (chart.BarType == BarType.Groups2D)
			{
				int maxCountOfBarsInSerie =0;
				foreach (ArrayList serie in chart.yDataCalc)
				{
					if (maxCountOfBarsInSerie < serie.Count)
						maxCountOfBarsInSerie = serie.Count;
				}
				maxCountOfBarsInSerie+=chart.summaryValuesHolder.Count;
				additionalWidth = maxCountOfBarsInSerie * (chart.barWidthCalc / 2);
			}
			else if (chart.BarType == BarType.Single3D)
			{
				// Depth space is half the depth plus the fixed 3D offset. Width grows by it and
				// height by it times sin 45.
				chart.depth3DSpace = chart.Depth3D/2f;
				chart.depth3DSpace+= chart.Offset3D;
				additionalHeight = chart.depth3DSpace*sin45;
				additionalWidth = chart.depth3DSpace;		
			}
			else if (chart.BarType == BarType.Groups3D)
			{
				if (chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					// Column layout stacks one depth row per series and summary, plus half the
					// series gap between rows, matching the per-series shift in
					// calculateTopLeftPointInColumn. Example: Depth3D 20, 3 series, gap 10 give 30
					// + 10 = 40 before Offset3D.
					chart.depth3DSpace = chart.Depth3D/2f * (chart.yDataCalc.Count + chart.summaryValuesHolder.Count);
					if (chart.yDataCalc.Count > 1)
					{
						chart.depth3DSpace += (chart.distBtwSeriesCalc/2) * (chart.yDataCalc.Count - 1);
					}
				}
				else
				{
					chart.depth3DSpace = chart.Depth3D/2f;
				}
				chart.depth3DSpace+= chart.Offset3D;
				additionalHeight = chart.depth3DSpace*sin45;
				additionalWidth = chart.depth3DSpace;
			}
			else if (chart.BarType == BarType.Clustered3D)
			{
				if (chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					int max = 0;
					foreach (ArrayList serie in chart.yDataCalc)
					{
						if (max < serie.Count)
							max = serie.Count;
					}
					max += chart.summaryValuesHolder.Count;
					chart.depth3DSpace = chart.Depth3D/2f * max;
					if (max > 0)
					{
						chart.depth3DSpace += (chart.distBtwSeriesCalc/2)*(max - 1);
					}
				}
				else
				{
					chart.depth3DSpace = chart.Depth3D/2f;
				}

				chart.depth3DSpace+= chart.Offset3D;
				additionalHeight = chart.depth3DSpace*sin45;
				additionalWidth = chart.depth3DSpace;
			}

			// Width always grows; height changes only for the 3D types.
			chart.plotAreaWLabelsRect.Width += additionalWidth;

			if (additionalHeight > 0)
			{
				chart.plotAreaWLabelsRect.Height += additionalHeight;
				// Raising the top by the same amount the height grows keeps the bottom edge fixed,
				// so the extra room is above the plot.
				chart.plotAreaWLabelsRect.Offset(0, -additionalHeight);
			}
		}

		/// <summary>
		/// Adds one position to chart.clusterLabelsCoords for the label of clusterIndex, below the
		/// axis at the same depth as the X labels. Nothing is added when the index has no label.
		/// </summary>
		private void setClusterLabel(int countOfBars, int clusterIndex)
		{
			if (clusterIndex >= chart.ClusterLabels.Count)
				return;
		
			// Starts at the axis line, or at the Y axis end when labels are not placed at the
			// axis.
			PointF loc = chart.XAxis_StartCoord;
			

			if (!chart.XAxisSettings.LabelAtTheAxis)
			{
				loc.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;
			}

			loc.Y += chart.xDivMarkerLength;
			loc.Y += chart.XAxisSettings.LabelOffset;
			loc.X += chart.Offset;

			
			// In row layout the cluster is the last countOfBars bars in chart.bars. The label is
			// centered between the first bar's left edge and the last bar's right edge; example:
			// 100 and 160 + 20 give 140.
			if (chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				Bar lastBar = (Bar) chart.bars[chart.bars.Count-1];
				Bar firstBar = (Bar) chart.bars[ chart.bars.Count - (countOfBars)];

				PointF fb = firstBar.layoutRect.Location;
				PointF lb = lastBar.layoutRect.Location;
				lb.X += chart.barWidthCalc;

				loc.X = fb.X;
				loc.X += (lb.X - fb.X)/2;
				
				chart.clusterLabelsCoords.Add(loc);
			}
			else
			{
				if (clusterIndex < chart.ClusterLabels.Count)
				{
					PointF cLoc = new PointF(loc.X, loc.Y);

					// In column layout the label is centered on column position clusterIndex,
					// using the same spacing as calculateTopLeftPointInColumn without any 3D
					// shift.
					float clusterOffset = clusterIndex * (chart.barWidthCalc + chart.distBtwBarsCalc);

					clusterOffset += chart.barWidthCalc/2;

					cLoc.X += clusterOffset;

					chart.clusterLabelsCoords.Add(cLoc);
				}
			}

		}

		#region calculation
		/// <summary>
		/// The base preparation runs first; then the routine matching the bar type and series
		/// layout fills chart.bars.
		/// </summary>
		internal override void prepareBars()
		{
			base.prepareBars();

			// Any layout other than InColumn or InRow is treated as stacked. Single types ignore
			// the layout.
			if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				if (chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					prepareClusteredBarsInColumn();
				}
				else if (chart.BarSeriesLayout == BarSeriesLayout.InRow)
				{
					prepareClustBarsInRow();
				}
				else
				{
					prepareStackedClustBars();
				}
			}
			else if (chart.BarType == BarType.Groups2D || chart.BarType == BarType.Groups3D)
			{
				if (chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					prepareDataGroupBarsInColumn();
				}
				else if (chart.BarSeriesLayout == BarSeriesLayout.InRow)
				{
					prepareDataGroupsBarsInRow();
				}
				else
				{
					prepareStackedGroupBars();
				}
			}
			else
			{
				prepareSingleBars();
			}
		}

		/// <summary>
		/// For clustered charts a label row is one data index across all series. Each index's
		/// labels are gathered from every series and the longest is measured.
		/// </summary>
		protected override void calcClustXDataSize(ArrayList labelsData)
		{
			bool perLine = true;
			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Single2D)
			{
				perLine = false;
			}
			if (chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				perLine = false;
			}
			if (chart.XAxisSettings.SingleSeriesLabels)
			{
				perLine = false;
			}
			int maxCount = 0;
			if (chart.XAxisSettings.SingleSeriesLabels)
				maxCount = 1;
			else
				foreach (ArrayList serie in labelsData)
				{
					if (serie.Count > maxCount)
						maxCount = serie.Count;
				}
			if (perLine)
				xHeights = new float[maxCount];
			else
				xHeights = new float[1];

			// Each pass gathers the i-th label of every series that has one.
			for (int i = 0; i < maxCount; i++)
			{
				ArrayList fakeSerie = new ArrayList(maxCount);
				for (int j = 0; j < labelsData.Count; j++)
				{
					ArrayList serie = (ArrayList)labelsData[j];
					if (serie.Count > i)
						fakeSerie.Add(serie[i]);
				}

				SizeF s = base.CalculateLongestTextSize(AxisType.XAxis, fakeSerie);
				if (chart.XDataSize.Width < s.Width)
					chart.XDataSize.Width = s.Width;

				if (chart.SummaryValues.Count > 0)
				{
					checkSummarySize(ref s, AxisType.XAxis);				
				}

				// The label span is added between rows but not after the last row. Example: 3 rows
				// of height 12 with span 4 give 16, 16, 12.
				if (i < maxCount - 1)
				{
					if (perLine)
						s.Height += chart.XAxisSettings.LabelSpan;
				}

				// Without per-line rows only the tallest row height is kept in the single entry.
				if (perLine)
					xHeights[i] = s.Height;
				else
				{
					if (xHeights[0] < s.Height)
						xHeights[0] = s.Height;
				}
			}

		}

		/// <summary>
		/// Y counterpart of calcClustXDataSize: measures the widest label at each data index across
		/// series into yWidths and tracks the tallest label in YDataSize.
		/// </summary>
		protected override void calcClustYDataSize(ArrayList labelsData)
		{
			int maxCount = 0;
			if (chart.YAxisSettings.SingleSeriesLabels)
				maxCount = 1;
			else
				foreach (ArrayList serie in labelsData)
				{
					if (maxCount < serie.Count)
						maxCount = serie.Count;
				}

			// Only single bar types share one width; row layout still gets a width per index.
			bool perLine = true;

			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Single2D)
			{
				perLine = false;
			}
			if (chart.YAxisSettings.SingleSeriesLabels)
			{
				maxCount = 1;
			}
			if (perLine)
				yWidths = new float[maxCount];
			else
				yWidths = new float[1];

			for (int i = 0; i < maxCount; i++)
			{
				ArrayList fakeSerie = new ArrayList();
				for (int j = 0; j < labelsData.Count; j++)
				{
					ArrayList serie = (ArrayList)labelsData[j];
					if (serie.Count > i)
						fakeSerie.Add(serie[i]);
				}
				SizeF s = CalculateLongestTextSize(AxisType.YAxis, fakeSerie);
				if (chart.YDataSize.Height < s.Height)
					chart.YDataSize.Height = s.Height;

				if (chart.SummaryValues.Count > 0)
				{
					checkSummarySize(ref s, AxisType.YAxis);				
				}

				if (i < maxCount - 1)
				{
					if (perLine)
						s.Width += chart.YAxisSettings.LabelSpan;
				}

				if (perLine)
					yWidths[i] = s.Width;
				else
				{
					if (yWidths[0] < s.Width)
						yWidths[0] = s.Width;
				}
			}

		}


		#region overriden

		/// <summary>
		/// Measures each series' Y labels into yWidths, one width per series, or a single entry for
		/// single bars and single-series labels. YDataSize keeps the tallest label.
		/// </summary>
		protected override void calcYDataSize(ArrayList labelsData)
		{
			SizeF s = SizeF.Empty;
			bool perLine = true;
			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Single2D)
			{
				perLine = false;
			}
			if (chart.YAxisSettings.SingleSeriesLabels)
			{
				perLine = false;
			}

			if (perLine)
				yWidths = new float[labelsData.Count];
			else
				yWidths = new float[1];

			for (int i = 0; i < labelsData.Count; i++)
			{
				ArrayList serie = (ArrayList)labelsData[i];

				// Without per-line widths only the chosen label series is measured. s is not
				// reset, so later series reuse that measurement.
				if (perLine || i == chart.YAxisSettings.LabelSeriesIndex)
				{
					s = CalculateLongestTextSize(AxisType.YAxis, serie);
				}
				if (chart.SummaryValues.Count > 0)
				{
					checkSummarySize(ref s, AxisType.YAxis);				
				}

				if (i < labelsData.Count -1)
				{
					if (perLine)
						s.Width += chart.YAxisSettings.LabelSpan;
				}

				if (chart.YDataSize.Height < s.Height)
					chart.YDataSize.Height = s.Height;

				// Without per-line widths the single entry is overwritten on every pass and keeps
				// the last value of s.
				if (perLine)
					yWidths[i] = s.Width;
				else
					yWidths[0] = s.Width;
			}
		}

		/// <summary>
		/// Measures each series' X labels into xHeights, one height per series, or one shared
		/// height for single bars, row layout or single-series labels. XDataSize keeps the widest
		/// label.
		/// </summary>
		protected override void calcXDataSize(ArrayList labelsData)
		{
			SizeF s = SizeF.Empty;
			bool perLine = true;
			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Single2D)
			{
				perLine = false;
			}
			if (chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				perLine = false;
			}
			if (chart.XAxisSettings.SingleSeriesLabels)
			{
				perLine = false;
			}

			int maxCount = 0;
			if (chart.XAxisSettings.SingleSeriesLabels)
				maxCount = 1;
			else
				foreach (ArrayList serie in labelsData)
				{
					if (serie.Count > maxCount)
						maxCount = serie.Count;
				}

			if (perLine)
				xHeights = new float[labelsData.Count];
			else
				xHeights = new float[1];

			for (int i = 0; i < labelsData.Count; i++)
			{				
				// Here the loop runs over series, and xHeights has one entry per series. Each series
				// index is one label row.
				if (perLine || chart.XAxisSettings.LabelSeriesIndex == i)
				{
					// The size is passed by ref to checkSummarySize, which may change it for
					// summary labels.
					s = CalculateLongestTextSize(AxisType.XAxis, ((ArrayList)labelsData[i]));
				}
				if (chart.SummaryValues.Count > 0)
				{
					checkSummarySize(ref s, AxisType.XAxis);				
				}
			
				if (i < labelsData.Count -1)
				{
					if (perLine)
						s.Height += chart.XAxisSettings.LabelSpan;
				}

				if (chart.XDataSize.Width < s.Width)
					chart.XDataSize.Width = s.Width;

				// The shared entry keeps the tallest measured height.
				if (perLine)
					xHeights[i] = s.Height;
				else
				{
					if (xHeights[0] < s.Height)
						xHeights[0] = s.Height;
				}
			}
		}

		#endregion

		#endregion

	}
}
