using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Calculates if label are displayed correctly and if the series data fits
	/// into chart and if there's a need to change settings to make it fit.
	/// Depends on the chart subtype it do this in slightly different ways.
	/// This class defines the general method which will be overridden.
	/// </summary>
	internal class LineSpaceCalculator : AxesChartSpaceCalculator
	{
		private LineChart chart;

		internal LineSpaceCalculator( LineChart theChart ) : base( theChart )
		{
			chart = theChart;
		}

		#region Common methods

		/// <summary>
		/// Makes every series the same length as its own data by copying it index by index through
		/// getData. In a horizontal chart the x sets give the series count and the y sets are only
		/// paired when one exists at the same index. A rotated chart swaps the roles.
		/// </summary>
		internal void prepareDataAndLabels()
		{
			//data
			int dataLength = 0;

			if( chart.Horizontal )
			{
				dataLength = chart.xDataCalc.Count;
				ArrayList xDataTemp = new ArrayList( dataLength );
				ArrayList yDataTemp = new ArrayList( dataLength );

				// Makes sure there is at least one y set, so a chart with only key values still
				// gets an entry at index 0.
				if( chart.yDataCalc.Count == 0 )
				{
					chart.yDataCalc.Add( new ArrayList() );
				}

				for( int i = 0; i < dataLength; i++ )
				{
					ArrayList currXDataSet = chart.xDataCalc[ i ] as ArrayList;
					ArrayList nextXDataSet = new ArrayList();

					//at this point yDataCalc contains the series that will be displayed
					//independently or the x coordinates of points in Scatter charts.
					ArrayList currYDataSet = null;

					//this is probably a Scatter chart
					if( i < chart.yDataCalc.Count )
					{
						currYDataSet = chart.yDataCalc[ i ] as ArrayList;
					}

					ArrayList nextYDataSet = new ArrayList();

					// The x set gives the length; a y set at the same index is read up to that
					// length through getData.
					for( int j = 0; j < currXDataSet.Count; j++ )
					{
						nextXDataSet.Add( chart.getData( currXDataSet, j ) );

						if( currYDataSet != null )
						{
							nextYDataSet.Add( chart.getData( currYDataSet, j ) );
						}
					}

					xDataTemp.Add( nextXDataSet );

					// A y set is kept only where one existed at this index, so yDataCalc may end
					// up shorter than xDataCalc.
					if( currYDataSet != null )
					{
						yDataTemp.Add( nextYDataSet );
					}
				}

				chart.xDataCalc = xDataTemp;
				chart.yDataCalc = yDataTemp;
			}
			else
			{
				dataLength = chart.yDataCalc.Count;

				// Makes sure there is at least one x set, so a chart with only values still gets
				// an entry at index 0.
				if( chart.xDataCalc.Count == 0 )
				{
					chart.xDataCalc.Add( new ArrayList() );
				}

				ArrayList xDataTemp = new ArrayList( dataLength );
				ArrayList yDataTemp = new ArrayList( dataLength );

				for( int i = 0; i < dataLength; i++ )
				{
					ArrayList currYDataSet = chart.yDataCalc[ i ] as ArrayList;

					//at this point xDataCalc contains the series that will be displayed
					//independently or the x coordinates of points in Scatter charts.
					ArrayList currXDataSet = null;

					//this is probably a Scatter chart
					if( i < chart.xDataCalc.Count )
					{
						currXDataSet = chart.xDataCalc[ i ] as ArrayList;
					}

					ArrayList nextYDataSet = new ArrayList();
					ArrayList nextXDataSet = new ArrayList();

					// The y set gives the length; an x set at the same index is read up to that
					// length through getData.
					for( int j = 0; j < currYDataSet.Count; j++ )
					{
						nextYDataSet.Add( chart.getData( currYDataSet, j ) );

						if( currXDataSet != null )
						{
							nextXDataSet.Add( chart.getData( currXDataSet, j ) );
						}
					}

					yDataTemp.Add( nextYDataSet );

					if( currXDataSet != null )
					{
						xDataTemp.Add( nextXDataSet );
					}
				}

				chart.yDataCalc = yDataTemp;
				chart.xDataCalc = xDataTemp;
			}


			// Label sets beyond the series count are dropped. Each kept set is resized to its
			// series' x data, or to the last x set when this series has none.
			if( chart.xLabelsCalc.Count > 0 )
			{
				ArrayList labelsTemp = new ArrayList( dataLength );

				for( int i = 0; i < dataLength; i++ )
				{
					if( chart.xLabelsCalc.Count <= i )
					{
						break;
					}

					ArrayList currXLabelSet = chart.xLabelsCalc[ i ] as ArrayList;
					ArrayList nextXLabelSet = new ArrayList();

					ArrayList XDataSet = new ArrayList();

					// Shared key values, where a single x set serves several series, take their
					// length from the last x set.
					if( i < chart.xDataCalc.Count )
					{
						XDataSet = ( ArrayList )chart.xDataCalc[ i ];
					}
					else if( chart.xDataCalc.Count > 0 )
					{
						XDataSet = ( ArrayList )chart.xDataCalc[ chart.xDataCalc.Count - 1 ];
					}

					for( int j = 0; j < XDataSet.Count; j++ )
					{
						nextXLabelSet.Add( chart.getLabel( currXLabelSet, j ) );
					}

					labelsTemp.Add( nextXLabelSet );
				}

				chart.xLabelsCalc = labelsTemp;
			}

			// Same resizing for y labels, measured against the y data of the series, or the last y
			// set when it has none.
			if( chart.yLabelsCalc.Count > 0 )
			{
				ArrayList labelsTemp = new ArrayList( dataLength );

				for( int i = 0; i < dataLength; i++ )
				{
					if( chart.yLabelsCalc.Count <= i )
					{
						break;
					}

					//one set of labels
					ArrayList currLabelSet = chart.yLabelsCalc[ i ] as ArrayList;
					ArrayList nextLabelSet = new ArrayList();

					ArrayList dataSet = new ArrayList();

					if( i < chart.yDataCalc.Count )
					{
						dataSet = ( ArrayList )chart.yDataCalc[ i ];
					}
					else if( chart.yDataCalc.Count > 0 )
					{
						dataSet = ( ArrayList )chart.yDataCalc[ chart.yDataCalc.Count - 1 ];
					}

					for( int j = 0; j < dataSet.Count; j++ )
					{
						nextLabelSet.Add( chart.getLabel( currLabelSet, j ) );
					}

					labelsTemp.Add( nextLabelSet );
				}

				chart.yLabelsCalc = labelsTemp;
			}

			// Point labels must cover both coordinates of a scatter point. With 5 x values and 3 y
			// values, 5 labels are produced.
			if( chart.labelsCalc.Count > 0 )
			{
				ArrayList labelsTemp = new ArrayList( dataLength );

				for( int i = 0; i < dataLength; i++ )
				{
					if( chart.labelsCalc.Count <= i )
					{
						break;
					}

					//one set of labels
					ArrayList currLabelSet = chart.labelsCalc[ i ] as ArrayList;
					ArrayList nextLabelSet = new ArrayList();

					// по-вероятно е да е диаграма тип скатер, не е сигурно, но ще приемем, че е и обявяваме множества от данни за X и за Y
					ArrayList xDataSet = new ArrayList();
					ArrayList yDataSet = new ArrayList();

					if( chart.xDataCalc.Count > i )
					{
						xDataSet = ( ArrayList )chart.xDataCalc[ i ];
					}
					if( chart.yDataCalc.Count > i )
					{
						yDataSet = ( ArrayList )chart.yDataCalc[ i ];
					}

					int maxDim = Math.Max( xDataSet.Count, yDataSet.Count );

					for( int j = 0; j < maxDim; j++ )
					{
						nextLabelSet.Add( chart.getLabel( currLabelSet, j ) );
					}
						
					labelsTemp.Add( nextLabelSet );
				}

				chart.labelsCalc = labelsTemp;
			}
		}

		#endregion
		#region Axes with labels chart space correction

		/// <summary>
		/// Resizes each secondary scatter label set to its y2 series; sets beyond the y2 series
		/// count are dropped.
		/// </summary>
		internal override void prepareChartSpecificY2Labels()
		{
			if( chart.y2ScatterLabelsCalc.Count > 0 )
			{
				ArrayList labelsTemp = new ArrayList();

				for( int i = 0; i < chart.y2DataCalc.Count; i++ )
				{
					ArrayList y2DataSet = ( ArrayList )( chart.y2DataCalc[ i ] );

					if( chart.y2ScatterLabelsCalc.Count <= i )
					{
						break;
					}

					ArrayList currLabelSet = chart.y2ScatterLabelsCalc[ i ] as ArrayList;

					ArrayList nextLabelSet = new ArrayList( currLabelSet.Count );

					for( int j = 0; j < y2DataSet.Count; j++ )
					{
						nextLabelSet.Add( chart.getLabel( currLabelSet, j ) );
					}

					labelsTemp.Add( nextLabelSet );
				}

				chart.y2ScatterLabelsCalc = labelsTemp;
			}
		}

		/// <summary>
		/// Completes the y2 data set with objects of nature that lets no exceptions
		/// to be thrown when we try to calculate point coordinates for example.
		/// (eg. if we have no labels the chart must assign X legend for scatter charts 
		/// an instance of type that returns empty string for every arbitrary int value.
		/// Respectively for every data in the chart every kind of label, description, legend...).
		/// If we don't do this an exception will be thrown. It's necessary because we need the
		/// charts to be robust and not to crash whenever the client doesn't assign values to
		/// every property.
		/// </summary>
		internal void CompleteAndParseY2Data()
		{
			int dataSetCount = chart.y2DataCalc.Count;

			// Adds an empty label set for every y2 series that has none, so the index loop below
			// always finds one.
			for( int i = chart.y2LabelsCalc.Count; i < dataSetCount; i++ )
			{
				chart.y2LabelsCalc.Add( new ArrayList( 5 ) );
			}

			for( int i = 0; i < dataSetCount; i++ )
			{
				ArrayList dataSet = chart.y2DataCalc[ i ] as ArrayList;
				ArrayList labelSet = chart.y2LabelsCalc[ i ] as ArrayList;

				ArrayList scatterLabelSet = null;
				if( chart.y2ScatterLabelsCalc.Count > i )
				{
					scatterLabelSet = chart.y2ScatterLabelsCalc[ i ] as ArrayList;
				}

				// Pads with empty strings or trims from the end, so label count equals data count.
				// With 3 labels and 5 values, two "" are added; with 7 labels and 5 values, the
				// last two are removed.
				if( labelSet.Count < dataSet.Count )
				{
					for( int j = labelSet.Count; j < dataSet.Count; j++ )
					{
						labelSet.Add( "" );
					}
				}
				else
				{
					int lastIndex = labelSet.Count - 1;

					for( int j = lastIndex; j >= dataSet.Count; j-- )
					{
						labelSet.RemoveAt( j );
					}
				}

				chart.y2LabelsCalc[ i ] = labelSet;

				if( scatterLabelSet != null )
				{
					if( scatterLabelSet.Count < dataSet.Count )
					{
						for( int j = scatterLabelSet.Count; j < dataSet.Count; j++ )
						{
							scatterLabelSet.Add( "" );
						}
					}
					else
					{
						int lastIndex = scatterLabelSet.Count - 1;

						for( int j = lastIndex; j >= dataSet.Count; j-- )
						{
							scatterLabelSet.RemoveAt( j );
						}
					}
				}

				// Writes back only where the list has an entry for this series, which keeps
				// the indices of y2ScatterLabelsCalc unchanged.
				if( chart.y2ScatterLabelsCalc.Count > i )
					chart.y2ScatterLabelsCalc[ i ] = scatterLabelSet;
			}

			// The range is cut only when both ends are set; -1 means the range is not used.
			if( chart.StartDataIndex > -1 && chart.EndDataIndex > -1 )
			{
				extractY2ArrayMembers();
			}
		}

		// copy from CompleteAndParseData
		private void extractY2ArrayMembers()
		{
			for (int currIndex = 0; currIndex < chart.y2DataCalc.Count; currIndex++)
			{
				// extract data
				ArrayList newDataSet = chart.y2DataCalc[currIndex] as ArrayList;
				ArrayList newLabelsSet = chart.y2LabelsCalc[currIndex] as ArrayList;
				ArrayList newScatterLabelsSet = null;
				if (chart.y2ScatterLabelsCalc.Count > currIndex)
				{
					newScatterLabelsSet = (ArrayList)chart.y2ScatterLabelsCalc[currIndex];
				}

				// dim is only the starting capacity of the new lists; the kept count comes from
				// the loop below.
				int dim = Math.Abs(chart.EndDataIndex - chart.StartDataIndex);

				//create the new data array
				ArrayList dataSet = new ArrayList(dim);
				ArrayList labelSet = new ArrayList(dim);
				ArrayList scLabelSet = new ArrayList(dim);

				//parse the new data
				for (int j = chart.StartDataIndex; j <= chart.EndDataIndex; j++)
				{
					// Indices past the end of a set are skipped, so a short set comes out shorter.
					if (j < newDataSet.Count)
						dataSet.Add(newDataSet[j]);

					if (j < newLabelsSet.Count)
						labelSet.Add(newLabelsSet[j]);

					if (newScatterLabelsSet != null)
					{
						if (j < newScatterLabelsSet.Count)
						{
							scLabelSet.Add(newScatterLabelsSet[j]);
						}
					}
				}

				//assign the new data array
				chart.y2DataCalc[currIndex] = dataSet;
				chart.y2LabelsCalc[currIndex] = labelSet;

				if (newScatterLabelsSet != null)
				{
					chart.y2ScatterLabelsCalc[currIndex] = scLabelSet;
				}
			}

		}
		#endregion
		#region Data related

		/// <summary>
		/// Sorts each series by its key values: the x data in a horizontal chart and the y data in
		/// a rotated one.
		/// </summary>
		protected internal override void SortData()
		{
			if( chart.Horizontal )
			{
				for( int i = 0; i < chart.xDataCalc.Count; i++ )
				{
					SortLineData( i );
				}
			}
				// rotated
			else
			{
				for( int i = 0; i < chart.yDataCalc.Count; i++ )
				{
					SortLineData( i );
				}
			}
		}

		/// <summary>
		/// Sorts a copy of the key values and records the permutation in indices. It then applies
		/// that same permutation to the data, labels, y2 data and y2 labels of this series, so that
		/// all of them stay aligned.
		/// </summary>
		private void SortLineData(int index) // so far sorting process is very slow, because of boxing
		{
			//1) copy the key column
			ArrayList keyData;

			if( chart.Horizontal )
			{
				keyData = new ArrayList(); // so, we won't change the original data set

				ArrayList origData = chart.xDataCalc[ index ] as ArrayList;

				// The foreach casts every element to double, so the key set must hold only
				// doubles.
				foreach( double data in origData )
				{
					keyData.Add( data );
				}
			}
			else
			{
				// no labels on key axis in rotated line charts
				keyData = new ArrayList();

				ArrayList origData = chart.yDataCalc[ index ] as ArrayList;

				foreach( double data in origData )
				{
					keyData.Add( data );
				}
			}

			ArrayList indices = new ArrayList( keyData.Count );
			
			for( int i = 0; i < keyData.Count; i++ ) 
			{
				indices.Add( i );
			}

			//2) sort this copy
			for( int i = 0; i < keyData.Count; i++ ) // with SelectionSort algorithm
			{
				int min = i;

				for( int j = i + 1; j < keyData.Count; j++ ) 
				{
					double castJ = ( double )keyData[ j ];
					double castMin = ( double )keyData[ min ];

					if( castJ < castMin && chart.SortOrder == SortOrder.Ascending ) 
						min = j;
					// _sortOrder == DSC
					else if( castJ > castMin && chart.SortOrder == SortOrder.Descending ) 
						min = j;
				}

				double temp = ( double )keyData[ min ];

				keyData[ min ] = keyData[ i ];
				keyData[ i ] = temp;

				int tempIndex = ( int )indices[ min ];

				indices[ min ] = indices[ i ];
				indices[ i ] = tempIndex;
			}

			//3) rearrange all the source data (concrete source chosed by index)

			//x data
			if( chart.xDataCalc.Count > index )
			{
				keyData = chart.xDataCalc[ index ] as ArrayList;

				ArrayList newXData = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					// Positions past the end of a shorter list are skipped, so that list stays
					// shorter and is not filled with nulls.
					if( currIndex < keyData.Count )
					{
						newXData.Add( keyData[ currIndex ] );
					}
				}

				chart.xDataCalc[ index ] = newXData;
			}

			//y data
			if( chart.yDataCalc.Count > index )
			{
				keyData = chart.yDataCalc[ index ] as ArrayList;

				ArrayList newYData = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					if( currIndex < keyData.Count )
					{
						newYData.Add( keyData[ currIndex ] );
					}
				}

				chart.yDataCalc[ index ] = newYData;
			}

			//y labels
			if( chart.yLabelsCalc.Count > index )
			{
				keyData = chart.yLabelsCalc[ index ] as ArrayList;

				ArrayList newYData = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					if( currIndex < keyData.Count )
					{
						newYData.Add( keyData[ currIndex ] );
					}
				}

				chart.yLabelsCalc[ index ] = newYData;
			}

			//x labels
			if( chart.xLabelsCalc.Count > index )
			{
				keyData = chart.xLabelsCalc[ index ] as ArrayList;

				ArrayList newXData = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					if( currIndex < keyData.Count )
					{
						newXData.Add( keyData[ currIndex ] );
					}
				}

				chart.xLabelsCalc[ index ] = newXData;
			}

			//y2 data
			if( chart.y2DataCalc.Count > index )
			{
				keyData = chart.y2DataCalc[ index ] as ArrayList;

				ArrayList newX2Data = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					if( currIndex < keyData.Count )
					{
						newX2Data.Add( keyData[ currIndex ] );
					}
				}

				chart.y2DataCalc[ index ] = newX2Data;
			}

			//y2 labels
			if( chart.y2LabelsCalc.Count > index )
			{
				keyData = chart.y2LabelsCalc[ index ] as ArrayList;

				ArrayList newX2Data = new ArrayList( keyData.Count );

				for( int i = 0; i < indices.Count; i++ )
				{
					int currIndex = ( int )indices[ i ];

					if( currIndex < keyData.Count )
					{
						newX2Data.Add( keyData[ currIndex ] );
					}
				}

				chart.y2LabelsCalc[ index ] = newX2Data;
			}
		}
		#endregion
		#region Shared properties

		/// <summary>
		/// Returns rect of the label related for this bubble.
		/// Note: in Precise mode down booundaries of the rect must correspond
		/// to the actual boundaries calculated during output
		/// </summary>
		private RectangleF getBubbleLabelRect(PointF bubbleCenter,
			float bubbleRadius, string bubbleLabel)
		{
			// The size includes the border margin when a border is drawn, so the layout matches
			// what is painted.
			SizeF labelSize = chart.ChartMeasurer.CalculateTextSize(
				bubbleLabel, chart.LabelFont);

			if (chart.LabelBorder != Border.None)
			{
				labelSize = AddLabelBorder(labelSize,
					chart.LabelBorder, chart.LabelBorderMargin);
			}

			RectangleF labelRect = RectangleF.Empty;
			labelRect.Size = labelSize;

			labelRect.X = bubbleCenter.X - labelSize.Width / 2;
			// Center puts the label over the bubble center, Far puts it just above the bubble, and
			// any other value puts it just below.
			switch (chart.LabelAlignment)
			{
				case StringAlignment.Center:
					labelRect.Y = bubbleCenter.Y - labelSize.Height / 2;
					break;
				case StringAlignment.Far:
					labelRect.Y = bubbleCenter.Y - bubbleRadius - labelSize.Height;
					break;
				default:
					labelRect.Y = bubbleCenter.Y + bubbleRadius;
					break;
			}
			return labelRect;
		}
		#endregion
		#region Calculations for labels

		/// <summary>
		/// Grows plotAreaWLabelsRect to hold every bubble inside the plot area together with its
		/// label. If it grew left or up, all bubbles are moved by that amount, and the growth is
		/// then passed to correctSettings.
		/// </summary>
		internal void PerformAddBubbleCalculation()
		{
			float hDiff = 0;
			float vDiff = 0;
			float incrX = 0;
			float incrY = 0;

			RectangleF oldContentRect = chart.plotAreaWLabelsRect;

			foreach (ArrayList bubbleSeries in chart.Bubbles)
			{
				foreach (Bubble bubble in bubbleSeries)
				{
					// Bubbles whose center lies outside the current area are ignored, so they
					// neither grow the area nor get a label rect here.
					if (chart.plotAreaWLabelsRect.Contains(bubble.Center))
					{
						/*now, calculate the current bubble rrect
						and subsequently the content rect;
						......this is slow, but... -too much indirections
						so- we keep it simple:*/

						bubble.labelLayoutRect =
							getBubbleLabelRect(bubble.Center, bubble.Radius, bubble.Label);

						//at first "outside" the plot area
						RectangleF newBubbleRect = new RectangleF(bubble.Center.X - bubble.Radius,
							bubble.Center.Y - bubble.Radius, 2 * bubble.Radius, 2 * bubble.Radius);

						//add the label area too:
						newBubbleRect = RectangleF.Union(newBubbleRect, bubble.labelLayoutRect);

						chart.plotAreaWLabelsRect =	RectangleF.Union(
							chart.plotAreaWLabelsRect, newBubbleRect);
					}
				}
			}

			//check if it is necessary to expand the content rect

			incrX = oldContentRect.Left - chart.plotAreaWLabelsRect.Left;
			hDiff = chart.plotAreaWLabelsRect.Right - oldContentRect.Right;

			incrY = oldContentRect.Top - chart.plotAreaWLabelsRect.Top;
			vDiff = chart.plotAreaWLabelsRect.Bottom - oldContentRect.Bottom;

			// Only growth to the left or top changes the origin, so only then do the points need
			// moving.
			if (incrX > 0 || incrY > 0)
			{
				//translate all of the bubble points and all of the related rects.
				foreach (ArrayList bubbleSeries in chart.Bubbles)
				{
					foreach (Bubble bubble in bubbleSeries)
					{
						bubble.Center.X += incrX;
						bubble.Center.Y += incrY;
						//the label rect as well.
						bubble.labelLayoutRect.Offset(incrX, incrY);
					}
				}
			}

			correctSettings(incrX, hDiff, incrY, vDiff);
		}

		/// <summary>
		/// Same growth check for line point labels. Empty rects are skipped because their union
		/// would pull the area toward the origin.
		/// </summary>
		internal void PerformAddLabelCalculation()
		{
			float topDiff = 0;
			float bottomDiff = 0;
			float diffLeft = 0;
			float diffRight = 0;
			float incrX = 0;
			float incrY = 0;

			RectangleF oldContentRect = chart.plotAreaWLabelsRect;

			foreach (Line l in chart.Lines)
			{
				foreach (RectangleF labelRect in l.labelLayoutRects)
				{
					if (!labelRect.IsEmpty)
					{
						chart.plotAreaWLabelsRect = RectangleF.Union(
							chart.plotAreaWLabelsRect, labelRect);
					}
				}
			}

			//check if it is necessary to expand the content rect
			topDiff = oldContentRect.Top - chart.plotAreaWLabelsRect.Top;
			bottomDiff = chart.plotAreaWLabelsRect.Bottom - oldContentRect.Bottom;
			diffLeft = oldContentRect.Left - chart.plotAreaWLabelsRect.Left;
			diffRight = chart.plotAreaWLabelsRect.Right - oldContentRect.Right;

			if (topDiff > 0 || diffLeft > 0)
			{
				updateLineCoords(diffLeft, topDiff);
			}

			correctSettings(diffLeft, diffRight, topDiff, bottomDiff);
		}

		internal void PerformAddCalculation()
		{
			if (chart.LabelType != LabelType.Empty)
			{
				PerformAddLabelCalculation();
			}
		}

		internal void PerformAddScatterCalculation()
		{
			float topDiff = 0;
			float bottomDiff = 0;
			float diffLeft = 0;
			float diffRight = 0;

			// The flag test keeps non-scatter line types out; they still reach correctSettings
			// with zero differences.
			if (((chart.LineType & LineType.Scatter) > 0) == true)
			{
				RectangleF oldContentRect = chart.plotAreaWLabelsRect;

				//for 3D - first series won't include calculation
				int i = 0;

				// sin(pi/4), about 0.7071, turns the depth step into a diagonal shift up and to
				// the right for the 3D look.
				float xFact = (float)Math.Sin((2 * Math.PI) / 8.0);

				// In unstacked By1By or By2By charts each series sits one depth step further back.
				// i starts at Count-1 and falls by one per series, so the last series has no
				// offset.
				if ((chart.LineType & LineType.By1By) > 0 ||
					(chart.LineType & LineType.By2By) > 0)
				{
					if (chart.Stacked == false)
					{
						i = chart.Scatters.Count - 1;
					}
				}

				foreach (ArrayList scatters in chart.Scatters)
				{
					foreach (Scatter scatter in scatters) 
					{
						if (chart.plotAreaWLabelsRect.Contains(scatter.center))
						{
							// With Depth3D 10, distBtwSeries 4 and i = 2, offs = 7 * 2 = 14 and
							// yoffs is about 9.9. The rects move right 14 and up 9.9.
							float offs = (chart.Depth3D + chart.distBtwSeries) / 2f;
							offs *= i;

							float yoffs = offs * xFact;

							RectangleF markRect = new RectangleF(
								scatter.center.X - (float)scatter.Size / 2,
								scatter.center.Y - (float)scatter.Size / 2,
								scatter.Size, scatter.Size);

							// The offset is applied to the stored label rect itself, so it
							// persists for drawing.
							scatter.labelLayoutRect.Offset(offs, -yoffs);
							//"markRect" is actually the clicking area of a scatter. 

							markRect.Offset(offs, -yoffs);

							if (!scatter.LabelLayoutRect.IsEmpty)
							{
								chart.plotAreaWLabelsRect = RectangleF.Union(chart.plotAreaWLabelsRect,
									scatter.LabelLayoutRect);
							}

							if (!markRect.IsEmpty)
							{
								chart.plotAreaWLabelsRect = RectangleF.Union(chart.plotAreaWLabelsRect,
									markRect);
							}
						}
					}

					//update the offset counter
					if (i > 0)
						--i;
				}

				//check if it is necessary to expand the content rect

				topDiff = oldContentRect.Top - chart.plotAreaWLabelsRect.Top;
				bottomDiff = chart.plotAreaWLabelsRect.Bottom - oldContentRect.Bottom;
				diffLeft = oldContentRect.Left - chart.plotAreaWLabelsRect.Left;
				diffRight = chart.plotAreaWLabelsRect.Right - oldContentRect.Right;

				if (topDiff > 0 || diffLeft > 0)
				{
					updateScatterCoords(diffLeft, topDiff);
				}
			}
			correctSettings(diffLeft, diffRight, topDiff, bottomDiff);
		}

		/// <summary>
		/// Moves scatter centers and label rects by the space added on the left and top.
		/// </summary>
		private void updateScatterCoords(float leftAddLength, float topAddLength)
		{
			foreach (ArrayList scatters in chart.Scatters)
			{
				foreach (Scatter scatter in scatters)
				{
					scatter.center.X += leftAddLength;
					scatter.center.Y += topAddLength;

					scatter.labelLayoutRect.Offset(leftAddLength, topAddLength);
				}
			}
		}

		private void updateLineCoords(float leftAddLength, float topAddLength)
		{
			foreach (Line line in chart.Lines)
			{
				for (int i = 0; i < line.Coords.Length; i++)
				{
					// PointF is a struct, so the changed copy must be stored back into the array.
					PointF p = line.Coords[i];

					p.X += leftAddLength;
					p.Y += topAddLength;

					line.Coords[i] = p;
				}

				for (int i = 0; i < line.labelLayoutRects.Count; i++)
				{
					// Rects in the ArrayList are boxed copies, so each offset rect is written
					// back.
					RectangleF rect = (RectangleF)line.labelLayoutRects[i];

					rect.Offset(leftAddLength, topAddLength);
					line.labelLayoutRects[i] = rect;
				}
			}
		}
		#endregion
	}
}
