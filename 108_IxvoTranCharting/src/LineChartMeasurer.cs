using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.Drawing;


namespace IxvoTran.Charting
{
	internal class LineChartMeasurer: AxesChartMeasurer
	{
		#region data structures and members

		/// <summary>
		/// Holds chart to perform the calculations for. 
		/// </summary>
		private LineChart chart;

		#endregion


		/// <summary>
		/// Constructor.
		/// </summary>
		protected internal LineChartMeasurer(LineChart theChart) :
			base(theChart)
		{
			this.chart = theChart;
		}


		#region PrepareLineChart methods

		/// <summary>
		/// Calculates the point in which the line intersects the Y axis.
		/// </summary>
		/// <param name="coords">Array of line coordinates of type PointF.</param>
		/// <param name="insertIndex">Stores the index into the array at which the crossing point will be inserted.</param>
		/// <param name="containsZero">Stores whether the line array contains a last point equal to the start of the Y axis.</param>
		/// <returns>The point in which the line intersects the Y axis.</returns>
		private PointF CalculateYAxisCrossPoint(PointF[] coords, ref int insertIndex, ref bool containsZero)
		{
			PointF pMiddle = new PointF(0, 0);
			for(int i = 0; i < coords.Length-1; i++)
				if(coords[i].X < chart.YAxis_StartCoord.X && coords[i+1].X > chart.YAxis_StartCoord.X)
				{
					insertIndex = i+1;

					// find the line equation y = kx + b
					float k = (coords[i].Y - coords[i+1].Y)/(coords[i].X - coords[i+1].X);
					// Intercept through both points: with (0,10) and (10,30), b = (0*30 -
					// 10*10)/(0 - 10) = 10.
					float b = (coords[i].X*coords[i+1].Y - coords[i+1].X*coords[i].Y)/(coords[i].X - coords[i+1].X);

					pMiddle.X = chart.YAxis_StartCoord.X;
					// Y is evaluated at the axis X, so the inserted point lies exactly on the Y
					// axis.
					pMiddle.Y = k*pMiddle.X + b;
					break;
				}
				else
					if(coords[i].X == chart.YAxis_StartCoord.X || coords[i+1].X == chart.YAxis_StartCoord.X)
				{
					// A point already sits on the axis, so nothing is inserted; Length+1 is the
					// value callers read as "no insertion".
					insertIndex = coords.Length+1;
					containsZero = true;
					break;
				}
			return pMiddle;
		}


		/// <summary>
		/// Calculates the point in which the line intersects the X axis.
		/// </summary>
		/// <param name="coords">Array of line coordinates of type PointF.</param>
		/// <param name="insertIndex">Stores the index into the array at which the crossing point will be inserted.</param>
		/// <param name="containsZero">Stores whether the line array contains a last point equal to the start of the X axis.</param>
		/// <returns>The point in which the line intersects the X axis.</returns>
		private PointF CalculateXAxisCrossPoint(PointF[] coords, ref int insertIndex, ref bool containsZero)
		{
			PointF pMiddle = new PointF(0, 0);
			for(int i = 0; i < coords.Length-1; i++)
				if(coords[i].Y > chart.XAxis_StartCoord.Y && coords[i+1].Y < chart.XAxis_StartCoord.Y)
				{
					insertIndex = i+1;

					// find the line equation y = kx + b
					float k = (coords[i].Y - coords[i+1].Y)/(coords[i].X - coords[i+1].X);
					float b = (coords[i].X*coords[i+1].Y - coords[i+1].X*coords[i].Y)/(coords[i].X - coords[i+1].X);

					pMiddle.Y = chart.XAxis_StartCoord.Y;
					// Solves kx + b = axis Y for x. A horizontal segment would make k zero, but
					// the strict Y test above rules that out.
					pMiddle.X = (pMiddle.Y-b)/k;
					break;
				}
				else
					if(coords[i].Y == chart.XAxis_StartCoord.Y || coords[i+1].Y == chart.XAxis_StartCoord.Y)
				{
					// Same "no insertion" value as in CalculateYAxisCrossPoint; callers compare
					// against Length+1.
					insertIndex = coords.Length+1;
					containsZero = true;
					break;
				}
			return pMiddle;
		}


		/// <summary>
		/// Calculates label for scatter/marker shape.
		/// </summary>
		/// <param name="scatterLabel">Label text.</param>
		/// <param name="scatterCenter">Center point of the shape.</param>
		/// <param name="scatterSize">Size of the shape.</param>
		/// <returns>The layout rectangle of the label.</returns>
		private RectangleF getLabelLayoutRect(string scatterLabel, PointF scatterCenter, float scatterSize)
		{
			// Points outside the axis rectangle get an empty rectangle at the axes cross point
			// instead of a label area.
			if(scatterCenter.X < chart.XAxis_StartCoord.X || scatterCenter.X > chart.XAxis_StartCoord.X + chart.xAxisLengthCalc
				|| scatterCenter.Y < chart.YAxis_StartCoord.Y || scatterCenter.Y > chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc)
				return new RectangleF(chart.axesCrossPoint, new SizeF(0, 0));

			SizeF size = CalculateTextSize(scatterLabel, chart.LabelFont);
			if(chart.LabelBorder!= Border.None)
				size = chart.SpaceCalculator.AddLabelBorder(size, chart.LabelBorder, chart.LabelBorderMargin);

			RectangleF layoutRect = RectangleF.Empty;
			layoutRect.Size = size;
			// Labels are always centred on the point horizontally; only the vertical placement
			// depends on the alignment.
			layoutRect.X = scatterCenter.X - size.Width/2f;
			switch(chart.LabelAlignment)
			{
				case StringAlignment.Center:
					layoutRect.Y = scatterCenter.Y - size.Height/2f;
					break;
				case StringAlignment.Far:
					// Far puts the label above the shape: half the shape size, then the label
					// height, then the offset. E.g. center Y 100, size 10, height 12, offset 2
					// gives Y = 100 - 5 - 12 - 2 = 81.
					layoutRect.Y = scatterCenter.Y - scatterSize/2f - layoutRect.Height - chart.LabelOffset;
					break;
				case StringAlignment.Near:
					// Near puts the label below the shape, starting half the shape size plus the
					// offset under the center.
					layoutRect.Y = scatterCenter.Y + scatterSize/2f + chart.LabelOffset;
					break;
			}
			return layoutRect;
		}


		/// <summary>
		/// Calculates labels to be used by the line chart and adds them to the corresponding lines.
		/// </summary>
		private void addLabels()
		{
			int count = 0;
			int decrement = 0;
			// Sine of 45 degrees (about 0.7071), the slant used for the 3D depth shift.
			double Angle = Math.Sin(0.785398163397448);
			if((((int)chart.LineType & (int)LineChartType.Line) > 0) || (((int)chart.LineType & (int)LineChartType.Curve) > 0))
			{
				if(!chart.Stacked)
				{
					// Unstacked 3D line and curve series sit one behind another, so the first
					// series gets the largest depth shift and each later one gets one step less.
					decrement = chart.Coordinates.Count - 1;
				}
			}

			foreach(PointF[] coord in chart.Coordinates)
			{
				Line line = chart.Lines[count] as Line;
				ArrayList arrLabelsData = new ArrayList();
				
				if(chart.LabelType == LabelType.CustomText)
				{
					if(chart.labelsCalc.Count > count)
					{
						arrLabelsData = (ArrayList)chart.labelsCalc[count];
					}
				}
				int number = 0;
				foreach(PointF point in coord)
				{
					PointF topLeft = point;
					string strLabel = "";
					if(chart.LabelType == LabelType.CustomText && arrLabelsData.Count > number)
					{
						strLabel = arrLabelsData[number].ToString();
					}
					else
					{
						// getAxisData can return null when no axis entry matches this point's
						// coordinate.
						AxisData axData = getAxisData(topLeft);
						if(axData != null)
							strLabel = chart.formatNumber(axData.Number, chart.LabelFormat, string.Empty, string.Empty);
					}
					line.labels.Add(strLabel);

					if(decrement > 0)
					{
						// Depth shift for this series. E.g. Depth3D 10, distBtwSeriesCalc 4,
						// decrement 2, Offset3D 3: (10+4)/2*2+3 = 17 across and 17*0.7071, about
						// 12, up.
						float X_Distance = (chart.Depth3D + chart.distBtwSeriesCalc)/2f;
						X_Distance = X_Distance * decrement;
						X_Distance = X_Distance + chart.Offset3D;
						float Y_Distance = X_Distance * (float)Angle;
						topLeft.X = topLeft.X + X_Distance;
						topLeft.Y = topLeft.Y - Y_Distance;
					}
					// Size 0 because line points have no marker; the label is positioned from the
					// point itself.
					RectangleF layoutRect = getLabelLayoutRect(strLabel, topLeft, 0);
					line.labelLayoutRects.Add(layoutRect);
					number ++;
				}
				// Goes negative after the last shifted series, so the check above stops any
				// further shift.
				decrement --;
				count ++;
			}
		}


		/// <summary>
		/// Defines the series of scatters to be drawn along the chart lines.
		/// </summary>
		public void PrepareScatter()
		{
			int serialNumber = 0;
			// Kept outside the loop, so a series without custom labels reuses the previous series'
			// labels.
			ArrayList arrLabelsData = new ArrayList();
			if(chart.Horizontal)
			{
				SortHorCoords();
			}
			else
			{
				SortVertCoords();
			}

			for(int i = 0; i < chart.Coordinates.Count; i++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				ArrayList scatters = new ArrayList(coordinates.Length);
				// One shape and one size for the whole series, looked up by series index.
				Shape shape = getShape(i, chart.Shapes);
				double size = getSize(i, chart.ShapeSizes);

				if(chart.LabelType == LabelType.CustomText)
				{
					if(chart.labelsCalc.Count > i)
					{
						arrLabelsData = chart.labelsCalc[i] as ArrayList;
					}
				}
				for(int j = 0; j < coordinates.Length; j++)
				{
					AxisData axData = getAxisData(coordinates[j]);
					Scatter scatter = new Scatter();
					scatter.center = coordinates[j];
					scatter.Shape = shape;
					scatter.Size = size;
					if(axData != null)
					{
						scatter.sValue = axData.Number;
					}
					if(chart.LabelType != LabelType.Empty)
					{
						switch(chart.LabelType)
						{
							case LabelType.CustomText:
								if(arrLabelsData.Count > j)
								{
									scatter.label = arrLabelsData[j].ToString();	
								}
								break;
							case LabelType.Data:
								// Data labels read axData.Number, so a point without a matching
								// axis entry gets no label.
								if(axData != null)
									scatter.label = chart.formatNumber(axData.Number, chart.LabelFormat, string.Empty, string.Empty);
								break;
						}
						scatter.labelLayoutRect = getLabelLayoutRect(scatter.Label, scatter.center, (float)scatter.Size);
					}
					// Multi-coloured shapes pick colours by point index; otherwise every point in
					// the series shares the colours chosen by series index.
					if(chart.MultiColoredShapes)
					{
						scatter.Pen = chart.getMultiColoredPen(j, chart.ShapePens, chart.ShapeBrushes);
						scatter.Brush = chart.getMultiColoredBrush(j, chart.ShapeBrushes, chart.ShapePens);
					}
					else
					{
						scatter.Pen = chart.getPen(i, chart.ShapePens, chart.ShapeBrushes);
						scatter.Brush = chart.getBrush(i, chart.ShapeBrushes, chart.ShapePens);
					}
					// A running number across all series in this call, not reset for each series.
					scatter.index = serialNumber;
					serialNumber ++;
					scatters.Add(scatter);
				}
				chart.Scatters.Add(scatters);
			}
		}


		/// <summary>
		/// Defines the series of scatters to be drawn along the chart lines assigned to Y2 axis.
		/// </summary>
		public void PrepareY2Scatter()
		{
			int serialNumber = 0;
			ArrayList arrLabelsData = new ArrayList();
			if(chart.Horizontal)
			{
				// SortHorCoords sorts both chart.Coordinates and Coordinates2 on this path.
				SortHorCoords();
			}
			else
			{
				SortVertCoords();
			}

			for(int i = 0; i < chart.Coordinates2.Count; i++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates2[i];
				ArrayList scatters = new ArrayList(coordinates.Length);
				Shape shape = getShape(i, chart.Y2Shapes);
				double size = getSize(i, chart.Y2ShapeSizes);

				if(chart.LabelType == LabelType.CustomText)
				{
					if(chart.y2ScatterLabelsCalc.Count > i)
					{
						arrLabelsData = chart.y2ScatterLabelsCalc[i] as ArrayList;
					}
				}
				for(int j = 0; j < coordinates.Length; j++)
				{
					AxisData axData = getY2AxisData(coordinates[j]);
					Scatter scatter = new Scatter();
					scatter.center = coordinates[j];
					scatter.Shape = shape;
					scatter.Size = size;
					if(axData != null)
					{
						scatter.sValue = axData.Number;
					}
					if(chart.LabelType != LabelType.Empty)
					{
						switch(chart.LabelType)
						{
							case LabelType.CustomText:
								if(arrLabelsData.Count > j)
								{
									scatter.label = arrLabelsData[j].ToString();	
								}
								break;
							case LabelType.Data:
								if(axData != null)
									scatter.label = chart.formatNumber(axData.Number, AxisType.Y2Axis);
								break;
						}
						scatter.labelLayoutRect = getLabelLayoutRect(scatter.label, scatter.center, (float)scatter.Size);
					}
					if(chart.MultiColoredShapes)
					{
						scatter.Pen = chart.getMultiColoredPen(j, chart.Y2ShapePens, chart.Y2ShapeBrushes);
						scatter.Brush = chart.getMultiColoredBrush(j, chart.Y2ShapeBrushes, chart.Y2ShapePens);
					}
					else
					{
						scatter.Pen = chart.getPen(i, chart.Y2ShapePens, chart.Y2ShapeBrushes);
						scatter.Brush = chart.getBrush(i, chart.Y2ShapeBrushes, chart.Y2ShapePens);
					}
					scatter.index = serialNumber;
					serialNumber ++;
					scatters.Add(scatter);
				}
				chart.Scatters.Add(scatters);
			}
		}


		/// <summary>
		/// Defines the series of scatters to be drawn along the summary axes.
		/// </summary>
		public void PrepareSummaryScatter()
		{
			// calculate overall number of scatters generated by line axes
			int serialNumber = 0;
			foreach(ArrayList scatters in chart.Scatters)
			{
				serialNumber += scatters.Count;
			}

			PointF startPoint = PointF.Empty;
			PointF endPoint = PointF.Empty;
			if(chart.Horizontal)
			{
				// The start and end points span the full range of the plotted series, so markers
				// sit at both ends of each summary line.
				FindHorEdgePoints(ref startPoint, ref endPoint);
			}
			else
			{
				FindVertEdgePoints(ref startPoint, ref endPoint);
			}

			for(int i = 0; i < chart.summaryValuesHolder.Count; i ++)
			{
				ArrayList scatters = new ArrayList(2);
				AxisData axData = chart.summaryValuesHolder[i] as AxisData;
				Scatter scatterStart = new Scatter();
				Scatter scatterEnd = new Scatter();
				scatterStart.index = serialNumber;
				serialNumber ++;
				scatterEnd.index = serialNumber;
				serialNumber ++;
				scatterStart.sValue = axData.Number;
				scatterEnd.sValue = axData.Number;

				PointF pStart = PointF.Empty;
				PointF pEnd = PointF.Empty;
				if(chart.Horizontal)
				{
					pStart = new PointF(axData.Coordinate.X, startPoint.Y);
					pEnd = new PointF(axData.Coordinate.X, endPoint.Y);
				}
				else
				{
					pStart = new PointF(startPoint.X, axData.Coordinate.Y);
					pEnd = new PointF(endPoint.X, axData.Coordinate.Y);
				}
				
				Shape shape = getShape(i, chart.SummaryShapes);
				double size = getSize(i, chart.SummaryShapeSizes);

				scatterStart.center = pStart;
				scatterEnd.center = pEnd;
				scatterStart.Shape = shape;
				scatterEnd.Shape = shape;
				scatterStart.Size = size;
				scatterEnd.Size = size;
				scatterStart.label = axData.Text;
				scatterEnd.label = axData.Text;
				scatterStart.Pen = chart.getPen(i, chart.SummaryShapePens, chart.SummaryShapeBrushes);
				// The end marker gets its own copy of the pen and brush rather than sharing the
				// start marker's objects.
				scatterEnd.Pen = (scatterStart.Pen as GraphicObject).Clone() as IxvoTran.Drawing.Pen;
				scatterStart.Brush = chart.getBrush(i, chart.SummaryShapeBrushes, chart.SummaryShapePens);
				scatterEnd.Brush = (scatterStart.Brush as GraphicObject).Clone() as IxvoTran.Drawing.Brush;
				scatterStart.labelLayoutRect = getLabelLayoutRect(scatterStart.Label, scatterStart.center, (float)scatterStart.Size);
				scatterEnd.labelLayoutRect = getLabelLayoutRect(scatterEnd.Label, scatterEnd.center, (float)scatterEnd.Size);
				scatters.Add(scatterStart);
				scatters.Add(scatterEnd);
				chart.Scatters.Add(scatters);
			}
		}


		/// <summary>
		/// Defines the series of vertically arranged chart lines.
		/// </summary>
		public void PrepareVertLines()
		{
			PointF[] coordinates;
			PointF crossPoint = new PointF(0, 0);
			int iCount;

			if(!chart.CurveFit)
			{
				// Series count is used for 3D spacing. Summary lines are added to it, and stacking
				// collapses it to one.
				chart.countOfSeries = chart.yDataCalc.Count;
				iCount = chart.Coordinates.Count;
				SortVertCoords();
			}
			else
			{
				iCount = chart.yDataSplinePoints.Count;
				chart.countOfSeries = chart.yDataSplinePoints.Count;
			}

			// Summary lines count as series here.
			chart.countOfSeries += chart.summaryValuesHolder.Count;

			if(chart.Stacked)
			{
				chart.countOfSeries = 1;
			}
			int insertIndex = -1;

			for(int j = 0; j < iCount; j ++)
			{
				ArrayList arrayPlotPoints;
				if(!chart.CurveFit)
				{
					coordinates = (PointF[])chart.Coordinates[j];
					arrayPlotPoints = chart.yDataCalc[j] as ArrayList;
				}
				else
				{
					// In curve-fit mode the spline points are in data units and are converted to
					// window coordinates below.
					arrayPlotPoints = chart.yDataSplinePoints[j] as ArrayList;

					ArrayList arrayXCartPts = chart.xDataSplinePoints[j] as ArrayList;
					ArrayList arrayYCartPts = chart.yDataSplinePoints[j] as ArrayList;

					coordinates = new PointF[arrayYCartPts.Count];
					for(int i = 0; i < arrayYCartPts.Count; i ++)
					{
						coordinates[i] = new PointF((float)convrtXCartToWin((double)arrayXCartPts[i]), (float)convrtYCartToWin((double)arrayYCartPts[i]));
					}
				}

				// actualize the first positive number where the data line crosses Y CS
				insertIndex = coordinates.Length+1;
				Line line = new Line();
				line.index = chart.Lines.Count;
				
				// correct the line if it starts at or before Yaxis_startCoord.X
				// and ends after it
				if(coordinates.Length > 0)
				{
					// Only lines that start on or left of the axis and end right of it can cross
					// it. The points are sorted by X above.
					if((coordinates[0].X <= chart.YAxis_StartCoord.X && coordinates[coordinates.Length - 1].X > chart.YAxis_StartCoord.X))
						crossPoint = CalculateYAxisCrossPoint(coordinates, ref insertIndex, ref line.ContainsZero);
				}

				// One extra slot only when a crossing point will really be inserted.
				if(insertIndex != coordinates.Length + 1)
					line.Coords = new PointF[coordinates.Length+1];
				else
					line.Coords = new PointF[coordinates.Length];

				// actualize points array
				for(int coordIndex = 0; coordIndex < coordinates.Length; coordIndex ++)
				{
					// Points before the insert index keep their position; from the insert index
					// on, each point shifts one place right to make room for the crossing point.
					if(coordIndex < insertIndex)
						line.Coords[coordIndex] = coordinates[coordIndex];
					else
						if(coordIndex == insertIndex)
					{
						line.Coords[coordIndex] = crossPoint;
						line.Coords[coordIndex+1] = new PointF(coordinates[coordIndex].X, coordinates[coordIndex].Y);
					}
					else
						line.Coords[coordIndex+1] = coordinates[coordIndex];

					// actualize the sum and maxNum to resolve sorting
					if(coordIndex < arrayPlotPoints.Count)
					{
						line.sum += Math.Abs((double)arrayPlotPoints[coordIndex]);
						if(Math.Abs((double)arrayPlotPoints[coordIndex]) > line.MaxNum)
							line.maxNum = Math.Abs((double)arrayPlotPoints[coordIndex]);
					}
				}

				line.Pen = chart.getPen(j);
				line.Brush = chart.getBrush(j);
				chart.Lines.Add(line);
			}
			if(chart.LabelType != LabelType.Empty)
			{
				// Labels are rebuilt for every series in chart.Coordinates, not only the lines
				// added here.
				addLabels();
			}
		}


		/// <summary>
		/// Defines vertically arranged chart lines associated with Y2 axis.
		/// </summary>
		public void PrepareVert2Lines()
		{
			PointF[] coordinates;
			PointF crossPoint = new PointF(0, 0);

			if(!chart.Stacked)
			{
				chart.countOfSeries += chart.Coordinates2.Count;
			}
			int insertIndex = -1;

			SortVertCoords();
			for(int j = 0; j < chart.Coordinates2.Count; j ++)
			{
				coordinates = (PointF[])chart.Coordinates2[j];
				ArrayList arrayPlotPoints = chart.y2DataCalc[j] as ArrayList;

				// actualize the first positive number where the data line crosses Y CS
				insertIndex = coordinates.Length+1;
				Line line = new Line();
				line.index = chart.Lines.Count;

				if(coordinates.Length > 0)
				{
					if((coordinates[0].X <= chart.YAxis_StartCoord.X && coordinates[coordinates.Length - 1].X > chart.YAxis_StartCoord.X))
						crossPoint = CalculateYAxisCrossPoint(coordinates, ref insertIndex, ref line.ContainsZero);
				}

				if(insertIndex != coordinates.Length + 1)
					line.Coords = new PointF[coordinates.Length+1];
				else
					line.Coords = new PointF[coordinates.Length];

				// actualize points array
				for(int coordIndex = 0; coordIndex < coordinates.Length; coordIndex ++)
				{
					if(coordIndex < insertIndex)
						line.Coords[coordIndex] = coordinates[coordIndex];
					else
						if(coordIndex == insertIndex)
					{
						line.Coords[coordIndex] = crossPoint;
						line.Coords[coordIndex+1] = new PointF(coordinates[coordIndex].X, coordinates[coordIndex].Y);
					}
					else
						line.Coords[coordIndex+1] = coordinates[coordIndex];

					// actualize the sum and maxNum to resolve sorting
					if(coordIndex < arrayPlotPoints.Count)
					{
						line.sum += Math.Abs((double)arrayPlotPoints[coordIndex]);
						if(Math.Abs((double)arrayPlotPoints[coordIndex]) > line.MaxNum)
							line.maxNum = Math.Abs((double)arrayPlotPoints[coordIndex]);
					}
				}

				line.Pen = chart.getPen(j, chart.Y2ChartPens, chart.Y2ChartBrushes);
				line.Brush = chart.getBrush(j, chart.Y2ChartBrushes, chart.Y2ChartPens);
				chart.Lines.Add(line);
			}
			if(chart.LabelType != LabelType.Empty)
			{
				// addLabels walks chart.Coordinates, not Coordinates2, matching entries by index
				// in chart.Lines.
				addLabels();
			}
		}


		/// <summary>
		/// Defines the series of vertically arranged chart bubbles.
		/// </summary>
		public void PrepareVertBubbles()
		{
			int serialNumber = 0;
			double sum = 0;
			int count = 0;
			int counterY2 = 0;

			// Radius range shared by all bubbles; each bubble is placed in it by its value's
			// position between the smallest and largest absolute values of its series.
			float scale = chart.MaxBubbleRadius - chart.MinBubbleRadius;

			chart.countOfSeries = chart.Coordinates.Count;
			if(chart.Stacked)
			{
				chart.countOfSeries = 1;
			}

			for(int i = 0; i < chart.Coordinates.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				ArrayList outerArrayList = new ArrayList(coordinates.Length);
				ArrayList arrLabelsData = new ArrayList(1);
				ArrayList yData = new ArrayList(1);
				sum = 0;
				counterY2 = 0;
				if((chart.LabelType == LabelType.CustomText) && (chart.Labels.Count > count))
				{
					arrLabelsData = (ArrayList)chart.labelsCalc[count];
				}
				// Y2 data of this series, when it has some, gives the bubble sizes; else its Y data.
				if(chart.y2DataCalc.Count > count)
				{
					yData = (ArrayList)chart.y2DataCalc[count];
				}
				else if(chart.yDataCalc.Count > count)
				{
					yData = (ArrayList)chart.yDataCalc[count];
				}
				else if(chart.yDataCalc.Count > 0)
				{
					yData = (ArrayList)chart.yDataCalc[0];
				}

				// clone data list and sort it so the boubles sizes are estimated
				ArrayList yDataCalcSorted = (yData.Clone() as ArrayList);
				for(int d = 0; d < yDataCalcSorted.Count; d++)
				{
					yDataCalcSorted[d] = Math.Abs((double)yDataCalcSorted[d]);
				}
				yDataCalcSorted.Sort();
				double positiveCoef = 1;
				if(yDataCalcSorted.Count > 0)
					positiveCoef = (double)yDataCalcSorted[yDataCalcSorted.Count-1] - (double)yDataCalcSorted[0];
				if(positiveCoef == 0)
					positiveCoef = 1;

				if(chart.LabelType == LabelType.Percents)
				{
					foreach(double val in yData)
						sum += val;
				}

				for(int j = 0; j < coordinates.Length; j++)
				{
					PointF topLeft = coordinates[j];
					Bubble bubble = new Bubble();
					bubble.index = serialNumber;
					bubble.clusterIndex = i;
					serialNumber ++;
					bubble.Center = topLeft;

					// assign value for each bubble
					if(yData.Count > counterY2)
					{
						bubble.bValue = (double)yData[counterY2];
					}

					// calculate bubble diameter
					double yValue = Math.Abs((double)yData[counterY2]) - (double)yDataCalcSorted[0];
					// Linear mapping. E.g. min radius 5, max 25, values 10 to 50, value 30: 5 +
					// (30-10)*(20/40) = 15.
					bubble.Radius = chart.MinBubbleRadius + ((float)yValue*(scale/(float)positiveCoef));

					// assign pen and brush
					if(chart.MultiColored)
					{
						bubble.Brush = chart.getBrush(j, chart.ChartBrushes, chart.ChartPens);
						bubble.pen = chart.getPen(j, chart.ChartPens, chart.ChartBrushes);
					}
					else
					{
						bubble.Brush = chart.getBrush(i);
						bubble.pen = chart.getPen(i);
					}

					switch(chart.LabelType)
					{
						case LabelType.CustomText:
							if(arrLabelsData.Count > counterY2)
							{
								bubble.label = arrLabelsData[counterY2].ToString();
							}
							break;
						case LabelType.Data:
							bubble.label = chart.formatNumber((double)yData[counterY2], chart.LabelFormat, string.Empty, string.Empty);
							break;
						case LabelType.Percents:
							// calculate percentage
							double percents = (double)yData[counterY2]/sum;
							string strPercents = chart.formatNumber(percents*100, AxisType.XAxis);
							strPercents = strPercents.Insert(strPercents.Length, "%");
							bubble.label = strPercents;
							break;
						default:
							bubble.label = "";
							break;
					}
					outerArrayList.Add(bubble);
					counterY2 ++;
					// Wraps the value index so series with more points than data values reuse the
					// values from the start.
					if(counterY2 >= yData.Count)
					{
						counterY2 = 0;
					}
				}
				chart.Bubbles.Add(outerArrayList);
				count ++;
			}
		}


		/// <summary>
		/// Defines the series of horizontally arranged chart lines.
		/// </summary>
		public void PrepareHorLines()
		{
			PointF[] coordinates;
			PointF crossPoint = new PointF(0, 0);

			int iCount;
			if(!chart.CurveFit)
			{
				chart.countOfSeries = chart.xDataCalc.Count;
				iCount = chart.Coordinates.Count;
				SortHorCoords();
			}
			else
			{
				chart.countOfSeries = chart.xDataSplinePoints.Count;
				iCount = chart.xDataSplinePoints.Count;
			}

			chart.countOfSeries += chart.summaryValuesHolder.Count;

			if(chart.Stacked)
			{
				chart.countOfSeries = 1;
			}
			int insertIndex = -1;

			for(int j = 0; j < iCount; j ++)
			{
				ArrayList arrayPlotPoints;
				if(!chart.CurveFit)
				{
					coordinates = (PointF[])chart.Coordinates[j];
					arrayPlotPoints = chart.xDataCalc[j] as ArrayList;
				}
				else
				{
					arrayPlotPoints = chart.xDataSplinePoints[j] as ArrayList;

					ArrayList arrayXCartPts = chart.xDataSplinePoints[j] as ArrayList;
					ArrayList arrayYCartPts = chart.yDataSplinePoints[j] as ArrayList;

					coordinates = new PointF[arrayXCartPts.Count];
					for(int i = 0; i < arrayXCartPts.Count; i ++)
					{
						coordinates[i] = new PointF((float)convrtXCartToWin((double)arrayXCartPts[i]), (float)convrtYCartToWin((double)arrayYCartPts[i]));
					}
				}

				// actualize the first positive number where the data line crosses Y CS
				insertIndex = coordinates.Length+1;
				Line line = new Line();
				// Horizontal charts cross on the X axis. Screen Y decreases upward, so the test is
				// "starts on or below the axis and ends above it".
				if(coordinates.Length > 0 && (coordinates[0].Y >= chart.XAxis_StartCoord.Y && coordinates[coordinates.Length -1].Y < chart.XAxis_StartCoord.Y))
					crossPoint = CalculateXAxisCrossPoint(coordinates, ref insertIndex, ref line.ContainsZero);

				if(insertIndex != coordinates.Length + 1)
					line.Coords = new PointF[coordinates.Length+1];
				else
					line.Coords = new PointF[coordinates.Length];

				// actualize points array
				for(int coordIndex = 0; coordIndex < coordinates.Length; coordIndex ++)
				{
					if(coordIndex < insertIndex)
					{
						line.Coords[coordIndex] = coordinates[coordIndex];
					}
					else
						if(coordIndex == insertIndex)
					{
						line.Coords[coordIndex] = crossPoint;
						line.Coords[coordIndex+1] = new PointF(coordinates[coordIndex].X, coordinates[coordIndex].Y);
					}
					else
						line.Coords[coordIndex+1] = coordinates[coordIndex];

					// actualize the sum and maxNum to resolve sorting
					if(coordIndex < arrayPlotPoints.Count)
					{
						line.sum += Math.Abs((double)arrayPlotPoints[coordIndex]);
						if(Math.Abs((double)arrayPlotPoints[coordIndex]) > line.MaxNum)
							line.maxNum = Math.Abs((double)arrayPlotPoints[coordIndex]);
					}
				}

				line.Pen = chart.getPen(j);
				line.Brush = chart.getBrush(j);
				line.index = chart.Lines.Count;
				chart.Lines.Add(line);
			}
			if(chart.LabelType != LabelType.Empty)
			{
				addLabels();
			}
		}


		/// <summary>
		/// Defines the series of horizontally arranged chart lines associated with Y2 axis.
		/// </summary>
		public void PrepareHor2Lines()
		{
			PointF[] coordinates;
			PointF crossPoint = new PointF(0, 0);

			if(!chart.Stacked)
			{
				chart.countOfSeries += chart.Coordinates2.Count;
			}
			int insertIndex = -1;

			SortHorCoords();
			for(int j = 0; j < chart.Coordinates2.Count; j ++)
			{
				coordinates = (PointF[])chart.Coordinates2[j];
				ArrayList arrayPlotPoints;
				if(j < chart.y2DataCalc.Count)
				{
					arrayPlotPoints = chart.y2DataCalc[j] as ArrayList;
				}
				else
				{
					// Series beyond the Y2 data count reuse the last data list. An empty
					// y2DataCalc would throw here.
					arrayPlotPoints = chart.y2DataCalc[chart.y2DataCalc.Count -1] as ArrayList;
				}

				// actualize the first positive number where the data line crosses Y CS
				insertIndex = coordinates.Length+1;
				Line line = new Line();
				if(coordinates.Length > 0 && (coordinates[0].Y >= chart.XAxis_StartCoord.Y && coordinates[coordinates.Length -1].Y < chart.XAxis_StartCoord.Y))
					crossPoint = CalculateXAxisCrossPoint(coordinates, ref insertIndex, ref line.ContainsZero);

				if(insertIndex != coordinates.Length + 1)
					line.Coords = new PointF[coordinates.Length+1];
				else
					line.Coords = new PointF[coordinates.Length];

				// actualize points array
				for(int coordIndex = 0; coordIndex < coordinates.Length; coordIndex ++)
				{
					if(coordIndex < insertIndex)
					{
						line.Coords[coordIndex] = coordinates[coordIndex];
					}
					else
						if(coordIndex == insertIndex)
					{
						line.Coords[coordIndex] = crossPoint;
						line.Coords[coordIndex+1] = new PointF(coordinates[coordIndex].X, coordinates[coordIndex].Y);
					}
					else
						line.Coords[coordIndex+1] = coordinates[coordIndex];

					// actualize the sum and maxNum to resolve sorting
					if(coordIndex < arrayPlotPoints.Count)
					{
						line.sum += Math.Abs((double)arrayPlotPoints[coordIndex]);
						if(Math.Abs((double)arrayPlotPoints[coordIndex]) > line.MaxNum)
							line.maxNum = Math.Abs((double)arrayPlotPoints[coordIndex]);
					}
				}

				line.Pen = chart.getPen(j, chart.Y2ChartPens, chart.Y2ChartBrushes);
				line.Brush = chart.getBrush(j, chart.Y2ChartBrushes, chart.Y2ChartPens);
				line.index = chart.Lines.Count;
				chart.Lines.Add(line);
			}
			if(chart.LabelType != LabelType.Empty)
			{
				addLabels();
			}
		}


		/// <summary>
		/// Finds the two most extreme points on the chart.
		/// </summary>
		/// <param name="startPoint">Stores a PointF.</param>
		/// <param name="endPoint">Stores a PointF.</param>
		private void FindVertEdgePoints(ref PointF startPoint, ref PointF endPoint)
		{
			// Starts start at the far right and end at the axis start, so the first real points
			// replace both; with no points they stay reversed.
			startPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc, chart.XAxis_StartCoord.Y);
			endPoint = new PointF(chart.XAxis_StartCoord.X, chart.XAxis_StartCoord.Y);
			for(int i = 0; i < chart.Coordinates.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				foreach(PointF p in coordinates)
				{
					if(p.X < startPoint.X) startPoint.X = p.X;
					if(p.X > endPoint.X) endPoint.X = p.X; 
				}
			}
		}

		
		/// <summary>
		/// Finds the two most extreme points on the chart.
		/// </summary>
		/// <param name="startPoint">Stores a PointF.</param>
		/// <param name="endPoint">Stores a PointF.</param>
		private void FindHorEdgePoints(ref PointF startPoint, ref PointF endPoint)
		{
			// Mirror of FindVertEdgePoints in Y. Screen Y grows downward, so start is the lowest
			// point on screen.
			startPoint = chart.YAxis_StartCoord;
			endPoint = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			for(int i = 0; i < chart.Coordinates.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				foreach(PointF p in coordinates)
				{
					if(p.Y > startPoint.Y) startPoint.Y = p.Y;
					if(p.Y < endPoint.Y) endPoint.Y = p.Y; 
				}
			}
		}

		#region PrepareVertSummaryVals

		/// <summary>
		/// Defines the horizontal lines drawn for the summary values of a vertical chart.
		/// </summary>
		internal void PrepareVertSummaryVals()
		{
			AxisData axData;
			int intAddCoords = 0;

			PointF startPoint = chart.XAxis_StartCoord;
			PointF endPoint = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc,
				chart.XAxis_StartCoord.Y);
			FindVertEdgePoints(ref startPoint, ref endPoint);

			for(int i = 0; i < chart.summaryValuesHolder.Count; i ++)
			{
				Line line = new Line();
				line.index = chart.Lines.Count;
				intAddCoords = 0;
				axData = chart.summaryValuesHolder[i] as AxisData;

				// Adds a middle vertex on the Y axis when the summary line spans it, matching the
				// vertex that data lines get at the crossing.
				if(startPoint.X < chart.YAxis_StartCoord.X && endPoint.X > chart.YAxis_StartCoord.X)
				{
					intAddCoords = 1;
				}

				// Two or three points: start, optional axis crossing, end.
				line.Coords = new PointF[2 + intAddCoords];
				line.Coords[0] = new PointF(startPoint.X, axData.Coordinate.Y);
				if(intAddCoords > 0)
				{
					line.Coords[1] = new PointF(chart.YAxis_StartCoord.X, axData.Coordinate.Y);
				}
				line.Coords[1 + intAddCoords] = new PointF(endPoint.X, axData.Coordinate.Y);

				line.Pen = chart.getPen(i, chart.SummaryPens, chart.SummaryBrushes);
				line.Brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
				line.maxNum = Math.Abs(axData.Number);
				line.sum = Math.Abs(axData.Number);
				chart.Lines.Add(line);
			}
		}

		#endregion


		#region PrepareHorSummaryVals

		/// <summary>
		/// Defines the vertical lines drawn for the summary values of a horizontal chart.
		/// </summary>
		internal void PrepareHorSummaryVals()
		{
			AxisData axData;
			int intAddCoords = 0;

			PointF startPoint = new PointF(0, 0);
			PointF endPoint = new PointF(0, 0);

			FindHorEdgePoints(ref startPoint, ref endPoint);

			for(int i = 0; i < chart.summaryValuesHolder.Count; i ++)
			{
				Line line = new Line();
				intAddCoords = 0;
				axData = chart.summaryValuesHolder[i] as AxisData;

				// Screen Y grows downward, so this checks that the line spans the X axis.
				if(startPoint.Y > chart.XAxis_StartCoord.Y && endPoint.Y < chart.XAxis_StartCoord.Y)
				{
					intAddCoords = 1;
				}

				line.Coords = new PointF[2 + intAddCoords];
				line.Coords[0] = new PointF(axData.Coordinate.X, startPoint.Y);
				if(intAddCoords > 0)
				{
					line.Coords[1] = new PointF(axData.Coordinate.X, chart.XAxis_StartCoord.Y);
				}
				line.Coords[1 + intAddCoords] = new PointF(axData.Coordinate.X, endPoint.Y);

				line.Pen = chart.getPen(i, chart.SummaryPens, chart.SummaryBrushes);
				line.Brush = chart.getBrush(i, chart.SummaryBrushes, chart.SummaryPens);
				line.maxNum = Math.Abs(axData.Number);
				line.sum = Math.Abs(axData.Number);
				line.index = chart.Lines.Count;
				chart.Lines.Add(line);
			}
		}

		#endregion


		/// <summary>
		/// Finds axis data by top left corner coordinates.
		/// </summary>
		/// <param name="topLeft">Top left corner coordinates of the annotation text.</param>
		/// <returns>An AxesData or null if the point is not found.</returns>
		private AxisData getAxisData(PointF topLeft)
		{
			if(chart.Horizontal)
			{
				foreach(AxisData axData in chart.XAxisData)
				{
					// Exact float match on the point's coordinate; a point with no exact match
					// gets null.
					if(axData.Coordinate.X == topLeft.X)
					{
						return axData;
					}
				}
			}
			else
			{
				foreach(AxisData axData in chart.YAxisData)
				{
					if(axData.Coordinate.Y == topLeft.Y)
					{
						return axData;
					}
				}
			}
			return null;
		}


		/// <summary>
		/// Finds axis data by top left corner coordinates on the Y2 axis.
		/// </summary>
		/// <param name="topLeft">Top left corner coordinates of the annotation text.</param>
		/// <returns>An AxesData or null if the point is not found.</returns>
		private AxisData getY2AxisData(PointF topLeft)
		{
			foreach(AxisData axData in chart.Y2AxisData)
			{
				if(axData.Coordinate.Y == topLeft.Y)
				{
					return axData;
				}
			}
			return null;
		}


		/// <summary>
		/// Sorts the lines by their sum. The Insert Sorting Algorithm is used.
		/// </summary>
		internal void SortLinesBySum()
		{
			Line tmpValue;
			int i;
			int j;

			for( i = 0; i <= chart.Lines.Count-1; i ++ )
			{
				tmpValue = chart.Lines[i] as Line;
				for( j = i+1; j < chart.Lines.Count; j ++ )
				{
					if((chart.Lines[j] as Line).Sum < tmpValue.Sum )
					{
						tmpValue = chart.Lines[j] as Line;
						chart.Lines[j] = chart.Lines[i];
						chart.Lines[i] = tmpValue;
					}

					// If the sums of the two lines are equal then the line with less 
					// node points is drawn before.
					if((chart.Lines[j] as Line).Sum == tmpValue.Sum && (chart.Lines[j] as Line).Coords.Length < tmpValue.Coords.Length)
					{
						tmpValue = chart.Lines[j] as Line;
						chart.Lines[j] = chart.Lines[i];
						chart.Lines[i] = tmpValue;
					}
				}
			}
		}


		/// <summary>
		/// Sorts the lines by their biggest number. The Insert Sorting Algorithm is used.
		/// </summary>
		internal void SortLinesByMax()
		{
			Line tmpValue;
			int i;
			int j;

			for( i = 0; i <= chart.Lines.Count-1; i ++ )
			{
				tmpValue = chart.Lines[i] as Line;
				for( j = i+1; j < chart.Lines.Count; j ++ )
				{
					if((chart.Lines[j] as Line).MaxNum > tmpValue.MaxNum )
					{
						tmpValue = chart.Lines[j] as Line;
						chart.Lines[j] = chart.Lines[i];
						chart.Lines[i] = tmpValue;
					}

					// If the biggest numbers of the two lines are equal then the line with less 
					// node points is drawn before.
					if((chart.Lines[j] as Line).MaxNum == tmpValue.MaxNum && (chart.Lines[j] as Line).Coords.Length < tmpValue.Coords.Length)
					{
						tmpValue = chart.Lines[j] as Line;
						chart.Lines[j] = chart.Lines[i];
						chart.Lines[i] = tmpValue;
					}
				}
			}
		}



		/// <summary>
		/// Sorts the bubble clusters
		/// </summary>
		internal void SortBubbles()
		{
			double[] sortArray = new double[chart.Bubbles.Count];
			int counter = 0;
			foreach(ArrayList arrCluster in chart.Bubbles)
			{
				double maxValue = double.MinValue;
				if(chart.SortSeriesBy == SortSeriesBy.Sum)
					maxValue = 0;
				foreach(Bubble bubble in arrCluster)
				{
					if(bubble.Value > maxValue && chart.SortSeriesBy == SortSeriesBy.Max)
					{
						maxValue = bubble.Value;
					}
					else if(chart.SortSeriesBy == SortSeriesBy.Sum)
					{
						maxValue += bubble.Value;
					}
				}
				sortArray[counter] = maxValue; 
				counter ++;
			}

			// sort
			for(int i = 0; i <= sortArray.Length -1; i ++) 
			{
				double tmp_value = sortArray[i];
				ArrayList temporary = chart.Bubbles[i] as ArrayList;
				for(int j = i + 1; j < sortArray.Length; j ++)
				{
					// The keys are swapped together with the clusters so the two arrays stay
					// aligned.
					if(sortArray[j] > tmp_value)
					{
						tmp_value = sortArray[j];
						sortArray[j] = sortArray[i];
						sortArray[i] = tmp_value;
						temporary = chart.Bubbles[j] as ArrayList;
						chart.Bubbles[j] = chart.Bubbles[i];
						chart.Bubbles[i] = temporary;
					}
				}
			}
		}


		/// <summary>
		/// Sorts the scatter chart clusters.
		/// </summary>
		internal void SortScatters()
		{
			double[] sortArray = new double[chart.Scatters.Count];
			int counter = 0;
			foreach(ArrayList arrCluster in chart.Scatters)
			{
				double maxValue = double.MinValue;
				if(chart.SortSeriesBy == SortSeriesBy.Sum)
					maxValue = 0;
				foreach(Scatter scatter in arrCluster)
				{
					if((scatter.Value > maxValue) && (chart.SortSeriesBy == SortSeriesBy.Max))
					{
						maxValue = scatter.Value;
					}
					else if(chart.SortSeriesBy == SortSeriesBy.Sum)
					{
						maxValue += scatter.Value;
					}
				}
				sortArray[counter] = maxValue; 
				counter ++;
			}

			// sort
			for(int i = 0; i <= sortArray.Length -1; i ++) 
			{
				double tmp_value = sortArray[i];
				ArrayList temporary = chart.Scatters[i] as ArrayList;
				for(int j = i + 1; j < sortArray.Length; j ++)
				{
					if(sortArray[j] > tmp_value)
					{
						tmp_value = sortArray[j];
						sortArray[j] = sortArray[i];
						sortArray[i] = tmp_value;
						temporary = chart.Scatters[j] as ArrayList;
						chart.Scatters[j] = chart.Scatters[i];
						chart.Scatters[i] = temporary;
					}
				}
			}
		}


		/// <summary>
		/// Sorts the coordinate arrays of the chart lines according to their X
		/// coordinate. Used only for vertical line charts.
		/// </summary>
		private void SortVertCoords()
		{
			// sort the coordinates.
			for(int i = 0; i < chart.Coordinates.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				for(int j = 0; j < coordinates.Length - 1; j ++)
				{
					for(int k = j + 1; k < coordinates.Length; k++)
					{
						if(coordinates[k].X < coordinates[j].X)
						{
							PointF temp = coordinates[j];
							coordinates[j] = coordinates[k];
							coordinates[k] = temp;
						}
					}
				}
				chart.Coordinates[i] = coordinates;
			}

			// sort chart.Coordinates2
			for(int i = 0; i < chart.Coordinates2.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates2[i];
				for(int j = 0; j < coordinates.Length - 1; j ++)
				{
					for(int k = j + 1; k < coordinates.Length; k++)
					{
						if(coordinates[k].X < coordinates[j].X)
						{
							PointF temp = coordinates[j];
							coordinates[j] = coordinates[k];
							coordinates[k] = temp;
						}
					}
				}
				chart.Coordinates2[i] = coordinates;
			}
		}

		/// <summary>
		/// Sorts the coordinate arrays of the chart lines according to their Y
		/// coordinate.
		/// </summary>
		private void SortHorCoords()
		{
			// sort the coordinates.
			for(int i = 0; i < chart.Coordinates.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates[i];
				for(int j = 0; j < coordinates.Length - 1; j ++)
				{
						for(int k = j + 1; k < coordinates.Length; k++)
						{
							if(coordinates[k].Y > coordinates[j].Y)
							{
								PointF temp = coordinates[j];
								coordinates[j] = coordinates[k];
								coordinates[k] = temp;
							}
						}
				}
				chart.Coordinates[i] = coordinates;
			}

			// sort chart.Coordinates2
			for(int i = 0; i < chart.Coordinates2.Count; i ++)
			{
				PointF[] coordinates = (PointF[])chart.Coordinates2[i];
				for(int j = 0; j < coordinates.Length - 1; j ++)
				{
					for(int k = j + 1; k < coordinates.Length; k++)
					{
						if(coordinates[k].Y > coordinates[j].Y)
						{
							PointF temp = coordinates[j];
							coordinates[j] = coordinates[k];
							coordinates[k] = temp;
						}
					}
				}
				chart.Coordinates2[i] = coordinates;
			}
		}
		#endregion


		#region Depth3D calculations
		/// <summary>
		/// Calculates the additional height and widh for the chart plot.
		/// </summary>
		internal override void AddDepth3DSpace()
		{
			if((((int)chart.LineType & (int)LineChartType.Area ) > 0 )
				|| (((int)chart.LineType & (int)LineChartType.AreaStacked ) > 0 )
				|| (((int)chart.LineType & (int)LineChartType.Horizontal ) > 0 ))
			{
				return;
			}
			chart.distBtwSeriesCalc = chart.DistBtwSeries;
			int seriesCount = 0;

			if((((int)chart.LineType & (int)LineChartType.Line ) > 0) || 
				(((int)chart.LineType & (int)LineChartType.Curve ) > 0))
			{
				seriesCount = chart.Coordinates.Count + chart.summaryValuesHolder.Count + chart.Coordinates2.Count;
			}
			// TimeLine takes priority over the Line/Curve count when both flags are set.
			if((((int)chart.LineType & (int)LineChartType.TimeLine ) > 0))
			{
				seriesCount = chart.Coordinates.Count;
			}
			if(chart.Stacked)
			{
				seriesCount = 1;
			}

			// E.g. Depth3D 10, three series, Offset3D 3, distance 4: 15 + 3 + 2*2 = 22 wide, about
			// 15.6 extra height.
			chart.depth3DSpace = chart.Depth3D/2f*seriesCount;
			if(seriesCount > 0)
			{
				chart.depth3DSpace = chart.depth3DSpace + chart.Offset3D;
			}

			if(seriesCount > 1)
			{
				chart.depth3DSpace = chart.depth3DSpace + (chart.distBtwSeriesCalc/2f)*(seriesCount-1);
			}

			double Angle = Math.Sin(0.785398163397448);
			float deltaHeight = chart.depth3DSpace * (float)Angle;
			if(deltaHeight > 0)
			{
				chart.plotAreaWLabelsRect.Height += deltaHeight;
				// The height grows and the rectangle moves up by the same amount, so its bottom
				// edge stays where it was.
				chart.plotAreaWLabelsRect.Offset(0, -deltaHeight);
			}
			// try to use less width space
			chart.plotAreaWLabelsRect.Width += chart.depth3DSpace;
		}
		#endregion


		/// <summary>
		/// Calculates the size of the data elements on the chart. 
		/// </summary>
		/// <param name="labelsData">
		/// Holds strings consisting of the chart labels. 
		/// </param>
		private void calculateXDataSize(ArrayList labelsData)
		{
			// initialize heights array
			if(chart.XAxisSettings.SingleSeriesLabels)
			{
				// An out-of-range series index leaves xHeights unchanged and reserves no label
				// space.
				if(chart.XAxisSettings.LabelSeriesIndex >= labelsData.Count ||
					chart.XAxisSettings.LabelSeriesIndex < 0)
				{
					return;
				}
				xHeights = new float[1];
			}
			else
			{
				xHeights = new float[labelsData.Count];
			}

			chart.XDataSize.Height = 0;
			for(int i = 0; i < labelsData.Count; i ++)
			{
				if(!chart.XAxisSettings.SingleSeriesLabels 
					|| i == chart.XAxisSettings.LabelSeriesIndex)
				{
					SizeF size = CalculateLongestTextSize(AxisType.XAxis, (ArrayList)labelsData[i]);

					if(chart.XAxisSettings.SingleSeriesLabels)
					{
						xHeights[0] = size.Height;
					}
					else
					{
						xHeights[i] = size.Height;
						if(i > 0)
						{
							// The span is added after xHeights is stored, so xHeights holds the
							// pure text height; calculateYDataSize stores widths that include the
							// span.
							size.Height += chart.XAxisSettings.LabelSpan;
						}
					}

					chart.XDataSize.Height += size.Height;

					if(chart.XDataSize.Width < size.Width)
					{
						chart.XDataSize.Width = size.Width;
					}				
				}
			}

			// add offset the for the X data size if necessary
			if(chart.XDataSize.Height > 0)
			{
				// Marker length and offset are added only when some label height exists.
				chart.XDataSize.Height += chart.XAxisSettings.DivMarkerLength;
				chart.XDataSize.Height += chart.XAxisSettings.LabelOffset;
			}
		}


		/// <summary>
		/// Calculates the size of the data elements on the chart. 
		/// </summary>
		/// <param name="labelsData">
		/// Holds strings consisting of the chart labels. 
		/// </param>
		private void calculateYDataSize(ArrayList labelsData)
		{
			// initialize widths array
			if(chart.YAxisSettings.SingleSeriesLabels)
			{
				if(chart.YAxisSettings.LabelSeriesIndex >= labelsData.Count ||
					chart.YAxisSettings.LabelSeriesIndex < 0)
				{
					return;
				}
				yWidths = new float[1];
			}
			else
			{
				yWidths = new float[labelsData.Count];
			}

			chart.YDataSize.Width = 0;
			for(int i = 0; i < labelsData.Count; i ++)
			{
				if(!chart.YAxisSettings.SingleSeriesLabels || i == chart.YAxisSettings.LabelSeriesIndex)
				{	
					SizeF size = CalculateLongestTextSize(AxisType.YAxis, (ArrayList)labelsData[i]);

					if(chart.YAxisSettings.SingleSeriesLabels)
					{
						yWidths[0] = size.Width;
					}
					else
					{
						if(i > 0)
						{
							size.Width += chart.YAxisSettings.LabelSpan;
						}
						yWidths[i] = size.Width;
					}

					chart.YDataSize.Width += size.Width;

					if(chart.YDataSize.Height < size.Height)
					{
						chart.YDataSize.Height = size.Height;
					}				
				}
			}
			// add offset to the Y data size if necessary
			if(chart.YDataSize.Height > 0)
			{
				chart.YDataSize.Width += chart.YAxisSettings.DivMarkerLength;
				chart.YDataSize.Width += chart.YAxisSettings.LabelOffset;
			}
		}

		internal override void CalculateDataSize(AxisType axisType, ArrayList intervals)
		{
			if(axisType == AxisType.XAxis)
			{
				switch (chart.XAxisSettings.LabelType)
				{
					case AxisLabelType.ChartData: 
						calculateXDataSize(chart.xDataCalc);
						break;
					case AxisLabelType.CustomText:
						calculateXDataSize(chart.xLabelsCalc);
						break;
					default:
						base.CalculateDataSize(AxisType.XAxis, intervals);
						break;
				}
				// Summary labels go on the X axis only when summarizeXData is set, otherwise on
				// the Y axis.
				if(chart.summarizeXData && chart.summaryValuesHolder.Count > 0)
				{
					chart.summarySize = CalculateSummarySize(chart.summaryValuesHolder, true);
					chart.XDataSize.Height += chart.summarySize.Height;
					if(chart.XDataSize.Height > 0)
					{
						chart.XDataSize.Height += chart.XAxisSettings.LabelSpan;
					}
				}

			}
			else if(axisType == AxisType.YAxis)
			{
				switch (chart.YAxisSettings.LabelType)
				{
					case AxisLabelType.ChartData: 
						calculateYDataSize(chart.yDataCalc);
						break;
					case AxisLabelType.CustomText:
						calculateYDataSize(chart.yLabelsCalc);
						break;
					default:
						base.CalculateDataSize(AxisType.YAxis, intervals);
						break;
				}
				if(!chart.summarizeXData && chart.summaryValuesHolder.Count > 0)
				{
					chart.summarySize = CalculateSummarySize(chart.summaryValuesHolder, false);
					chart.YDataSize.Width += chart.summarySize.Width;
					if(chart.YDataSize.Width > 0)
					{
						chart.YDataSize.Width += chart.YAxisSettings.LabelSpan;
					}
				}
			}
			else if(axisType == AxisType.Y2Axis)
			{
				switch (chart.Y2AxisSettings.LabelType)
				{
					case AxisLabelType.ChartData: 
						calculateY2DataSize(chart.y2DataCalc);
						break;
					case AxisLabelType.CustomText:
						calculateY2DataSize(chart.y2LabelsCalc);
						break;
					default:
						base.CalculateDataSize(AxisType.Y2Axis, intervals);
						break;
				}
			}
		}


		/// <summary>
		/// Calculates the Window coordinate of the cartesian x coordinate.
		/// </summary>
		/// <param name="cartCoord">The cartesian coordinate for which the window should be calculated.</param>
		/// <returns>Value in double representing the Window coordinate .</returns>
		private double convrtXCartToWin(double cartCoord)
		{
			if(chart.XAxis_AxisData.Count == 0)
				return 0;
			AxisData LastItem = chart.XAxis_AxisData[chart.XAxis_AxisData.Count - 1] as AxisData;
			AxisData FirstItem = chart.XAxis_AxisData[0] as AxisData;
			// The position runs from the first to the last axis entry. With no entries the result
			// is 0, not the axis start.
			float res = Utilities.calcValuePosition(cartCoord, FirstItem.Number, LastItem.Number, chart.xAxisLengthCalc);
			return chart.XAxis_StartCoord.X + res;
		}


		/// <summary>
		/// Calculates the Window coordinate of the cartesian y coordinate.
		/// </summary>
		/// <param name="cartCoord">The cartesian coordinate for which the window should be calculated.</param>
		/// <returns>Value in double representing the Window coordinate .</returns>
		private double convrtYCartToWin(double cartCoord)
		{
			if(chart.YAxis_AxisData.Count == 0)
				return 0;
			AxisData LastItem = chart.YAxis_AxisData[chart.YAxis_AxisData.Count - 1] as AxisData;
			AxisData FirstItem = chart.YAxis_AxisData[0] as AxisData;
			float res = Utilities.calcValuePosition(cartCoord, FirstItem.Number, LastItem.Number, chart.yAxisLengthCalc);
			// Screen Y is flipped: the cartesian minimum maps to the bottom of the axis.
			return chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc - res;

		}
	}
}
