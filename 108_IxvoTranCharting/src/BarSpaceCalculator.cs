/*
 * Prepares, orders and lays out bar-chart data, working entirely on the lists and geometry held by
 * the BarChart it wraps. prepareDataAndLabels rebuilds the per-series value lists through
 * chart.getData, using xDataCalc as the value side for horizontal bars and yDataCalc for vertical
 * ones. SortData and sortSeries reorder values within a series or whole series, carrying the
 * parallel label lists along by the same permutation. PerformAddCalculation measures inner and top
 * labels of the bars inside plotAreaWLabelsRect, takes the largest overflow per side, shifts the
 * bars and passes the amounts to correctSettings. AddAxisLength lengthens the category axis by the
 * gap between bars.
 */
using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Charting
{
	internal class BarSpaceCalculator : AxesChartSpaceCalculator
	{
		/// <summary>
		/// Typed reference to the same chart given to the base class, kept so BarChart members such
		/// as bars, Horizontal and the label lists are reachable without casting.
		/// </summary>
		private BarChart chart;

		internal BarSpaceCalculator(BarChart theChart) : base(theChart) 
		{
			chart = theChart;
		}
		/*
		 * Sorts the data in each bar series into an ascending or descending order.
		 */
		protected internal override void SortData()
		{
			// Horizontal bars keep their values in xDataCalc and vertical bars in yDataCalc, so
			// the number of series to sort follows the value side.
			if (chart.Horizontal) {
				for(int i = 0; i < chart.xDataCalc.Count; i++)
				{
					SortBarData(i);
				}
			}
			else {
				for(int i = 0; i < chart.yDataCalc.Count; i++)
				{
					SortBarData(i);
				}
			}
		}
		/*
		 * Sorts the different bar series according to their first value or their sum,
		 * depending on the chart's SortSeriesBy property. The series are sorted in
		 * ascending order.
		 */
		internal void sortSeries() 
		{
			// One key per series goes into orders. In Value mode the series list in chart.Data is
			// sorted in place and its smallest value is the key. A series with no values, or a
			// SortSeriesBy that is neither Value nor Sum, adds no key, so orders can end up
			// shorter than chart.Data.
			ArrayList orders = new ArrayList(chart.Data.Count); 
			for (int i = 0; i<chart.Data.Count; i++) 
			{
				ArrayList col = (ArrayList)chart.Data[i]; 
				if (chart.SortSeriesBy == SortSeriesBy.Value) 
				{
					col.Sort(); 
					if (col.Count>0) 
						orders.Add(col[0]);
				} 
				else 
					if (chart.SortSeriesBy == SortSeriesBy.Sum) 
					{
						double sum = 0;
						foreach (double val in col)
							sum += val;
						orders.Add(sum);
					}
			}

			//connects the somehow sorted values with their indexes
			int[] indexes = new int[orders.Count]; 
			// Starts as the identity permutation; after sorting, indexes[i] names the old series
			// that moves to position i.
			for (int i = 0; i<orders.Count; i++) 
				indexes[i] = i; 

			//sorts the orders and the indexes depending on the orders
			for (int i = 0; i<orders.Count; i++) 
			{
				// Selection sort on the keys, swapping indexes in step. Keys [5, 2, 9] give orders
				// [2, 5, 9] and indexes [1, 0, 2], so old series 1 comes first.
				int position = i; 
				for (int j = i+1; j<orders.Count; j++) 
					if ((double)orders[j] < (double)orders[position])
						position = j;
				double varSwap = (double)orders[position];
				orders[position] = orders[i]; 
				orders[i] = varSwap;

				int temp = indexes[position]; 
				indexes[position] = indexes[i];
				indexes[i] = temp;
			}

			//switches the datacollections of the chart according to the sorted orders
			if (chart.Data.Count == indexes.Length)
			{
				// Each parallel list is reordered only when its count equals the number of keys;
				// any list of another length keeps its old order and can fall out of step with the
				// data.
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.Data[indexes[i]]);
				}
				chart.Data = newData;
			}
			if(chart.xDataCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.xDataCalc[indexes[i]]);
				}
				chart.xDataCalc = newData;
			}
			if(chart.yDataCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.yDataCalc[indexes[i]]);
				}
				chart.yDataCalc = newData;
			}
			if(chart.xLabelsCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.xLabelsCalc[indexes[i]]);
				}
				chart.xLabelsCalc = newData;
			}
			if(chart.yLabelsCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.yLabelsCalc[indexes[i]]);
				}
				chart.yLabelsCalc = newData;
			}
			if(chart.topLabelsCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.topLabelsCalc[indexes[i]]);
				}
				chart.topLabelsCalc = newData;
			}
			if(chart.innerLabelsCalc.Count == indexes.Length)
			{
				ArrayList newData = new ArrayList(indexes.Length);
				for(int i = 0; i < indexes.Length; i ++)
				{
					newData.Add(chart.innerLabelsCalc[indexes[i]]);
				}
				chart.innerLabelsCalc = newData;
			}
		}
		#region Bar data and labels sorting
		/// <summary>
		/// Sorts one series by chart.SortOrder and applies the resulting permutation to that
		/// series' values and to every label list at the same position. The values are copied
		/// first, so the stored list is only replaced at the end. Each element is cast to double,
		/// so the value lists must hold doubles.
		/// </summary>
		private void SortBarData(int index)
		{
			ArrayList sortedData;
			if(chart.Horizontal)
			{
				sortedData = new ArrayList();
				ArrayList temp = chart.xDataCalc[index] as ArrayList;
				foreach(double num in temp)
				{
					sortedData.Add(num);
				}
			}
			else
			{
				sortedData = new ArrayList();
				ArrayList temp = chart.yDataCalc[index] as ArrayList;
				foreach(double num in temp)
				{
					sortedData.Add(num);
				}
			}

			// Tracks where each sorted value came from. Descending [3, 7, 5] sorts to [7, 5, 3]
			// with indexes [1, 2, 0], so labels [a, b, c] become [b, c, a].
			ArrayList indexes = new ArrayList(sortedData.Count);
			for(int i = 0; i < sortedData.Count; i++)
				indexes.Add(i);

			for(int i = 0; i < sortedData.Count; i++)
			{
				int pos = i;
				for(int j = i + 1; j < sortedData.Count; j++)
				{
					double dCurrent = (double)sortedData[j];
					double dMin = (double)sortedData[pos];

					// With any SortOrder other than Ascending or Descending, pos never moves and
					// the series keeps its order.
					if(dCurrent < dMin && chart.SortOrder == SortOrder.Ascending)
						pos = j;
					else if(dCurrent > dMin && chart.SortOrder == SortOrder.Descending)
						pos = j;
				}
				double varSwap = (double)sortedData[pos];
				sortedData[pos] = sortedData[i];
				sortedData[i] = varSwap;

				int temp = (int)indexes[pos];
				indexes[pos] = indexes[i];
				indexes[i] = temp;
			}
			
			// Rebuilds the list by reading the original entries through the permutation. The ind <
			// Count check lets a shorter list keep just the entries it has, in permuted order,
			// instead of failing.
			if(chart.xDataCalc.Count > index && chart.Horizontal)
			{
				sortedData = chart.xDataCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.xDataCalc[index] = newValues;
			}

			if(chart.yDataCalc.Count > index && !chart.Horizontal)
			{
				sortedData = chart.yDataCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.yDataCalc[index] = newValues;
			}

			// Label lists are permuted in both orientations, since labels belong to bars whichever
			// axis carries the values.
			if(chart.yLabelsCalc.Count > index)
			{
				sortedData = chart.yLabelsCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.yLabelsCalc[index] = newValues;
			}

			if(chart.xLabelsCalc.Count > index)
			{
				sortedData = chart.xLabelsCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.xLabelsCalc[index] = newValues;
			}

			if(chart.topLabelsCalc.Count > index)
			{
				sortedData = chart.topLabelsCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.topLabelsCalc[index] = newValues;
			}

			if(chart.innerLabelsCalc.Count > index)
			{
				sortedData = chart.innerLabelsCalc[index] as ArrayList;
				ArrayList newValues = new ArrayList(sortedData.Count);

				for(int i = 0; i < indexes.Count; i++)
				{
					int ind = (int)indexes[i];
					if(ind < sortedData.Count)
						newValues.Add(sortedData[ind]);
				}
				chart.innerLabelsCalc[index] = newValues;
			}
		}
		#endregion
		#region Space calculation methods
		/// <summary>
		/// Collects the extra room inner and top labels need beyond the plot area. Horizontal
		/// charts only grow left and right and vertical charts only top and bottom. The two Add
		/// methods raise the same ref totals, so the larger demand per side wins.
		/// </summary>
		internal void PerformAddCalculation()
		{
			float topSpace = 0;
			float bottomSpace = 0;
			float leftSpace = 0;
			float rightSpace = 0;

			if(chart.Horizontal)
			{
				if (chart.InnerLabelType != LabelType.Empty)
					AddHorInnerLabelsSpace(ref leftSpace, ref rightSpace);

				if (chart.TopLabelType != LabelType.Empty)
					AddHorTopLabelsSpace(ref leftSpace, ref rightSpace);

				// Only space added before the bars (left or top) moves them; space on the far side
				// lies beyond them and is just passed on to correctSettings.
				if(leftSpace > 0) 
				{
					for (int i = 0; i<chart.bars.Count; i++) 
					{
						Bar currentBar = chart.bars[i] as Bar;
						// The layout rectangle and all four label anchors move together so labels
						// stay attached to their bar.
						currentBar.layoutRect.Offset(leftSpace, 0);
						currentBar.innerLabelCoord.X += leftSpace;
						currentBar.topLabelCoord.X += leftSpace;
						currentBar.xLabelCoord.X += leftSpace;
						currentBar.yLabelCoord.X += leftSpace;
						chart.bars[i] = currentBar;
					}
				}
				correctSettings(leftSpace, rightSpace, 0, 0);
			}
			else 
			{
				if (chart.InnerLabelType != LabelType.Empty)
					AddVertInnerLabelsSpace(ref topSpace, ref bottomSpace);

				if (chart.TopLabelType != LabelType.Empty)
					AddVertTopLabelsSpace(ref topSpace, ref bottomSpace);

				if(topSpace > 0) 
				{
					for(int i = 0; i < chart.bars.Count; i++) 
					{
						Bar currentBar = chart.bars[i] as Bar;
						currentBar.layoutRect.Offset(0, topSpace);
						currentBar.innerLabelCoord.Y += topSpace;
						currentBar.topLabelCoord.Y += topSpace;
						currentBar.xLabelCoord.Y += topSpace;
						currentBar.yLabelCoord.Y += topSpace;
						chart.bars[i] = currentBar;
					}
				}
				correctSettings(0, 0, topSpace, bottomSpace);
			}
		}

		/// <summary>
		/// Vertical inner labels are treated as rotated: the stored size swaps width and height,
		/// and size.Width is used as the label's vertical extent. Bars outside plotAreaWLabelsRect
		/// are skipped, so their label sizes are not refreshed.
		/// </summary>
		private void AddVertInnerLabelsSpace(ref float topSpace, ref float bottomSpace)
		{
			float topSize = 0;
			float bottomSize = 0;

			foreach(Bar bar in chart.bars) 
			{
				if (!chart.plotAreaWLabelsRect.Contains(bar.LayoutRect))
					continue;

				SizeF size = chart.g.MeasureString(bar.InnerLabel, chart.LabelFont);
				bar.innerLabelSize = new SizeF(size.Height, size.Width);
					
				// The border and margin are added after innerLabelSize is stored, so the stored
				// size excludes them while the overflow check includes them.
				if(chart.InnerLabelBorder != Border.None)
					size = AddLabelBorder(size, chart.InnerLabelBorder, chart.InnerLabelMargin);

				// Checks whether the labels cross the top or the bottom
				// plotAreaWLabelsRect border.
				switch (chart.InnerLabelAlignment)
				{
					case StringAlignment.Center:
						// A centred label reaches half its length either way. With Y = 20, length
						// 50 and Top = 10, 20 - 25 = -5 lies above the top, so topSize = 10 - 20 +
						// 25 = 15.
						if (bar.InnerLabelCoord.Y - size.Width/2 < chart.plotAreaWLabelsRect.Top)
							topSize = chart.plotAreaWLabelsRect.Top - bar.InnerLabelCoord.Y + size.Width/2;
						if (bar.InnerLabelCoord.Y + size.Width/2 > chart.plotAreaWLabelsRect.Bottom)
							bottomSize  = bar.InnerLabelCoord.Y + size.Width/2 - chart.plotAreaWLabelsRect.Bottom;
						break;
					case StringAlignment.Near:
						// When the bar's own alignment matches the chart's Near setting the label
						// extends upward from its anchor; otherwise it extends downward.
						if(bar.InnerLabelAlignment == StringAlignment.Near) 
						{
							if (bar.InnerLabelCoord.Y - size.Width < chart.plotAreaWLabelsRect.Top)
								topSize = chart.plotAreaWLabelsRect.Top - bar.InnerLabelCoord.Y + size.Width;
						}
						else 
						{
							if (bar.InnerLabelCoord.Y + size.Width > chart.plotAreaWLabelsRect.Bottom)
								bottomSize = bar.InnerLabelCoord.Y + size.Width - chart.plotAreaWLabelsRect.Bottom;
						}
						break;
					case StringAlignment.Far:
						if(bar.InnerLabelAlignment == StringAlignment.Far) 
						{
							if (bar.InnerLabelCoord.Y + size.Width > chart.plotAreaWLabelsRect.Bottom)
								bottomSize = bar.InnerLabelCoord.Y + size.Width - chart.plotAreaWLabelsRect.Bottom;
						}
						else 
						{
							if (bar.InnerLabelCoord.Y - size.Width < chart.plotAreaWLabelsRect.Top)
								topSize = chart.plotAreaWLabelsRect.Top - bar.InnerLabelCoord.Y + size.Width;
						}
						break;
				}//end of switch
				// topSize and bottomSize are not reset per bar, but keeping the maximum makes the
				// totals the largest single overflow.
				if(topSize > topSpace)
					topSpace = topSize;

				if(bottomSize > bottomSpace)
					bottomSpace = bottomSize;
			}// end of foreach
		}

		/// <summary>
		/// Top labels of horizontal bars sit beyond the bar end: right of the Y axis start they
		/// grow rightwards, otherwise leftwards, each needing the label width plus TopLabelOffset.
		/// </summary>
		private void AddHorTopLabelsSpace(ref float leftSpace, ref float rightSpace)
		{
			float leftSize = 0;
			float rightSize = 0;
			
			foreach(Bar bar in chart.bars) 
			{
				if (!chart.plotAreaWLabelsRect.Contains(bar.LayoutRect))
					continue;

				SizeF size = chart.g.MeasureString(bar.TopLabel, chart.LabelFont);
				bar.topLabelSize = size;
					
				if(chart.TopLabelBorder != Border.None)
					size = AddLabelBorder(size, chart.TopLabelBorder, chart.TopLabelMargin);

				// This block check the top labels region and sets their spaces
				if (bar.topLabelCoord.X > chart.YAxis_StartCoord.X) 
				{ 
					// With X = 100, width 40, offset 5 and Right = 130, the label ends at 145, so
					// rightSize = 15.
					if (bar.TopLabelCoord.X + size.Width + chart.TopLabelOffset > chart.plotAreaWLabelsRect.Right)
						rightSize = bar.TopLabelCoord.X + size.Width + chart.TopLabelOffset - chart.plotAreaWLabelsRect.Right;
				}
				else 
				{
					// The label ends at its coordinate and needs its width plus TopLabelOffset.
					if (bar.topLabelCoord.X - size.Width - chart.TopLabelOffset < chart.plotAreaWLabelsRect.Left)
						leftSize = chart.plotAreaWLabelsRect.Left - bar.TopLabelCoord.X  + size.Width + chart.TopLabelOffset;
				}

				if(leftSize > leftSpace)
					leftSpace = leftSize;

				if(rightSize > rightSpace)
					rightSpace = rightSize;
			}// end of foreach
		}

		/// <summary>
		/// Top labels of vertical bars are measured through ChartMeasurer with TopLabelRotAngle, so
		/// the box already covers the rotated text. Labels above the X axis start grow upward and
		/// the others downward.
		/// </summary>
		private void AddVertTopLabelsSpace(ref float topSpace, ref float bottomSpace)
		{
			float topSize = 0;
			float bottomSize = 0;
			
			foreach(Bar bar in chart.bars) 
			{
				if (!chart.plotAreaWLabelsRect.Contains(bar.LayoutRect))
					continue;

				RectangleF sizeF = chart.ChartMeasurer.MeasureString(
					bar.TopLabel,
					chart.LabelFont,
					chart.TopLabelRotAngle,
					false,
					false);
				bar.topLabelSize = sizeF.Size;

				SizeF size = bar.topLabelSize;
				// topLabelSize keeps the bare text size while sizeF gains the border, which only
				// affects the overflow checks below.
				if(chart.TopLabelBorder != Border.None)
					sizeF.Size = AddLabelBorder(size, chart.TopLabelBorder, chart.TopLabelMargin);

				// This block check the top labels region and sets their spaces
				if (bar.TopLabelCoord.Y < chart.XAxis_StartCoord.Y) 
				{ 
					if (bar.topLabelCoord.Y - sizeF.Height - chart.TopLabelOffset < chart.plotAreaWLabelsRect.Top)
						topSize = chart.plotAreaWLabelsRect.Top - bar.TopLabelCoord.Y + sizeF.Height + chart.TopLabelOffset;
				}
				else 
				{
					if (bar.topLabelCoord.Y + sizeF.Height + chart.TopLabelOffset>chart.plotAreaWLabelsRect.Bottom)
						bottomSize = bar.TopLabelCoord.Y + sizeF.Height + chart.TopLabelOffset - chart.plotAreaWLabelsRect.Bottom;
				}
				if(topSize > topSpace)
					topSpace = topSize;

				if(bottomSize > bottomSpace)
					bottomSpace = bottomSize;
			}// end of foreach
		}

		/// <summary>
		/// Horizontal inner labels are measured unrotated, so size.Width is their horizontal
		/// extent. With Near alignment matching the bar's they reach to the right of the anchor,
		/// with Far matching they reach to the left, and otherwise the other way.
		/// </summary>
		private void AddHorInnerLabelsSpace(ref float leftSpace, ref float rightSpace)
		{
			float leftSize = 0;
			float rightSize = 0;
			
			foreach(Bar bar in chart.bars) 
			{
				if (!chart.plotAreaWLabelsRect.Contains(bar.LayoutRect))
					continue;

				SizeF size = chart.g.MeasureString(bar.innerLabel, chart.LabelFont);
				bar.innerLabelSize = size;

				if(chart.InnerLabelBorder != Border.None)
					size = AddLabelBorder(size, chart.InnerLabelBorder, chart.InnerLabelMargin);

				// Checks whether the labels cross the left or the right
				// plotAreaWLabelsRect border.
				switch (chart.InnerLabelAlignment)
				{
					case StringAlignment.Center:
						// Centred labels are checked on both sides, so one wide label can add
						// space left and right at once.
						if (bar.InnerLabelCoord.X + size.Width/2 > chart.plotAreaWLabelsRect.Right)
							rightSize = bar.InnerLabelCoord.X + size.Width/2 - chart.plotAreaWLabelsRect.Right;
						if (bar.InnerLabelCoord.X - size.Width/2 < chart.plotAreaWLabelsRect.Left)
							leftSize = chart.plotAreaWLabelsRect.Left - bar.InnerLabelCoord.X + size.Width/2;
						break;
					case StringAlignment.Near:
						if(bar.InnerLabelAlignment == StringAlignment.Near) 
						{
							if (bar.InnerLabelCoord.X + size.Width > chart.plotAreaWLabelsRect.Right)
								rightSize = bar.InnerLabelCoord.X + size.Width - chart.plotAreaWLabelsRect.Right;
						}
						else 
						{
							if (bar.InnerLabelCoord.X - size.Width < chart.plotAreaWLabelsRect.Left)
								leftSize = chart.plotAreaWLabelsRect.Left - bar.InnerLabelCoord.X + size.Width;
						}
						break;
					case StringAlignment.Far:
						if(bar.InnerLabelAlignment == StringAlignment.Far) 
						{
							if (bar.InnerLabelCoord.X - size.Width < chart.plotAreaWLabelsRect.Left)
								leftSize = chart.plotAreaWLabelsRect.Left - bar.InnerLabelCoord.X + size.Width;
						}
						else 
						{
							if (bar.InnerLabelCoord.X + size.Width > chart.plotAreaWLabelsRect.Right)
								rightSize =bar.InnerLabelCoord.X + size.Width - chart.plotAreaWLabelsRect.Right;
						}
						break;
				}//end of switch

				if(leftSize > leftSpace)
					leftSpace = leftSize;

				if(rightSize > rightSpace)
					rightSpace = rightSize;
			}// end of foreach
		}
		#endregion

		#region Other calculations methods
		/// <summary>
		/// Vertical bars lengthen the X axis by one bar gap. Horizontal bars lengthen the Y axis
		/// and push the axes cross point, the X axis start and every Y axis label coordinate down
		/// by the same gap so they stay aligned. Other combinations change nothing.
		/// </summary>
		internal override void AddAxisLength(AxisType axisType)
		{
			if(!chart.Horizontal && axisType == AxisType.XAxis) 
				chart.xAxisLengthCalc += chart.distBtwBarsCalc;
			if(chart.Horizontal && axisType == AxisType.YAxis) 
			{
				chart.yAxisLengthCalc += chart.distBtwBarsCalc; 
				chart.axesCrossPoint.Y += chart.distBtwBarsCalc;
				chart.XAxis_StartCoord.Y += chart.distBtwBarsCalc;
				foreach(AxisData data in chart.YAxis_AxisData)
					data.Coordinate.Y += chart.distBtwBarsCalc;
				foreach(AxisData data in chart.YAxisData)
					data.Coordinate.Y += chart.distBtwBarsCalc;
			}
		}

		/// <summary>
		/// Builds fresh per-series lists through chart.getData, one entry per value in the
		/// value-side series. When the category side is empty an empty list is added first so
		/// series 0 has a partner. A value series with no partner at its index gets no category
		/// list, so the two resulting collections can differ in length.
		/// </summary>
		internal void prepareDataAndLabels() 
		{
			if(chart.Horizontal)	// Switching the x and y collections if the bars are displayed horizontally.
			{
				ArrayList temp_x = new ArrayList();
				ArrayList temp_y = new ArrayList();

				if(chart.yDataCalc.Count == 0)
					chart.yDataCalc.Add(new ArrayList());
				
				for(int i = 0; i < chart.xDataCalc.Count; i ++)
				{
					ArrayList firstCollection = chart.xDataCalc[i] as ArrayList;
					ArrayList collect_x = new ArrayList();
					ArrayList secondCollection = null;
					if(chart.yDataCalc.Count > i)
						secondCollection = chart.yDataCalc[i] as ArrayList;
					ArrayList collect_y = new ArrayList();
					// Values are read by index from the value series, so the category series
					// contributes only as many entries as the value series has.
					for(int j = 0; j < firstCollection.Count; j++)
					{
						collect_x.Add(chart.getData(firstCollection, j));
						if(secondCollection != null)
							collect_y.Add(chart.getData(secondCollection, j));
					}
					temp_x.Add(collect_x);
					if(secondCollection != null)
						temp_y.Add(collect_y);
				}
				chart.xDataCalc = temp_x;
				chart.yDataCalc = temp_y;
			}
			else							//  NOT Switching the x and y collections if the bars are displayed vertically.
			{
				if(chart.xDataCalc.Count == 0)
					chart.xDataCalc.Add(new ArrayList());

				ArrayList temp_y = new ArrayList();
				ArrayList temp_x = new ArrayList();
				for(int i = 0; i < chart.yDataCalc.Count; i ++)
				{
					ArrayList secondCollection = chart.yDataCalc[i] as ArrayList;
					ArrayList collect_y = new ArrayList();
					ArrayList firstCollection = null;
					if(chart.xDataCalc.Count > i)
						firstCollection = chart.xDataCalc[i] as ArrayList;
					ArrayList collect_x = new ArrayList();
					//value pairs are taken from each collection
					for(int j = 0; j < secondCollection.Count; j++)
					{
						collect_y.Add(chart.getData(secondCollection, j));
						if(firstCollection != null)
							collect_x.Add(chart.getData(firstCollection, j));
					}
					temp_y.Add(collect_y);// collections with value pairs are added
					if(firstCollection != null)
						temp_x.Add(collect_x);
				}
				chart.yDataCalc = temp_y;
				chart.xDataCalc = temp_x;
			}//end of chart.Horizontal
		}
		#endregion
	}
}
