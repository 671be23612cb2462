using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;


namespace IxvoTran.Charting
{
	/// <summary>
	/// Paints line, area and scatter series for a two-axis chart; each public Draw*Lines method
	/// handles the points on one side of an axis and fixes the order in which 3D depth, shadows,
	/// areas, lines and markers are layered.
	/// </summary>
	internal class LinePainter : AxesPainter
	{
		/// <summary>
		/// Line chart.
		/// </summary>
		LineChart chart;

		/// <summary>
		/// Line type of the chart.
		/// </summary>
		LineTypes lineType;

		/// <summary>
		/// Lines drawn on the chart.
		/// </summary>
		ArrayList lines;

		/// <summary>
		/// Coordinates of origin of X axis.
		/// </summary>
		PointF XAxis_StartCoord;

		/// <summary>
		/// Coordinates of origin of Y axis.
		/// </summary>
		PointF YAxis_StartCoord;

		/// <summary>
		/// GDI graphics.
		/// </summary>
		IxvoTran.Drawing.IGraphics g;

		/// <summary>
		/// Positions of the zero values of the axes.
		/// </summary>
		float offset;

		/// <summary>
		/// Depth of columns in 3D charts.
		/// </summary>
		float depth3D;

		/// <summary>
		/// Distance between the clusters of columns.
		/// </summary>
		float distBtwSeriesCalc;

		/// <summary>
		/// Specifies whether data points are connected with curve or straight lines.
		/// </summary>
		bool curve;

		/// <summary>
		/// Data type of the X axis of the chart.
		/// </summary>
		DataType xDataType;

		/// <summary>
		/// Data type of the Y axis of the chart.
		/// </summary>
		DataType yDataType;

		/// <summary>
		/// Painter of graphic path.
		/// </summary>
		PathOperator pathOperator;

		/// <summary>
		/// Creates new LinePainter instance.
		/// </summary>
		/// <param name="theChart">Chart to be drawn.</param>
		internal LinePainter(LineChart theChart) : base(theChart)
		{
			// Every setting is copied from the chart once, here, so changes made to the chart
			// after construction are not seen by this painter.
			chart = theChart;
			lineType = theChart.LineType;
			lines = theChart.Lines;

			XAxis_StartCoord = theChart.XAxis_StartCoord;
			YAxis_StartCoord = theChart.YAxis_StartCoord;

			g = theChart.ChartGraphics;

			offset = theChart.Offset;
			curve = theChart.Curve;

			depth3D = theChart.Depth3D;
			xDataType = theChart.xDataType;
			yDataType = theChart.yDataType;
			distBtwSeriesCalc = theChart.distBtwSeriesCalc;

			pathOperator = chart.pathOperator;
		}

		/// <summary>
		/// Draws horizontal (paralel to X Axis) lines of data points 
		/// whose values on the y axis are positive.
		/// </summary>
		internal void DrawPosHorLines()
		{
			Line line;

			// used to store the indexes of the drawn points
			ArrayList indexes = new ArrayList(lines.Count);
			// The before and after 3D axis passes are needed whenever any depth effect is on:
			// Line3D, AreaShadow or Area3D.
			bool beforeDraw = false;

			// determine if drawing of "before" graphics (such as 3D Axis, shadow) is needed
			if (((lineType & LineTypes.Line3D) > 0) || ((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Area3D) > 0))
				beforeDraw = true;

			// The grid is painted here only when all Y data is positive; otherwise the
			// negative-side pass paints it.
			if (yDataType == DataType.Positive) 
				DrawPlotAreaWGrid();

			// Initialize indexes
			indexes	= new ArrayList(lines.Count);

			for (int j = 0; j < lines.Count; j ++)
			{
				line = lines[j] as Line;

				ArrayList lineIndexes = new ArrayList(line.Coords.Length);
				for (int i = 0; i < line.Coords.Length; i++)
				{
					// Screen Y grows downward, so points at or above the X axis line are the
					// positive values drawn by this pass.
					if (line.Coords[i].Y <= XAxis_StartCoord.Y)
						lineIndexes.Add(i);
				}
				indexes.Add(lineIndexes);
			}

			// Stacked series share one depth slot: all shadows and 3D strips are drawn first, then
			// every area on top, so later fills are not overlapped by earlier depth faces.
			if (chart.Stacked)
			{
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawHor3DAxis(false, true, 0);
				}

				// draw shadows and 3D lines
				for (int j = 0; j < indexes.Count; j++)
				{
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawHorAreaShadow(indexes[j] as ArrayList, j, false, true);
					// draw 3D Line
					if ((chart.LineType & LineTypes.Line3D) > 0)
						if (curve)
							DrawHorCurve3DCharts(indexes[j] as ArrayList,
												 j);
						else
							DrawHorLine3DCharts(indexes[j] as ArrayList,
												j);
				}
				// draw areas
				for (int j = 0; j < indexes.Count; j++)
				{
					if (((lineType & LineTypes.AreaShadow) > 0) || ((lineType & LineTypes.Area) > 0))
						DrawHorArea(indexes[j] as ArrayList, j);
					if ((chart.LineType & LineTypes.Line) > 0)
						DrawHorLine(indexes[j] as ArrayList, j);
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawHorAreaShadow(indexes[j] as ArrayList, j, false, false);
					if ((lineType & LineTypes.Scatter) > 0)
						chart.scatterPainter.DrawPosHorScatter(j);
				}
				if (indexes.Count > 0)
				{
					if (beforeDraw)
						DrawHor3DAxis(false, false, 0);
				}
			}
			else
			{
				// Side by side, each series is drawn whole, front to back by depth slot, with its
				// own 3D axis slice at (lines.Count - 1) - j, so series 0 sits deepest.
				for (int j = 0; j < indexes.Count; j ++)
				{
					// draw 3D Axis
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawHor3DAxis(false, true, (lines.Count - 1) - j);

					// A series with no points on this side still gets its axis slice, but nothing
					// else.
					if ((indexes[j] as ArrayList).Count > 0)
					{
						if ((lineType & LineTypes.AreaShadow) > 0)
							DrawHorAreaShadow(indexes[j] as ArrayList, j, false, true);
						if ((chart.LineType & LineTypes.Line3D) > 0)
							if (curve)
								DrawHorCurve3DCharts(indexes[j] as ArrayList,
													 j);
							else
								DrawHorLine3DCharts(indexes[j] as ArrayList,
													j);
						if (((lineType & LineTypes.AreaShadow) > 0) || ((lineType & LineTypes.Area) > 0))
							DrawHorArea(indexes[j] as ArrayList, j);
						if ((chart.LineType & LineTypes.Line) > 0)
							DrawHorLine(indexes[j] as ArrayList, j);
						if ((lineType & LineTypes.Scatter) > 0)
							chart.scatterPainter.DrawPosHorScatter(j);
					}
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawHor3DAxis(false, false, (lines.Count - 1) - j);
				}
			}

			if (chart.drawY2Axis)
				DrawY2_3DAxes();
		}

		/// <summary>
		/// Draws vertical (paralel to Y Axis) lines of data points 
		/// whose values on the x axis are negative.
		/// </summary>
		internal void DrawNegVertLines()
		{
			Line line;
			ArrayList indexes = new ArrayList(lines.Count);
			bool beforeDraw = false;

			if (((lineType & LineTypes.Line3D) > 0) || ((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Area3D) > 0))
				beforeDraw = true;

			DrawPlotAreaWGrid();

			for (int j = 0; j < lines.Count; j++)
			{
				line = lines[j] as Line;

				ArrayList lineIndexes = new ArrayList(line.Coords.Length);
				for (int i = 0; i < line.Coords.Length; i++)
				{
					// The negative side includes points up to the Y axis plus offset, so points
					// close to zero can fall on both sides.
					if (line.Coords[i].X <= YAxis_StartCoord.X + offset)
						lineIndexes.Add(i);
				}
				indexes.Add(lineIndexes);
			}

			if (chart.Stacked)
			{
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawVert3DAxis(true, true, 0);
				}

				// draw shadows and 3D lines
				for (int j = 0; j < indexes.Count; j++)
				{
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawVertAreaShadow(indexes[j] as ArrayList, j, true, true);
					// draw 3D Line
					if ((lineType & LineTypes.Line3D) > 0)
						if (curve)
							DrawVertCurve3DCharts(indexes[j] as ArrayList,
												  j);
						else
							DrawVertLine3DCharts(indexes[j] as ArrayList,
												 j);
				}
				// draw areas
				for (int j = 0; j < indexes.Count; j++)
				{
					if (((lineType & LineTypes.Area) > 0) || ((lineType & LineTypes.AreaShadow) > 0))
						DrawVertArea(indexes[j] as ArrayList, j);
					if ((chart.LineType & LineTypes.Line) > 0)
						DrawVertLine(indexes[j] as ArrayList, j);
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawVertAreaShadow(indexes[j] as ArrayList, j, true, false);

					if ((lineType & LineTypes.Scatter) > 0)
						chart.scatterPainter.DrawNegVertScatter(j);
				}
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawVert3DAxis(true, false, 0);
				}
			}
			else
			{
				for (int j = 0; j < indexes.Count; j ++)
				{
					// draw 3D Axis
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawVert3DAxis(true, true, (lines.Count -1) - j);

					if ((indexes[j] as ArrayList).Count > 0)
					{
						if ((lineType & LineTypes.AreaShadow) > 0)
							DrawVertAreaShadow(indexes[j] as ArrayList, j, true, true);
						if ((chart.LineType & LineTypes.Line3D) > 0)
							if (curve)
								DrawVertCurve3DCharts(indexes[j] as ArrayList,
													  j);
							else
								DrawVertLine3DCharts(indexes[j] as ArrayList,
													 j);
						if (((lineType & LineTypes.AreaShadow) > 0) || ((lineType & LineTypes.Area) > 0))
							DrawVertArea(indexes[j] as ArrayList, j);
						if ((chart.LineType & LineTypes.Line) > 0)
							DrawVertLine(indexes[j] as ArrayList, j);
						if ((lineType & LineTypes.Scatter) > 0)
							chart.scatterPainter.DrawNegVertScatter(j);
					}
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawVert3DAxis(true, false, (lines.Count -1) - j);
				}
			}

			// The secondary axis is drawn on this pass only when all X data is negative, so it is
			// drawn once in total.
			if (chart.drawY2Axis)
				if (xDataType == DataType.Negative)
					DrawY2_3DAxes();
		}

		/// <summary>
		/// Draws horizontal (parallel to X Axis) lines of data points 
		/// whose values on the y axis are negative.
		/// </summary>
		internal void DrawNegHorLines()
		{
			Line line;
			ArrayList indexes = new ArrayList(lines.Count);
			bool beforeDraw = false;

			if (((lineType & LineTypes.Line3D) > 0) || ((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Area3D) > 0))
				beforeDraw = true;

			DrawPlotAreaWGrid();

			for (int j = 0; j < lines.Count; j++)
			{
				line = lines[j] as Line;

				ArrayList lineIndexes = new ArrayList(line.Coords.Length);
				for (int i = 0; i < line.Coords.Length; i++)
				{
					// Points at or below the X axis plus offset belong to the negative side; the
					// offset allows overlap with the positive pass near zero.
					if (line.Coords[i].Y >= XAxis_StartCoord.Y + offset)
						lineIndexes.Add(i);
				}
				indexes.Add(lineIndexes);
			}

			if (chart.Stacked)
			{
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawHor3DAxis(true, true, 0);
				}

				// draw shadows and 3D lines
				for (int j = 0; j < indexes.Count; j++)
				{
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawHorAreaShadow(indexes[j] as ArrayList, j, true, true);
					// draw 3D Line
					if ((chart.LineType & LineTypes.Line3D) > 0)
						if (!curve)
							DrawHorLine3DCharts(indexes[j] as ArrayList,
												j);
						else
							DrawHorCurve3DCharts(indexes[j] as ArrayList,
												 j);
				}
				// draw areas
				for (int j = 0; j < indexes.Count; j++)
				{
					if (((lineType & LineTypes.Area) > 0) || ((lineType & LineTypes.AreaShadow) > 0))
						DrawHorArea(indexes[j] as ArrayList, j);
					if ((chart.LineType & LineTypes.Line) > 0)
						DrawHorLine(indexes[j] as ArrayList, j);
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawHorAreaShadow(indexes[j] as ArrayList, j, true, false);
					if ((lineType & LineTypes.Scatter) > 0)
						chart.scatterPainter.DrawNegHorScatter(j);
				}
				if (indexes.Count > 0)
				{
					if (beforeDraw)
						DrawHor3DAxis(true, false, 0);
				}
			}
			else
			{
				for (int j = 0; j < indexes.Count; j ++)
				{
					// draw 3D Axis
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawHor3DAxis(true, true, (lines.Count -1) - j);

					if ((indexes[j] as ArrayList).Count > 0)
					{
						if ((lineType & LineTypes.AreaShadow) > 0)
							DrawHorAreaShadow(indexes[j] as ArrayList, j, true, true);
						if ((chart.LineType & LineTypes.Line3D) > 0)
							if (curve)
								DrawHorCurve3DCharts(indexes[j] as ArrayList,
													 j);
							else
								DrawHorLine3DCharts(indexes[j] as ArrayList, j);
						if (((lineType & LineTypes.AreaShadow) > 0) || ((lineType & LineTypes.Area) > 0))
							DrawHorArea(indexes[j] as ArrayList, j);
						if ((chart.LineType & LineTypes.Line) > 0)
							DrawHorLine(indexes[j] as ArrayList, j);
						if ((lineType & LineTypes.Scatter) > 0)
							chart.scatterPainter.DrawNegHorScatter(j);
					}
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawHor3DAxis(true, false, (lines.Count -1) - j);
				}
			}

			if (chart.drawY2Axis)
				if (xDataType == DataType.Negative)
					DrawY2_3DAxes();
		}

		/// <summary>
		/// Draws vertical (parallel to Y Axis) lines of data points 
		/// whose values on the x axis are positive.
		/// </summary>
		internal void DrawPosVertLines()
		{
			Line line;

			// used to store the indexes of the drawn points
			ArrayList indexes = new ArrayList(lines.Count);
			bool beforeDraw = false;

			// determine if drawing of "before" graphics (such as 3D Axis, shadow) is needed
			if (((lineType & LineTypes.Line3D) > 0) || ((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Area3D) > 0))
				beforeDraw = true;

			if (xDataType == DataType.Positive) 
				DrawPlotAreaWGrid();

			// Initialize indexes
			indexes	= new ArrayList(lines.Count);

			for (int j = 0; j < lines.Count; j ++)
			{
				line = lines[j] as Line;

				ArrayList lineIndexes = new ArrayList(line.Coords.Length);
				for (int i = 0; i < line.Coords.Length; i++)
				{
					if (line.Coords[i].X >= YAxis_StartCoord.X)
						lineIndexes.Add(i);
				}
				indexes.Add(lineIndexes);
			}

			if (chart.Stacked)
			{
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawVert3DAxis(false, true, 0);
				}

				// draw shadows and 3D lines
				for (int j = 0; j < indexes.Count; j++)
				{
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawVertAreaShadow(indexes[j] as ArrayList, j, false, true);
					// draw 3D Line
					if ((chart.LineType & LineTypes.Line3D) > 0)
						if (curve)
							DrawVertCurve3DCharts(indexes[j] as ArrayList,
												  j);
						else
							DrawVertLine3DCharts(indexes[j] as ArrayList,
												 j);
				}
				// draw areas
				for (int j = 0; j < indexes.Count; j++)
				{
					if (((lineType & LineTypes.Area) > 0) || ((lineType & LineTypes.AreaShadow) > 0))
						DrawVertArea(indexes[j] as ArrayList, j);
					if ((chart.LineType & LineTypes.Line) > 0)
						DrawVertLine(indexes[j] as ArrayList, j);
					if ((lineType & LineTypes.AreaShadow) > 0)
						DrawVertAreaShadow(indexes[j] as ArrayList, j, false, false);

					if ((lineType & LineTypes.Scatter) > 0)
						chart.scatterPainter.DrawPosVertScatter(j);
				}
				if (indexes.Count > 0)
				{
					// draw 3d axes
					if (beforeDraw)
						DrawVert3DAxis(false, false, 0);
				}
			}
			else
			{
				for (int j = 0; j < indexes.Count; j ++)
				{
					// draw 3D Axis
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawVert3DAxis(false, true, (lines.Count - 1) - j);
				
					if ((indexes[j] as ArrayList).Count > 0)
					{
						if ((lineType & LineTypes.AreaShadow) > 0)
							DrawVertAreaShadow(indexes[j] as ArrayList, j, false, true);
						if ((chart.LineType & LineTypes.Line3D) > 0)
							if (curve)
								DrawVertCurve3DCharts(indexes[j] as ArrayList,
													  j);
							else
								DrawVertLine3DCharts(indexes[j] as ArrayList,
													 j);
						if (((lineType & LineTypes.Area) > 0) || ((lineType & LineTypes.AreaShadow) > 0))
							DrawVertArea(indexes[j] as ArrayList, j);
						if ((chart.LineType & LineTypes.Line) > 0)
							DrawVertLine(indexes[j] as ArrayList, j);
						if ((lineType & LineTypes.Scatter) > 0)
							chart.scatterPainter.DrawPosVertScatter(j);
					}
					if (beforeDraw && (chart.depth3DSpace > 0f))
						DrawVert3DAxis(false, false, (lines.Count - 1) - j);
				}
			}

			if (chart.drawY2Axis)
				DrawY2_3DAxes();
		}


		// --------------------------------------------------------------------
		// 
		// Method specific for each orientation begins here
		// 
		// --------------------------------------------------------------------

		/// <summary>
		/// Draws horizontal (parallel to X Axis) lines.
		/// </summary>
		/// <param name="indexes">Indexes of the data points that are going to be drawn.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawHorLine(ArrayList indexes, int lineIndex)
		{
			Line line = lines[lineIndex] as Line;
			// sin(45°) ≈ 0.7071 gives the oblique depth direction: moving a point by d right also
			// lifts it by d * 0.7071, so d = 20 raises it about 14.1 pixels.
			float sin = (float)Math.Sin(Math.PI/4);
			bool succeeded = false;

			PointF[] curveCoords = new PointF[indexes.Count];
			float dist = 0f;
			
			// Series are only spread along the depth axis when a 3D or shadow type is set; in
			// stacked mode every series shares depth slot 0.
			if (((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Line3D) > 0))
			{
				int seriesIndex = lines.Count - 1 - lineIndex;
				if (chart.Stacked)
					seriesIndex = 0;

				// The step per series is half of (column depth + gap); Offset3D is added once. With
				// depth3D 20, gap 10, Offset3D 0 and series 2 the shift is 2 * 15 = 30 on X and
				// about 21.2 up on Y.
				dist = (depth3D + distBtwSeriesCalc)/2;
				dist *= seriesIndex;
				dist += chart.Offset3D;
			}

			for (int i = 0; i < indexes.Count; i++)
			{
				PointF p = line.Coords[(int)indexes[i]];
				p.X += dist;
				p.Y -= dist * sin;

				curveCoords[i] = p;
			}

			// A path needs at least two points; with fewer nothing is drawn and false is returned.
			if (curveCoords.Length > 1)
			{
				GraphicsPath path = new GraphicsPath();

				if (curve)
					path.AddCurve(curveCoords);
				else
					path.AddLines(curveCoords);

				// The path operator's result is the return value; a null brush means the path is
				// only stroked, not filled.
				succeeded = pathOperator(path, null, line.Pen);

				// release
				path.Dispose();
			}

			return succeeded;
		}

		/// <summary>
		/// Draws vertical (parallel to Y Axis) lines.
		/// </summary>
		/// <param name="indexes">Indexes of the data points that are going to be drawn.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawVertLine(ArrayList indexes, int lineIndex)
		{
			bool succeeded = false;
			Line line = lines[lineIndex] as Line;
			float sin = (float)Math.Sin(Math.PI/4);

			PointF[] curveCoords = new PointF[indexes.Count];
			float dist = 0f;

			// As in DrawHorLine, Offset3D is added once here rather than multiplied by the series
			// index.
			if (((lineType & LineTypes.AreaShadow) > 0) ||
				((lineType & LineTypes.Line3D) > 0))
			{
				int seriesIndex = (lines.Count - 1) - lineIndex;
				if (chart.Stacked)
					seriesIndex = 0;
				dist = (depth3D + distBtwSeriesCalc)/2;
				dist *= seriesIndex;
				dist += chart.Offset3D;
			}

			for (int i = 0; i < indexes.Count; i++)
			{
				PointF p = line.Coords[(int)indexes[i]];
				p.X += dist;
				p.Y -= dist * sin;

				curveCoords[i] = p;
			}

			if (curveCoords.Length > 1)
			{
				GraphicsPath path = new GraphicsPath();

				if (curve)
					path.AddCurve(curveCoords);
				else
					path.AddLines(curveCoords);

				succeeded = pathOperator(path, null, line.Pen);

				// release
				path.Dispose();
			}

			return succeeded;
		}

		/// <summary>
		/// Draws horizontal (parallel to X Axis) area (shaped line graph).
		/// </summary>
		/// <param name="lineIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawHorArea(ArrayList lineIndexes, int lineIndex)
		{
			Line line = lines[lineIndex] as Line;
			bool succeeded = false;

			PointF[] pts = new PointF[lineIndexes.Count];
			PointF start = PointF.Empty, end = PointF.Empty;
			int i;
			for (i = 0; i < lineIndexes.Count; i++)
				pts[i] = line.Coords[(int)lineIndexes[i]];

			float sin = (float)Math.Sin(Math.PI/4);

			// the distance which we should add to the each point
			float dist = 0f;

			int seriesIndex;
			// Only AreaShadow shifts the area into depth; Line3D alone leaves the fill at the
			// front plane while the 3D strips are shifted.
			if ((lineType & LineTypes.AreaShadow) > 0)
			{
				seriesIndex = (lines.Count - 1) - lineIndex;
				if (chart.Stacked)
					seriesIndex = 0;
				dist = (depth3D + distBtwSeriesCalc)/2;
				dist *= seriesIndex;
				dist += chart.Offset3D;
			}

			int j;
			for (j = 0; j < pts.Length; j++)
			{
				pts[j].X += dist;
				pts[j].Y -= dist * sin;
			}

			if (pts.Length > 0)
			{
				// The fill is closed back to the Y axis at the first and last point's height, so
				// the area spans between the series and the vertical axis.
				start = new PointF(YAxis_StartCoord.X + dist, pts[0].Y);
				end = new PointF(YAxis_StartCoord.X + dist, pts[pts.Length - 1].Y);
			}

			// Create graphics path which will be filled with brush
			GraphicsPath path = new GraphicsPath();

			// Add first point

			if (pts.Length > 0)
				path.AddLine(start, pts[0]);

			//Add middle points
			if (curve && (pts.Length > 1))
				path.AddCurve(pts);
			else
				path.AddLines(pts);

			// Add last point
			if (pts.Length > 0)
				path.AddLine(pts[pts.Length - 1], end);

			// Fill Area
			succeeded = pathOperator(path, line.Brush, line.Pen);

			// release
			path.Dispose();

			return succeeded;
		}

		/// <summary>
		/// Draws vertical (parallel to Y Axis) area (shaped line graph).
		/// </summary>
		/// <param name="lineIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawVertArea(ArrayList lineIndexes, int lineIndex)
		{
			bool succeeded = false;
			Line line = lines[lineIndex] as Line;
			PointF[] dataPoints = new PointF[lineIndexes.Count];

			float sin = (float)Math.Sin(Math.PI/4);

			if (lineIndexes.Count == 0)
				return succeeded;

			// Create graphics path which will be filled with brush
			GraphicsPath path = new GraphicsPath();
			// An empty index list returns above, so lineIndexes[0] is safe to read here.
			PointF start = new PointF(line.Coords[(int)lineIndexes[0]].X, XAxis_StartCoord.Y);
			PointF end = new PointF(line.Coords[(int)lineIndexes[lineIndexes.Count - 1]].X, XAxis_StartCoord.Y);

			int i;
			for (i = 0; i < lineIndexes.Count; i++)
				dataPoints[i] = line.Coords[(int)lineIndexes[i]];

			// The distance which we should add to all points.
			float dist = 0f;

			if ((lineType & LineTypes.AreaShadow) > 0)
			{
				int seriesIndex = (lines.Count - 1) - lineIndex;
				if (chart.Stacked)
					seriesIndex = 0;
				dist = (depth3D + distBtwSeriesCalc)/2;
				dist *= seriesIndex;
				dist += chart.Offset3D;
			}

			// Add distance
			if (dist > 0f)
			{
				start.X += dist;
				start.Y -= dist * sin;
				end.X += dist;
				end.Y -= dist * sin;

				for (int j = 0; j < dataPoints.Length; j++)
				{
					dataPoints[j].X += dist;
					dataPoints[j].Y -= dist * sin;
				}
			}

			// Add first point
			if (dataPoints.Length > 0)
				path.AddLine(start, dataPoints[0]);

			//Add middle points
			if (curve && (dataPoints.Length > 1))
				path.AddCurve(dataPoints);
			else
				path.AddLines(dataPoints);

			// Add last point
			if (lineIndexes.Count > 0)
				path.AddLine(dataPoints[dataPoints.Length - 1], end);

			// Fill Area
			succeeded = pathOperator(path, line.Brush, line.Pen);

			// release
			path.Dispose();
			
			return succeeded;
		}

		/// <summary>
		/// Draws horizontal (parallel to X Axis) lines as 3D columns.
		/// </summary>
		/// <param name="pointIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawHorLine3DCharts(ArrayList pointIndexes, int lineIndex)
		{
			bool succeeded = false;
			bool curveSucceeded = false;
			Line line = lines[lineIndex] as Line;

			PointF[] parallelLines;
			float sin = (float)Math.Sin(Math.PI/4);

			int seriesIndex = (lines.Count - 1) - lineIndex;
			if (chart.Stacked)
				seriesIndex = 0;

			float dist = seriesIndex * (depth3D + distBtwSeriesCalc)/2;
			dist += chart.Offset3D;

			// A translucent black (alpha 100) overlay darkens a face after it is filled with the
			// series brush, giving it a shaded look.
			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			// Each neighbouring pair of points becomes one parallelogram: front edge at the series
			// depth, back edge depth3D / 2 further along the 45° direction.
			for (int j = 0; j < (pointIndexes.Count - 1); j++)
			{
				// index of first point
				int startIndex = (int)pointIndexes[j];
				// index of second point
				int endIndex = (int)pointIndexes[j + 1];

				parallelLines = new PointF[4];

				parallelLines[0] = line.Coords[startIndex];
				parallelLines[3] = line.Coords[endIndex];

				parallelLines[0].X += dist;
				parallelLines[0].Y -= dist * sin;
				parallelLines[3].X += dist;
				parallelLines[3].Y -= dist * sin;

				// count point on the 3d axis
				parallelLines[1] = new PointF(parallelLines[0].X + depth3D / 2, 
					parallelLines[0].Y - depth3D / 2 * sin);
				parallelLines[2] = new PointF(parallelLines[3].X + depth3D / 2, 
					parallelLines[3].Y - depth3D / 2 * sin);

				// draw polygon
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(parallelLines);
				curveSucceeded = pathOperator(path, line.Brush, line.Pen);
				if (curveSucceeded) succeeded = true;

				// draw shadow
				if (parallelLines[0].X < parallelLines[3].X)
					pathOperator(path, brush, null);

				// release
				path.Dispose();
			}

			return succeeded;
		}

		/// <summary>
		/// Draws horizontal (parallel to X Axis) curved lines as 3D columns.
		/// </summary>
		/// <param name="pointIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawHorCurve3DCharts(ArrayList pointIndexes,
										   int lineIndex)
		{
			bool succeeded = false;
			
			// A curve needs at least two points, so shorter lists draw nothing and return false.
			if (pointIndexes.Count < 2)
				return false;

			Line line = lines[lineIndex] as Line;
			
			float sin = (float)Math.Sin(Math.PI/4);
			int seriesIndex = (lines.Count - 1) - lineIndex;
			if (chart.Stacked)
				seriesIndex = 0;

			float dist = seriesIndex * (depth3D + distBtwSeriesCalc)/2;
			dist += chart.Offset3D;

			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			PointF[] lowerCurve = new PointF[pointIndexes.Count];
			PointF[] upperCurve = new PointF[pointIndexes.Count];

			for (int j = 0; j < pointIndexes.Count; j++)
			{
				int index = (int)pointIndexes[j];
				upperCurve[j] = line.Coords[index];
				upperCurve[j].X += dist;
				upperCurve[j].Y -= dist * sin;

				lowerCurve[j] = new PointF(upperCurve[j].X + depth3D / 2, 
										   upperCurve[j].Y - depth3D / 2 * sin);
			}

			GraphicsPath path = new GraphicsPath();

			path.StartFigure();
			path.AddCurve(upperCurve);
			// The front curve is reversed so that, after joining to the back curve, the outline
			// runs around the ribbon instead of zig-zagging.
			path.Reverse();

			path.AddLine(upperCurve[0], lowerCurve[0]);
			path.AddCurve(lowerCurve);

			path.CloseFigure();

			succeeded = pathOperator(path, line.Brush, line.Pen);
			// The translucent overlay is applied over the whole ribbon, unlike the straight
			// version, which shades only some segments.
			pathOperator(path, brush, null);

			// release
			path.Dispose();

			return succeeded;
		}

		/// <summary>
		/// Draws the 3D shadow of the area of horizontal (parallel to X Axis) lines.
		/// In order to achieve correct result this method have to be called two times -
		/// before and after the points that form what should be substracted are drawn.
		/// </summary>
		/// <param name="indexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <param name="negative">Specifies if the drawn items are on the negative part of Y Axis.</param>
		/// <param name="beforeDrawing">Specifies if the shadow is drawn before or after the 
		/// drawing of the data points.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawHorAreaShadow(ArrayList indexes, int lineIndex, bool negative,
										bool beforeDrawing)
		{
			bool succeeded = false, curveSucceeded = false;
			// Each pass draws a subset of faces: before the data the start cap, end cap and 3D
			// strip; after the data only the closing face, and only when stacked, so it lands
			// above the areas of earlier series.
			bool draw2 = false, draw4 = false, draw5 = false, draw6 = false;
			if (beforeDrawing)
			{
				draw2 = true;
				draw4 = true;
				draw6 = true;

				if (!chart.Stacked)
					draw5 = true;
			}
			else
			{
				if (chart.Stacked)
					draw5 = true;
			}

			// to ensure that you will not draw negative or positive part
			// of the axes
			if (chart.yDataType == DataType.Positive && !negative)
				draw6 = false;

			if (chart.yDataType == DataType.Positive)
			{
				if (negative)
					draw5 = false;
			}

			Line line = lines[lineIndex] as Line;
			float sin = (float)Math.Sin(Math.PI/4);

			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));
			IxvoTran.Drawing.Pen _3dLinePen = new IxvoTran.Drawing.Pen(brush);

			int seriesIndex = 0;
			// Here the depth spread applies only for AreaShadow without stacking, but Offset3D is
			// still added in every case.
			if (((lineType & LineTypes.AreaShadow) > 0) && !(chart.Stacked))
				seriesIndex = (lines.Count - 1) - lineIndex;
			float dist = (depth3D + distBtwSeriesCalc)/2;
			dist *= seriesIndex;
			dist += chart.Offset3D;

			PointF[] pts;

			// the shadow between the
			// beginning of the y axis and the first point
			if (indexes.Count > 0)
			{
				if (draw4)
				{
					pts = new PointF[4];

					pts[0] = new PointF(YAxis_StartCoord.X, line.Coords[(int)indexes[0]].Y);
					pts[3] = new PointF(YAxis_StartCoord.X, line.Coords[(int)indexes[indexes.Count - 1]].Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[3].X += dist;
					pts[3].Y -= dist * sin;

					pts[1] = new PointF(pts[0].X + depth3D / 2, 
										pts[0].Y - depth3D / 2 * sin);
					pts[2] = new PointF(pts[3].X + depth3D / 2, 
										pts[3].Y - depth3D / 2 * sin);

					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					// Each face is first filled with the series brush and then darkened with the
					// translucent overlay and outline.
					pathOperator(path, line.Brush, null);
					curveSucceeded = pathOperator(path, brush, _3dLinePen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}

			// the shadow between the
			// end of the axis and the last point
			if (indexes.Count > 0)
			{
				if (draw6)
				{
					pts = new PointF[4];

					pts[1] = line.Coords[(int)indexes[0]];
					pts[0] = new PointF(YAxis_StartCoord.X, pts[1].Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[1].X += dist;
					pts[1].Y -= dist * sin;

					pts[2] = new PointF(pts[1].X + depth3D / 2, 
						pts[1].Y - depth3D / 2 * sin);
					pts[3] = new PointF(pts[0].X + depth3D / 2, 
						pts[0].Y - depth3D / 2 * sin);
					
					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					pathOperator(path, line.Brush, null);
					curveSucceeded = pathOperator(path, brush, _3dLinePen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}
			
			// Draw 3d line connecting all data points.
			if (curve && (indexes.Count > 1) && (draw2 != false))
			{
				curveSucceeded = DrawHorCurve3DCharts(indexes, lineIndex);
				if (curveSucceeded) succeeded = true;
			}
			else
			{
				if (draw2)
				{
					curveSucceeded = DrawHorLine3DCharts(indexes, lineIndex);
					if (curveSucceeded) succeeded = true;
				}
			}

			if (indexes.Count > 0)
			{
				if (draw5)
				{
					pts = new PointF[4];

					pts[0] = line.Coords[(int)indexes[indexes.Count - 1]];
					pts[1] = new PointF(YAxis_StartCoord.X, pts[0].Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[1].X += dist;
					pts[1].Y -= dist * sin;

					pts[2] = new PointF(pts[1].X + depth3D / 2, 
						pts[1].Y - depth3D / 2 * sin);
					pts[3] = new PointF(pts[0].X + depth3D / 2, 
						pts[0].Y - depth3D / 2 * sin);

					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					curveSucceeded = pathOperator(path, line.Brush, line.Pen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Draws the 3D shadow of the area of vertical (parallel to Y Axis) lines.
		/// In order to achieve correct result this method have to be called two times -
		/// before and after the points that form what should be substracted are drawn.
		/// </summary>
		/// <param name="indexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <param name="negative">Specifies if the drawn items are on the negative part of Y Axis.</param>
		/// <param name="beforeDrawing">Specifies if the shadow is drawn before or after the 
		/// drawing of the data points.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawVertAreaShadow(ArrayList indexes, int lineIndex, bool negative,
										 bool beforeDrawing)
		{
			bool succeeded = false, curveSucceeded = false;
			bool draw2 = false, draw4 = false, draw5 = false, draw6 = false;
			if (beforeDrawing)
			{
				draw2 = true;
				draw6 = true;
				draw4 = true;

				if (!chart.Stacked)
					draw5 = true;
			}
			else
			{
				if (chart.Stacked)
					draw5 = true;
			}

			// For vertical lines the axis test uses X data, and it is the draw4 face, not draw6,
			// that is suppressed on the positive side.
			if (chart.xDataType == DataType.Positive && !negative)
				draw4 = false;

			if (chart.xDataType == DataType.Positive)
			{
				if (negative)
					draw5 = false;
			}

			Line line = lines[lineIndex] as Line;
			float sin = (float)Math.Sin(Math.PI/4);

			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));
			IxvoTran.Drawing.Pen _3dLinePen = new IxvoTran.Drawing.Pen(brush);

			float dist = 0f;
			// Depth is spread only for AreaShadow; with plain Line3D this shadow uses dist 0,
			// while the 3D strips it calls still shift by series.
			if (((lineType & LineTypes.AreaShadow) > 0))
			{
				int seriesIndex = (lines.Count - 1) - lineIndex;
				if (chart.Stacked)
					seriesIndex = 0;
				dist = (depth3D + distBtwSeriesCalc)/2;
				dist *= seriesIndex;
				dist += chart.Offset3D;
			}

			PointF[] pts;

			// the shadow between the
			// beginning of the x axis and the first point
			if (indexes.Count > 0)
			{
				if (draw6)
				{
					pts = new PointF[4];

					pts[0] = new PointF(line.Coords[(int)indexes[0]].X, XAxis_StartCoord.Y);
					pts[3] = new PointF(line.Coords[(int)indexes[indexes.Count - 1]].X, XAxis_StartCoord.Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[3].X += dist;
					pts[3].Y -= dist * sin;

					pts[1] = new PointF(pts[0].X + depth3D / 2, 
										pts[0].Y - depth3D / 2 * sin);
					pts[2] = new PointF(pts[3].X + depth3D / 2, 
										pts[3].Y - depth3D / 2 * sin);

					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					pathOperator(path, line.Brush, null);
					curveSucceeded = pathOperator(path, brush, _3dLinePen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}

			// the shadow between the
			// end of the axis and the last point
			if (indexes.Count > 0)
			{
				if (draw4)
				{
					pts = new PointF[4];

					pts[1] = line.Coords[(int)indexes[0]];
					pts[0] = new PointF(pts[1].X, XAxis_StartCoord.Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[1].X += dist;
					pts[1].Y -= dist * sin;

					pts[2] = new PointF(pts[1].X + depth3D / 2, 
						pts[1].Y - depth3D / 2 * sin);
					pts[3] = new PointF(pts[0].X + depth3D / 2, 
						pts[0].Y - depth3D / 2 * sin);
					
					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					pathOperator(path, line.Brush, null);
					curveSucceeded = pathOperator(path, brush, _3dLinePen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}
			
			// Draw 3d line connecting all data points.
			if (curve && (indexes.Count > 1) && (draw2 != false))
			{
				curveSucceeded = DrawVertCurve3DCharts(indexes, lineIndex);
				if (curveSucceeded) succeeded = true;
			}
			else
			{
				if (draw2)
				{
					curveSucceeded = DrawVertLine3DCharts(indexes, lineIndex);
					if (curveSucceeded) succeeded = true;
				}
			}

			if (indexes.Count > 0)
			{
				if (draw5)
				{
					pts = new PointF[4];

					pts[0] = line.Coords[(int)indexes[indexes.Count - 1]];
					pts[1] = new PointF(pts[0].X, XAxis_StartCoord.Y);

					pts[0].X += dist;
					pts[0].Y -= dist * sin;
					pts[1].X += dist;
					pts[1].Y -= dist * sin;

					pts[2] = new PointF(pts[1].X + depth3D / 2, 
						pts[1].Y - depth3D / 2 * sin);
					pts[3] = new PointF(pts[0].X + depth3D / 2, 
						pts[0].Y - depth3D / 2 * sin);

					// draw polygon
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(pts);
					curveSucceeded = pathOperator(path, line.Brush, line.Pen);
					if (curveSucceeded) succeeded = true;

					// release
					path.Dispose();
				}
			}

			return succeeded;
		}

		/// <summary>
		/// Draws vertical (parallel to Y Axis) lines as 3D columns.
		/// </summary>
		/// <param name="pointIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawVertLine3DCharts(ArrayList pointIndexes, int lineIndex)
		{
			bool succeeded = false;
			bool curveSucceeded = false;
			Line line = lines[lineIndex] as Line;

			PointF[] parallelLines;
			float sin = (float)Math.Sin(Math.PI/4);

			int seriesIndex = (lines.Count - 1) - lineIndex;
			if (chart.Stacked)
				seriesIndex = 0;

			float dist = seriesIndex * (depth3D + distBtwSeriesCalc)/2;
			dist += chart.Offset3D;

			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			for (int j = 0; j < (pointIndexes.Count - 1); j++)
			{
				// index of first point
				int startIndex = (int)pointIndexes[j];
				// index of second point
				int endIndex = (int)pointIndexes[j + 1];

				parallelLines = new PointF[4];

				parallelLines[0] = line.Coords[startIndex];
				parallelLines[3] = line.Coords[endIndex];

				parallelLines[0].X += dist;
				parallelLines[0].Y -= dist * sin;
				parallelLines[3].X += dist;
				parallelLines[3].Y -= dist * sin;

				// Count point on the 3d axis
				parallelLines[1] = new PointF(parallelLines[0].X + depth3D / 2, 
					parallelLines[0].Y - depth3D / 2 * sin);
				parallelLines[2] = new PointF(parallelLines[3].X + depth3D / 2, 
					parallelLines[3].Y - depth3D / 2 * sin);

				// Draw polygon.
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(parallelLines);
				curveSucceeded = pathOperator(path, line.Brush, line.Pen);
				if (curveSucceeded) succeeded = true;

				// Draw shadow.
				if (parallelLines[0].Y > parallelLines[3].Y)
					pathOperator(path, brush, null);

				// release
				path.Dispose();
			}

			return succeeded;
		}

		/// <summary>
		/// Draws vertical (parallel to Y Axis) curved lines as 3D columns.
		/// </summary>
		/// <param name="pointIndexes">Indexes of the data points to draw.</param>
		/// <param name="lineIndex">Index of the line in the chart linear data source.</param>
		/// <returns>True if the drawing operation was successful.</returns>
		internal bool DrawVertCurve3DCharts(ArrayList pointIndexes, int lineIndex)
		{
			bool succeeded = false;
			
			if (pointIndexes.Count < 2)
				return false;

			Line line = lines[lineIndex] as Line;

			PointF[] lowerCurve;
			PointF[] upperCurve;

			float sin = (float)Math.Sin(Math.PI/4);
			
			int seriesIndex = (lines.Count - 1) - lineIndex;
			if (chart.Stacked)
				seriesIndex = 0;
			
			float dist = seriesIndex * (depth3D + distBtwSeriesCalc)/2;
			dist += chart.Offset3D;

			IxvoTran.Drawing.Brush brush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			lowerCurve = new PointF[pointIndexes.Count];
			upperCurve = new PointF[pointIndexes.Count];

			for (int j = 0; j < pointIndexes.Count; j++)
			{
				int index = (int)pointIndexes[j];
				upperCurve[j] = line.Coords[index];
				upperCurve[j].X += dist;
				upperCurve[j].Y -= dist * sin;
				
				lowerCurve[j].X = upperCurve[j].X + depth3D / 2;
				lowerCurve[j].Y = upperCurve[j].Y - depth3D / 2 * sin;
			}

			// Draw polygon.
			GraphicsPath path = new GraphicsPath();
			path.AddCurve(upperCurve);
			path.Reverse();

			path.AddLine(upperCurve[0], lowerCurve[0]);

			path.AddCurve(lowerCurve);

			// This version closes the figure with an explicit line from the back curve's last
			// point to the front curve's last point instead of CloseFigure.
			path.AddLine(lowerCurve[lowerCurve.Length - 1], upperCurve[upperCurve.Length - 1]);

			succeeded = pathOperator(path, line.Brush, line.Pen);

			// Draw shadow.
			pathOperator(path, brush, null);

			// release
			path.Dispose();

			return succeeded;
		}
	}
}
