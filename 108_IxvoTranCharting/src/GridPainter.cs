/*
 * Paints the grid of an AxesChart in its 3D form: filled stripes between grid lines, the grid
 * lines themselves, the back-plane grid, extra lines stepped across the depth, and custom grid
 * labels with bracket pointers. Every method reads its geometry and the Graphics g from the one
 * chart passed to the constructor, and keeps nothing between calls. That geometry includes
 * xGridCoords, yGridCoords, the axis start points, axesCrossPoint, Depth3D, Offset3D, depth3DSpace
 * and the axis lengths. Depth is an oblique projection: a point pushed d pixels back moves d right
 * and d·sin 45° up. Styles come from getGridBrush and getGridPen, and DrawXGridAxis, DrawYGridAxis
 * and DrawY2GridAxis each end by calling the private routine for their stepped depth lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Charting.Labels;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Holds only the chart reference; each method recomputes its offsets from the chart's current
	/// values at paint time rather than caching them here.
	/// </summary>
	internal class GridPainter
	{
		/// <summary>
		/// Chart whose coordinate lists, 3D settings, styles and Graphics g every method reads;
		/// assigned once in the constructor and never replaced.
		/// </summary>
		private AxesChart chart;

		internal GridPainter(AxesChart theChart)
		{
			this.chart = theChart;
		}

		#region --- 3D methods ----
		/// <summary>
		/// Draws the grid stripes for the y2 axis.
		/// </summary>
		internal void DrawY2GridStripeAxis()
		{
			// sin 45° ≈ 0.7071: pushing a point d pixels into the depth adds d to X and subtracts
			// 0.7071·d from Y; every method below uses the same factor.
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			float suma = 0;

			// One stripe per pair of neighbouring y grid coordinates, so n coordinates give n − 1
			// stripes and fewer than two give none.
			for (int i = 0; i < chart.yGridCoords.Count - 1; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i];
				PointF sp1 = (PointF)chart.yGridCoords[i + 1];

				// Abs makes the stripe height independent of whether the list runs up or down the
				// screen.
				suma = Math.Abs(sp1.Y - sp0.Y);

				PointF[] ps = new PointF[4];
				// Parallelogram in the depth plane at the Y2 axis, from the axis out to the full
				// depth. Example: sp0.Y 200, sp1.Y 150, Y2 start X 400, depth3DSpace 20: suma 50,
				// corners (400,200), (400,150), (420,135.86), (420,185.86).
				ps[0] = new PointF(chart.Y2Axis_StartCoord.X, sp0.Y);
				ps[1] = new PointF(chart.Y2Axis_StartCoord.X, sp0.Y - suma);
				ps[2] = new PointF(chart.Y2Axis_StartCoord.X +
					chart.depth3DSpace, ps[1].Y - chart.depth3DSpace * suw);
				ps[3] = new PointF(ps[2].X, ps[2].Y + suma);

				// Bounds handed to CreateGdiBrush; with the numbers above they are (400, 135.86)
				// sized 20 × 64.14, enclosing all four corners.
				PointF pt = new PointF(chart.Y2Axis_StartCoord.X,
					sp0.Y - suma - (chart.depth3DSpace * suw));
				RectangleF rect = new RectangleF(
					pt, new SizeF(chart.depth3DSpace, suma + chart.depth3DSpace * suw));

				// Y2 stripes share yGridCoords, so they ask for the y-axis style of band i; a null
				// brush leaves that band unfilled.
				IxvoTran.Drawing.Brush z =
					getGridBrush(i, AxisType.YAxis);
				if (z != null)
				{
					// Each GDI brush is made for one stripe's bounds and disposed right after the
					// fill.
					System.Drawing.Brush brush = z.CreateGdiBrush(rect);
					chart.g.FillPolygon(brush, ps);
					brush.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws the grid stripes for the y volume axis.
		/// </summary>
		/// <param name="bottomPart">
		/// The bottom part.
		/// </param>
		internal void DrawYGridStripeAxis(bool bottomPart,
			int startIndex, int endIndex)
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			float suma = 0;
			float top = 0;
			float pyi = 0;

			// Depth offset of the band's start edge for series index startIndex: half Depth3D per
			// index, plus Offset3D, plus half the series gap for each index past the first.
			// Example: Depth3D 20, Offset3D 5, distBtwSeriesCalc 10, startIndex 2 gives 20 + 5 + 5
			// = 30.
			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			if (startIndex > 1)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			// The end offset gets Offset3D only when endIndex is above 0, so endIndex 0 yields 0,
			// which is the axis itself.
			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);

			for (int i = 0; i < chart.yGridCoords.Count - 1; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i];

				// bottomPart picks bands whose first line lies below the cross point (larger
				// screen Y); the top pass uses <=, so a band starting exactly at the cross Y is
				// drawn only there.
				if ((bottomPart &&
					sp0.Y > chart.axesCrossPoint.Y) ||
					(!bottomPart &&
					 sp0.Y <= chart.axesCrossPoint.Y))
				{
					PointF sp1 = (PointF)chart.yGridCoords[i + 1];

					suma = Math.Abs(sp1.Y - sp0.Y);

					PointF[] ps = new PointF[4];

					// ps[0] and ps[1] sit at the end depth, ps[2] and ps[3] at the start depth,
					// each shifted right by its offset and up by offset·suw; both edges span the
					// band height suma.
					top = endCoordOffset;
					pyi = top * suw;

					ps[0] = new PointF(chart.YAxis_StartCoord.X + top,
						sp0.Y - pyi);
					ps[1] = new PointF(ps[0].X, ps[0].Y - suma);

					top = startCoordOffset;
					pyi = top * suw;

					ps[2] = new PointF(chart.YAxis_StartCoord.X + top,
						sp0.Y - pyi - suma);
					ps[3] = new PointF(chart.YAxis_StartCoord.X + top,
						sp0.Y - pyi);

					// The brush bounds use the full depth3DSpace, not the start/end offsets, so
					// they may extend beyond the polygon.
					PointF pt = new PointF(chart.YAxis_StartCoord.X,
						sp0.Y - suma - (chart.depth3DSpace * suw));
					RectangleF rect = new RectangleF(
						pt, new SizeF(chart.depth3DSpace, suma + chart.depth3DSpace * suw));

					IxvoTran.Drawing.Brush z =
						getGridBrush(i, AxisType.YAxis);
					if (z != null)
					{
						System.Drawing.Brush brush = z.CreateGdiBrush(rect);
						chart.g.FillPolygon(brush, ps);
						brush.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Draws the grid stripes for the x volume axis.
		/// </summary>
		/// <param name="leftPart">
		/// The left part.
		/// </param>
		internal void DrawXGridStripeAxis(bool leftPart,
			int startIndex, int endIndex)
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			float suma = 0;
			float top = 0;
			float pyi = 0;

			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			if (startIndex > 1)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);

			for (int i = 0; i < chart.xGridCoords.Count - 1; i++)
			{
				PointF sp0 = (PointF)chart.xGridCoords[i];

				// The left-part test uses a strict < while the other uses >=, so a band starting
				// exactly at the cross X is drawn only in the right pass.
				if ((leftPart &&
					sp0.X < chart.axesCrossPoint.X) ||
					(!leftPart &&
					 sp0.X >= chart.axesCrossPoint.X))
				{
					PointF sp1 = (PointF)chart.xGridCoords[i + 1];

					// Here suma is the band width along X.
					suma = Math.Abs(sp1.X - sp0.X);

					PointF[] ps = new PointF[4];

					top = endCoordOffset;
					pyi = top * suw;

					// Polygon for x band i at the x axis height: ps[0] and ps[1] at the end depth,
					// ps[2] and ps[3] at the start depth, each moved right by its offset and up by
					// offset·suw.
					ps[0] = new PointF(sp0.X + top,
						chart.XAxis_StartCoord.Y - pyi);
					ps[1] = new PointF(ps[0].X + suma, ps[0].Y);
					top = startCoordOffset;
					pyi = top * suw;

					ps[2] = new PointF(sp0.X + top + suma, chart.XAxis_StartCoord.Y - pyi);
					ps[3] = new PointF(sp0.X + top, chart.XAxis_StartCoord.Y - pyi);

					// Brush bounds run from sp0.X across suma plus the full depth, and from the x
					// axis up by depth3DSpace·suw.
					PointF pt = new PointF(sp0.X, chart.XAxis_StartCoord.Y -
						(chart.depth3DSpace * suw));
					RectangleF rect = new RectangleF(
						pt, new SizeF(suma + chart.depth3DSpace, chart.depth3DSpace * suw));

					IxvoTran.Drawing.Brush z =
						getGridBrush(i, AxisType.XAxis);
					if (z != null)
					{
						System.Drawing.Brush brush = z.CreateGdiBrush(rect);
						chart.g.FillPolygon(brush, ps);
						brush.Dispose();
					}
				}
			}
		}


		/// <summary>
		/// Draws the grid lines for the x volume axis.
		/// </summary>
		/// <param name="leftPart">
		/// The left part.
		/// </param>
		internal void DrawXGridAxis(bool leftPart,
			int startIndex, int endIndex)
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			// Same start/end depth formula as the stripe methods, so a band's lines and stripe use
			// the same depth range.
			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			if (startIndex > 1)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);

			// Lines use every coordinate, unlike the stripes, which use pairs.
			for (int i = 0; i < chart.xGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.xGridCoords[i];
				// Only X is taken from the list; Y is pinned to the x axis so each line starts on
				// it.
				sp0.Y = chart.XAxis_StartCoord.Y;
				// Both tests are strict, so a grid line exactly at the y axis X is drawn in
				// neither pass.
				if ((leftPart && sp0.X <
					chart.YAxis_StartCoord.X) ||
					(!leftPart && sp0.X >
					 chart.YAxis_StartCoord.X))
				{
					// sp1 is a copy of the struct, so shifting sp0 leaves it alone; the line runs
					// from the start depth to the end depth. Example: X 100 at axis Y 300, start
					// 30, end 0: (130, 278.79) to (100, 300).
					PointF sp1 = sp0;
					sp0.X += startCoordOffset;
					sp0.Y -= startCoordOffset * suw;

					sp1.X += endCoordOffset;
					sp1.Y -= endCoordOffset * suw;


					IxvoTran.Drawing.Pen sys =
						getGridPen(i, AxisType.XAxis);
					if (sys != null)
					{
						System.Drawing.Pen gp = sys.CreateGdiPen();
						chart.g.DrawLine(gp, sp0, sp1);
						gp.Dispose();
					}
				}
			}

			// Then adds lines parallel to the x axis, stepped across the depth, for the grid types
			// that have them.
			drawHorXAxisGridLines(leftPart, startIndex, endIndex);
		}

		/// <summary>
		/// Draws the grid lines for the y volume Axis.
		/// </summary>
		/// <param name="bottomPart">
		/// The bottom part.
		/// </param>
		internal void DrawYGridAxis(bool bottomPart,
			int startIndex, int endIndex)
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			// This tests startIndex > 0 where the other methods test > 1; for startIndex 1 the
			// added term is distBtwSeriesCalc/2 · 0, so the result is the same.
			if (startIndex > 0)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);

			for (int i = 0; i < chart.yGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i];
				// X is pinned to the y axis, so each line starts on it at the coordinate's height.
				sp0.X = chart.YAxis_StartCoord.X;
				// The split here is against the x axis Y rather than axesCrossPoint, with strict
				// tests on both sides, so a line exactly at that Y is drawn in neither pass.
				if ((bottomPart && sp0.Y >
					chart.XAxis_StartCoord.Y) || (!bottomPart &&
					sp0.Y < chart.XAxis_StartCoord.Y))
				{
					PointF sp1 = sp0;
					sp0.X += startCoordOffset;
					sp0.Y -= startCoordOffset * suw;

					sp1.X += endCoordOffset;
					sp1.Y -= endCoordOffset * suw;

					IxvoTran.Drawing.Pen sys =
						getGridPen(i, AxisType.YAxis);
					if (sys != null)
					{
						System.Drawing.Pen gp = sys.CreateGdiPen();
						chart.g.DrawLine(gp, sp0, sp1);
						gp.Dispose();
					}
				}
			}

			drawVertYAxisGridLines(bottomPart, startIndex, endIndex);
		}

		/// <summary>
		/// Draws the grid lines for the y2 axis.
		/// </summary>
		internal void DrawY2GridAxis()
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			// Each y grid line gets a depth line from the Y2 axis back through the full
			// depth3DSpace; there is no bottom/top split and no start/end offset here.
			for (int i = 0; i < chart.yGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i];
				sp0.X = chart.Y2Axis_StartCoord.X;

				PointF sp1 = new PointF(
					sp0.X + chart.depth3DSpace,
					sp0.Y - chart.depth3DSpace * suw);

				IxvoTran.Drawing.Pen sys =
					getGridPen(i, AxisType.Y2Axis);
				if (sys != null)
				{
					System.Drawing.Pen gp = sys.CreateGdiPen();
					chart.g.DrawLine(gp, sp0, sp1);
					gp.Dispose();
				}
			}

			// Followed by the stepped lines parallel to the Y2 axis.
			drawVertY2AxisGridLines();
		}

		/// <summary>
		/// Draws the back grid lines for the x volume axis.
		/// </summary>
		internal void DrawHorGridBack()
		{
			PointF sp1;
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			// For each y grid coordinate, a line across the back plane: from the coordinate pushed
			// back by depth3DSpace to the far end of the x axis pushed back the same way, so both
			// ends share one Y.
			for (int i = 0; i < chart.yGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i];

				sp1 = new PointF(
					chart.XAxis_StartCoord.X + chart.xAxisLengthCalc +
					chart.depth3DSpace, sp0.Y - suw * chart.depth3DSpace);

				// Back lines take the y-axis pen for index i, the same one DrawYGridAxis uses for
				// line i.
				IxvoTran.Drawing.Pen sys =
					getGridPen(i, AxisType.YAxis);
				if (sys != null)
				{
					System.Drawing.Pen gp = sys.CreateGdiPen();
					chart.g.DrawLine(gp, new PointF(sp0.X + chart.depth3DSpace,
						sp0.Y - suw * chart.depth3DSpace), sp1);
					gp.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws the back grid lines for the y volume axis.
		/// </summary>
		internal void DrawVertGridBack()
		{
			PointF sp1;
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			// Vertical back lines: from each x grid coordinate pushed back by depth3DSpace down to
			// the bottom of the y axis pushed back the same way, so both ends share one X.
			for (int i = 0; i < chart.xGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.xGridCoords[i];

				sp1 = new PointF(sp0.X + chart.depth3DSpace, chart.YAxis_StartCoord.Y +
					chart.yAxisLengthCalc - suw * chart.depth3DSpace);

				IxvoTran.Drawing.Pen sys =
					getGridPen(i, AxisType.XAxis);
				if (sys != null)
				{
					System.Drawing.Pen gp = sys.CreateGdiPen();
					chart.g.DrawLine(gp, new PointF(sp0.X + chart.depth3DSpace,
						sp0.Y - suw * chart.depth3DSpace), sp1);
					gp.Dispose();
				}
			}
		}

		/// <summary>
		/// Style for grid band i. A Custom grid picks from the vertical or horizontal brush/pen
		/// lists through the chart's getBrush, or returns null when the matching grid point list is
		/// empty. Otherwise bands alternate with opposite parity on the two axes: x band 0 gets
		/// AltGridBrush and band 1 GridBrush, while y band 0 gets GridBrush and band 1
		/// AltGridBrush. Any other axis type returns null.
		/// </summary>
		private IxvoTran.Drawing.Brush getGridBrush(int i, AxisType axisType)
		{
			IxvoTran.Drawing.Brush gridBrush = null;
			if (axisType == AxisType.XAxis)
			{
				if (chart.GridType == GridType.Custom)
				{
					if (chart.VertGridPoints.Count == 0)
						return null;
					gridBrush = chart.getBrush(i,
						chart.VertGridBrushes, chart.VertGridPens);
					return gridBrush;
				}
					// The two parity tests cover every i, so an x-axis call never reaches the
					// final return.
					if (i % 2 != 0)
						return chart.GridBrush;
				if (i % 2 == 0)
					return chart.AltGridBrush;
			}
			else if (axisType == AxisType.YAxis)
			{
				if (chart.GridType == GridType.Custom)
				{
					if (chart.HorGridPoints.Count == 0)
						return null;
					gridBrush = chart.getBrush(i,
						chart.HorGridBrushes, chart.HorGridPens);
					return gridBrush;
				}
					if (i % 2 == 0)
						return chart.GridBrush;
				if (i % 2 != 0)
						return chart.AltGridBrush;
			}
			return gridBrush;
		}

		/// <summary>
		/// Draws the stripes for the grids.
		/// </summary>
		internal void DrawHorGridBackStripes()
		{
			// Fills each y band on the back plane as a rectangle as wide as the x axis, moved back
			// by depth3DSpace.
			RectangleF rect = RectangleF.Empty;
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			rect.Width = chart.xAxisLengthCalc;

			// Starts at 1 and styles band i − 1, so numbering matches DrawYGridStripeAxis, which
			// styles the pair (i, i + 1) as band i.
			for (int i = 1; i < chart.yGridCoords.Count; i++)
			{
				PointF sp0 = (PointF)chart.yGridCoords[i - 1];
				PointF sp1 = (PointF)chart.yGridCoords[i];
				rect.Height = Math.Abs(sp0.Y - sp1.Y);
				// The rectangle's top-left is the later coordinate of the pair, so it covers the
				// band when that coordinate has the smaller Y; X comes from the coordinate rather
				// than the axis start.
				PointF pt = (PointF)chart.yGridCoords[i];
				pt.X += chart.depth3DSpace;
				pt.Y -= suw * chart.depth3DSpace;
				rect.Location = pt;

				IxvoTran.Drawing.Brush z =
					getGridBrush(i - 1, AxisType.YAxis);
				if (z != null)
				{
					System.Drawing.Brush sys = z.CreateGdiBrush(rect);
					chart.g.FillRectangle(sys, rect);
					sys.Dispose();

				}
			}
		}

		/// <summary>
		/// Draws the stripes for the back grids of the y volume axis.
		/// </summary>
		internal void DrawVertGridBackStripes()
		{
			// Back-plane x bands: each rectangle is one band wide and the full y axis length tall,
			// its top at the y axis start, moved back by depth3DSpace.
			RectangleF rect = RectangleF.Empty;
			float suw = (float)(Math.Sin(45 * Math.PI / 180));
			rect.Height = chart.yAxisLengthCalc;
			for (int i = 0; i < chart.xGridCoords.Count - 1; i++)
			{
				PointF sp0 = (PointF)chart.xGridCoords[i];
				PointF sp1 = (PointF)chart.xGridCoords[i + 1];
				rect.Width = Math.Abs(sp1.X - sp0.X);
				PointF pt = (PointF)chart.xGridCoords[i];
				pt.Y = chart.YAxis_StartCoord.Y;
				pt.X += chart.depth3DSpace;
				pt.Y -= suw * chart.depth3DSpace;
				rect.Location = pt;

				IxvoTran.Drawing.Brush z =
					getGridBrush(i, AxisType.XAxis);
				if (z != null)
				{
					System.Drawing.Brush sys = z.CreateGdiBrush(rect);
					chart.g.FillRectangle(sys, rect);
					sys.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns half the spacing of the other axis's grid: x-axis requests measure yGridCoords,
		/// y and Y2 requests measure xGridCoords. Three or more coordinates use the gap between
		/// entries 1 and 2, exactly two use entries 0 and 1, and fewer use the full perpendicular
		/// axis length. Example: y coordinates 300, 250, 200 give |200 − 250| / 2 = 25.
		/// </summary>
		private float getGridWidth(AxisType axisType)
		{
			float gridWidth = 0;
			switch (axisType)
			{
				case AxisType.XAxis:
					if (chart.yGridCoords.Count > 2)
					{
						PointF sp0 = (PointF)chart.yGridCoords[1];
						PointF sp1 = (PointF)chart.yGridCoords[2];
						gridWidth = Math.Abs(sp1.Y - sp0.Y);
					}
					else if (chart.yGridCoords.Count == 2)
					{
						PointF sp0 = (PointF)chart.yGridCoords[0];
						PointF sp1 = (PointF)chart.yGridCoords[1];
						gridWidth = Math.Abs(sp1.Y - sp0.Y);
					}
					else
						gridWidth = chart.yAxisLengthCalc;

					break;
				case AxisType.YAxis:
				case AxisType.Y2Axis:
					if (chart.xGridCoords.Count > 2)
					{
						PointF sp0 = (PointF)chart.xGridCoords[1];
						PointF sp1 = (PointF)chart.xGridCoords[2];
						gridWidth = Math.Abs(sp1.X - sp0.X);
					}
					else if (chart.xGridCoords.Count == 2)
					{
						PointF sp0 = (PointF)chart.xGridCoords[0];
						PointF sp1 = (PointF)chart.xGridCoords[1];
						gridWidth = Math.Abs(sp1.X - sp0.X);
					}
					else
						gridWidth = chart.xAxisLengthCalc;
					break;
			}
			return gridWidth / 2;
		}

		/// <summary>
		/// Draws the horizontal x volume axis grid lines.
		/// </summary>
		/// <param name="leftPart">
		/// The left part.
		/// </param>
		private void drawHorXAxisGridLines(bool leftPart,
			int startIndex, int endIndex)
		{
			// Draws lines parallel to the x axis at depth steps of gridSpace, kept to depths
			// strictly between the end and start offsets, and only when one step is smaller than
			// depth3DSpace.
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			if (startIndex > 1)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);


			bool drawAdditionalValues = true;
			if (chart.GridPen == null)
				return;

			if (chart.GridType == GridType.VertScale ||
				chart.GridType == GridType.Custom)
				return;

			// The pen is made only past the early returns and disposed at the end.
			System.Drawing.Pen gridPen = chart.GridPen.CreateGdiPen();

			// Circular uses half the chart's GridWidth, Crossed and HorScale half the y grid
			// spacing; any other type leaves 0, and the test below then skips drawing.
			float gridSpace = 0;
			if (chart.gridType == GridType.Circular)
				gridSpace = chart.GridWidth / 2;
			else if (chart.GridType == GridType.Crossed ||
				chart.GridType == GridType.HorScale ||
				chart.GridType == GridType.VertScale)
				gridSpace = getGridWidth(AxisType.XAxis);

			if (chart.depth3DSpace > gridSpace
				&& gridSpace > 0)
			{
				if (drawAdditionalValues)
				{
					int i = 1;
					// With apx on the x axis, step i passes when endCoordOffset < i·gridSpace <
					// startCoordOffset. Example: gridSpace 10, depth3DSpace 40, start 30, end 0:
					// steps 1 and 2 are drawn, step 3 fails the strict test, and the loop ends
					// before 4.
					float yValueMaximum = chart.XAxis_StartCoord.Y +
						startCoordOffset * suw;
					float yValueMinimum = chart.XAxis_StartCoord.Y +
						endCoordOffset * suw;
					PointF apx = PointF.Empty;
					PointF apx2 = PointF.Empty;
					// The left pass spans from the x axis start to the cross point, the right pass
					// from the cross point to the axis end.
					if (leftPart)
					{
						apx = chart.XAxis_StartCoord;
						apx2 = chart.axesCrossPoint;
					}
					else
					{
						apx = chart.axesCrossPoint;
						apx2 = new PointF(chart.XAxis_StartCoord.X +
							chart.xAxisLengthCalc, chart.XAxis_StartCoord.Y);
					}
					// Each step moves both ends i·gridSpace right and i·gridSpace·suw up, keeping
					// the line parallel to the x axis.
					while (i * gridSpace < chart.depth3DSpace)
					{
						float yValue = i * gridSpace * suw;
						if (apx.Y + yValue < yValueMaximum &&
							apx.Y + yValue > yValueMinimum)
						{
							PointF ptt = new PointF(apx.X + i * gridSpace,
													apx.Y - i * gridSpace * suw);
							PointF ptt2 = new PointF(apx2.X + i * gridSpace,
													 apx2.Y - i * gridSpace * suw);
							chart.g.DrawLine(gridPen, ptt, ptt2);
						}
						i++;
					}
				}
			}

			gridPen.Dispose();
		}

		/// <summary>
		/// Draws the vertical y2 axis grid lines.
		/// </summary>
		private void drawVertY2AxisGridLines()
		{
			// Like the x-axis version but along the Y2 axis, from its start down yAxisLengthCalc,
			// with no band filter: every step below depth3DSpace is drawn.
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			bool drawAdditionalValues = true;
			if (chart.GridPen == null)
				return;

			// HorScale and Custom grids get no stepped lines here; Circular steps by half
			// GridWidth, and Crossed by half the x grid spacing.
			if (chart.GridType == GridType.HorScale ||
				chart.GridType == GridType.Custom)
				return;

			System.Drawing.Pen gridPen = chart.GridPen.CreateGdiPen();

			float gridSpace = 0;
			if (chart.gridType == GridType.Circular)
				gridSpace = chart.GridWidth / 2;
			else if (chart.GridType == GridType.Crossed ||
				chart.GridType == GridType.HorScale ||
				chart.GridType == GridType.VertScale)
				gridSpace = getGridWidth(AxisType.YAxis);

			if (chart.depth3DSpace > gridSpace
				&& gridSpace > 0)
			{
				if (drawAdditionalValues)
				{
					int i = 1;

					PointF apx = chart.Y2Axis_StartCoord;

					PointF apx2 = new PointF(chart.Y2Axis_StartCoord.X,
											 chart.Y2Axis_StartCoord.Y + chart.yAxisLengthCalc);
					while (i * gridSpace < chart.depth3DSpace)
					{
						PointF ptt = new PointF(apx.X + i * gridSpace,
												apx.Y - i * gridSpace * suw);
						PointF ptt2 = new PointF(apx2.X + i * gridSpace,
												 apx2.Y - i * gridSpace * suw);
						chart.g.DrawLine(gridPen, ptt, ptt2);
						i++;
					}
				}
			}

			gridPen.Dispose();
		}

		/// <summary>
		/// Stepped lines parallel to the y axis, kept where apx.X + i·gridSpace lies strictly
		/// between the y axis X plus the end and start offsets. The bottom pass runs from the cross
		/// point to the y axis bottom, the top pass from the y axis start to the cross point.
		/// </summary>
		private void drawVertYAxisGridLines(bool bottomPart, int startIndex,
			int endIndex)
		{
			float suw = (float)(Math.Sin(45 * Math.PI / 180));

			float startCoordOffset =
				chart.Depth3D / 2 * startIndex;
			startCoordOffset += chart.Offset3D;
			// As in DrawYGridAxis, the > 0 test gives the same value as > 1, since startIndex 1
			// adds a zero term.
			if (startIndex > 0)
				startCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (startIndex - 1);

			float endCoordOffset =
				chart.Depth3D / 2 * endIndex;
			if (endIndex > 0)
				endCoordOffset += chart.Offset3D;
			if (endIndex > 1)
				endCoordOffset +=
					chart.distBtwSeriesCalc / 2 * (endIndex - 1);

			bool drawAdditionalValues = true;
			if (chart.GridPen == null)
				return;

			if (chart.GridType == GridType.HorScale || chart.GridType == GridType.Custom)
				return;

			// The GDI pen is made only past the early returns and disposed at the end of the
			// full path.
			System.Drawing.Pen gridPen = chart.GridPen.CreateGdiPen();

			float gridSpace = 0;
			if (chart.gridType == GridType.Circular)
				gridSpace = chart.GridWidth / 2;
			else if (chart.GridType == GridType.Crossed ||
				chart.GridType == GridType.HorScale ||
				chart.GridType == GridType.VertScale)
				gridSpace = getGridWidth(AxisType.YAxis);

			if (chart.depth3DSpace > gridSpace
				&& gridSpace > 0)
			{
				if (drawAdditionalValues)
				{
					int i = 1;
					float xValueMaximum = chart.YAxis_StartCoord.X +
						startCoordOffset;
					float xValueMinimum = chart.YAxis_StartCoord.X +
						endCoordOffset;
					PointF apx = PointF.Empty;
					PointF apx2 = PointF.Empty;
					if (bottomPart)
					{
						apx = chart.axesCrossPoint;
						apx2 = new PointF(chart.YAxis_StartCoord.X,
							chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
					}
					else
					{
						apx = chart.YAxis_StartCoord;
						apx2 = chart.axesCrossPoint;
					}
					while (i * gridSpace < chart.depth3DSpace)
					{
						float xValue = i * gridSpace;
						if (apx.X + xValue < xValueMaximum &&
							apx.X + xValue > xValueMinimum)
						{
							PointF ptt = new PointF(apx.X + i * gridSpace,
													apx.Y - i * gridSpace * suw);
							PointF ptt2 = new PointF(apx2.X + i * gridSpace,
													 apx2.Y - i * gridSpace * suw);
							chart.g.DrawLine(gridPen, ptt, ptt2);
						}
						i++;
					}
				}
			}

			gridPen.Dispose();
		}

		/// <summary>
		/// Pen for grid line i. A non-Custom grid uses the single GridPen. A Custom grid picks
		/// through the chart's getPen, from the vertical lists for x lines and the horizontal lists
		/// for y and Y2 lines. It returns null, so the line is skipped, when that pen list is
		/// empty.
		/// </summary>
		private IxvoTran.Drawing.Pen getGridPen(int i, AxisType axisType)
		{
			if (axisType == AxisType.XAxis)
			{
				if (chart.GridType != GridType.Custom)
					return chart.GridPen;
				if (chart.VertGridPens.Count > 0)
					return chart.getPen(i, chart.VertGridPens,
						chart.VertGridBrushes);
				return null;
			}
			if (axisType == AxisType.YAxis ||
				axisType == AxisType.Y2Axis)
			{
				if (chart.GridType != GridType.Custom)
					return chart.GridPen;
				if (chart.HorGridPens.Count > 0)
					return chart.getPen(i, chart.HorGridPens,
						chart.HorGridBrushes);
				return null;
			}
			return null;
		}

		#endregion

		#region --- Custom Grid Labels ---

		/// <summary>
		/// Each axis is drawn only when it has custom labels.
		/// </summary>
		internal void drawCustomLabels()
		{
			if (chart.XGridLabels.Count > 0)
				drawCustomXLabels();
			if (chart.YGridLabels.Count > 0)
				drawCustomYLabels();
			if (chart.Y2GridLabels.Count > 0)
				drawCustomY2Labels();
		}

		/// <summary>
		/// Pointers are drawn first, and only when labels sit between grid lines and the pointer
		/// length is positive; the text is then moved below them.
		/// </summary>
		private void drawCustomXLabels()
		{
			if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				drawXGridLabelPointers();

			// Default label brush; the 1×1 rectangle is the bounds passed to CreateGdiBrush for
			// every label brush here.
			System.Drawing.Brush brush = chart.LabelBrush.CreateGdiBrush(
				new RectangleF(0, 0, 1, 1));
			StringFormat sf = new StringFormat();
			// nextBrush −1 keeps LabelBrush for all labels; otherwise it cycles through
			// XGridLabelBrushes, wrapping at the end. Example: two brushes and five labels use 0,
			// 1, 0, 1, 0.
			int nextBrush = -1;
			if (chart.XGridLabelBrushes.Count > 0)
				nextBrush = 0;

			// Labels beyond the last grid coordinate are not drawn.
			int loopMax = chart.XGridLabels.Count <= chart.xGridCoords.Count ?
				chart.XGridLabels.Count : chart.xGridCoords.Count;

			for (int i = 0; i < loopMax; i++)
			{
				String label = chart.XGridLabels[i].ToString();
				PointF pt = PointF.Empty;
				if (nextBrush > -1)
				{
					brush.Dispose();
					brush = chart.XGridLabelBrushes[nextBrush].CreateGdiBrush(
						new RectangleF(0, 0, 1, 1));
				}

				// At lines, the label sits under grid line i; between lines, under the middle of
				// band i, which needs coordinate i + 1. Example: coordinates 100 and 150 put it at
				// X 125.
				if (chart.GridLabelsAtLines && chart.xGridCoords.Count > i)
				{
					pt = (PointF)chart.xGridCoords[i];
					pt.Y = chart.XAxis_StartCoord.Y;
				}
				else if (chart.xGridCoords.Count > i + 1)
				{
					PointF sp1 = (PointF)chart.xGridCoords[i];
					PointF sp2 = (PointF)chart.xGridCoords[i + 1];
					pt = new PointF(sp1.X + (sp2.X - sp1.X) / 2,
						chart.XAxis_StartCoord.Y);
				}

				// When not drawn at the axis, labels go under the bottom of the plot: the y axis
				// start plus its length.
				if (!chart.XAxisSettings.LabelAtTheAxis)
					pt.Y = chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc;

				// Moves the label below the data labels, the explanatory labels and the set
				// offset, and, with pointers, a further 8 pixels plus the pointer length.
				pt.Y += chart.XDataSize.Height;
				pt.Y += chart.xExplLabelsSize.Height;
				pt.Y += chart.GridLabelOffset;

				if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				{
					pt.Y += 8;
					pt.Y += chart.GridLabelPointer;
				}

				switch (chart.XGridLabelsOrientation)
				{
					// DirectionVertical turns the text 90° to read top to bottom, and the extra
					// 180° rotation makes it read bottom to top. Rotating about the translated
					// origin maps rect (0,0,w,h) to (−w,−h)–(0,0), so the text spans pt.X − w/2 to
					// pt.X + w/2 and pt.Y to pt.Y + h. Save and Restore undo the transform for the
					// next label.
					case LabelOrientation.BottomToTop:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect = chart.ChartMeasurer.MeasureString(
							label, chart.XAxisSettings.LabelFont,
							0, true, false);
						GraphicsState gs = null;
						gs = chart.g.Save();
						chart.g.TranslateTransform(pt.X + rect.Width / 2, pt.Y
							+ rect.Height);
						rect.Location = new PointF(0, 0);
						chart.g.RotateTransform(180);
						chart.g.DrawString(label,
							chart.XAxisSettings.LabelFont, brush, rect, sf);
						chart.g.Restore(gs);
						break;
					case LabelOrientation.InColumn:
						// The row height comes from XAxisSettings.LabelFont, the font each
						// character is drawn with.
						float height = chart.XAxisSettings.LabelFont.GetHeight();
						RectangleF size = chart.ChartMeasurer.MeasureString(
							label, chart.XAxisSettings.LabelFont, 0, false,
							true);
						// Characters are stacked one font height apart, all at the same X, half
						// the measured width left of pt.
						int j = 0;
						foreach (char c in label)
						{
							chart.g.DrawString(c.ToString(),
								chart.XAxisSettings.LabelFont, brush,
								pt.X - size.Width / 2, pt.Y + j * height);
							j++;
						}
						break;
					// Centred horizontally on pt, with its top at pt.Y.
					case LabelOrientation.InRow:
						sf.Alignment = StringAlignment.Center;
						chart.g.DrawString(label,
							chart.XAxisSettings.LabelFont, brush, pt, sf);
						break;
					// Vertical text without rotation, centred on pt.X with its top at pt.Y.
					case LabelOrientation.TopToBottom:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect2 =
							chart.ChartMeasurer.MeasureString(label,
							chart.XAxisSettings.LabelFont, 0,
							true, false);
						rect2.Location = new PointF(
							pt.X - rect2.Width / 2, pt.Y);
						chart.g.DrawString(label, 
							chart.XAxisSettings.LabelFont,
							brush, rect2, sf);
						break;
				}

				// With no brushes set the index stays −1, since −1 is not ≥ 0.
				if (nextBrush > -1) nextBrush++;
				if (nextBrush >= chart.XGridLabelBrushes.Count)
					nextBrush = 0;
			}

			brush.Dispose();
			sf.Dispose();
		}

		/// <summary>
		/// Mirrors the x-axis drawer for labels left of the y axis. X moves left past the data
		/// labels, explanatory labels, offset and pointer space. Every orientation then places the
		/// text so it ends at pt.X and is centred vertically on pt.Y.
		/// </summary>
		private void drawCustomYLabels()
		{
			if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				drawYGridLabelPointers();

			System.Drawing.Brush brush = chart.LabelBrush.CreateGdiBrush(
				new RectangleF(0, 0, 1, 1));
			StringFormat sf = new StringFormat();
			int nextBrush = -1;
			if (chart.YGridLabelBrushes.Count > 0)
				nextBrush = 0;

			int tempMax = chart.YGridLabels.Count <= chart.yGridCoords.Count ?
				chart.YGridLabels.Count : chart.yGridCoords.Count;

			for (int i = 0; i < tempMax; i++)
			{
				String label = chart.YGridLabels[i].ToString();
				if (nextBrush > -1)
				{
					brush.Dispose();
					brush = chart.YGridLabelBrushes[nextBrush].CreateGdiBrush(
						new RectangleF(0, 0, 1, 1));
				}
				PointF pt = PointF.Empty;
				// Between lines, the label's Y is the middle of band i; example: coordinates at Y
				// 300 and 250 give 275.
				if (chart.GridLabelsAtLines && chart.yGridCoords.Count > i)
				{
					pt = (PointF)chart.yGridCoords[i];
					pt.X = chart.YAxis_StartCoord.X;
				}
				else if (chart.yGridCoords.Count > i + 1)
				{
					PointF sp1 = (PointF)chart.yGridCoords[i];
					PointF sp2 = (PointF)chart.yGridCoords[i + 1];
					pt = new PointF(chart.YAxis_StartCoord.X,
						sp1.Y - (sp1.Y - sp2.Y) / 2);
				}

				// When not drawn at the axis, labels line up on the x axis start X instead.
				if (!chart.YAxisSettings.LabelAtTheAxis)
					pt.X = chart.XAxis_StartCoord.X;

				pt.X -= chart.YDataSize.Width;
				pt.X -= chart.yExplLabelsSize.Width;
				pt.X -= chart.GridLabelOffset;

				if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				{
					pt.X -= 8;
					pt.X -= chart.GridLabelPointer;
				}

				switch (chart.YGridLabelsOrientation)
				{
					// After translating to (pt.X, pt.Y + h/2) and rotating 180°, the rect covers
					// pt.X − w to pt.X and pt.Y − h/2 to pt.Y + h/2.
					case LabelOrientation.BottomToTop:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect = chart.ChartMeasurer.MeasureString(
							label, chart.YAxisSettings.LabelFont,
							0, true, false);
						GraphicsState gs = null;
						gs = chart.g.Save();
						chart.g.TranslateTransform(pt.X,
							pt.Y + rect.Height / 2);
						rect.Location = new PointF(0, 0);
						chart.g.RotateTransform(180);
						chart.g.DrawString(label,
							chart.YAxisSettings.LabelFont,
							brush, rect, sf);
						chart.g.Restore(gs);
						break;
					case LabelOrientation.InColumn:
						float height = chart.YAxisSettings.LabelFont.GetHeight();
						RectangleF size = chart.ChartMeasurer.MeasureString(
							label, chart.YAxisSettings.LabelFont, 0,
							false, true);
						pt.X -= size.Width;
						pt.Y -= size.Height / 2;
						int j = 0;
						foreach (char c in label)
						{
							chart.g.DrawString(c.ToString(),
								chart.YAxisSettings.LabelFont,
								brush, pt.X, pt.Y + j * height);
							j++;
						}
						break;
					case LabelOrientation.InRow:
						sf.Alignment = StringAlignment.Far;
						sf.LineAlignment = StringAlignment.Center;
						chart.g.DrawString(label,
							chart.YAxisSettings.LabelFont,
							brush, pt, sf);
						break;
					case LabelOrientation.TopToBottom:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect2 = chart.ChartMeasurer.MeasureString(
							label, chart.YAxisSettings.LabelFont,
							0, true, false);
						pt.X -= rect2.Width;
						rect2.Location = new PointF(pt.X, pt.Y
							- rect2.Height / 2);
						chart.g.DrawString(label,
							chart.YAxisSettings.LabelFont, brush,
							rect2, sf);
						break;
				}

				if (nextBrush > -1) nextBrush++;
				if (nextBrush >= chart.YGridLabelBrushes.Count)
					nextBrush = 0;
			}

			brush.Dispose();
			sf.Dispose();
		}

		/// <summary>
		/// Labels right of the Y2 axis, placed from the shared yGridCoords; X moves right past the
		/// Y2 data labels, explanatory labels, offset and pointer space. The orientation is read
		/// from YGridLabelsOrientation, the same property the y-axis labels use.
		/// </summary>
		private void drawCustomY2Labels()
		{
			if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				drawY2GridLabelPointers();

			System.Drawing.Brush brush = chart.LabelBrush.CreateGdiBrush(
				new RectangleF(0, 0, 1, 1));
			StringFormat sf = new StringFormat();
			int nextBrush = -1;
			if (chart.Y2GridLabelBrushes.Count > 0)
				nextBrush = 0;

			// Capped by the count of yGridCoords, which the Y2 axis shares with the y axis.
			int tempMax = chart.Y2GridLabels.Count <= chart.yGridCoords.Count ?
				chart.Y2GridLabels.Count : chart.yGridCoords.Count;

			for (int i = 0; i < tempMax; i++)
			{
				String label = chart.Y2GridLabels[i].ToString();
				PointF pt = PointF.Empty;
				if (nextBrush > -1)
				{
					brush.Dispose();
					brush = chart.Y2GridLabelBrushes[nextBrush].CreateGdiBrush(
						new RectangleF(0, 0, 1, 1));
				}
				if (chart.GridLabelsAtLines && chart.yGridCoords.Count > i)
				{
					pt = (PointF)chart.yGridCoords[i];
					pt.X = chart.Y2Axis_StartCoord.X;
				}
				else if (chart.yGridCoords.Count > i + 1)
				{
					PointF sp1 = (PointF)chart.yGridCoords[i];
					PointF sp2 = (PointF)chart.yGridCoords[i + 1];
					pt = new PointF(chart.Y2Axis_StartCoord.X,
						sp1.Y - (sp1.Y - sp2.Y) / 2);
				}

				if (!chart.Y2AxisSettings.LabelAtTheAxis)
					pt.X = chart.Y2Axis_StartCoord.X;

				pt.X += chart.Y2DataSize.Width;
				pt.X += chart.y2ExplLabelsSize.Width;
				pt.X += chart.GridLabelOffset;

				if (chart.GridLabelPointer > 0 && !chart.GridLabelsAtLines)
				{
					pt.X += 8;
					pt.X += chart.GridLabelPointer;
				}

				switch (chart.YGridLabelsOrientation)
				{
					case LabelOrientation.BottomToTop:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect =
							chart.ChartMeasurer.MeasureString(label,
							chart.Y2AxisSettings.LabelFont,
							0, true, false);
						GraphicsState gs = null;
						gs = chart.g.Save();
						chart.g.TranslateTransform(pt.X,
							pt.Y + rect.Height / 2);
						rect.Location = new PointF(0, 0);
						chart.g.RotateTransform(180);
						chart.g.DrawString(label,
							chart.YAxisSettings.LabelFont, brush,
							rect, sf);
						chart.g.Restore(gs);
						break;
					case LabelOrientation.InColumn:
						float height = chart.Y2AxisSettings.LabelFont.GetHeight();
						RectangleF size =
							chart.ChartMeasurer.MeasureString(label,
							chart.Y2AxisSettings.LabelFont, 0,
							false, true);
						pt.X += size.Width;
						pt.Y -= size.Height / 2;
						int j = 0;
						foreach (char c in label)
						{
							chart.g.DrawString(c.ToString(),
								chart.Y2AxisSettings.LabelFont, brush,
								pt.X, pt.Y + j * height);
							j++; ;
						}
						break;
					// Default near alignment starts the text at pt.X, centred vertically on pt.Y.
					case LabelOrientation.InRow:
						sf.LineAlignment = StringAlignment.Center;
						chart.g.DrawString(label,
							chart.Y2AxisSettings.LabelFont, brush,
							pt, sf);
						break;
					case LabelOrientation.TopToBottom:
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						RectangleF rect2 =
							chart.ChartMeasurer.MeasureString(label,
							chart.LabelFont, 0, true, false);
						pt.X += rect2.Width;
						rect2.Location = new PointF(pt.X, pt.Y
							- rect2.Height / 2);
						chart.g.DrawString(label,
							chart.Y2AxisSettings.LabelFont, brush,
							rect2, sf);
						break;
				}

				if (nextBrush > -1) nextBrush++;
				if (nextBrush >= chart.Y2GridLabelBrushes.Count)
					nextBrush = 0;
			}

			brush.Dispose();
			sf.Dispose();
		}

		/// <summary>
		/// For each non-empty label with a following coordinate, draws a bracket left of the y
		/// axis. Its vertical bar spans band i, inset 3 pixels at each end, and 3-pixel ticks run
		/// from both ends toward the axis. A stem of GridLabelPointer pixels runs outward from the
		/// bar's middle. The loop stops at the first index without coordinate i + 1.
		/// </summary>
		private void drawYGridLabelPointers()
		{
			System.Drawing.Pen drawp = chart.AxisPen.CreateGdiPen();

			PointF pt1 = PointF.Empty;
			PointF pt2 = PointF.Empty;

			for (int i = 0; i < chart.YGridLabels.Count; i++)
			{
				if (chart.YGridLabels[i].ToString().Length == 0)
					continue;
				if (i >= chart.yGridCoords.Count - 1)
					break;
				if (i < chart.yGridCoords.Count)
					pt1 = (PointF)chart.yGridCoords[i];
				if (i + 1 < chart.yGridCoords.Count)
					pt2 = (PointF)chart.yGridCoords[i + 1];
				// The bar's X is worked out once in pt1 and copied to pt2, so both ends line up.
				pt1.X = chart.YAxis_StartCoord.X;
				if (!chart.YAxisSettings.LabelAtTheAxis)
					pt1.X = chart.XAxis_StartCoord.X;
				pt1.X -= chart.YDataSize.Width;
				pt1.X -= chart.yExplLabelsSize.Width;
				pt1.X -= 10; // shorten the pointer line by the length of the grid
				pt1.X -= 3;

				pt2.X = pt1.X;

				// Example: band edges at Y 300 and 250 give a bar from 297 to 253 and a stem at
				// 275.
				pt1.Y -= 3;
				pt2.Y += 3;
				chart.g.DrawLine(drawp, pt1, new PointF(pt1.X + 3, pt1.Y));
				chart.g.DrawLine(drawp, pt2, new PointF(pt2.X + 3, pt2.Y));
				PointF pt = pt1;
				pt.Y -= ((pt1.Y - pt2.Y) / 2);
				chart.g.DrawLine(drawp, pt1, pt2);
				chart.g.DrawLine(drawp, pt, new PointF(pt.X - chart.GridLabelPointer, pt.Y));
			}
			drawp.Dispose();
		}

		/// <summary>
		/// The same bracket mirrored to the right of the Y2 axis: ticks point left toward the axis
		/// and the stem runs right.
		/// </summary>
		private void drawY2GridLabelPointers()
		{
			System.Drawing.Pen drawp = chart.AxisPen.CreateGdiPen();

			PointF pt1 = PointF.Empty;
			PointF pt2 = PointF.Empty;

			for (int i = 0; i < chart.Y2GridLabels.Count; i++)
			{
				if (chart.Y2GridLabels[i].ToString().Length == 0)
					continue;

				if (i >= chart.yGridCoords.Count - 1)
					break;
				if (i < chart.yGridCoords.Count)
					pt1 = (PointF)chart.yGridCoords[i];
				if (i + 1 < chart.yGridCoords.Count)
					pt2 = (PointF)chart.yGridCoords[i + 1];
				pt1.X = chart.Y2Axis_StartCoord.X;
				pt1.X += chart.Y2DataSize.Width;
				pt1.X += chart.y2ExplLabelsSize.Width;
				pt1.X += 10; // shorten the pointer line by the length of the grid
				pt1.X += 3;

				pt2.X = pt1.X;

				pt1.Y -= 3;
				pt2.Y += 3;
				chart.g.DrawLine(drawp, pt1, new PointF(pt1.X - 3, pt1.Y));
				chart.g.DrawLine(drawp, pt2, new PointF(pt2.X - 3, pt2.Y));
				PointF pt = pt1;
				pt.Y -= ((pt1.Y - pt2.Y) / 2);
				chart.g.DrawLine(drawp, pt1, pt2);
				chart.g.DrawLine(drawp, pt, new PointF(pt.X + chart.GridLabelPointer, pt.Y));
			}
			drawp.Dispose();
		}

		/// <summary>
		/// Bracket under x band i: a horizontal bar inset 3 pixels from both grid lines, 3-pixel
		/// ticks pointing up toward the axis, and a stem of GridLabelPointer pixels down from the
		/// middle. Example: lines at X 100 and 150 give a bar from 103 to 147 and a stem at 125.
		/// </summary>
		private void drawXGridLabelPointers()
		{
			System.Drawing.Pen drawp = chart.AxisPen.CreateGdiPen();

			for (int i = 0; i < chart.XGridLabels.Count; i++)
			{
				if (chart.XGridLabels[i].ToString().Length == 0)
					continue;

				if (i >= chart.xGridCoords.Count - 1)
					break;
				PointF pt1 = (PointF)chart.xGridCoords[i];
				PointF pt2 = (PointF)chart.xGridCoords[i + 1];
				// Y starts at the x axis or, when labels are not at the axis, at the plot bottom,
				// then drops below the data and explanatory labels plus 13 pixels.
				pt1.Y = chart.XAxis_StartCoord.Y;
				if (!chart.XAxisSettings.LabelAtTheAxis)
					pt1.Y = chart.YAxis_StartCoord.Y +
						chart.yAxisLengthCalc;
				pt1.Y += chart.XDataSize.Height;
				pt1.Y += chart.xExplLabelsSize.Height;
				pt1.Y += 10; // shorten the pointer line by the length of the grid
				pt1.Y += 3;
				pt2.Y = pt1.Y;

				pt1.X += 3;
				pt2.X -= 3;
				PointF pt = pt1;
				pt.X += ((pt2.X - pt1.X) / 2);

				chart.g.DrawLine(drawp, pt1, new PointF(pt1.X, pt1.Y - 3));
				chart.g.DrawLine(drawp, pt2, new PointF(pt2.X, pt2.Y - 3));
				chart.g.DrawLine(drawp, pt1, pt2);
				chart.g.DrawLine(drawp, pt, new PointF(pt.X, pt.Y + chart.GridLabelPointer));
			}
			drawp.Dispose();
		}
		#endregion
	}
}
