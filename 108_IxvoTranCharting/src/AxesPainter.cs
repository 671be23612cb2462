/*
 * Draws the 3D axis walls, grid and plot-area backdrop of an AxesChart onto its Graphics object,
 * chart.g. Each axis wall is a four-point polygon between two depth offsets along a 45-degree
 * receding direction, so one call can paint a single slice between two series planes. The slice
 * draw methods are called with index + 1 and index, for one slice at a time. Each draw runs in a
 * fixed order: grid stripes, shadow fill, grid lines, then the axis outline on top. GridPainter
 * does the grid work, using the same chart.
 */
using System;
using System.Drawing;

using IxvoTran.Charting.Drawing;

namespace IxvoTran.Charting
{
	internal class AxesPainter
	{		
		/// <summary>
		/// The chart whose geometry, pens, brushes and Graphics object every method reads. It is
		/// set once in the constructor.
		/// </summary>
		AxesChart chart;

		/// <summary>
		/// Built over the same chart, so grid lines and stripes line up with the walls drawn here.
		/// </summary>
		internal GridPainter gridPainter;

		public AxesPainter(AxesChart theChart)
		{
			chart = theChart;
			gridPainter = new GridPainter(theChart);
		}
		
		/// <summary>
		/// The polygon's back edge is offset by startIndex and its front edge by endIndex. Example:
		/// with Depth3D=20, Offset3D=4, distBtwSeriesCalc=10 and startIndex=3, distX = 30 + 4 + 5*2
		/// = 44 and distY ≈ 31.1. With endIndex=2, distX = 20 + 5 + 4 = 29.
		/// </summary>
		internal void DrawX_3DAxes(bool leftPart, int startIndex, int endIndex)
		{
			if (chart.drawGridStripes)
			{
			    gridPainter.DrawXGridStripeAxis(leftPart, startIndex, endIndex);
			}
			
						
			// This holds sin 45°, about 0.7071. It turns a horizontal depth offset into the
			// matching upward shift.
			float radians = (float)Math.Sin((Math.PI / 180.0F) * 45.0F);
			
			// The bounds span the full axis length and the full depth3DSpace, not just this slice.
			// So the shadow brush is built against the same rectangle for every slice.
			RectangleF shadowBounds = new RectangleF(
				new PointF(chart.XAxis_StartCoord.X, chart.XAxis_StartCoord.Y - (chart.depth3DSpace * radians)),
				new SizeF(chart.xAxisLengthCalc + chart.depth3DSpace, chart.depth3DSpace * radians ));
			Brush AxisShadowBr = chart.AxisShadowBrush.CreateGdiBrush( shadowBounds );
			
			PointF[] axesPt = new PointF[4];
			PointF startPt = PointF.Empty;
			PointF endPt = PointF.Empty;
			
			// The left part runs from the axis start to the point where the axes cross. The right
			// part runs from that cross point to the axis end.
			if (leftPart)
			{
				startPt = chart.XAxis_StartCoord;
				endPt = chart.axesCrossPoint;
			}
			else
			{
				startPt = chart.axesCrossPoint;
				endPt = new PointF(chart.XAxis_StartCoord.X + chart.xAxisLengthCalc, chart.XAxis_StartCoord.Y);
			}
			
			float distX = (chart.Depth3D / 2F) * startIndex;
			distX += chart.Offset3D;
			
			// The half-gap between series is added once for each plane after the first.
			if (startIndex > 1)
			{
				distX += (chart.distBtwSeriesCalc / 2F) * (startIndex - 1);
			}

			float distY = distX * radians;
			axesPt.Initialize();
			axesPt[0] = new PointF(startPt.X + distX, startPt.Y - distY);
			axesPt[1] = new PointF(endPt.X + distX, endPt.Y - distY);

			// When endIndex is 0, distX stays 0 and Offset3D is skipped. Points 2 and 3 then sit
			// on the flat axis line itself.
			distX = (chart.Depth3D / 2F) * endIndex;
			
			if (endIndex >= 1)
			{
				distX += (chart.distBtwSeriesCalc / 2F ) * (endIndex - 1);
				distX += chart.Offset3D;
			}
			
			distY = distX * radians;
			axesPt[2] = new PointF(endPt.X + distX, endPt.Y - distY);
			axesPt[3] = new PointF(startPt.X + distX, startPt.Y - distY);
			// The fill comes before the grid lines and the outline, so those stay visible over the
			// shadow.
			chart.g.FillPolygon(AxisShadowBr, axesPt);
			AxisShadowBr.Dispose();
			
			if (chart.GridType != GridType.None)
			{
				gridPainter.DrawXGridAxis(leftPart, startIndex, endIndex);
			}
		
			Pen AxisPn = chart.AxisPen.CreateGdiPen();							
			
			// The back edge is stroked only for the deepest slice, so the slices between planes do
			// not draw lines across the wall.
			if (startIndex == chart.countOfSeries)
			{
				chart.g.DrawLine(AxisPn, axesPt[0], axesPt[1]);
			}
			// The two side edges are drawn for every slice. Together they join up into the wall's
			// ends.
			chart.g.DrawLine(AxisPn, axesPt[0], axesPt[3]);
			chart.g.DrawLine(AxisPn, axesPt[1], axesPt[2]);
			
			
			// The front edge is stroked only for the slice that touches the flat axis.
			if (endIndex == 0)
			{
				chart.g.DrawLine(AxisPn, axesPt[3], axesPt[2]);
			}

			AxisPn.Dispose();	
		}
		
		/// <summary>
		/// Works like DrawX_3DAxes, but for the vertical wall. Here bottomPart picks the span from
		/// the cross point down to the axis end, and otherwise the span from the axis start down to
		/// the cross point.
		/// </summary>
		internal void DrawY_3DAxes(bool bottomPart, int startIndex, int endIndex)
		{
			if (chart.drawGridStripes)
			{
				gridPainter.DrawYGridStripeAxis(bottomPart, startIndex, endIndex);
			}
		
			float radians = (float)Math.Sin((Math.PI / 180.0F) * 45.0F);
			
			// The width is the full depth and the height is the axis length plus the depth rise.
			// Every slice shares these bounds.
			RectangleF shadowBounds = new RectangleF(
				new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y - (chart.depth3DSpace * radians)),
				new SizeF(chart.depth3DSpace, chart.yAxisLengthCalc + (chart.depth3DSpace * radians)));
			Brush AxisShadowBr = chart.AxisShadowBrush.CreateGdiBrush( shadowBounds );
			
			PointF[] axesPt = new PointF[4];
			PointF startPt = PointF.Empty;
			PointF endPt = PointF.Empty;
			
			if (bottomPart)
			{
				startPt = chart.axesCrossPoint;
				endPt = new PointF(chart.YAxis_StartCoord.X, chart.YAxis_StartCoord.Y + chart.yAxisLengthCalc);
			}
			else
			{				
				startPt = chart.YAxis_StartCoord;				
				endPt = chart.axesCrossPoint;
			}
					
			float distX = (chart.Depth3D / 2F) * (startIndex);			
			distX += chart.Offset3D;
			
			if (startIndex > 1)
			{
				distX += (chart.distBtwSeriesCalc / 2F) * (startIndex - 1);
			}
		
			float distY = distX * radians;
			
			axesPt[0] = new PointF(startPt.X + distX, startPt.Y - distY);
			axesPt[1] = new PointF(endPt.X + distX, endPt.Y - distY);
			
			distX = (chart.Depth3D / 2F) * endIndex;
			// This is the same as the `>= 1` test in DrawX_3DAxes. An endIndex of 0 puts points 2
			// and 3 on the axis line.
			if (endIndex > 0)
			{
				distX += (chart.distBtwSeriesCalc / 2F) * (endIndex - 1);
				distX += chart.Offset3D;
			}

			distY = distX * radians;
			axesPt[2] = new PointF(endPt.X + distX, endPt.Y - distY);
			axesPt[3] = new PointF(startPt.X + distX, startPt.Y - distY);
			
			chart.g.FillPolygon(AxisShadowBr, axesPt);
			AxisShadowBr.Dispose();
			
			if (chart.GridType != GridType.None)
			{
				gridPainter.DrawYGridAxis(bottomPart, startIndex, endIndex);
			}

			Pen AxisPn = chart.AxisPen.CreateGdiPen();		
				
			// The back edge is stroked only at the deepest plane, and the front edge only at plane
			// 0.
			if (startIndex == chart.countOfSeries)
			{
				chart.g.DrawLine(AxisPn, axesPt[0], axesPt[1]);
			}
			chart.g.DrawLine(AxisPn, axesPt[0], axesPt[3]);	
			chart.g.DrawLine(AxisPn, axesPt[1], axesPt[2]);
			 
			if (endIndex == 0)
			{
				chart.g.DrawLine(AxisPn, axesPt[3], axesPt[2]);
			}
			
			AxisPn.Dispose();				
				
		}




		/// <summary>
		/// The secondary Y wall is drawn in one piece over the full depth3DSpace, with no slicing.
		/// The whole polygon is then outlined.
		/// </summary>
		internal void DrawY2_3DAxes()
		{
			if (chart.drawGridStripes)
			{
				gridPainter.DrawY2GridStripeAxis();
			}
			float radians = (float)Math.Sin((Math.PI / 180.0F) * 45.0F);

			PointF[] poly = new PointF[4];
			
			poly[0] = chart.Y2Axis_StartCoord;
			poly[1] = new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y + chart.yAxisLengthCalc);  
			poly[2] = new PointF(chart.Y2Axis_StartCoord.X + chart.depth3DSpace, chart.Y2Axis_StartCoord.Y + chart.yAxisLengthCalc - (chart.depth3DSpace * radians));
			poly[3] = new PointF(chart.Y2Axis_StartCoord.X + chart.depth3DSpace, chart.Y2Axis_StartCoord.Y - (chart.depth3DSpace * radians));
		
			RectangleF shadowBounds = new RectangleF(
				new PointF(chart.Y2Axis_StartCoord.X, chart.Y2Axis_StartCoord.Y - (chart.depth3DSpace * radians)),
				new SizeF(chart.depth3DSpace, chart.yAxisLengthCalc + (chart.depth3DSpace * radians) )) ;
			Brush Br = chart.AxisShadowBrush.CreateGdiBrush( shadowBounds );
			
			chart.g.FillPolygon(Br, poly);
			Br.Dispose();			
						
			if (chart.GridType != GridType.None)
			{
				gridPainter.DrawY2GridAxis();
			}

			Pen AxisPn = chart.AxisPen.CreateGdiPen();		
			
			chart.g.DrawPolygon(AxisPn, poly);							
		
			AxisPn.Dispose();				
			
		}
		
		/// <summary>
		/// The flags decide which grid layers to paint. All stripes go down before all lines, so
		/// the lines are not covered. Stripes are wanted only if some grid brush is set and differs
		/// from the plot-area brush.
		/// </summary>
		protected internal void DrawPlotAreaWGrid()
		{		
			bool hor = false;
			bool vert = false;
			bool horbr = false;
			bool vertbr = false;
			// ScaleMarks counts as a full grid only when GridWidth is positive.
			if (chart.GridType == GridType.HorScale
				|| chart.GridType == GridType.Crossed
				|| (chart.GridType == GridType.ScaleMarks
					&& chart.GridWidth > 0.0f))
			{
				if ( chart.GridPen != null )
					hor = true;
				if ((chart.GridBrush != null 
					&& chart.GridBrush != chart.PlotAreaBrush)
					||
					(chart.AltGridBrush != chart.PlotAreaBrush
					&& chart.AltGridBrush != null))
					horbr = true;
			}
			
			if (chart.GridType == GridType.VertScale 
				|| chart.GridType == GridType.Crossed
				|| (chart.GridType == GridType.ScaleMarks
					&& chart.GridWidth > 0.0f))
			{
				if ( chart.GridPen != null )
					vert = true;
				if ((chart.GridBrush != null 
					&& chart.GridBrush != chart.PlotAreaBrush)
					||
					(chart.AltGridBrush != chart.PlotAreaBrush
					&& chart.AltGridBrush != null))
					vertbr = true;
			}
			
			// A custom grid needs points on an axis plus pens or brushes for that axis. An empty
			// list on either side turns that layer off.
			if ( chart.GridType == GridType.Custom )
			{
				if ( chart.HorGridPoints.Count > 0
					&& chart.HorGridPens.Count > 0  )
						hor = true;
				if ( chart.VertGridPoints.Count > 0
					&& chart.VertGridPens.Count > 0  )
						vert = true;
				if ( chart.HorGridPoints.Count > 0
					&& chart.HorGridBrushes.Count > 0  )
						horbr = true;
				if ( chart.VertGridPoints.Count > 0
					&& chart.VertGridBrushes.Count > 0  )
						vertbr = true;
			}
			
			if (horbr)
			{
				gridPainter.DrawHorGridBackStripes();
			}
			if (vertbr)
			{
				gridPainter.DrawVertGridBackStripes();
			}

			if (hor)  
			{ 
				gridPainter.DrawHorGridBack();
			}
			if (vert) 
			{ 
				gridPainter.DrawVertGridBack();
			}

			// This runs after the grid, so the plot-area outline is drawn on top of it.
			if ( chart.PlotAreaOutlinePen != null )	chart.DrawPotAreaBackground(false);

			// custom labels
			if (chart.GridType == GridType.Custom)
			{
				gridPainter.drawCustomLabels();
			}
		}





		/// <summary>
		/// Picks which axis slices to draw around series plane `index`, based on the data sign. The
		/// call before the series is drawn paints the walls that lie behind it. The call after
		/// paints the walls in front. Example: with only positive Y data, the left X slice is drawn
		/// before the series, and the right X slice is drawn in the before-drawing call for the
		/// right part.
		/// </summary>
		internal void DrawVert3DAxis(bool leftPart, bool beforeDrawing, int index)
		{
			if (leftPart && beforeDrawing == true)
			{
				if (chart.yDataType == DataType.Positive)
				{
					DrawX_3DAxes(true, index + 1, index);
				}
			}
			else if (leftPart && beforeDrawing == false)
			{
				if (chart.yDataType != DataType.Positive)
				{
					DrawX_3DAxes(true, index + 1, index);
				}
				// With negative X data, the vertical wall sits on the left. Which half is drawn
				// depends on the Y sign, and both halves are drawn when the data is mixed.
				if (chart.xDataType == DataType.Negative)
				{
					if (chart.yDataType == DataType.Negative)
					{
						DrawY_3DAxes(true, index + 1, index);
					}
					else if (chart.yDataType == DataType.Positive)
					{
						DrawY_3DAxes(false, index + 1, index);
					}
					else
					{
						DrawY_3DAxes(true, index + 1, index);
						DrawY_3DAxes(false, index + 1, index);
					}
				}
			}
			else if (!leftPart && beforeDrawing == true)
			{
				if (chart.yDataType == DataType.Negative)
				{
					DrawY_3DAxes(true, index + 1, index);
				}
				else if (chart.yDataType == DataType.Positive)
				{
					DrawY_3DAxes(false, index + 1, index);
				}
				else
				{				
					DrawY_3DAxes(true, index + 1, index);
					DrawY_3DAxes(false, index + 1, index);
				}			
			
				// Unless Y is all negative, the right X slice goes behind the series.
				if (chart.yDataType != DataType.Negative)
				{
					DrawX_3DAxes(false, index + 1, index);
				}
			}
			else if (!leftPart && beforeDrawing == false)
			{
				if (chart.yDataType == DataType.Negative)
				{
					DrawX_3DAxes(false, index + 1, index);
				}
			}
		}

	    
	    /// <summary>
	    /// The horizontal-axis version of DrawVert3DAxis. The roles of xDataType and yDataType are
	    /// swapped, so the same before-and-after layering applies to the bottom and top parts.
	    /// </summary>
	    internal void DrawHor3DAxis(bool bottomPart, bool beforeDrawing, int index)
		{
			if (bottomPart && beforeDrawing == true)
			{
				if (chart.xDataType == DataType.Positive)
				{
					DrawY_3DAxes(true, index + 1, index);
				}
			}
			else if (bottomPart && beforeDrawing == false)
			{
				if (chart.xDataType != DataType.Positive)
				{
					DrawY_3DAxes(true, index + 1, index);
				}
				if (chart.yDataType == DataType.Negative)
				{
					if (chart.xDataType == DataType.Negative)
					{
						DrawX_3DAxes(true, index + 1, index);
					}
					else if (chart.xDataType == DataType.Positive)
					{
						DrawX_3DAxes(false, index + 1, index);
					}
					else
					{
						DrawX_3DAxes(true, index + 1, index);
						DrawX_3DAxes(false, index + 1, index);
					}
				}
			}
			else
			{
				
				// For the top part before drawing, the upper Y slice is drawn only for positive X.
				// An X slice is always drawn, and which half depends on the X sign.
				if (!bottomPart && beforeDrawing == true)
				{
					if (chart.xDataType == DataType.Positive)
					{
					DrawY_3DAxes(false, index + 1, index);
					}
					if (chart.xDataType == DataType.Negative)
					{
						DrawX_3DAxes(true, index + 1, index);
					}
					else if (chart.xDataType == DataType.Positive)
					{
						DrawX_3DAxes(false, index + 1, index);
					}
					else
					{				
						DrawX_3DAxes(true, index + 1, index);
						DrawX_3DAxes(false, index + 1, index);
					}
				}
				// After the series, the upper Y slice is drawn for any X sign other than positive.
				if (!bottomPart && !beforeDrawing)
				{
					if (chart.xDataType != DataType.Positive)
					{
						DrawY_3DAxes(false, index + 1, index);
					}
				}
			}
		}


	}
}
