using System.Drawing;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;



namespace IxvoTran.Charting
{
	/// <summary>
	/// Lays out the legend in a fixed order: square height, rows, X positions and column widths,
	/// then Y positions and row heights, then grid lines. Each step reads values written by the one
	/// before it.
	/// </summary>
	internal class LegendCalculator
	{
		private Chart chart;

		internal LegendCalculator(Chart chart)
		{
			this.chart = chart;
		}

		private void setLabelColumnsAndLegendWidth()
		{
			// One width per column. A column holds the labels i, i + Columns, i + 2*Columns and so
			// on, so labels fill the grid row by row.
			chart.legend.labelColumnWidths = new float[chart.legend.Columns];

			// default legend's width
			if (float.IsNaN(chart.LegendWidth))
			{
				// Auto width is both border margins, plus each column's widest label, plus a
				// square and a square-to-label gap per column, plus Columns - 1 gaps between
				// columns. Example: margin 2, two columns of widths 40 and 30, square 10, gap 3,
				// column gap 5 gives 4 + 70 + 5 + 20 + 6 = 105.
				float legendWidth = 2 * 
									chart.LegendBorderMargin;
				// get the length of the longest labels
				// in each of the chart.legend.Columns columns

				for (int i = 0;
					i < chart.legend.Columns;
					i++)
				{
					float maxLabelLength = 0.0f;
					// Starts at i and steps by the column count, so only labels that fall in
					// column i are measured.
					for (int j = i;
						j < chart.LegendLabels.Count;
						j += chart.legend.Columns)
					{
						// the length of the current label
						SizeF labelSize = chart.ChartMeasurer.CalculateTextSize(chart.legendLabels[j].ToString(),
																				chart.LegendFont);

						if (labelSize.Width > maxLabelLength)
							maxLabelLength = labelSize.Width;
					}

					chart.legend.labelColumnWidths[i] = maxLabelLength;
					legendWidth += maxLabelLength;
				}

				// add distance between the labels columns
				legendWidth += (chart.legend.Columns - 1) *
							   chart.legend.DistBtwLabelCols;

				// add all squares in the legend
				legendWidth += chart.legend.Columns *
							   chart.legend.SquareHeight;

				// add distance between the squares and the labels
				legendWidth += chart.legend.Columns *
							   chart.legend.DistBtwLabelAndSquare;

				chart.legend.legendLayoutRect.Width = legendWidth;

				return;
			}
			// chart.legend has a predifined width
			else
			{
				// A fixed width is split evenly among the columns. Each label column gets its
				// share minus the square and its gap. The gap between columns is not taken out
				// here, so it ends up inside each share.
				float totalDistance = chart.LegendWidth;

				totalDistance -= 2 * chart.LegendBorderMargin;

				// Divides by chart.LegendColumns while the loops use chart.legend.Columns, so the
				// two are expected to agree.
				float columnWidth = totalDistance / chart.LegendColumns;

				for (int i = 0;
					i < chart.legend.Columns;
					i++)
				{
					chart.legend.labelColumnWidths[i] = columnWidth -
														chart.legend.DistBtwLabelAndSquare -
														chart.legend.SquareHeight;
				}

				chart.legend.legendLayoutRect.Width = chart.LegendWidth;
			}
		}

		// calculate and set top left points for labels
		private void setLabelsXCoordsAndWidth()
		{
			// first column of the first row will be layed down
			setLabelColumnsAndLegendWidth();
			
			// X coordinates are appended to LabelsTopLeftPoints in label order, and Y is left at
			// 0. setLabelsYCoordsAndHeight later looks them up by label index and fills in Y, so
			// it has to run after this method.
			for (int i = 0; i < chart.legend.Rows; i++)
			{
				float currentX = chart.legend.legendLayoutRect.Left +
								 chart.LegendBorderMargin;
				for (int j = i * chart.legend.Columns, colPlaces = 0;
					 j < chart.LegendLabels.Count && colPlaces < chart.legend.Columns;
					 j++, colPlaces++)
				{
					currentX += chart.legend.SquareHeight;
					currentX += chart.legend.DistBtwLabelAndSquare;

					PointF topLeftPt = new PointF(currentX, 0);
					chart.legend.LabelsTopLeftPoints.Add(topLeftPt);

					currentX += chart.legend.labelColumnWidths[colPlaces];

					// The gap between columns is added only when the width is automatic, and never
					// after the last column. With a fixed width the gap is already inside each
					// column's share.
					if (colPlaces < chart.legend.Columns - 1 && 
						float.IsNaN(chart.LegendWidth))
						currentX += chart.legend.DistBtwLabelCols;
				}
			}
		}

		private void addGridCoords()
		{
			if (chart.LegendGridType == GridType.Crossed ||
				chart.LegendGridType == GridType.VertScale)
			{
				// Vertical grid lines go between columns, so there are Columns - 1 of them. Each
				// line is placed by repeating the same X walk used to place the labels.
				RectangleF chartRect = chart.legend.LegendLayoutRect;
				float currentXCoord = chartRect.Left;

				// start from the position in the laying down of the
				// labels!
				currentXCoord += chart.LegendBorderMargin;
				for (int i = 0;
					i < chart.legend.Columns - 1;
					i++)
				{
					currentXCoord += chart.legend.SquareHeight;
					currentXCoord += chart.legend.DistBtwLabelAndSquare;

					if (i < chart.legend.labelColumnWidths.Length)
						currentXCoord += chart.legend.labelColumnWidths[i];

					// With a fixed width there is no explicit gap between columns. Taking the gap
					// off here and adding it back after the line is recorded keeps the running X
					// on the same track as the labels.
					if (!float.IsNaN(chart.LegendWidth))
						currentXCoord -= chart.legend.DistBtwLabelCols;

					chart.legend.XGridCoords.Add(currentXCoord);

					currentXCoord += chart.legend.DistBtwLabelCols;
				}
			}

			if (chart.LegendGridType == GridType.Crossed ||
				chart.LegendGridType == GridType.HorScale)
			{
				float currentYCoord = chart.legend.LegendLayoutRect.Top;

				// start from the position in the laying down of the
				// labels!
				currentYCoord += chart.LegendBorderMargin;
				// Horizontal grid lines run through the middle of the gap between rows. This needs
				// labelRowHeights, so it must run after setLabelsYCoordsAndHeight.
				for (int i = 0;
					i < chart.legend.Rows - 1;
					i++)
				{
					if (i < chart.legend.labelRowHeights.Length)
						currentYCoord += chart.legend.labelRowHeights[i];

					currentYCoord += chart.legend.DistBtwLabelRows / 2.0f;
					chart.legend.YGridCoords.Add(currentYCoord);

					currentYCoord += chart.legend.DistBtwLabelRows / 2.0f;
				}
			}
		}

		/// <summary>
		/// The square side is the height of a sample string in the legend font, so squares scale
		/// with the font.
		/// </summary>
		internal void PrepareAndCalculateLegend()
		{
			// set the square height
			chart.legend.SquareHeight = chart.ChartMeasurer.CalculateTextSize("test",
																			  chart.LegendFont).Height;

			// With zero or negative columns nothing is laid out, which also avoids dividing by
			// zero.
			if (chart.LegendColumns > 0)
			{
				// Ceiling division. For example, 7 labels in 3 columns gives 3 rows.
				int Rows = chart.LegendLabels.Count / chart.LegendColumns;
				if (chart.LegendLabels.Count % chart.LegendColumns != 0)
					Rows++;
				// paint in Rows, and below the legend springing will be drawn if necessary
				chart.legend.Rows = Rows;

				setLabelsXCoordsAndWidth();
				setLabelsYCoordsAndHeight();

				// calculate grid coordinates if the legend is to be drawn
				// with grid
				if (chart.LegendGridType != GridType.None)
					addGridCoords();
			}
		}

		// do not call more than once at least after clearing the collection storing the 
		// y coordinates - addRowLabelsCoords()
		// assumes that the text rows are laid one below the other
		// does not consider springing
		private void setLabelsYCoordsAndHeight()
		{
			float currentY = chart.legend.legendLayoutRect.Top;
			currentY += chart.LegendBorderMargin;
			// stores the heights of the calculated rows
			chart.legend.labelRowHeights = new float[chart.legend.Rows];

			for (int i = 0; i < chart.legend.Rows; i++)
			{
				int minPoint = i * chart.legend.Columns;
				float currentRowHeight = 0.0f;
				int colPlaces = 0;

				// consider the columns for line i in the process of calculating the heights
				for (int j = minPoint;
					j < chart.legendLabels.Count && j < minPoint + chart.legend.Columns;
					j++)
				{
					// PointF is a struct, so the modified copy has to be stored back into the list
					// for the new Y to take effect.
					PointF currentTopLeftPoint = (PointF)chart.legend.LabelsTopLeftPoints[j];
					currentTopLeftPoint.Y = currentY;
					chart.legend.LabelsTopLeftPoints[j] = currentTopLeftPoint;

					// the size of the current label
					SizeF labelSize = chart.ChartMeasurer.CalculateTextSize(chart.legend.Labels[j].ToString(),
																			chart.LegendFont);

					float columnWidth = chart.legend.labelColumnWidths[colPlaces];
					// the label is longer than the width of the column - try to split it
					if (columnWidth < labelSize.Width)
					{
						// A label wider than its column is replaced in the collection by its split
						// form. It is measured again so the row height takes in the extra lines.
						chart.legend.Labels[j] = chart.ChartMeasurer.SplitWordsInLongTexts(chart.legend.Labels[j].ToString(),
																						   (int)columnWidth,
																						   chart.LegendFont,
																						   chart.LegendWordWrap);

						labelSize = chart.ChartMeasurer.CalculateTextSize(chart.legend.Labels[j].ToString(),
																		  chart.LegendFont);
					}

					// if the labels height is greater than the previsouly calculated
					// current row height - set it
					if (currentRowHeight < labelSize.Height)
						currentRowHeight = labelSize.Height;

					colPlaces++;

				} // by line

				// increment the Y coordinate for the next row
				currentY += currentRowHeight;

				// save the current row height
				chart.legend.labelRowHeights[i] = currentRowHeight;

				// do not add the empty distance before laying the next 
				// row's labels or springing bar
				if (i < chart.legend.Rows - 1)
					currentY += chart.legend.DistBtwLabelRows;
			}

			// calculate the height of the legend
			{
				// The height runs from the top of the layout rectangle to the bottom margin, and
				// it includes all rows and the gaps between them.
				currentY += chart.LegendBorderMargin;
				float legendHeight = currentY - chart.legend.LegendLayoutRect.Y;

				chart.legend.legendLayoutRect.Height = legendHeight;
			}
		}
	}
}
