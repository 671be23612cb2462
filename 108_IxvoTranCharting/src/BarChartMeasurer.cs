/*
 * Computes how much room the axis labels of a bar chart need before layout. CalculateDataSize
 * dispatches by axis: auto-scaled or empty axes go to the base measurer, while chart-data or
 * custom-text labels are sized by picking, from bar type, orientation and series layout, either
 * cluster labels or one of the virtual per-bar or per-cluster sizing hooks. The sizes left in the
 * inherited xHeights and yWidths arrays are then summed into the chart's XDataSize height or
 * YDataSize width. Summary values then add their own size on one axis.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;


namespace IxvoTran.Charting
{
	/// <summary>
	/// Measures the data of bar charts before layouting.
	/// </summary>
	internal abstract class BarChartMeasurer : AxesChartMeasurer
	{
		private BarChart chart;

		protected internal BarChartMeasurer(BarChart theChart) :
			base(theChart)
		{
			chart = theChart;
		}

		/// <summary>
		/// Replaces the size array with a single entry holding the longest cluster label plus the
		/// label span. A horizontal chart puts it on the Y axis as a width; a vertical chart puts
		/// it on the X axis as a height.
		/// </summary>
		private void calcClusterLabels()
		{
			if (chart.Horizontal)
			{
				yWidths = new float[1];

				SizeF clustSize = CalculateLongestTextSize(AxisType.YAxis, chart.ClusterLabels);
				yWidths[0] = clustSize.Width;
				yWidths[0] += chart.YAxisSettings.LabelSpan;
			}

			else
			{
				xHeights = new float[1];
				SizeF clustSize = CalculateLongestTextSize(AxisType.XAxis, chart.ClusterLabels);
				xHeights[0] = clustSize.Height;
				xHeights[0] += chart.XAxisSettings.LabelSpan;
			}
		}

		// calculates the x decription size
		private void calculateXDataSize()
		{
			if (chart.XAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				switch(chart.BarType)
				{
					case BarType.Clustered2D:
					case BarType.Clustered3D:
					{
						// Only a vertical chart with its series laid out in a row is sized label
						// by label along X. Every other clustered case is sized per cluster.
						if (!chart.Horizontal && 
							chart.BarSeriesLayout == BarSeriesLayout.InRow)
							calcXDataSize(chart.xDataCalc);
						else
								calcClustXDataSize(chart.xDataCalc);
					}
					break;

					case BarType.Single2D:
					case BarType.Groups2D:
					case BarType.Groups3D:
					case BarType.Single3D:
					default:
					{
						calcXDataSize(chart.xDataCalc);
					}
					break;
				}
			}
			else if (chart.XAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				// Cluster labels take the place of custom text only when the chart is vertical, at
				// least one cluster label exists, and the bar type is not a single type.
				bool useClustLabels = false;
				if (!chart.Horizontal &&
					chart.ClusterLabels.Count > 0)
				{
					if (chart.BarType != BarType.Single2D &&
						chart.BarType != BarType.Single3D)
						useClustLabels = true;
				}

				switch(chart.BarType)
				{
					case BarType.Clustered2D:
					case BarType.Clustered3D:
					{
						if (useClustLabels)
							calcClusterLabels();
						else 
							calcClustXDataSize(chart.xLabelsCalc);
					}
					break;

					case BarType.Single2D:
					case BarType.Groups2D:
					case BarType.Groups3D:
					case BarType.Single3D:
					default:
					{
						if (useClustLabels)
							calcClusterLabels();
						else
							calcXDataSize(chart.xLabelsCalc);
					}
					break;
				}
			}

			// The rows are stacked, so their heights add up. For example, xHeights {12, 5} gives
			// 17, and then the marker length and the label offset are added. A total of 0 stays 0,
			// so an axis with no labels takes no room.
			chart.XDataSize.Height = 0;
			foreach(float hight in xHeights)
			{
				float h = (float)hight;
				chart.XDataSize.Height += h;
			}

			if (chart.XDataSize.Height > 0)
			{
				chart.XDataSize.Height += chart.xDivMarkerLength;
				chart.XDataSize.Height += chart.XAxisSettings.LabelOffset;
			}
		}

		private void calculateYDataSize()
		{
			if (chart.YAxisSettings.LabelType == AxisLabelType.ChartData)
			{
				switch(chart.BarType)
				{
					case BarType.Clustered2D:
					case BarType.Clustered3D:
					{
						// This mirrors the X axis case. A horizontal chart laid out in a row gets
						// labels per bar along Y.
						if (chart.Horizontal && 
							chart.BarSeriesLayout == BarSeriesLayout.InRow)
							calcYDataSize(chart.yDataCalc);
						else
								calcClustYDataSize(chart.yDataCalc);
					}
					break;

					case BarType.Single2D:
					case BarType.Groups2D:
					case BarType.Groups3D:
					case BarType.Single3D:
					default:
					{
						calcYDataSize(chart.yDataCalc);
					}
					break;
				}
			}
			else if (chart.YAxisSettings.LabelType == AxisLabelType.CustomText)
			{
				// Cluster labels go on the Y axis only for horizontal, non-single charts that have
				// cluster labels.
				bool useClustLabels = false;
				if (chart.Horizontal &&
					chart.ClusterLabels.Count > 0)
				{
					if (chart.BarType != BarType.Single2D &&
						chart.BarType != BarType.Single3D)
						useClustLabels = true;
				}

				switch(chart.BarType)
				{
					case BarType.Clustered2D:
					case BarType.Clustered3D:
					{
						if (useClustLabels)
							calcClusterLabels();
						else 
							calcClustYDataSize(chart.yLabelsCalc);
					}
					break;

					case BarType.Single2D:
					case BarType.Groups2D:
					case BarType.Groups3D:
					case BarType.Single3D:
					default:
					{

						if (useClustLabels)
							calcClusterLabels();
						else
							calcYDataSize(chart.yLabelsCalc);
					}
					break;
				}
			}

			// The widths of the columns are summed. Marker length and label offset are added only
			// when the total is positive.
			chart.YDataSize.Width = 0;
			foreach(float width in yWidths)	
			{
				float w = (float)width;
				chart.YDataSize.Width += w;
			}

			if (chart.YDataSize.Width > 0)
			{
				chart.YDataSize.Width += chart.yDivMarkerLength;
				chart.YDataSize.Width += chart.YAxisSettings.LabelOffset;
			}
		}

		/// <summary>
		/// This must run before layout reads XDataSize, YDataSize or summarySize. Each call
		/// overwrites summarySize for the axis that owns the summaries.
		/// </summary>
		internal override void CalculateDataSize(AxisType axisType, ArrayList intervals)
		{
			if (axisType == AxisType.XAxis)
			{
				AxisLabelType labType = chart.XAxisSettings.LabelType;

				if (labType == AxisLabelType.AutoScale ||
					labType == AxisLabelType.Empty)
				{
					base.CalculateDataSize(axisType, intervals);
				}
				else
				{
					calculateXDataSize();
				}

				// Summary labels extend the X axis only in horizontal charts. The label offset
				// separates them from the existing labels only if there are any.
				if (chart.summaryValuesHolder.Count > 0 &&
					chart.Horizontal)
				{
					chart.summarySize = CalculateSummarySize(chart.summaryValuesHolder, true);
					if (chart.XDataSize.Height > 0)
						chart.summarySize.Height += chart.XAxisSettings.LabelOffset;

					chart.XDataSize.Height += chart.summarySize.Height;
				}
					
			
			}
			else if (axisType == AxisType.YAxis)
			{
				AxisLabelType labType = chart.YAxisSettings.LabelType;

				if (labType == AxisLabelType.AutoScale ||
					labType == AxisLabelType.Empty)
				{
					base.CalculateDataSize(axisType, intervals);
				}
				else
				{
					calculateYDataSize();
				}

				// The vertical counterpart adds the summary width to the Y axis. The offset is
				// added only when Y labels already take room.
				if (chart.SummaryValues.Count > 0 && 
					!chart.Horizontal)
				{
					chart.summarySize = CalculateSummarySize(chart.summaryValuesHolder, false);

					if (chart.YDataSize.Width > 0)
						chart.summarySize.Width += chart.YAxisSettings.LabelOffset;

					chart.YDataSize.Width += chart.summarySize.Width;
				}
			}
			else if (axisType == AxisType.Y2Axis)
			{
				// The second Y axis sizes chart data and custom text through calculateY2DataSize.
				// AutoScale, Empty and any other type fall back to the base measurer.
				AxisLabelType labType = chart.Y2AxisSettings.LabelType;

				switch(labType)
				{
					case AxisLabelType.ChartData:
					{
						calculateY2DataSize(chart.y2DataCalc);
						break;
					}

					case AxisLabelType.CustomText:
					{
						calculateY2DataSize(chart.y2LabelsCalc);
						break;
					}

					case AxisLabelType.AutoScale:
					case AxisLabelType.Empty:
					default:
					{
						base.CalculateDataSize(AxisType.Y2Axis, intervals);
						break;
					}
				}
			}
		}

		/// <summary>
		/// This grows rowSize so it fits the largest summary label and never shrinks it. On X the
		/// label is measured with the axis font and rotation angle, and its height is used; on Y
		/// only the plain text width is used.
		/// </summary>
		protected void checkSummarySize(ref SizeF rowSize, AxisType axisType)
		{
			foreach(AxisData data in chart.summaryValuesHolder)
			{
				SizeF currentLabelSize = SizeF.Empty;

				if (axisType == AxisType.XAxis)
				{
					RectangleF strRect = MeasureString(data.Text, 
													   chart.XAxisSettings.LabelFont, 
													   chart.XAxisSettings.RotationAngle,
													   false, false);
					currentLabelSize = new SizeF(strRect.Width, strRect.Height);
					if (rowSize.Height < currentLabelSize.Height)
						rowSize.Height = currentLabelSize.Height;
				}
				else
				{
					currentLabelSize = CalculateTextSize(data.Text, 
														 chart.YAxisSettings.LabelFont);
					if (rowSize.Width < currentLabelSize.Width)
						rowSize.Width = currentLabelSize.Width;
				}
			}
		}

		/// <summary>
		/// These hooks do nothing by default. Subclasses override them to fill xHeights or yWidths
		/// for their bar arrangement.
		/// </summary>
		internal virtual void prepareBars()
		{}

		protected virtual void calcClustXDataSize(ArrayList labelsData)
		{}

		protected virtual void calcClustYDataSize(ArrayList labelsData)
		{}

		protected virtual void calcXDataSize(ArrayList labelsData)
		{}

		protected virtual void calcYDataSize(ArrayList labelsData)
		{}
	}
}
