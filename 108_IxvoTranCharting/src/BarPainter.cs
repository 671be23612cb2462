/*
 * Paints bar-chart bars as flat or 3D boxes, or as flat or 3D cylinders, in either horizontal or
 * vertical orientation. DrawHorBars and DrawVertBars walk chart.bars in four passes. The passes
 * split the bars by value sign and by which side of the axis start coordinate each bar lies on.
 * Between passes they slot in the 3D axis walls from chart.axesPainter, so later paint covers
 * earlier paint. Each per-bar method opens a clickable area with chart.AddArea, records the bar's
 * cluster index in chart.segmentData, draws through chart.pathOperator and closes the area with
 * EndArea. The face and cylinder helpers it calls return whether any counted pathOperator call
 * returned true, and the per-bar methods combine those flags.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Charting
{
	internal class BarPainter : AxesPainter
	{
		/// <summary>
		/// This is the same object the base constructor receives, kept as BarChart to reach bar
		/// members such as bars, barWidthCalc, Depth3D and CylinderTension.
		/// </summary>
		BarChart chart;

		public BarPainter(BarChart chart)
			:base(chart)
		{
			this.chart = chart;
		}

		/// <summary>
		/// For horizontal bars, layoutRect.Height is the bar's length along X and barWidthCalc its
		/// thickness along Y, so the passes compare Y with XAxis_StartCoord.Y. The order is:
		/// negative bars at or below that line on screen, the first Y wall, positive bars at or
		/// below, both X walls, negative bars above, the second Y wall, positive bars above, then
		/// the Y2 wall. Because later drawing paints over earlier drawing, reordering these calls
		/// changes what overlaps what. The bool results of the per-bar methods are not used here.
		/// </summary>
		internal void DrawHorBars()
		{
			// bsign is true for a positive bar. A zero value counts as negative only when
			// chart.yDataType is DataType.Negative, so on such a chart zero bars are drawn in the
			// negative passes.
			bool bsign = false;

			int countOfClusters = chart.countOfSeries;

			//draw all negative bars
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue < 0 || (bar.bValue == 0 && chart.yDataType == DataType.Negative))
					bsign = false;
				else
					bsign = true;

				// if the bar value is negative and the top of the bar is not above XAxis_StartCoord than draw
				if (!bsign && bar.layoutRect.Y >= chart.XAxis_StartCoord.Y)
				{
					if (!chart.Cylinder)
						this.DrawHorBar(bar);
					else
						this.DrawHorCylinder(bar);
				}
			}
			// The walls are drawn only when depth3DSpace is above zero. This wall lands after the
			// first group, so it can cover those bars while the groups after it cover the wall.
			if (chart.depth3DSpace > 0)
				chart.axesPainter.DrawY_3DAxes(true, countOfClusters, 0);

			//Draw all positive bars
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue > 0 || (bar.bValue == 0 && chart.yDataType != DataType.Negative))
					bsign = true;
				else
					bsign = false;

				// if the bar value is positive and the top of the bar is not above XAxis_StartCoord than draw
				if (bsign && bar.layoutRect.Y >= chart.XAxis_StartCoord.Y)
				{
					if (!chart.Cylinder)
						this.DrawHorBar(bar);
					else
						this.DrawHorCylinder(bar);
				}
			}
			if (chart.depth3DSpace > 0)
			{
				chart.axesPainter.DrawX_3DAxes(true, countOfClusters, 0);
				chart.axesPainter.DrawX_3DAxes(false, countOfClusters, 0);
			}

			//draw negative bars above XAxis_StartCoord
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue < 0 || (bar.bValue == 0 && chart.yDataType == DataType.Negative))
					bsign = false;
				else
					bsign = true;

				// if the bar value is negative and the top of the bar is above XAxis_StartCoord than draw
				if (!bsign && bar.layoutRect.Y < chart.XAxis_StartCoord.Y)
				{
					if (!chart.Cylinder)
						this.DrawHorBar(bar);
					else
						this.DrawHorCylinder(bar);
				}
			}
			if (chart.depth3DSpace > 0)
				chart.axesPainter.DrawY_3DAxes(false, countOfClusters, 0);

			//Draw positive bars above XAxis_StartCoord
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue > 0 || (bar.bValue == 0 && chart.yDataType != DataType.Negative))
					bsign = true;
				else
					bsign = false;

				// if the bar value is positive and the top of the bar is above XAxis_StartCoord than draw
				if (bsign && bar.layoutRect.Y < chart.XAxis_StartCoord.Y)
				{
					if (!chart.Cylinder)
						this.DrawHorBar(bar);
					else
						this.DrawHorCylinder(bar);
				}
			}
			// The Y2 wall comes last, over every bar, and only for 3D charts that show a second Y
			// axis.
			if (chart.drawY2Axis && chart.depth3DSpace > 0)
				chart.axesPainter.DrawY2_3DAxes();
		}


		/// <summary>
		/// This mirrors DrawHorBars for vertical bars, splitting them by layoutRect.X against
		/// YAxis_StartCoord.X with the left side (X &lt; start) drawn first. The wall calls swap
		/// roles: the X wall with true, both Y walls, the X wall with false, then the Y2 wall.
		/// </summary>
		internal void DrawVertBars()
		{
			bool bsign = false;

			int countOfClusters = chart.countOfSeries;

			//draw all negative bars
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue < 0 || (bar.bValue == 0 && chart.yDataType == DataType.Negative))
					bsign = false;
				else
					bsign = true;

				// if the bar value is negative and the left of the bar is left of YAxis_StartCoord than draw
				if (!bsign && bar.layoutRect.X < chart.YAxis_StartCoord.X)
				{
					if (!chart.Cylinder)
						this.DrawVertBar(bar);
					else
						this.DrawVertCylinder(bar);
				}
			}
			if (chart.depth3DSpace > 0)
				chart.axesPainter.DrawX_3DAxes(true, countOfClusters, 0);

			//Draw all positive bars
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue > 0 || (bar.bValue == 0 && chart.yDataType != DataType.Negative))
					bsign = true;
				else
					bsign = false;

				// if the bar value is positive and the left of the bar is left of YAxis_StartCoord than draw
				if (bsign && bar.layoutRect.X < chart.YAxis_StartCoord.X)
				{
					if (!chart.Cylinder)
						this.DrawVertBar(bar);
					else
						this.DrawVertCylinder(bar);

				}
			}
			if (chart.depth3DSpace > 0)
			{
				chart.axesPainter.DrawY_3DAxes(true, countOfClusters, 0);
				chart.axesPainter.DrawY_3DAxes(false, countOfClusters, 0);
			}

			//draw negative bars which are at the right of YAxis_StartCoord
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue < 0 || (bar.bValue == 0 && chart.yDataType == DataType.Negative))
					bsign = false;
				else
					bsign = true;

				// if the bar value is negative and the left of the bar is not left of YAxis_StartCoord than draw
				if (!bsign && bar.layoutRect.X >= chart.YAxis_StartCoord.X)
				{
					if (!chart.Cylinder)
						this.DrawVertBar(bar);
					else
						this.DrawVertCylinder(bar);
				}
			}
			if (chart.depth3DSpace > 0)
				chart.axesPainter.DrawX_3DAxes(false, countOfClusters, 0);

			//Draw positive bars which are at the right of YAxis_StartCoord
			for (int i = 0; i < chart.bars.Count; i++)
			{
				Bar bar = chart.bars[i] as Bar;

				if (bar.bValue > 0 || (bar.bValue == 0 && chart.yDataType != DataType.Negative))
					bsign = true;
				else
					bsign = false;

				// if the bar value is positive and the left of the bar is not left of YAxis_StartCoord than draw
				if (bsign && bar.layoutRect.X >= chart.YAxis_StartCoord.X)
				{
					if (!chart.Cylinder)
						this.DrawVertBar(bar);
					else
						this.DrawVertCylinder(bar);
				}
			}
			if (chart.drawY2Axis && chart.depth3DSpace > 0)
				chart.axesPainter.DrawY2_3DAxes();
		}

		/// <summary>
		/// Draws one horizontal bar as a box. For the three 3D bar types it first paints the cap at
		/// the left end, the long faces and the cap at the right end. It then paints the front
		/// rectangle last so it covers their overlap. AddArea and EndArea bracket all drawing, so
		/// the whole bar forms one clickable area tagged with bar.clusterIndex.
		/// </summary>
		internal bool DrawHorBar(Bar bar)
		{
			bool boundsIntersect = false;
			//set new clickable area
			chart.AddArea();
			chart.segmentData.Add(bar.clusterIndex);

			// The left cap is skipped for a non-negative bar whose drawBottom is false. The right
			// cap at X + layoutRect.Height is skipped for a negative bar whose DrawBottom is
			// false. For example, a positive bar with drawBottom false gets only its long faces
			// and right cap.
			if (chart.BarType == BarType.Clustered3D || chart.BarType == BarType.Single3D || chart.BarType == BarType.Groups3D)
			{
				//draw top area only if it is on the right side from the axis

				if ((bar.Value >= 0 && bar.drawBottom) || bar.Value < 0)
					this.DrawHor3DTop(bar.brush, bar.layoutRect.Location, chart.barWidthCalc);

				//draw side part of the prallelepiped
				if (DrawHor3DSidePart(bar.brush, bar.layoutRect.Location, chart.barWidthCalc, bar.layoutRect.Height))
					boundsIntersect = true;

				//draw bottom part
				if ((bar.Value < 0 && bar.DrawBottom) || bar.Value >= 0) //always draw bottom part for non-negative values
					this.DrawHor3DTop(bar.brush, new PointF(bar.layoutRect.X + bar.layoutRect.Height, bar.layoutRect.Y), chart.barWidthCalc);

			}

			GraphicsPath gp = new GraphicsPath();
			// The front face is layoutRect.Height wide (the bar length) and barWidthCalc tall. Its
			// result is ORed into the flag from the 3D parts.
			gp.AddRectangle(new RectangleF(bar.layoutRect.Location, new SizeF(bar.layoutRect.Height, chart.barWidthCalc)));
			if (chart.pathOperator(gp, bar.brush, chart.AxisPen))
				boundsIntersect = true;
			gp.Dispose();

			chart.EndArea();
			return boundsIntersect;
		}

		/// <summary>
		/// This is the vertical counterpart of DrawHorBar. For 3D types it paints the bottom face
		/// at the rectangle's lower edge when drawBottom is set, then the side faces, then the top
		/// face at layoutRect.Location, and finally the front rectangle, barWidthCalc wide and
		/// layoutRect.Height tall. The bottom face's result is not part of the returned flag; the
		/// side, top and front results are.
		/// </summary>
		internal bool DrawVertBar(Bar bar)
		{
			chart.AddArea();
			chart.segmentData.Add(bar.clusterIndex);


			double angle = Math.Sin(Math.PI / 4);

			bool boundsIntersect = false;
			if (chart.BarType == BarType.Clustered3D || chart.BarType == BarType.Groups3D || chart.BarType == BarType.Single3D)
			{
				//this part of the 3D bar is non-viewable side of the bar

				if (bar.drawBottom)
					this.drawVert3DTop(bar.brush, new PointF(bar.layoutRect.X, bar.layoutRect.Y + bar.layoutRect.Height), chart.barWidthCalc);


				if (DrawVert3DSidePart(bar.brush, bar.layoutRect.Location, chart.barWidthCalc, bar.layoutRect.Height))
					boundsIntersect = true;

				if (this.drawVert3DTop(bar.brush, bar.layoutRect.Location, chart.barWidthCalc))
					boundsIntersect = true;
			}

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(new RectangleF(bar.layoutRect.X, bar.layoutRect.Y, chart.barWidthCalc, bar.layoutRect.Height));

			if (chart.pathOperator(gp, bar.brush, chart.AxisPen))
				boundsIntersect = true;

			gp.Dispose();

			chart.EndArea();
			return boundsIntersect;
		}

		/// <summary>
		/// Shades a flat bar to look round. It fills the rectangle (cHeight long, barWidthCalc
		/// thick) with the plain brush and no pen, then paints a five-stop gradient over it with
		/// the axis pen. Only the gradient pass sets the returned flag.
		/// </summary>
		bool DrawHor2DCylinder(PointF topLeft, float cHeight, IxvoTran.Drawing.Brush brush)
		{
			bool bBoundsIntersect = false;
			RectangleF rect = new RectangleF(topLeft, new SizeF(cHeight, chart.barWidthCalc));

			if (rect.Height == 0)
			{
				rect.Height = 1;
			}

			if (rect.Width == 0)
			{
				rect.Width = 2;
			}

			IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 90);
			// After all five assignments the stops hold shadow levels 0, 1, 2, 1, 0 at positions
			// 0, 0.1, 0.5, 0.8 and 1. Both edges match and the middle differs, so the shading runs
			// from one edge to the middle and back.
			ColorBlend cb = new ColorBlend(5);
			cb.Colors[3] = GetShadowColor(brush, 1);
			cb.Colors[4] = GetShadowColor(brush, 0);
			cb.Colors[2] = GetShadowColor(brush, 2);
			cb.Colors[1] = GetShadowColor(brush, 1);
			cb.Colors[0] = GetShadowColor(brush, 0);

			cb.Positions[0] = 0;
			cb.Positions[1] = 0.1f;
			cb.Positions[2] = 0.5f;
			cb.Positions[3] = 0.8f;
			cb.Positions[4] = 1f;

			brushByReferencePoints.InterpolationColors = cb;

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(new RectangleF(topLeft, new SizeF(cHeight, chart.barWidthCalc)));
			chart.pathOperator(gp, brush, null);

			if (chart.pathOperator(gp, brushByReferencePoints, chart.AxisPen))
				bBoundsIntersect = true;
			gp.Dispose();

			return bBoundsIntersect;
		}

		/// <summary>
		/// This matches DrawHor2DCylinder except the rectangle is barWidthCalc wide and cHeight
		/// tall and the gradient angle is 180 instead of 90. Here the flag is taken straight from
		/// the gradient pass.
		/// </summary>
		bool DrawVert2DCylinder(PointF topLeft, float cHeight, IxvoTran.Drawing.Brush brush)
		{
			bool bBoundsIntersect = false;
			RectangleF rect = new RectangleF(topLeft, new SizeF(chart.barWidthCalc, cHeight));

			if (rect.Height == 0)
			{
				rect.Height = 1;
			}

			if (rect.Width == 0)
			{
				rect.Width = 1;
			}
			IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 180);
			ColorBlend cb = new ColorBlend(5);
			cb.Colors[3] = GetShadowColor(brush, 1);
			cb.Colors[4] = GetShadowColor(brush, 0);
			cb.Colors[2] = GetShadowColor(brush, 2);
			cb.Colors[1] = GetShadowColor(brush, 1);
			cb.Colors[0] = GetShadowColor(brush, 0);

			cb.Positions[0] = 0;
			cb.Positions[1] = 0.1f;
			cb.Positions[2] = 0.5f;
			cb.Positions[3] = 0.8f;
			cb.Positions[4] = 1f;

			brushByReferencePoints.InterpolationColors = cb;

			GraphicsPath gp = new GraphicsPath();
			gp.AddRectangle(new RectangleF(topLeft, new SizeF(chart.barWidthCalc, cHeight)));
			chart.pathOperator(gp, brush, null);
			bBoundsIntersect = chart.pathOperator(gp, brushByReferencePoints, chart.AxisPen);
			gp.Dispose();

			return bBoundsIntersect;
		}

		/// <summary>
		/// Builds the cylinder at the origin from three paths: the top oval, the body outline, and
		/// a copy of the top oval moved down by cHeight as the bottom oval. It then translates
		/// chart.g to place the shape and paints the bottom oval, the body and, if drawTop, the top
		/// oval in that order, so the top oval covers the body's upper half. Each path gets a plain
		/// fill and then a gradient with the axis pen, and the gradient passes set the flag.
		/// </summary>
		bool DrawVert3DCylinder(PointF bottomCenter, float cHeight, IxvoTran.Drawing.Brush brush, bool drawTop)
		{
			bool bBoundsIntersected = false;

			float cylinderWidth = chart.barWidthCalc;
			// The oval height shrinks as CylinderTension grows. With barWidthCalc 20 and tension
			// 60 it is 20 * 40 / 100 = 8. A tension of 100 gives 0, which leaves the body path
			// empty below.
			float cylinderHeight = chart.barWidthCalc * (100 - chart.CylinderTension) / 100;
			float angle = (float)Math.Sin(Math.PI / 4);

			PointF bottomCenterCalced = bottomCenter;
			// bottomCenter is the middle of the bar's lower edge, and these shifts turn it into
			// the top-left of the top oval's box. For example, (110, 300) with width 20, oval
			// height 8 and cHeight 100 gives (100, 192). The top oval's centre is then at Y 196
			// and the bottom oval's at 296, whose lower edge meets the bar's bottom at 300.
			bottomCenterCalced.X -= cylinderWidth / 2;
			bottomCenterCalced.Y -= cylinderHeight + cHeight;

			//calc transformation matrix for rotation of top and bottom ovals
			Matrix matrix = new Matrix();
			// Matrix calls prepend by default, so points are moved to the oval's centre, sheared,
			// then moved back. This tilts the oval about its middle rather than about the origin.
			matrix.Translate(cylinderWidth / 2, cylinderHeight / 2);
			matrix.Shear(0, -0.15f);
			matrix.Translate(-cylinderWidth / 2, -cylinderHeight / 2);

			//use the same matrix for the bottom part of the cylinder but with shifting it for cHeight
			Matrix matrix2 = new Matrix();
			matrix2.Translate(0, cHeight);

			//top oval
			GraphicsPath path1 = new GraphicsPath();
			path1.AddEllipse(0, 0, cylinderWidth, cylinderHeight);

			path1.Transform(matrix);

			//calc curve path connecting two ovals
			GraphicsPath path2 = new GraphicsPath();
			// The guard leaves path2 empty when either oval size is zero or less. Otherwise the
			// path runs over the top half of the upper oval (start 180, sweep -180), down the
			// right side, around the lower half of the bottom oval (0 to 180) and back up the left
			// side, forming the whole silhouette.
			if (cylinderWidth > 0 && cylinderHeight > 0)
			{
				path2.AddArc(0, 0, cylinderWidth, cylinderHeight, 180, -180);
				path2.AddLine(cylinderWidth, cylinderHeight / 2, cylinderWidth, cylinderHeight / 2 + cHeight);
				path2.AddArc(0, cHeight, chart.barWidthCalc, cylinderHeight, 0, 180);
				path2.AddLine(0, cylinderHeight / 2 + cHeight, 0, cylinderHeight / 2);
				path2.Transform(matrix);
			}

			// path3 copies the already sheared top oval and then shifts it by cHeight, so both
			// ovals share the same tilt.
			GraphicsPath path3 = path1.Clone() as GraphicsPath;
			path3.Transform(matrix2);
			matrix.Dispose();
			matrix2.Dispose();
			//save current matrix transformation but next shift coordinates to main point of the cylinder
			var currentTransformationMatrix = this.chart.g.Save();
			chart.g.TranslateTransform(bottomCenterCalced.X, bottomCenterCalced.Y);
			{

				IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 180);
				{
					// This oval gradient uses levels 0, 2, 1, 1, 1 at 0, 0.2, 0.5, 0.7 and 1.
					ColorBlend cb = new ColorBlend(5);
					cb.Colors[3] = GetShadowColor(brush, 1);
					cb.Colors[4] = GetShadowColor(brush, 1);
					cb.Colors[2] = GetShadowColor(brush, 1);
					cb.Colors[1] = GetShadowColor(brush, 2);
					cb.Colors[0] = GetShadowColor(brush, 0);

					cb.Positions[0] = 0;
					cb.Positions[1] = 0.2f;
					cb.Positions[2] = 0.5f;
					cb.Positions[3] = 0.7f;
					cb.Positions[4] = 1f;

					brushByReferencePoints.InterpolationColors = cb;


					IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints2 = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 180);
					{
						// The body reuses the 0, 1, 2, 1, 0 blend of the flat cylinders.
						cb = new ColorBlend(5);
						cb.Colors[3] = GetShadowColor(brush, 1);
						cb.Colors[4] = GetShadowColor(brush, 0);
						cb.Colors[2] = GetShadowColor(brush, 2);
						cb.Colors[1] = GetShadowColor(brush, 1);
						cb.Colors[0] = GetShadowColor(brush, 0);

						cb.Positions[0] = 0;
						cb.Positions[1] = 0.1f;
						cb.Positions[2] = 0.5f;
						cb.Positions[3] = 0.8f;
						cb.Positions[4] = 1f;

						brushByReferencePoints2.InterpolationColors = cb;
					}
					// The bottom oval is painted first, and the body painted next covers its upper
					// half, leaving only the lower curve visible.
					chart.pathOperator(path3, brush, null);
					if (chart.pathOperator(path3, brushByReferencePoints, chart.AxisPen)) //bottom oval
						bBoundsIntersected = true;

					chart.pathOperator(path2, brush, null);
					if (chart.pathOperator(path2, brushByReferencePoints2, chart.AxisPen))//connecting curve surface
						bBoundsIntersected = true;

					if (drawTop) //no need to draw unviewable part
					{
						chart.pathOperator(path1, brush, null);
						if (chart.pathOperator(path1, brushByReferencePoints, chart.AxisPen)) // top oval
							bBoundsIntersected = true;
					}
				}
			}

			chart.g.Restore(currentTransformationMatrix);

			//cleaning
			path3.Dispose();
			path1.Dispose();
			path2.Dispose();

			return bBoundsIntersected;
		}

		/// <summary>
		/// This is the horizontal counterpart of DrawVert3DCylinder. The oval's width comes from
		/// Depth3D reduced by CylinderTension and its height is barWidthCalc, the shear is along X,
		/// and the second oval is moved right by cHeight. Callers pass the bar's top-left corner,
		/// so the origin is translated straight to it with no centring step. The oval at the origin
		/// is painted first, then the body, then, if drawTop, the far oval.
		/// </summary>
		bool DrawHor3DCylinder(PointF bottomCenter, float cHeight, IxvoTran.Drawing.Brush brush, bool drawTop)
		{
			bool bBoundsIntersected = false;

			// For example, Depth3D 20 with tension 50 gives 20 * 50 / 100f = 10.
			float cylinderWidth = chart.Depth3D * (100 - chart.CylinderTension) / 100f;
			float cylinderHeight = chart.barWidthCalc;

			//calc transformation matrix for rotation of ovals
			Matrix matrix = new Matrix();
			matrix.Translate(cylinderWidth / 2, cylinderHeight / 2);
			matrix.Shear(-0.15f, 0);
			matrix.Translate(-cylinderWidth / 2, -cylinderHeight / 2);

			//use the same matrix for other oval but with shifting it for cHeight
			Matrix matrix2 = new Matrix();
			matrix2.Translate(cHeight, 0);

			//paint bottom oval (with shading)
			GraphicsPath path1 = new GraphicsPath();
			path1.AddEllipse(0, 0, cylinderWidth, cylinderHeight);

			path1.Transform(matrix);

			//calc curve path connecting two ovals
			GraphicsPath path2 = new GraphicsPath();
			// Behind the same guard, the path takes the left half of the first oval (start 90,
			// sweep 180), the top edge, the right half of the second oval (start 270, sweep -180)
			// and the bottom edge back.
			if (cylinderWidth > 0 && cylinderHeight > 0)
			{
				path2.AddArc(0, 0, cylinderWidth, cylinderHeight, 90, 180);
				path2.AddLine(cylinderWidth / 2, 0, cHeight + cylinderWidth / 2, 0);
				path2.AddArc(cHeight, 0, cylinderWidth, cylinderHeight, 270, -180);
				path2.AddLine(cHeight + cylinderWidth / 2, cylinderHeight, cylinderWidth / 2, cylinderHeight);
				path2.Transform(matrix);
			}

			GraphicsPath path3 = path1.Clone() as GraphicsPath;
			path3.Transform(matrix2);
			matrix.Dispose();
			matrix2.Dispose();

			//save current matrix transformation by next shift coordinates to main point of the cylinder
			var currentTransformationMatrix = this.chart.g.Save();
			chart.g.TranslateTransform(bottomCenter.X, bottomCenter.Y);
			{
				IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 90);
				{
					ColorBlend cb = new ColorBlend(5);
					cb.Colors[3] = GetShadowColor(brush, 1);
					cb.Colors[4] = GetShadowColor(brush, 1);
					cb.Colors[2] = GetShadowColor(brush, 1);
					cb.Colors[1] = GetShadowColor(brush, 2);
					cb.Colors[0] = GetShadowColor(brush, 0);

					cb.Positions[0] = 0;
					cb.Positions[1] = 0.2f;
					cb.Positions[2] = 0.5f;
					cb.Positions[3] = 0.7f;
					cb.Positions[4] = 1f;

					brushByReferencePoints.InterpolationColors = cb;

					IxvoTran.Drawing.LinearGradientBrush brushByReferencePoints2 = new IxvoTran.Drawing.LinearGradientBrush(Color.White, Color.White, 90);
					{
						cb = new ColorBlend(5);
						cb.Colors[3] = GetShadowColor(brush, 1);
						cb.Colors[4] = GetShadowColor(brush, 0);
						cb.Colors[2] = GetShadowColor(brush, 2);
						cb.Colors[1] = GetShadowColor(brush, 1);
						cb.Colors[0] = GetShadowColor(brush, 0);

						cb.Positions[0] = 0;
						cb.Positions[1] = 0.1f;
						cb.Positions[2] = 0.5f;
						cb.Positions[3] = 0.8f;
						cb.Positions[4] = 1f;

						brushByReferencePoints2.InterpolationColors = cb;
					}

					chart.pathOperator(path1, brush, null);
					if (chart.pathOperator(path1, brushByReferencePoints, chart.AxisPen)) // first oval
						bBoundsIntersected = true;

					chart.pathOperator(path2, brush, null);
					if (chart.pathOperator(path2, brushByReferencePoints2, chart.AxisPen)) //curve surface
						bBoundsIntersected = true;

					if (drawTop)
					{
						chart.pathOperator(path3, brush, null);
						if (chart.pathOperator(path3, brushByReferencePoints, chart.AxisPen)) //second oval
							bBoundsIntersected = true;
					}
				}
			}
			chart.g.Restore(currentTransformationMatrix);

			//cleaning
			path3.Dispose();
			path1.Dispose();
			path2.Dispose();

			return bBoundsIntersected;
		}

		/// <summary>
		/// Opens the clickable area at the bar's top-left. It then draws a 3D cylinder for the
		/// three 3D bar types, stacked or not, with drawTop true so the far cap is always painted;
		/// otherwise it draws a flat gradient cylinder. It returns that drawing's flag.
		/// </summary>
		internal bool DrawHorCylinder(Bar bar)
		{
			chart.AddArea(bar.layoutRect.Location);
			chart.segmentData.Add(bar.clusterIndex);

			bool theSame = false;

			bool is3DBarChart = false;

			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Groups3D || chart.BarType == BarType.Clustered3D)
				is3DBarChart = true;

			if (is3DBarChart && chart.BarSeriesLayout != BarSeriesLayout.Stacked)
			{

				theSame = this.DrawHor3DCylinder(bar.layoutRect.Location, bar.layoutRect.Height, bar.brush, true);
			}
			else if (is3DBarChart && chart.BarSeriesLayout == BarSeriesLayout.Stacked)
			{
				theSame = DrawHor3DCylinder(bar.layoutRect.Location, bar.layoutRect.Height, bar.brush, true);
			}
			else
				theSame = this.DrawHor2DCylinder(bar.layoutRect.Location, bar.layoutRect.Height, bar.brush);

			chart.EndArea();
			return theSame;
		}

		internal bool DrawVertCylinder(Bar bar)
		{

			// p is the top-left of the top oval's box, the same point DrawVert3DCylinder
			// translates to. The two barWidthCalc / 2 terms cancel to X, and Y reduces to
			// layoutRect.Y minus the oval height. For example, Y 200 with barWidthCalc 20 and
			// tension 60 gives 200 - 8 = 192.
			PointF p = new PointF();
			p.X = bar.layoutRect.X + chart.barWidthCalc / 2 - chart.barWidthCalc / 2;
			p.Y = bar.layoutRect.Y + bar.layoutRect.Height - (chart.barWidthCalc * (100 - chart.CylinderTension) / 100 + bar.layoutRect.Height);

			chart.AddArea(p);
			chart.segmentData.Add(bar.clusterIndex);

			bool theSame = false;
			bool is3DBarChart = false;

			if (chart.BarType == BarType.Single3D || chart.BarType == BarType.Groups3D || chart.BarType == BarType.Clustered3D)
				is3DBarChart = true;

			if (is3DBarChart && chart.BarSeriesLayout != BarSeriesLayout.Stacked)
			{
				// This passes the bottom centre of the bar: horizontally the middle of
				// barWidthCalc, vertically the rectangle's lower edge.
				theSame = DrawVert3DCylinder(
							new PointF(bar.layoutRect.X + chart.barWidthCalc / 2,
								bar.layoutRect.Y + bar.layoutRect.Height),
								bar.layoutRect.Height,
								bar.brush, true);
			}
			else if (is3DBarChart && chart.BarSeriesLayout == BarSeriesLayout.Stacked)
				theSame = DrawVert3DCylinder(
							new PointF(bar.layoutRect.X + chart.barWidthCalc / 2,
								bar.layoutRect.Y + bar.layoutRect.Height), bar.layoutRect.Height,
								bar.brush, true);
			else
				theSame = this.DrawVert2DCylinder(bar.layoutRect.Location, bar.layoutRect.Height, bar.brush);

			chart.EndArea();

			return theSame;
		}

		//Draw top and bottom parallelograms
		bool DrawHor3DTop(IxvoTran.Drawing.Brush brush, PointF top, float width)
		{
			// Paints an end cap of a horizontal 3D bar as a parallelogram from top down by width,
			// pushed back by the depth offset of Depth3D / 2 to the right and Depth3D / 2 * sin
			// 45° (about 0.707) up. For example, Depth3D 20 moves the back edge 10 right and about
			// 7.07 up. It is filled with the bar brush, then darkened with translucent black
			// outlined by the axis pen, and only that second pass sets the flag.
			bool bBoundsIntersect = false;
			float angle = (float)Math.Sin(Math.PI / 4);

			IxvoTran.Drawing.Brush shadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			PointF[] points = new PointF[4];
			points[0] = top;
			points[1] = new PointF(points[0].X + chart.Depth3D / 2f, points[0].Y - chart.Depth3D / 2f * angle);
			points[2] = new PointF(points[1].X, points[1].Y + width);
			points[3] = new PointF(points[0].X, points[0].Y + width);

			RectangleF rect = RectangleF.FromLTRB(points[0].X, points[1].Y, points[2].X, points[3].Y);

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(points);
			chart.pathOperator(path, brush, null);
			bBoundsIntersect = chart.pathOperator(path, shadowBrush, chart.AxisPen);

			path.Dispose();

			return bBoundsIntersect;
		}

		/// <summary>
		/// Paints the top or bottom face of a vertical 3D bar. It joins the edge from top to top +
		/// width along X to the same edge pushed back by the depth offset, and is filled and shaded
		/// like DrawHor3DTop.
		/// </summary>
		bool drawVert3DTop(IxvoTran.Drawing.Brush brush, PointF top, float width)
		{
			bool bBoundsIntersect = false;
			float angle = (float)Math.Sin(Math.PI / 4);

			IxvoTran.Drawing.Brush shadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			PointF[] points = new PointF[4];
			points[0] = new PointF(top.X + chart.Depth3D / 2f, top.Y - chart.Depth3D / 2f * angle);
			points[1] = new PointF(points[0].X + width, points[0].Y);
			points[2] = new PointF(top.X + width, top.Y);
			points[3] = top;

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(points);
			chart.pathOperator(path, brush, null);
			bBoundsIntersect = chart.pathOperator(path, shadowBrush, chart.AxisPen);

			path.Dispose();

			return bBoundsIntersect;
		}

		//Draw side parallelogram
		private bool DrawHor3DSidePart(IxvoTran.Drawing.Brush brush, PointF topLeft, float width, float height)
		{
			// Paints three long faces of a horizontal 3D box, each height long along X. The first
			// joins the front's lower edge (topLeft.Y + width) to its pushed-back copy, the second
			// is the back rectangle at the depth offset, and the third joins the front's upper
			// edge to the back. Each fill uses the axis pen; the third face also gets the
			// translucent shadow, whose result is not counted.
			bool bBoundsIntersect = false;
			PointF[] points = new PointF[4];
			float angle = (float)Math.Sin(Math.PI / 4);
			IxvoTran.Drawing.Brush shadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			//add left part 
			points[0] = new PointF(topLeft.X, topLeft.Y + width);
			points[1] = new PointF(points[0].X + chart.Depth3D / 2f, points[0].Y - chart.Depth3D / 2f * angle);
			points[2] = new PointF(points[1].X + height, points[1].Y);
			points[3] = new PointF(points[0].X + height, points[0].Y);

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(points);

			if (chart.pathOperator(path, brush, chart.AxisPen))
				bBoundsIntersect = true;

			//add right part 
			points[0] = new PointF(topLeft.X + chart.Depth3D / 2f, topLeft.Y - angle * chart.Depth3D / 2f);
			points[1] = new PointF(points[0].X + height, points[0].Y);
			points[2] = new PointF(points[1].X, points[1].Y + width);
			points[3] = new PointF(points[0].X, points[1].Y + width);

			path.Reset();
			path.AddPolygon(points);

			if (chart.pathOperator(path, brush, chart.AxisPen))
				bBoundsIntersect = true;


			//add bottom part
			points[0] = new PointF(topLeft.X + chart.Depth3D / 2f, topLeft.Y - chart.Depth3D / 2f * angle);
			points[1] = new PointF(points[0].X + height, points[0].Y);
			points[2] = new PointF(topLeft.X + height, topLeft.Y);
			points[3] = topLeft;

			path.Reset();
			path.AddPolygon(points);
			// This result is added to the flag set by the two faces above.
			if (chart.pathOperator(path, brush, chart.AxisPen))
				bBoundsIntersect = true;

			//draw shadow
			chart.pathOperator(path, shadowBrush, null);

			path.Dispose();

			return bBoundsIntersect;
		}

		/// <summary>
		/// Paints the back rectangle at the depth offset, the face joining the front's left edge to
		/// the back, and the face joining its right edge (topLeft.X + width) to the back. The right
		/// face is filled without a pen, then shaded with translucent black and the axis pen. The
		/// flag comes from the back face, the left face and that shading pass.
		/// </summary>
		bool DrawVert3DSidePart(IxvoTran.Drawing.Brush brush, PointF topLeft, float width, float height)
		{
			bool bBoundsIntersect = false;

			float angle = (float)Math.Sin(Math.PI / 4);

			PointF[] points = new PointF[4];

			IxvoTran.Drawing.Brush shadowBrush = new IxvoTran.Drawing.SolidBrush(Color.FromArgb(100, Color.Black));

			//add left part 
			points[0] = new PointF(topLeft.X + chart.Depth3D / 2f, topLeft.Y - chart.Depth3D / 2f * angle);
			points[1] = new PointF(points[0].X + width, points[0].Y);
			points[2] = new PointF(points[1].X, points[1].Y + height);
			points[3] = new PointF(points[0].X, points[1].Y + height);

			GraphicsPath path = new GraphicsPath();
			path.AddPolygon(points);

			if (chart.pathOperator(path, brush, chart.AxisPen))
				bBoundsIntersect = true;

			//add right part 
			points[0] = topLeft;
			points[1] = new PointF(topLeft.X + chart.Depth3D / 2f, topLeft.Y - chart.Depth3D / 2f * angle);
			points[2] = new PointF(points[1].X, points[1].Y + height);
			points[3] = new PointF(points[0].X, points[0].Y + height);

			path.Reset();
			path.AddPolygon(points);

			if (chart.pathOperator(path, brush, chart.AxisPen))
				bBoundsIntersect = true;


			//add bottom part
			points[0] = new PointF(topLeft.X + width, topLeft.Y);
			points[1] = new PointF(topLeft.X + width + chart.Depth3D / 2f, topLeft.Y - chart.Depth3D / 2f * angle);
			points[2] = new PointF(points[1].X, points[1].Y + height);
			points[3] = new PointF(topLeft.X + width, topLeft.Y + height);

			path.Reset();
			path.AddPolygon(points);

			chart.pathOperator(path, brush, null);
			//draw shadow
			if (chart.pathOperator(path, shadowBrush, chart.AxisPen))
				bBoundsIntersect = true;

			path.Dispose();

			return bBoundsIntersect;
		}
	}
}
