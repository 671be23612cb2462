/*
 * Lays out horizontal bar charts. Each value in the shared BarChart's xDataCalc, plus each summary
 * value, becomes a Bar with a layout rectangle, label texts and coordinates, and a brush, and is
 * appended to chart.bars. prepareBars picks one of seven preparation routines from BarType and
 * BarSeriesLayout. Each routine walks the data range, maps values to AxisData through getAxisData,
 * and either calls createBar or builds stacked bars directly. createBar places the bar with the
 * row or column formula and then runs the label setters, which read the xHeights and yWidths
 * arrays filled by the text-size methods. A bar's value extent runs along X but is stored in
 * layoutRect.Height.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Calculates the layout of horizontal bar charts.
	/// </summary>
	internal class HorBarChartMeasurer : BarChartMeasurer
	{
		/// <summary>
		/// Holds the same BarChart given to the base class, typed as BarChart so the layout code
		/// can reach its calculated bar fields such as barWidthCalc, xDataCalc and bars.
		/// </summary>
		private BarChart chart;
		protected internal HorBarChartMeasurer( BarChart theChart )
			: base(theChart)
		{
			this.chart = theChart;
		}

		#region horizontal - bar layout calculation

		/*===============================================================
		* 
		* HORIZONTAL bar layouting helper methods
		* 'bars' are layouted according their data
		* 'bars' are stored in an arraylist - 'bars'
		*
		===============================================================*/
		private AxisData getAxisData(double num)
		{
			// Searches chart.XAxisData in order and returns the first entry whose Number equals
			// num with exact double equality. Duplicate values therefore share one AxisData. When
			// nothing matches, a new default AxisData is returned instead of null.
			AxisData retData = new AxisData();

			foreach(AxisData axisData in chart.XAxisData)
			{
				if(axisData.Number == num)
				{
					return axisData;
				}
			}

			return retData;
		}

		/// <summary>
		/// Calculates top left coordinate of the bar layout rectangle
		/// </summary>
		/// <param name="rowIndex">position of the series of bars</param>
		/// <param name="columnIndex">position of the concrete bar</param>
		/// <param name="data"></param>
		/// <returns></returns>
		private PointF calculateTopLeftPointInColumn( int rowIndex, int columnIndex, AxisData data )
		{
			// Sine of the 3D projection angle; a depth shift along X is turned into an upward Y
			// shift by multiplying it by this value.
			float SIN = (float)Math.Sin(IxvoTran.Charting.Bar.ThreeDAngle);

			PointF retPoint = PointF.Empty;

			// x coordinate is calculated
			retPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc - chart.Offset;
			// Columns stack upward from the bottom of the y axis, one slot (bar width plus gap)
			// per columnIndex, and the extra bar width makes the point the bar's top edge.
			// Example: start Y 20, axis length 200, Offset 0, width 10, gap 5, columnIndex 2 gives
			// 220 - 30 - 10 = 180, so the bar covers 180 to 190.
			retPoint.Y -= columnIndex * (chart.barWidthCalc + chart.distBtwBarsCalc);
			retPoint.Y -= chart.barWidthCalc;

			// The rectangle always begins at the smaller X. A bar left of the axis (negative)
			// starts at its data coordinate, and a bar right of it starts at the axis.
			if(data.Coordinate.X < chart.YAxis_StartCoord.X)
			{
				retPoint.X = data.Coordinate.X;
			}
			else
			{
				retPoint.X = chart.YAxis_StartCoord.X;
			}

			if(chart.BarType == BarType.Clustered3D || chart.BarType == BarType.Groups3D)
			{
				// Each row in clustered or group 3D charts is pushed back by half of depth plus
				// series gap. Example: Depth3D 20 and distBtwSeriesCalc 10 give xOff3D 15, so row
				// 2 moves 30 right and 30 times SIN up, before the common Offset3D shift.
				float xOff3D = (chart.Depth3D + chart.distBtwSeriesCalc)/2;
				retPoint.X += rowIndex * xOff3D;
				retPoint.Y -= rowIndex * SIN * xOff3D;

				retPoint.X += chart.Offset3D;
				retPoint.Y -= SIN * chart.Offset3D;
			}
			if(chart.BarType == BarType.Single3D)
			{
				retPoint.X += chart.Offset3D;
				retPoint.Y -= SIN * chart.Offset3D;
			}
			return retPoint;
		}

		/// <summary>
		/// Calculates top left coordinate of the bar layout rectangle
		/// </summary>
		/// <param name="indexOfSeries">position of the series of bars</param>
		/// <param name="indexInSeries">position of the concrete bar</param>
		/// <param name="data"></param>
		/// <returns></returns>
		private PointF calculateTopLeftPointInRow( int indexOfSeries, int indexInSeries, AxisData data )
		{
			// The row formula places the bar from the number of bars already in chart.bars, so
			// each bar must be appended before the next one is computed. Example: with 3 bars
			// stored, indexOfSeries 1, width 10, gap 5 and series gap 20, Y is the axis bottom
			// minus 40, minus 2 gaps (10), minus 20, that is 70 above the bottom.
			PointF retPoint = PointF.Empty;

			// x coordinate is calculated
			retPoint.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc - chart.Offset;

			retPoint.Y -= (chart.bars.Count + 1) * chart.barWidthCalc;
			int distCount = chart.bars.Count - indexOfSeries;
			retPoint.Y -= distCount * chart.distBtwBarsCalc;
			retPoint.Y -= indexOfSeries * chart.distBtwSeriesCalc;

			if(data.Coordinate.X < chart.YAxis_StartCoord.X)
			{
				retPoint.X = data.Coordinate.X;
			}
			else
			{
				retPoint.X = chart.YAxis_StartCoord.X;
			}
			// All three 3D types get only the common Offset3D shift here; the row layout adds no
			// per-row depth step.
			if(chart.BarType == BarType.Single3D || chart.BarType == BarType.Groups3D || chart.BarType == BarType.Clustered3D)
			{
				float SIN = (float)Math.Sin(IxvoTran.Charting.Bar.ThreeDAngle);

				retPoint.X += chart.Offset3D;
				retPoint.Y -= SIN * chart.Offset3D;
			}
			return retPoint;
		}

		/// <summary>
		/// Sets x label of the specified bar
		/// </summary>
		/// <param name="bar"></param>
		/// <param name="indexOfSeries"></param>
		/// <param name="indexInSeries"></param>
		/// <param name="data"></param>
		private void setBarXLabel( ref Bar bar, int indexOfSeries, int indexInSeries, AxisData data )
		{
			// The label moves below its anchor by LabelOffset plus the division marker length. In
			// column layout with per-series labels, the row heights of all earlier series from
			// xHeights are added too. Example: offset 4, marker 3, xHeights {12, 14} and
			// indexOfSeries 2 give 33. The length check skips series beyond the measured rows.
			float xOffset = 0f;
			xOffset += chart.XAxisSettings.LabelOffset;
			xOffset += chart.xDivMarkerLength;
			if(chart.BarSeriesLayout == BarSeriesLayout.InColumn && chart.XAxisSettings.SingleSeriesLabels == false)
			{
				for(int i = 0; i < indexOfSeries; i++)
				{
					if(xHeights.Length > i)
						xOffset += xHeights[i];
				}
			}
			bar.xLabel = data.Text;
			// The X label sits under the bar's data coordinate, anchored either at the x axis line
			// or at the bottom end of the y axis.
			if(chart.XAxisSettings.LabelAtTheAxis)
				bar.xLabelCoord = new PointF(data.Coordinate.X, chart.XAxis_StartCoord.Y);
			else 
				bar.xLabelCoord = new PointF(data.Coordinate.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			bar.xLabelCoord.Y += xOffset;

		}

		/// <summary>
		/// Sets y label of the specified bar
		/// </summary>
		/// <param name="bar"></param>
		/// <param name="indexOfSeries"></param>
		/// <param name="indexInSeries"></param>
		private void setBarYLabel( ref Bar bar, int indexOfSeries, int indexInSeries )
		{
			PointF labelCoord = bar.layoutRect.Location;

			// correct indexes, if clustered
			if(chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				// Clustered callers pass the cluster position first and the series second.
				// Swapping makes indexOfSeries the series so it can index the per-series lists
				// yDataCalc and yLabelsCalc.
				int temp = indexOfSeries;
				indexOfSeries = indexInSeries;
				indexInSeries = temp;
			}

			// With SingleSeriesLabels, only the series chosen by LabelSeriesIndex gets a y label.
			// Other bars return here with neither text nor coordinate set.
			if(chart.YAxisSettings.SingleSeriesLabels && indexOfSeries != chart.YAxisSettings.LabelSeriesIndex)
				return;

			// Label text is the Y value of this series and item, formatted for the Y axis. Indexes
			// outside the lists leave yLabel unchanged.
			if(chart.YAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				if(chart.yDataCalc.Count > indexOfSeries)
				{
					ArrayList ySeries = (ArrayList)chart.yDataCalc[indexOfSeries];
					if(ySeries.Count > indexInSeries)
					{
                        double doubleValue = (double)ySeries[indexInSeries];
						// format y number
                        bar.yLabel = chart.formatNumber(doubleValue, AxisType.YAxis);
					}
				}
			}
			else if(chart.YAxisSettings.LabelType == AxisLabelType.CustomText) 
			{
				bool custClusterNotNeeded = true; // modify if it's BarType.Single and chart.ClusterLabels.Count > 0
				if(chart.ClusterLabels.Count > 0)
				{
					// Cluster labels suppress the per-bar custom text for every BarType except
					// single bars.
					if(chart.BarType != BarType.Single2D &&
						chart.BarType != BarType.Single3D)
					{
						custClusterNotNeeded = false;
					}
				}

				// The custom text comes from yLabelsCalc[series][item], and only when cluster
				// labels are not replacing it.
				if(chart.yLabelsCalc.Count > indexOfSeries)
				{
					if(custClusterNotNeeded)
					{
						ArrayList labels = (ArrayList)chart.yLabelsCalc[indexOfSeries];
						if(labels.Count > indexInSeries)
						{
							bar.yLabel = labels[indexInSeries].ToString();
						}
					}
				}
			}

			// The label is pushed left of its anchor by marker length and LabelOffset. In column
			// layout with per-series labels, the measured widths of all earlier series' label
			// columns from yWidths are added as well.
			float xOffset = 0f;
			xOffset += chart.yDivMarkerLength;
			xOffset += chart.YAxisSettings.LabelOffset;
			if(chart.BarSeriesLayout == BarSeriesLayout.InColumn && chart.YAxisSettings.SingleSeriesLabels == false)
			{
				for(int i = 0; i < indexOfSeries; i++)
				{
					if(yWidths.Length > i)
						xOffset += yWidths[i];
				}
			}
			// Adding the full bar width and then subtracting half puts the label at the bar's
			// vertical middle. Example: top 180 and width 10 give Y 185.
			labelCoord.Y += chart.barWidthCalc;
			//postion the label
			if(chart.YAxisSettings.LabelAtTheAxis)
				bar.yLabelCoord = new PointF(chart.YAxis_StartCoord.X, labelCoord.Y - (chart.barWidthCalc/2));			
			else
				bar.yLabelCoord = new PointF(chart.XAxis_StartCoord.X, labelCoord.Y - (chart.barWidthCalc/2));
			bar.yLabelCoord.X -= xOffset;
		}

		/// <summary>
		/// Sets y label of summary 'bar'
		/// </summary>
		/// <param name="bar"></param>
		/// <param name="labelColumnIndex"></param>
		/// <param name="summaryIndex"></param>
		private void setSummaryYLabel( ref Bar bar, int labelColumnIndex, int summaryIndex )
		{
			//position label
			PointF labelCoord = bar.layoutRect.Location;
			// A summary label is centred vertically on the bar. It moves left by the marker length
			// plus the widths of all label columns before labelColumnIndex.
			labelCoord.Y += chart.barWidthCalc/2;
			if(chart.YAxisSettings.LabelAtTheAxis)
				labelCoord.X = chart.YAxis_StartCoord.X;
			else 
				labelCoord.X = chart.XAxis_StartCoord.X;
			float xOffset = chart.yDivMarkerLength;
			for(int i = 0; i < labelColumnIndex; i++)
			{
				if(i < yWidths.Length)
					xOffset += yWidths[i];
			}
			labelCoord.X -= xOffset;
			bar.yLabelCoord = labelCoord;
			
			//choose text
			if(chart.YAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				if(summaryIndex < chart.SummaryValues.Count)
				{
					Summary sum = (Summary)chart.SummaryValues[summaryIndex];
					if(sum == Summary.Average)
					{
						bar.yLabel = "Average";
						return;
					}
					else if(sum == Summary.Max)
					{
						bar.yLabel = "Max";
						return;
					}
					else if(sum == Summary.Min)
					{
						bar.yLabel = "Min";
						return;
					}
					else if(sum == Summary.Sum)
					{
						bar.yLabel = "Sum";
						return;
					}
				}
				else
				{
					// Custom summaries come after the built-in ones, and only the odd slots of
					// customSummaries give their text. Example: 2 built-in summaries and
					// summaryIndex 3 give 1, so tempIndex is 3.
					summaryIndex -= chart.SummaryValues.Count;
					int tempIndex = 2 * summaryIndex + 1;
					if(tempIndex < chart.customSummaries.Count)
					{
						bar.yLabel = chart.customSummaries[tempIndex].ToString();
						return;
					}
				}
			}
			else 
			{
				// For any other label type, the summary index number itself is formatted as a
				// Y-axis value.
				bar.yLabel = chart.formatNumber(summaryIndex, AxisType.YAxis);
			}
		}

		/// <summary>
		/// Sets top label of the specified bar
		/// </summary>
		/// <param name="bar"></param>
		/// <param name="indexOfSeries"></param>
		/// <param name="indexInSeries"></param>
		private void setBarTopLabel( ref Bar bar, int indexOfSeries, int indexInSeries )
		{
			// A bar counts as negative when its value is below zero, or when it is zero and the X
			// data type is Negative. This decides which end of the bar gets the label.
			bool positiveBar = true;
			if(bar.bValue < 0 || (bar.bValue == 0 && chart.xDataType == DataType.Negative))
			{
				positiveBar = false;
			}

			// correct indexes, if clustered
			if(chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				int temp = indexOfSeries;
				indexOfSeries = indexInSeries;
				indexInSeries = temp;
			}

			// text
			switch(chart.TopLabelType)
			{
				// Custom text is read from topLabelsCalc[series][item]. The empty fallback list
				// means out-of-range indexes produce no text.
				case LabelType.CustomText:
					ArrayList holder = new ArrayList(1);
					if(indexOfSeries < chart.topLabelsCalc.Count)
					{
						holder = (ArrayList)chart.topLabelsCalc[indexOfSeries];
					}
					if(indexInSeries < holder.Count)
					{
						bar.topLabel = holder[indexInSeries].ToString();
					}
					break;
				// The raw X value is divided by DivisionCoef only when that coefficient is a
				// number other than zero. Example: 2500 with coefficient 1000 shows as 2.5.
				case LabelType.Data:
					double chartData = 0;
					ArrayList dataHolder = new ArrayList(1);
					if(indexOfSeries < chart.xDataCalc.Count)
					{
						dataHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
					}
					
					if(indexInSeries < dataHolder.Count)
					{
						chartData = (double)dataHolder[indexInSeries];
					}
					
					if(!double.IsNaN(chart.XAxisSettings.DivisionCoef)&&
						chart.XAxisSettings.DivisionCoef != 0)
						chartData /= chart.XAxisSettings.DivisionCoef;
					
					bar.topLabel = chart.formatNumber( chartData, chart.TopLabelFormat, string.Empty, string.Empty);
					break;
				// For clustered charts, the percentage is this bar's share of the absolute values
				// at the same item across all series; otherwise it is its share within its own
				// series. Example: cluster values 30, -10 and 60 sum to 100, so the -10 bar shows
				// 10%. A zero sum skips the division.
				case LabelType.Percents:
					double dataSum = 0;
					if(chart.BarType == BarType.Clustered2D ||
						chart.BarType == BarType.Clustered3D)
					{
						foreach(ArrayList singleHolder in chart.xDataCalc)
						{
							if(singleHolder.Count > indexInSeries)
							{
								dataSum += Math.Abs((double)singleHolder[indexInSeries]);
							}
						}
					}
					else
					{
						ArrayList oneHolder = new ArrayList();
						if(chart.xDataCalc.Count > indexOfSeries)
						{
							oneHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
						}
						foreach(double data in oneHolder)
						{
							dataSum += Math.Abs(data);
						}
					}
					double singleData = 0;
					ArrayList singleDataHolder = new ArrayList();
					if(chart.xDataCalc.Count > indexOfSeries)
					{
						singleDataHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
						if(singleDataHolder.Count > indexInSeries)
						{
							singleData = Math.Abs((double)singleDataHolder[indexInSeries]);
						}
						if(dataSum != 0)
						{
							singleData /= dataSum;
						}
					}
					string ourStr = chart.formatNumber(singleData*100,chart.TopLabelFormat,string.Empty,string.Empty);
					ourStr = ourStr.Insert(ourStr.Length,"%");
					bar.topLabel = ourStr;
					break;
			}

			// position
			if(!positiveBar)
			{
				// A negative bar's label sits at its left edge, centred vertically, and moves
				// further left by the offset and by the margin when bordered. Far alignment makes
				// the text end at that point.
				bar.topLabelCoord = new PointF(bar.layoutRect.Left, bar.layoutRect.Top + chart.barWidthCalc/2);
				bar.topLabelCoord.X -= chart.TopLabelOffset;
				if(chart.TopLabelBorder != Border.None)
				{
					bar.topLabelCoord.X -= chart.TopLabelMargin;
				}
				bar.topLabelAlignment = StringAlignment.Far;
			}
			else
			{
				// A positive bar's label starts past its right end, which is Left plus the length
				// stored in Height, and moves right by the offset and the margin.
				bar.topLabelCoord = new PointF(bar.layoutRect.Left + bar.LayoutRect.Height, bar.layoutRect.Top + chart.barWidthCalc/2);
				bar.topLabelCoord.X += chart.TopLabelOffset;
				if(chart.TopLabelBorder != Border.None)
				{
					bar.topLabelCoord.X += chart.TopLabelMargin;
				}
			}
		}

        /// <summary>
        /// Sets inner label of the specified bar
        /// </summary>
        /// <param name="bar"></param>
        /// <param name="indexOfSeries"></param>
        /// <param name="indexInSeries"></param>
        private void setBarInnerLabel(ref Bar bar, int indexOfSeries, int indexInSeries)
        {
            // Uses the same sign test, index swap and text rules as the top label, but reads
            // innerLabelsCalc and InnerLabelFormat. The label position is then computed inside the
            // rectangle.
            PointF pos = bar.layoutRect.Location;

            bool positiveBar = true;
            if (bar.bValue < 0 || (bar.bValue == 0 && chart.xDataType == DataType.Negative))
            {
                positiveBar = false;
            }

            // correct indexes, if clustered
            if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
            {
                int temp = indexOfSeries;
                indexOfSeries = indexInSeries;
                indexInSeries = temp;
            }

            // text
            switch (chart.InnerLabelType)
            {
                case LabelType.CustomText:
                    ArrayList holder = new ArrayList(1);
                    if (indexOfSeries < chart.innerLabelsCalc.Count)
                    {
                        holder = (ArrayList)chart.innerLabelsCalc[indexOfSeries];
                    }
                    if (indexInSeries < holder.Count)
                    {
                        bar.innerLabel = holder[indexInSeries].ToString();                        
                    }
                    break;
                case LabelType.Data:
                    double chartData = 0;
                    ArrayList dataHolder = new ArrayList(1);
                    if (indexOfSeries < chart.xDataCalc.Count)
                    {
                        dataHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
                    }

                    if (indexInSeries < dataHolder.Count)
                    {
                        chartData = (double)dataHolder[indexInSeries]; 
                    }

                    if (!double.IsNaN(chart.XAxisSettings.DivisionCoef) &&
                        chart.XAxisSettings.DivisionCoef != 0)
                        chartData /= chart.XAxisSettings.DivisionCoef;

                    bar.innerLabel = chart.formatNumber(chartData, chart.InnerLabelFormat, string.Empty, string.Empty);
                    break;
                case LabelType.Percents:
                    double dataSum = 0;
                    if (chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
                    {
                        foreach (ArrayList singleHolder in chart.xDataCalc)
                        {
                            if (singleHolder.Count > indexInSeries)
                            {
                                dataSum += Math.Abs((double)singleHolder[indexInSeries]);
                            }
                        }
                    }
                    else
                    {
                        ArrayList oneHolder = new ArrayList();
                        if (chart.xDataCalc.Count > indexOfSeries)
                        {
                            oneHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
                        }
                        foreach (double data in oneHolder)
                        {
                            dataSum += Math.Abs(data);
                        }
                    }
                    double singleData = 0;
                    ArrayList singleDataHolder = new ArrayList();
                    if (chart.xDataCalc.Count > indexOfSeries)
                    {
                        singleDataHolder = (ArrayList)chart.xDataCalc[indexOfSeries];
                        if (singleDataHolder.Count > indexInSeries)
                        {
                            singleData = Math.Abs((double)singleDataHolder[indexInSeries]);
                        }
                        if (dataSum != 0)
                        {
                            singleData /= dataSum;
                        }
                    }
                    string ourStr = chart.formatNumber(singleData*100, chart.InnerLabelFormat, string.Empty, string.Empty);
                    ourStr = ourStr.Insert(ourStr.Length, "%");
                    bar.innerLabel = ourStr;
                    break;
            }

            // position
            float halfBarWidth = chart.barWidthCalc / 2f;
            // Near means the end at the axis: the left edge for positive bars and the right edge
            // for negative ones. Far means the outer end. In either case the margin pushes the
            // text inward, and the alignment flips so the text grows into the bar.
            switch (chart.InnerLabelAlignment)
            {
                case StringAlignment.Center:
                    // Center puts the anchor at the middle of the bar's length and width.
                    bar.innerLabelCoord = new PointF(pos.X + (bar.LayoutRect.Height / 2), pos.Y + halfBarWidth);
                    bar.innerLabelAlignment = StringAlignment.Center;
                    break;
                case StringAlignment.Near:
                    float xToMove = pos.X;
                    if (!positiveBar)
                    {
                        xToMove += bar.layoutRect.Height;
                    }
                    bar.innerLabelCoord = new PointF(xToMove, pos.Y + halfBarWidth);
                    if (!positiveBar)
                    {
                        if (chart.InnerLabelBorder != Border.None)
                        {
                            bar.innerLabelCoord.X -= chart.InnerLabelMargin;
                        }
                        bar.innerLabelAlignment = StringAlignment.Far;
                    }
                    else
                    {
                        if (chart.InnerLabelBorder != Border.None)
                        {
                            bar.innerLabelCoord.X += chart.InnerLabelMargin;
                        }
                        bar.innerLabelAlignment = StringAlignment.Near;
                    }
                    break;
                case StringAlignment.Far:
                    if (!positiveBar)
                    {
                        bar.innerLabelCoord = new PointF(pos.X, pos.Y + halfBarWidth);
                        bar.innerLabelAlignment = StringAlignment.Near;
                        if (chart.InnerLabelBorder != Border.None)
                        {
                            bar.innerLabelCoord.X += chart.InnerLabelMargin;
                        }
                    }
                    else
                    {
                        bar.innerLabelCoord = new PointF(pos.X + bar.layoutRect.Height, pos.Y + halfBarWidth);
                        if (chart.InnerLabelBorder != Border.None)
                        {
                            bar.innerLabelCoord.X -= chart.InnerLabelMargin;
                        }
                        bar.innerLabelAlignment = StringAlignment.Far;
                    }
                    break;
            }
        }

		/// <summary>
		/// Creates a bar with the specified parameters
		/// </summary>
		/// <param name="axisData"></param>
		/// <param name="indexOfSeries"></param>
		/// <param name="indexInSeries"></param>
		/// <returns></returns>
		private Bar createBar( AxisData axisData, int indexOfSeries, int indexInSeries ) 
		{
			// Builds one bar: stores the value, sets its length and thickness, positions it, and
			// then fills every label type that is not Empty.
			Bar result = new Bar( );
			result.bValue = axisData.Number;

			// Callers pass the series index as indexInSeries for clustered charts and as
			// indexOfSeries for group charts. Either way, data bars get their series index as
			// clusterIndex. Single bars always get 0.
			if(chart.BarType == BarType.Clustered2D || chart.BarType == BarType.Clustered3D)
			{
				result.clusterIndex = indexInSeries;
			}
			else if(chart.BarType == BarType.Groups2D || chart.BarType == BarType.Groups3D)
			{
				result.clusterIndex = indexOfSeries;
			}
			else
			{
				result.clusterIndex = 0;
			}

			// The length is the distance between the axis and the data point, kept in Height; the
			// thickness is kept in Width. Example: axis X 50 and data X 130 give 80. Data X 10
			// gives 40, with the rectangle starting at 10.
			result.layoutRect.Height = Math.Abs( chart.YAxis_StartCoord.X - axisData.Coordinate.X );
			result.layoutRect.Width = chart.barWidthCalc;

			PointF topLeftCoord = PointF.Empty;
			// Single charts always use the row formula, whatever BarSeriesLayout is set to; other
			// charts use it only in InRow layout.
			if(chart.BarType == BarType.Single2D || chart.BarType == BarType.Single3D)
			{
				topLeftCoord = calculateTopLeftPointInRow(indexOfSeries, indexInSeries, axisData);
			}
			else if( chart.BarSeriesLayout == BarSeriesLayout.InRow )
			{
				topLeftCoord = calculateTopLeftPointInRow(indexOfSeries, indexInSeries, axisData);
			}
			else
			{
				topLeftCoord = calculateTopLeftPointInColumn(indexOfSeries, indexInSeries, axisData);
			}

			result.layoutRect.Location = topLeftCoord;
			// Labels are set after the location because every label setter positions itself from
			// layoutRect.
			if( chart.YAxisSettings.LabelType != AxisLabelType.Empty )
				setBarYLabel( ref result, indexOfSeries, indexInSeries );
			if( chart.XAxisSettings.LabelType != AxisLabelType.Empty )
				setBarXLabel(ref result, indexOfSeries, indexInSeries, axisData);
			if( chart.TopLabelType != LabelType.Empty )
				setBarTopLabel( ref result, indexOfSeries, indexInSeries );
			if (chart.InnerLabelType != LabelType.Empty)
                setBarInnerLabel(ref result, indexOfSeries, indexInSeries);

			return result;
		}

		/// <summary>
		/// Prepares 'bars' of type - chart.BarType == BarType.Clustered2D/3D and chart.BarSeriesLayout == BarSeriesLayout.InRow
		/// </summary>
		internal void prepareClustBarsInRow()
		{	
			// Both indexes negative means the whole data is shown, and endIndex becomes the
			// longest series length. Otherwise the chart's inclusive range is made exclusive by
			// adding one, but only when the end is positive.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			chart.countOfSeries = 1;
			// The loop walks every item from startIndex up to the exclusive endIndex.
			for ( int K = startIndex ; K < endIndex; K++ )
			{		
				// i counts the bars added to this item's cluster. It becomes the slot of each
				// summary bar and the bar count that setClusterLabel reads back from the end of
				// chart.bars.
				int i = 0; 
				for(int j = 0; j < chart.xDataCalc.Count; j++)
				{
					ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];
					if(singleSeries.Count > K)
					{	
						AxisData axisData = getAxisData((double)singleSeries[K]);
						IxvoTran.Charting.Bar bar = createBar( axisData, K, j);
						bar.seriesIndex = j;
						bar.index = K;
						// MultiColored colours bars by series; otherwise all bars of one cluster
						// share the colour of item K.
						IxvoTran.Drawing.Brush b = new IxvoTran.Drawing.SolidBrush( Color.Blue );
						
						if(chart.MultiColored)
						{
							b = chart.getBrush(j);
						}
						else
						{
							b = chart.getBrush(K);
						}
						bar.brush = b;
						chart.bars.Add( bar );
						i++;
					}
				}//for j 
				// Every cluster receives a bar for each summary value, placed after its data bars,
				// with the summary label in column 0.
				for(int j = 0; j < chart.summaryValuesHolder.Count; j++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
					IxvoTran.Charting.Bar bar = createBar(axisData, K, i);
					IxvoTran.Drawing.Brush b = new IxvoTran.Drawing.SolidBrush( Color.Blue );
						
					if(chart.MultiColored)
						b = chart.getBrush( j, chart.SummaryBrushes, chart.SummaryPens);
					else
						b = chart.getBrush( K , chart.SummaryBrushes, chart.SummaryPens );
					bar.brush = b;

					if(chart.YAxisSettings.LabelType != AxisLabelType.Empty)				
						setSummaryYLabel(ref bar, 0, j);
					chart.bars.Add( bar );
					i++;
				}
				// The cluster label is placed right after the cluster's bars are appended, because
				// the row branch of setClusterLabel measures the last i bars.
				if(chart.ClusterLabels.Count > 0)
					setClusterLabel( i, K );
			}//for K
		}

		/// <summary>
		/// Prepares bars of type chart.BarType == BarType.Groups2D/3D and chart.BarSeriesLayout == BarSeriesLayout.InColumn
		/// </summary>
		internal void prepareDataGroupBarsInColumn()
		{
			// Group charts in column layout: each series is one row of columns, and each item in
			// the range is a column.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			chart.countOfSeries = chart.xDataCalc.Count;
			// Series are visited from last to first. Columns are shifted by startIndex, so the
			// first visible item lands in column 0.
			for(int j = chart.xDataCalc.Count - 1; j >= 0; j--)
			{
				ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];				
				for( int K = startIndex; K < endIndex ; K++ )
				{
					if( K < singleSeries.Count )
					{
						double d = (double)singleSeries[K];
						AxisData axisData = getAxisData(d);
						IxvoTran.Charting.Bar bar = createBar(axisData, j, K - startIndex);//will work only for shifted data
						bar.seriesIndex = j;
						bar.index = K;
						// Colours are keyed the opposite way from clustered charts: by item when
						// MultiColored, otherwise by series.
						if(chart.MultiColored)
						{
							bar.brush = chart.getBrush(K);
						}
						else
						{
							bar.brush = chart.getBrush(j);
						}
						chart.bars.Add( bar );
					}
				}
				// Summary columns follow the item columns. Example: range 2 to 6 (endIndex 6)
				// gives summary i = 0 in column 4.
				for(int i = 0; i < chart.summaryValuesHolder.Count; i++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[i];
					IxvoTran.Charting.Bar bar = createBar(axisData, j, endIndex - startIndex + i);//will work only for shifted data
					if(chart.MultiColored)
					{
						bar.brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
					}
					else
					{
						bar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens);
					}
					if(chart.YAxisSettings.LabelType != AxisLabelType.Empty)				
						setSummaryYLabel(ref bar, j, i);
					chart.bars.Add( bar );
				}
			}//for J
			// One cluster label per visible column. The count 0 is passed because the column
			// branch of setClusterLabel ignores it.
			if(chart.ClusterLabels.Count > 0)
			{
				for( int K = 0 ; K < endIndex - startIndex; K ++)
				{
					setClusterLabel(0, K);
				}
			}	
		}

		/*end group bar charts*/
		private void prepareStackedClustBars()
		{
			// Stacked clustered layout: all series values of one item are laid end to end in a
			// single column, positives to the right of the axis and negatives to the left.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			// increaser sums the lengths of positive bars already stacked in this column, and
			// declinerer sums the negative ones. Both restart at zero for each item.
			float increaser = 0;//increases
			float declinerer = 0;
			chart.countOfSeries = 1;
			ArrayList holderOfBarsInRow = new ArrayList();
			// Same bound as prepareClustBarsInRow.
			for( int K = startIndex ; K < endIndex; K++ )
			{	
				holderOfBarsInRow.Clear();
				increaser = 0;
				declinerer = 0;
				for(int j = 0; j < chart.xDataCalc.Count; j++)
				{
					ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];
					if(singleSeries.Count > K)
					{	
						double d = (double)singleSeries[K];
						AxisData axisData = getAxisData(d);
						Bar bar = new Bar();
						bar.seriesIndex = j;
						bar.index = K;
						bar.horizontal = true;
						bar.bValue = axisData.Number;
						bar.layoutRect.Height = Math.Abs(chart.YAxis_StartCoord.X - axisData.Coordinate.X);
						// Every stacked bar first gets the unstacked position in column K -
						// startIndex. It is then moved along X by the lengths already stacked on
						// its side.
						bar.layoutRect.Location = calculateTopLeftPointInColumn(0, K - startIndex, axisData);
						// Example: values 30, -10 and 20 with lengths 30, 10 and 20. The first
						// starts at the axis, the second at its own start shifted by 0, and the
						// third 30 to the right of the axis. A second negative value would shift
						// 10 to the left.
						if(axisData.Number >= 0)
						{
							bar.layoutRect.X += increaser;
							increaser += bar.layoutRect.Height;
						}
						else
						{
							bar.layoutRect.X -= declinerer;
							declinerer += bar.layoutRect.Height;
						}
						if(chart.InnerLabelType != LabelType.Empty)
							setBarInnerLabel(ref bar, K, j);
						if(chart.TopLabelType != LabelType.Empty)
							setBarTopLabel(ref bar, K, j);
						if(chart.XAxisSettings.LabelType != AxisLabelType.Empty )
							setBarXLabel(ref bar,K,j,axisData);
						// Labels use the shifted rectangle. Only the first series of each stack
						// gets a y label, so each column shows one.
						if( chart.YAxisSettings.LabelType != AxisLabelType.Empty && j == 0)
							setBarYLabel( ref bar, K, j );
						if(chart.MultiColored)
						{
							bar.brush = chart.getBrush(j);
						}
						else
						{
							bar.brush = chart.getBrush(K);
						}
						holderOfBarsInRow.Add( bar );
					}
				}//for j 
				// The bars of each stack are sorted with Bar's own comparison before they are
				// added to chart.bars.
				holderOfBarsInRow.Sort();
				chart.bars.AddRange(holderOfBarsInRow);
			}//for K
			// The summaries form one extra column after the item columns, with their own stacking
			// accumulators. Only the first summary gets a y label.
			increaser = 0;
			declinerer = 0;
			holderOfBarsInRow.Clear();
			//add summaries
			//differs 
			for(int j = 0; j < chart.summaryValuesHolder.Count; j++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
				Bar bar = new Bar();
				bar.seriesIndex = -1;
				bar.index = j;
				bar.bValue = axisData.Number;//except here
				bar.layoutRect.Height = Math.Abs(chart.YAxis_StartCoord.X - axisData.Coordinate.X);
				bar.layoutRect.Location = calculateTopLeftPointInColumn(0, endIndex - startIndex, axisData);
				if(axisData.Number >= 0)
				{
					bar.layoutRect.X += increaser;
					increaser += bar.layoutRect.Height;
				}
				else
				{
					bar.layoutRect.X -= declinerer;
					declinerer += bar.layoutRect.Height;
				}
				if(chart.YAxisSettings.LabelType != AxisLabelType.Empty && j == 0)				
					setSummaryYLabel(ref bar, 0, j);
				if(chart.MultiColored)
				{
					bar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens );
				}
				else
				{
					bar.brush = chart.getBrush(0, chart.SummaryBrushes, chart.SummaryPens );
				}
				holderOfBarsInRow.Add( bar );
			}
			chart.bars.AddRange(holderOfBarsInRow);
		}
		
		private void prepareStackedGroupBars()
		{
			// Stacked group layout: each series becomes one column (column j), and its items in
			// the range are laid end to end along X.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			float increaser = 0;//increases
			float declinerer = 0;
			chart.countOfSeries = 1;
			ArrayList holderOfBarsInRow = new ArrayList(5);
			for(int j = 0; j < chart.xDataCalc.Count; j++)
			{
				ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];
				increaser = 0;
				declinerer = 0;
				holderOfBarsInRow.Clear();
				// The loop stops at the shorter of the range end and the series length.
				for( int K = startIndex; K < endIndex && K < singleSeries.Count; K++ )
				{
					// Items past the end of a shorter series are skipped.
					double d = (double)singleSeries[K];
					AxisData axisData = getAxisData(d);
					Bar bar = new Bar();
					bar.horizontal = true;
					bar.seriesIndex = j;
					bar.index = K;
					bar.bValue = axisData.Number;
					bar.layoutRect.Height = Math.Abs(chart.YAxis_StartCoord.X - axisData.Coordinate.X);
					bar.layoutRect.Location = calculateTopLeftPointInColumn(0, j, axisData);
					if(axisData.Number >= 0)
					{
						bar.layoutRect.X += increaser;
						increaser += bar.layoutRect.Height;
					}
					else
					{
						bar.layoutRect.X -= declinerer;
						declinerer += bar.layoutRect.Height;
					}
					if(chart.InnerLabelType != LabelType.Empty)
						setBarInnerLabel(ref bar, j, K);
					if(chart.TopLabelType != LabelType.Empty)
						setBarTopLabel(ref bar, j, K);
					if(chart.XAxisSettings.LabelType != AxisLabelType.Empty )
						setBarXLabel(ref bar,j, K,axisData);
					if(chart.YAxisSettings.LabelType != AxisLabelType.Empty )
						setBarYLabel( ref bar, j, K );
					if(chart.MultiColored)
					{
						// MultiColored colours stacked pieces by their position in the range;
						// otherwise the whole column takes the series colour.
						bar.brush = chart.getBrush(K - startIndex);
					}
					else
					{
						bar.brush = chart.getBrush(j);
					}
					holderOfBarsInRow.Add( bar );
				}//for K 
				holderOfBarsInRow.Sort();
				chart.bars.AddRange(holderOfBarsInRow);
			}//for J
			increaser = 0;
			declinerer = 0;
			holderOfBarsInRow.Clear();
			//add summaries
			//differs 
			for(int j = 0; j < chart.summaryValuesHolder.Count; j++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
				Bar bar = new Bar();
				bar.seriesIndex = -1;
				bar.index = endIndex - startIndex + j;
				bar.bValue = axisData.Number;//except here
				bar.layoutRect.Height = Math.Abs(chart.YAxis_StartCoord.X - axisData.Coordinate.X);
				bar.layoutRect.Location = calculateTopLeftPointInColumn(0, chart.xDataCalc.Count, axisData);
				// The summary column sits after all series columns at column xDataCalc.Count. Here
				// a zero summary value goes to the negative side, because the test is strictly
				// greater than zero.
				if(axisData.Number > 0)
				{
					bar.layoutRect.X += increaser;
					increaser += bar.layoutRect.Height;
				}
				else
				{
					bar.layoutRect.X -= declinerer;
					declinerer += bar.layoutRect.Height;
				}
				if(chart.YAxisSettings.LabelType != AxisLabelType.Empty && j== 0)				
					setSummaryYLabel(ref bar, 0, j);
				if(chart.MultiColored)
				{
					bar.brush = chart.getBrush(j, chart.SummaryBrushes, chart.SummaryPens );
				}
				else
				{
					bar.brush = chart.getBrush(0, chart.SummaryBrushes, chart.SummaryPens );
				}
				holderOfBarsInRow.Add( bar );
			}
			holderOfBarsInRow.Sort();
			chart.bars.AddRange(holderOfBarsInRow);
		}

		/// <summary>
		/// Prepares bars of type chart.BarType == BarType.Clustered2D/3D and chart.BarSeriesLayout == BarSeriesLayout.InColumn
		/// </summary>
		internal void prepareClusteredBarsInColumn()
		{
			// Clustered column layout: each item in the range is a row, placed at rowIndex K -
			// startIndex, and each series is a column within that row. countOfSeries records the
			// number of items in the range.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			chart.countOfSeries = endIndex - startIndex;
			// Items are visited from last to first. Within each item, series bars come in series
			// order.
			for( int K = endIndex - 1; K >= startIndex; K-- )
			{		
				int i = 0; 
				for(int j = 0; j < chart.xDataCalc.Count; j++)
				{
					ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];
					if(K < singleSeries.Count)
					{	
						double d = (double)singleSeries[K];
						AxisData axisData = getAxisData(d);
						Bar bar = createBar( axisData, K - startIndex, j);
						bar.seriesIndex = j;
						bar.index = K;
						if(chart.MultiColored)
						{
							bar.brush = chart.getBrush(j);
						}
						else
						{
							bar.brush = chart.getBrush(K);
						}
						chart.bars.Add( bar );
						i++;
					}
				}//for j 
				//add summaries
				for(int j = 0; j < chart.summaryValuesHolder.Count; j++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[j];
					// Summary bars take the columns right after the data bars of this item. If a
					// series lacks item K, i is smaller and the summaries move left accordingly.
					IxvoTran.Charting.Bar bar = createBar(axisData, K - startIndex, i + j);
					if(chart.MultiColored)					
						bar.brush = chart.getBrush(j , chart.SummaryBrushes, chart.SummaryPens);
					else
						bar.brush = chart.getBrush( K , chart.SummaryBrushes, chart.SummaryPens);
					if(chart.YAxisSettings.LabelType != AxisLabelType.Empty)				
						setSummaryYLabel(ref bar, K - startIndex, j);
					chart.bars.Add( bar );
				}
			}//for K
			// One cluster label per series column plus one per built-in summary.
			if(chart.ClusterLabels.Count > 0)
			{
				for(int K = 0; K < chart.xDataCalc.Count + chart.SummaryValues.Count; K ++)
				{
					setClusterLabel(0, K);
				}
			}
		}

		/// <summary>
		/// Prepares 'bars' of type - chart.BarType == BarType.Groups2D/3D and chart.BarSeriesLayout == BarSeriesLayout.InRow
		/// </summary>
		internal void prepareDataGroupsBarsInRow()
		{
			// Group row layout: each series forms one group of bars stacked upward in chart.bars
			// order, followed by its summary bars and its cluster label.
			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{	
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(holder.Count > endIndex)
						endIndex = holder.Count;
				}
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}
			chart.countOfSeries = 1;
			for(int j = 0; j < chart.xDataCalc.Count; j++)
			{
				ArrayList singleSeries = (ArrayList)chart.xDataCalc[j];
				for( int K = startIndex; K < endIndex && K < singleSeries.Count; K++ )
				{
					// Items past the end of a shorter series are skipped.
					double d = (double)singleSeries[K];
					AxisData axisData = getAxisData(d);
					IxvoTran.Charting.Bar bar = createBar(axisData, j, K);
					bar.seriesIndex = j;
					bar.index = K;
					if(chart.MultiColored)
					{
						bar.brush = chart.getBrush(K);
					}
					else
					{
						bar.brush = chart.getBrush(j);
					}
					chart.bars.Add( bar );
				}
				//add summaries
				for(int p = 0; p < chart.summaryValuesHolder.Count; p++)
				{
					AxisData axisData = (AxisData)chart.summaryValuesHolder[p];
					IxvoTran.Charting.Bar bar = createBar(axisData, j, endIndex - startIndex + p);
					if(chart.MultiColored)					
						bar.brush = chart.getBrush(p , chart.SummaryBrushes, chart.SummaryPens );
					else
						bar.brush = chart.getBrush(0, chart.SummaryBrushes, chart.SummaryPens);
					if(chart.YAxisSettings.LabelType != AxisLabelType.Empty)				
						setSummaryYLabel(ref bar, 0, p);
					chart.bars.Add( bar );
				}
				// The bar count covers the visible items of this series plus the summaries.
				// Example: startIndex 2, endIndex 6, series length 4 and one summary give max(0, 4
				// - 2) + 1 = 3, so the label spans the last 3 bars.
				if(chart.ClusterLabels.Count > 0)
					setClusterLabel( Math.Max(0, Math.Min(endIndex, singleSeries.Count) - startIndex) + chart.SummaryValues.Count, j );
			}//for J
	
		}

		/// <summary>
		/// Prepares single bars
		/// </summary>
		private void prepareSingleBars()
		{
			// Only the first series is drawn; with no series, the list stays empty and only
			// summaries can be added.
			chart.countOfSeries = 1;
			ArrayList singleSeries = new ArrayList();
			if(chart.xDataCalc.Count > 0)
				singleSeries = (ArrayList)chart.xDataCalc[0];

			int startIndex = 0, endIndex = 0;
			if(chart.StartDataIndex < 0 && chart.EndDataIndex < 0)
			{
				endIndex = singleSeries.Count;
			}
			else
			{
				startIndex = chart.getSeriesStartIndex();
				endIndex = chart.getSeriesEndIndex();
				if(endIndex > 0)
					endIndex ++;
			}

			// Bars are placed by their position in the range (J - startIndex) through the row
			// formula, while bar.index keeps the original item index.
			for(int J = startIndex; J < endIndex; J++)
			{
				double d = (double)singleSeries[J];
				AxisData axisData = getAxisData(d);
				IxvoTran.Charting.Bar bar = createBar(axisData, 0, J - startIndex);
				bar.seriesIndex = 0;
				bar.index = J;
				if(chart.MultiColored)
				{
					bar.brush = chart.getBrush(J - startIndex);
				}
				else
				{
					bar.brush = chart.getBrush(0);
				}
				chart.bars.Add( bar );
			}
			//add summaries
			for(int J = 0; J < chart.summaryValuesHolder.Count; J++)
			{
				AxisData axisData = (AxisData)chart.summaryValuesHolder[J];
				IxvoTran.Charting.Bar bar = createBar(axisData, 0, endIndex - startIndex + J);
				// Summary brushes are used directly: by position when MultiColored and enough
				// brushes exist, otherwise the first one. With no summary brushes, the bar keeps
				// whatever brush Bar starts with.
				if(chart.MultiColored && J < chart.SummaryBrushes.Count)
				{
					bar.brush = chart.SummaryBrushes[J];
				}
				else
				{
					if(chart.SummaryBrushes.Count > 0)
						bar.brush = chart.SummaryBrushes[0];
				}
				if(chart.YAxisSettings.LabelType != AxisLabelType.Empty)				
					setSummaryYLabel(ref bar, 0, J);
				chart.bars.Add( bar );
			}
		}

		/// <summary>
		/// calculates depth space for 3D charts
		/// </summary>
		internal override void AddDepth3DSpace()
		{
			// Enlarges plotAreaWLabelsRect for the depth of the bars. 3D types also store
			// chart.depth3DSpace and grow the rectangle upward by that depth times SIN. Single2D
			// adds nothing.
			float SIN = (float)Math.Sin(IxvoTran.Charting.Bar.ThreeDAngle);
			float increaseX = 0;
			float increaseY = 0;
			// The 2D clustered and group cases only widen the area, by half a bar width per series
			// (or per item of the longest series) plus per summary.
			if(chart.BarType == BarType.Clustered2D)
			{
				increaseX = (chart.xDataCalc.Count + chart.summaryValuesHolder.Count) * (chart.barWidthCalc / 2);
			}
			else if(chart.BarType == BarType.Groups2D)
			{
				int count = 0;
				foreach(ArrayList holder in chart.xDataCalc)
				{
					if(count < holder.Count)
						count = holder.Count;
				}
				count += chart.summaryValuesHolder.Count;
				increaseX = count * (chart.barWidthCalc / 2);
			}
			else if(chart.BarType == BarType.Single3D)
			{
				chart.depth3DSpace = chart.Depth3D/2;
				chart.depth3DSpace += chart.Offset3D;
				increaseY = chart.depth3DSpace * SIN;
				increaseX = chart.depth3DSpace;
			}
			else if(chart.BarType == BarType.Groups3D)
			{
				// Group 3D in column layout reserves half a depth per series and summary, plus
				// half a series gap between series. Example: Depth3D 20, 3 series, 1 summary and
				// gap 10 give 40 + 10 = 50 before Offset3D.
				if(chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					chart.depth3DSpace = chart.Depth3D/2 * (chart.xDataCalc.Count + chart.summaryValuesHolder.Count);
					if(chart.xDataCalc.Count > 0)
						chart.depth3DSpace += (chart.distBtwSeriesCalc/2) * (chart.xDataCalc.Count - 1);
				}
				else 
				{
					chart.depth3DSpace = chart.Depth3D/2;
				}
				chart.depth3DSpace += chart.Offset3D;
				increaseY = chart.depth3DSpace * SIN;
				increaseX = chart.depth3DSpace;
			}
			else if(chart.BarType == BarType.Clustered3D)
			{
				// Clustered 3D in column layout counts rows by the longest series plus the
				// summaries, because its rows are items rather than series.
				if(chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					int count = 0;
					foreach(ArrayList holder in chart.xDataCalc)
					{
						if(count < holder.Count)
							count = holder.Count;
					}
					count += chart.summaryValuesHolder.Count;
					chart.depth3DSpace = chart.Depth3D/2 * count;
					if(count > 0)
						chart.depth3DSpace += (chart.distBtwSeriesCalc/2) * (count - 1);
				}
				else 
				{
					chart.depth3DSpace = chart.Depth3D/2;
				}
				chart.depth3DSpace += chart.Offset3D;
				increaseY = chart.depth3DSpace * SIN;
				increaseX = chart.depth3DSpace;
			}
			chart.plotAreaWLabelsRect.Width += increaseX;

			// Height grows and the rectangle moves up by the same amount, so the bottom edge stays
			// put and the extra room is on top.
			if(increaseY > 0)
			{
				chart.plotAreaWLabelsRect.Height += increaseY;
				chart.plotAreaWLabelsRect.Offset(0, -increaseY);
			}
		}

		/// <summary>
		/// Set coordinates of cluster label.
		/// </summary>
		/// <param name="countOfBars">Count of bars in cluster.</param>
		/// <param name="indexOfSeries"></param>
		internal void setClusterLabel(int countOfBars, int indexOfSeries)
		{
			// Labels beyond the ClusterLabels list are ignored. The X anchor sits left of the
			// y-axis labels, at the marker length plus LabelOffset.
			if(indexOfSeries >= chart.ClusterLabels.Count)
				return;

			PointF plotAreaLocation = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			if(chart.YAxisSettings.LabelAtTheAxis == false)
				plotAreaLocation.X = chart.XAxis_StartCoord.X;
			plotAreaLocation.X -= chart.yDivMarkerLength;
			plotAreaLocation.X -= chart.YAxisSettings.LabelOffset;
			plotAreaLocation.Y += chart.Offset;

			// Row layout takes the cluster as the last countOfBars bars in chart.bars, so it needs
			// countOfBars of at least 1. The label goes halfway between the top of the first bar
			// and the bottom of the last. Example: first top 200, last top 150 and width 10 give
			// 200 - (200 - 160) / 2 = 180.
			if(chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				Bar topRightBar = (Bar)chart.bars[chart.bars.Count - 1];
				Bar bottomLeftBar = (Bar)chart.bars[chart.bars.Count - countOfBars];
				PointF first = bottomLeftBar.layoutRect.Location;
				PointF second = topRightBar.layoutRect.Location;
				second.Y += chart.barWidthCalc;
				plotAreaLocation.Y = first.Y;
				plotAreaLocation.Y -= (first.Y - second.Y)/2;
				chart.clusterLabelsCoords.Add(plotAreaLocation);
			}
			else
			{
				PointF betweenBars = new PointF(plotAreaLocation.X, plotAreaLocation.Y);
				// Column layout centres the label on column slot indexOfSeries. Example: base 220
				// with Offset 0, width 10, gap 5 and index 2 give 220 - 30 - 5 = 185, the middle
				// of a bar spanning 180 to 190.
				float offsetY = (indexOfSeries ) * (chart.barWidthCalc + chart.distBtwBarsCalc);
				
				offsetY += chart.barWidthCalc/2;
				betweenBars.Y -= offsetY;
				
				chart.clusterLabelsCoords.Add(betweenBars);
			}
		}

		#endregion

		internal override void prepareBars()
		{
			// Clustered and group types choose the column, row or stacked routine by
			// BarSeriesLayout, and any layout other than InColumn or InRow means stacked. All
			// other bar types use the single-bar routine.
			if(chart.BarType == BarType.Clustered2D ||
				chart.BarType == BarType.Clustered3D)
			{
				if(chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					prepareClusteredBarsInColumn();
				}
				else if(chart.BarSeriesLayout == BarSeriesLayout.InRow)
				{
					prepareClustBarsInRow();				
				}
				else 
					prepareStackedClustBars();
			}
			else if(chart.BarType == BarType.Groups2D ||
				chart.BarType == BarType.Groups3D)
			{
				if(chart.BarSeriesLayout == BarSeriesLayout.InColumn)
				{
					prepareDataGroupBarsInColumn();
				}
				else if(chart.BarSeriesLayout == BarSeriesLayout.InRow)
				{
					prepareDataGroupsBarsInRow();
				}
				else 
					prepareStackedGroupBars();
			}
			else
				prepareSingleBars();
		}

		/// <summary>
		/// Method for determining text size if X data of bar chart is clustered
		/// </summary>
		/// <param name="labelsData"></param>
		protected override void calcClustXDataSize(ArrayList labelsData)
		{
			//if it is known that they are not needed
			bool isMultipleLabelsNeeded = true;
			// Only non-single types with SingleSeriesLabels off keep one height per label row.
			// Otherwise all rows collapse into xHeights[0], which keeps the largest height.
			if(chart.BarType == BarType.Single3D ||
				chart.BarType == BarType.Single2D)
			{
				isMultipleLabelsNeeded = false;
			}
			if(chart.XAxisSettings.SingleSeriesLabels == true)
			{
				isMultipleLabelsNeeded = false;
			}

			// labelsData holds one label list per series. The row count is 1 with
			// SingleSeriesLabels, otherwise the length of the longest list.
			int countOfLabelsToCalc = 0;
			if(chart.XAxisSettings.SingleSeriesLabels)
			{
				countOfLabelsToCalc = 1;
			}
			else
			{
				foreach(ArrayList singleLabelList in labelsData)
				{
					if(singleLabelList.Count > countOfLabelsToCalc)
					{
						countOfLabelsToCalc = singleLabelList.Count;
					}
				}
			}

			//init xHeights;
			if(isMultipleLabelsNeeded)
			{
				xHeights = new float[countOfLabelsToCalc];
			}
			else
			{
				xHeights = new float[1];
			}

			// Row i gathers the i-th label of every series that has one and measures the longest
			// text. The widest row also sets XDataSize.Width.
			for(int i = 0; i < countOfLabelsToCalc; i++)
			{
				ArrayList holder = new ArrayList(countOfLabelsToCalc);
				for(int j = 0; j < labelsData.Count; j++)
				{
					ArrayList singleSeries = (ArrayList)labelsData[j];
					if(singleSeries.Count > i)
					{
						holder.Add(singleSeries[i]);
					}
				}
				SizeF tempLongestSize = CalculateLongestTextSize(AxisType.XAxis, holder);
				if(chart.XDataSize.Width < tempLongestSize.Width)
				{
					chart.XDataSize.Width = tempLongestSize.Width;
				}
				if(chart.SummaryValues.Count > 0)
					checkSummarySize(ref tempLongestSize, AxisType.XAxis);
				// LabelSpan is added after every row except the last, and only when separate rows
				// are kept. Example: heights 12 and 12 with span 3 become 15 and 12.
				if(i < countOfLabelsToCalc - 1)
				{
					if(isMultipleLabelsNeeded)
					{
						tempLongestSize.Height += chart.XAxisSettings.LabelSpan;
					}
				}
				if(isMultipleLabelsNeeded)
				{
					xHeights[i] = tempLongestSize.Height;
				}
				else
				{
					if(xHeights[0] < tempLongestSize.Height)
						xHeights[0] = tempLongestSize.Height;
				}
			}
		}

		/// <summary>
		/// Method for determining text size if Y data of bar chart is clustered
		/// </summary>
		/// <param name="labelsData"></param>
		protected override void calcClustYDataSize(ArrayList labelsData)
		{
			//if it is known that they are not needed
			bool isMultipleLabelsNeeded = true;
			// Mirrors the X measurement for y-axis label columns into yWidths. Row layout also
			// forces a single width, besides single types and SingleSeriesLabels.
			if(chart.BarType == BarType.Single3D ||
				chart.BarType == BarType.Single2D)
			{
				isMultipleLabelsNeeded = false;
			}
			if(chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				isMultipleLabelsNeeded = false;
			}
			if(chart.YAxisSettings.SingleSeriesLabels == true)
			{
				isMultipleLabelsNeeded = false;
			}

			//get data size
			int countOfLabelsToCalc = 0;
			if(chart.YAxisSettings.SingleSeriesLabels)
			{
				countOfLabelsToCalc = 1;
			}
			else
			{
				foreach(ArrayList singleLabelList in labelsData)
				{
					if(countOfLabelsToCalc < singleLabelList.Count)
					{
						countOfLabelsToCalc = singleLabelList.Count;
					}
				}
			}

			//init yWidths;
			if(!isMultipleLabelsNeeded)
			{
				yWidths = new float[1];
			}
			else
			{
				yWidths = new float[countOfLabelsToCalc];
			}

			for(int i = 0; i < countOfLabelsToCalc; i++)
			{
				ArrayList holder = new ArrayList(countOfLabelsToCalc);
				for(int j = 0; j < labelsData.Count; j++)
				{
					ArrayList singleSeries = (ArrayList)labelsData[j];
					if(singleSeries.Count > i)
					{
						holder.Add(singleSeries[i]);
					}
				}
				SizeF tempLongestSize = CalculateLongestTextSize(AxisType.YAxis, holder);
				//check max - size
				if(chart.YDataSize.Height < tempLongestSize.Height)
				{
					chart.YDataSize.Height = tempLongestSize.Height;
				}
				if(chart.SummaryValues.Count > 0)
					checkSummarySize(ref tempLongestSize, AxisType.YAxis);
				if(i < countOfLabelsToCalc - 1)
				{
					if(isMultipleLabelsNeeded)
					{
						// Spacing between label columns is added to every column but the last, so
						// setBarYLabel can sum widths directly.
						tempLongestSize.Width += chart.YAxisSettings.LabelSpan;
					}
				}
				if(!isMultipleLabelsNeeded)
				{
					if(yWidths[0] < tempLongestSize.Width)
						yWidths[0] = tempLongestSize.Width;
				}
				else
				{
					yWidths[i] = tempLongestSize.Width;
				}
			}
		}
		
		/// <summary>
		/// Method for determining text size if X data of bar chart is not clustered
		/// </summary>
		/// <param name="labelsData"></param>
		protected override void calcXDataSize(ArrayList labelsData)
		{
			// Non-clustered X labels are measured one series list at a time. Single types measure
			// only series 0, and SingleSeriesLabels measures only the LabelSeriesIndex list,
			// stored in xHeights[0].
			SizeF tempLongestSize = SizeF.Empty;
			int countOfLabelsToCalc = labelsData.Count;

			if(chart.BarType == BarType.Single3D ||
				chart.BarType == BarType.Single2D)
			{
				countOfLabelsToCalc = 1;
			}
			if(chart.XAxisSettings.SingleSeriesLabels)
			{
				countOfLabelsToCalc = 1;
			}

			//init xHeights;
			xHeights = new float[countOfLabelsToCalc];

			for(int i = 0; i < labelsData.Count; i++)
			{
				if((chart.XAxisSettings.SingleSeriesLabels == false && i < countOfLabelsToCalc) ||
					(chart.XAxisSettings.SingleSeriesLabels && i == chart.XAxisSettings.LabelSeriesIndex))
				{
					tempLongestSize = CalculateLongestTextSize(AxisType.XAxis, (ArrayList)labelsData[i]);
					// LabelSpan is added to every measured row except the last, so the offsets
					// summed in setBarXLabel already include the gaps.
					if(i < countOfLabelsToCalc - 1)
					{
						tempLongestSize.Height += chart.XAxisSettings.LabelSpan;
					}
					if(chart.XDataSize.Width < tempLongestSize.Width)
					{
						chart.XDataSize.Width = tempLongestSize.Width;
					}
					if(chart.XAxisSettings.SingleSeriesLabels == false)
					{
						xHeights[i] = tempLongestSize.Height;
					}
					else
					{
						xHeights[0] = tempLongestSize.Height;
					}
				}
			}
		}

		/// <summary>
		/// Method for determining text size if Y data of bar chart is not clustered
		/// </summary>
		/// <param name="labelsData"></param>
		protected override void calcYDataSize(ArrayList labelsData)
		{
			SizeF tempSize = SizeF.Empty;
			int countOfLabelsToCalc = labelsData.Count;

			// Separate widths are kept only for non-single types in column layout with per-series
			// labels. Otherwise a single width is kept.
			bool isMultipleLabelsNeeded = true;
			if(chart.BarType == BarType.Single3D ||
				chart.BarType == BarType.Single2D)
			{
				isMultipleLabelsNeeded = false;
			}
			if(chart.BarSeriesLayout == BarSeriesLayout.InRow)
			{
				isMultipleLabelsNeeded = false;
			}
			if(chart.YAxisSettings.SingleSeriesLabels == true)
			{
				isMultipleLabelsNeeded = false;
			}

			if(chart.YAxisSettings.SingleSeriesLabels)
			{
				countOfLabelsToCalc = 1;
			}

			//init yWidths
			if(isMultipleLabelsNeeded)
			{
				yWidths = new float[countOfLabelsToCalc];
			}
			else
			{
				yWidths = new float[1];
			}

			// When only one width is kept, iterations other than LabelSeriesIndex reuse the size
			// from the previous iteration, and yWidths[0] takes the value from the final one.
			// Summary sizes are checked on every iteration.
			for(int i = 0; i < labelsData.Count; i++)
			{
				if(isMultipleLabelsNeeded == true ||
					i == chart.YAxisSettings.LabelSeriesIndex)
				{
					tempSize = CalculateLongestTextSize(AxisType.YAxis, (ArrayList)labelsData[i]);
				}
				if(chart.SummaryValues.Count > 0)
					checkSummarySize(ref tempSize, AxisType.YAxis);
				if(i < countOfLabelsToCalc - 1)
				{
					if(isMultipleLabelsNeeded)
					{
						tempSize.Width += chart.YAxisSettings.LabelSpan;
					}
				}
				if(chart.YDataSize.Height < tempSize.Height)
				{
					chart.YDataSize.Height = tempSize.Height;
				}
				if(isMultipleLabelsNeeded)
				{
					yWidths[i] = tempSize.Width;
				}
				else
				{
					yWidths[0] = tempSize.Width;
				}
			}
		}
	}
}
