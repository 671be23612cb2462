/*
 * Draws the markers of a line chart: bubbles, and scatter shapes of four kinds, split by which
 * side of an axis start coordinate each center falls on. Each bubble or shape is built as a
 * GraphicsPath and handed to the chart's path operator, once to fill and once to outline. The
 * chart's AddArea/EndArea calls wrap each marker, and segmentData records which series each area
 * belongs to. Layered 3D, non-stacked charts move every series back by a per-series depth offset,
 * and the bubble methods bracket each series with vertical 3D axis calls. The first constructor
 * takes all state from a LineChart; the second sets only the graphics and the path operator.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;
using Brush = IxvoTran.Drawing.Brush;
using Pen = IxvoTran.Drawing.Pen;
using PathGradientBrush = IxvoTran.Drawing.PathGradientBrush;

namespace IxvoTran.Charting
{
    internal class ScatterPainter
    {
        /// <summary>
        /// Source of the bubble and scatter lists, the axis coordinates, the area bookkeeping and
        /// the label settings. It is only set by the first constructor.
        /// </summary>
        LineChart chart;
        IGraphics g;
        LineTypes lineType;
        /// <summary>
        /// Depth of one 3D layer. Together with the series spacing it gives the per-layer shift dZ
        /// = (depth3D + spacing) / 2.
        /// </summary>
        float depth3D;
        float distBtwSeries;
        /// <summary>
        /// Axis start point copied once at construction. The bubble methods split bubbles on its X,
        /// while the scatter methods read the chart's live coordinates instead.
        /// </summary>
        PointF yAxis_StartCoord;
        bool stacked;
        float distBtwSeriesCalc;
        /// <summary>
        /// Delegate that fills (brush, null pen) or outlines (null brush, pen) a path and returns a
        /// bool, which the draw methods pass back as their result.
        /// </summary>
        private PathOperator pathOperator;


        public ScatterPainter(LineChart theChart)
        {
            chart = theChart;
            
            this.depth3D = theChart.Depth3D;
            this.distBtwSeriesCalc = chart.distBtwSeriesCalc;
            this.lineType = theChart.LineType;
            this.distBtwSeries = theChart.distBtwSeriesCalc;
            this.g = theChart.g;
            this.yAxis_StartCoord = chart.YAxis_StartCoord;
            this.stacked = theChart.Stacked;
            this.pathOperator = theChart.pathOperator;
        }

        /// <summary>
        /// This leaves chart null, so only drawShape can run here; the bubble and scatter-list
        /// methods, and drawBubble, all use chart.
        /// </summary>
        public ScatterPainter(IGraphics g, PathOperator pathOperator)
        {
            this.g = g;
            this.pathOperator = pathOperator;
        }

        /// <summary>
        /// Draws the bubbles whose center X is at or right of the axis start, series by series.
        /// Each series after the first is shifted one 3D layer further back.
        /// </summary>
        internal void drawVertPosBubbles()
        {
            ArrayList bubbleHolder = new ArrayList(chart.Bubbles.Count);

            // Calc. y and z coords for the left vert. 3D axis

            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
            float dZ = (depth3D + distBtwSeries) / 2;
            int offset = 0;

            // True when the LineType flags include the Layered3D bit. Without that bit no 3D axes
            // are drawn and the offset stays 0.
            bool b3D = (((int)chart.LineType & (int)LineTypes.Layered3D) > 0);

            // One filtered list is added per series, even when it is empty, so the index i below
            // still matches the series order.
            foreach (ArrayList bubbles in chart.Bubbles)
            {
                ArrayList posBubbles = new ArrayList(bubbles.Count);
                foreach (Bubble bubble in bubbles)
                {
                    if (bubble.Center.X >= yAxis_StartCoord.X)
                        posBubbles.Add(bubble);

                }
                bubbleHolder.Add(posBubbles);
            }


            // draw 3D vert pos. axes
            if (chart.Stacked)
            {
                if (b3D && bubbleHolder.Count > 0)
                    chart.axesPainter.DrawVert3DAxis(false, true, 0);
            }
            for (int i = 0; i < bubbleHolder.Count; i++)
            {
                ArrayList bubbles = (ArrayList)bubbleHolder[i];

                if (b3D && !chart.Stacked)
                {
                    // The axis index counts down, Count - 1 - i, while the bubble offset counts up
                    // with i. The DrawVert3DAxis call with true comes before the series' bubbles
                    // and the call with false comes after.
                    chart.axesPainter.DrawVert3DAxis(false, true, bubbleHolder.Count - 1 - i);
                    offset = i;
                }

                foreach (Bubble bubble in bubbles)
                {
                    PointF lCenter = bubble.Center;

                    // Example: depth3D 20 and spacing 10 give dZ 15. For series 2 the center moves
                    // right by 30 and up by 30 × sin 45° ≈ 21.2, tracing the 45° depth direction.
                    lCenter.X += offset * dZ;
                    lCenter.Y -= offset * dZ * sin45degr;

                    drawBubble(lCenter, bubble.Radius, bubble.Brush, bubble.Pen);

                    if (bubble.Label.Length > 0)
                    {
                        if (chart.LabelBorder != Border.None)
                            chart.DrawLabelBorder(chart.LabelBorder, bubble.labelLayoutRect,
                                chart.LabelBorderOutline, chart.LabelBorderBackground);

                        // The gradient bounds use the shifted centre. The rectangle
                        // is only one radius square, so the label brush gradient spans part of the
                        // bubble.
                        System.Drawing.Brush brush = chart.LabelBrush.CreateGdiBrush(
                            new RectangleF(lCenter.X - bubble.Radius, lCenter.Y - bubble.Radius,
                                bubble.Radius, bubble.Radius));

                        // The label is centered both ways in its layout rectangle; the brush and
                        // the format are disposed after each label.
                        StringFormat format1 = new StringFormat();
                        format1.Alignment = StringAlignment.Center;
                        format1.LineAlignment = StringAlignment.Center;
                        chart.g.DrawString(bubble.Label, chart.LabelFont, brush, bubble.labelLayoutRect, format1);
                        brush.Dispose();
                        format1.Dispose();
                    }
                }


                if (b3D && !chart.Stacked)
                    chart.axesPainter.DrawVert3DAxis(false, false, bubbleHolder.Count - 1 - i);
            }

            if (b3D && chart.Stacked)
                chart.axesPainter.DrawVert3DAxis(false, false, 0);

        }



        /// <summary>
        /// Same as drawVertPosBubbles for the bubbles strictly left of the axis start, except that
        /// labels get no border or centering format. The 3D axis calls pass true as the first
        /// argument, and a series' axis index is i rather than counting down.
        /// </summary>
        internal void drawVertNegBubbles()
        {
            // Filter out all neg. bubbles
            ArrayList bubbleHolder = new ArrayList(chart.Bubbles.Count);

            // Calc. y and z coords for the left vert. 3D axis

            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
            float dZ = (depth3D + distBtwSeries) / 2;
            int offset = 0;

            bool b3D = (((int)chart.LineType & (int)LineTypes.Layered3D) > 0);

            foreach (ArrayList bubbles in chart.Bubbles)
            {
                ArrayList negBubbles = new ArrayList(bubbles.Count);
                foreach (Bubble bubble in bubbles)
                {
                    if (bubble.Center.X < yAxis_StartCoord.X)
                        negBubbles.Add(bubble);

                }
                bubbleHolder.Add(negBubbles);
            }


            // draw 3D vert neg. axes
            if (chart.Stacked)
            {
                if (b3D && bubbleHolder.Count > 0)
                    chart.axesPainter.DrawVert3DAxis(true, true, 0);
            }
            for (int i = 0; i < bubbleHolder.Count; i++)
            {
                ArrayList bubbles = (ArrayList)bubbleHolder[i];
                if (b3D && !chart.Stacked)
                {
                    chart.axesPainter.DrawVert3DAxis(true, true, i);
                    offset = i;
                }

                foreach (Bubble bubble in bubbles)
                {
                    PointF lCenter = bubble.Center;
                    lCenter.X += offset * dZ;
                    lCenter.Y -= offset * dZ * sin45degr;

                    drawBubble(lCenter, bubble.Radius, bubble.Brush, bubble.Pen);

                    if (bubble.Label.Length > 0)
                    {
                        System.Drawing.Brush brush = chart.LabelBrush.CreateGdiBrush(
                            new RectangleF(lCenter.X - bubble.Radius, lCenter.Y - bubble.Radius,
                                bubble.Radius, bubble.Radius));
                        chart.g.DrawString(bubble.Label, chart.LabelFont, brush, bubble.LabelLayoutRect);
                        brush.Dispose();
                    }
                }

                if (b3D && !chart.Stacked)
                    chart.axesPainter.DrawVert3DAxis(true, false, i);
            }

            if (b3D && chart.Stacked)
                chart.axesPainter.DrawVert3DAxis(true, false, 0);
        }



        /// <summary>
        /// Draws the shapes of one series whose center X is at or right of the Y axis start, and
        /// returns the last one for which drawShape reported true, or null.
        /// </summary>
        internal Scatter DrawPosVertScatter(int seriesIndex)
        {
            Scatter intersectedScatter = null;

            // Start to end
            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
            float dZ = (depth3D + distBtwSeriesCalc) / 2;
            int offset = 0;

            bool isVert = true;
            // The offset is non-zero only for charts that are horizontal (Horizontal or
            // HorizontalCumul flag set) and not stacked. Example: with 3 series, series 0 gets
            // offset 2 and series 2 gets offset 0.
            if (((int)lineType & (int)LineTypes.Horizontal) > 0 ||
                ((int)lineType & (int)LineTypes.HorizontalCumul) > 0)
                isVert = false;

            if (chart.Stacked || isVert == true)
            {
                offset = 0;
            }
            else
            {
                offset = chart.Scatters.Count - seriesIndex - 1;
            }

            ArrayList scatters = new ArrayList();
            // An index past the list leaves scatters empty, so nothing is drawn and null is
            // returned.
            if (seriesIndex < chart.Scatters.Count) // true for line scatters in spline chart
                scatters = chart.Scatters[seriesIndex] as ArrayList;

            Scatter prevScatter = new Scatter();
            foreach (Scatter shape in scatters)
            {
                if (shape.center.X >= chart.YAxis_StartCoord.X)
                {
                    PointF shapeCenter = shape.center;
                    shapeCenter.X += offset * dZ;
                    shapeCenter.Y -= offset * dZ * sin45degr;

                    // The test uses the unshifted center. A shape at the same center as the shape
                    // just drawn is drawn without its own area and adds no segmentData entry.
                    if (shape.center != prevScatter.center)
                        chart.AddArea();

                    if (drawShape(shapeCenter, shape.Shape, shape.Size, shape.Brush, shape.Pen))
                    {
                        intersectedScatter = shape;
                    }

                    if (shape.center != prevScatter.center)
                    {
                        chart.EndArea();
                        // One entry per area records the series it came from, so segmentData stays
                        // in step with the area order.
                        chart.segmentData.Add(seriesIndex);
                    }
                    prevScatter = shape;
                }
            }

            return intersectedScatter;
        }



        /// <summary>
        /// Like DrawPosVertScatter, but it keeps the shapes whose center Y is at or above (Y ≤) the
        /// X axis start.
        /// </summary>
        internal Scatter DrawPosHorScatter(int seriesIndex)
        {
            Scatter intersectedScatter = null;

            // Left to right
            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
			float dZ = (depth3D + distBtwSeriesCalc) / 2;
            int offset = 0;

            bool isVert = true;
            if (((int)lineType & (int)LineTypes.Horizontal) > 0 ||
                ((int)lineType & (int)LineTypes.HorizontalCumul) > 0)
                isVert = false;

            if (chart.Stacked || isVert == true)
            {
                offset = 0;
            }
            else
            {
                offset = chart.Scatters.Count - seriesIndex - 1;
            }

            ArrayList scatters = new ArrayList();
            if (seriesIndex < chart.Scatters.Count) // true for line scatters in spline chart
                scatters = chart.Scatters[seriesIndex] as ArrayList;

            Scatter prevScatter = new Scatter();
            foreach (Scatter shape in scatters)
            {
                if (shape.center.Y <= chart.XAxis_StartCoord.Y)
                {
                    PointF shapeCenter = shape.center;
                    shapeCenter.X += offset * dZ;
                    shapeCenter.Y -= offset * dZ * sin45degr;

                    if (shape.center != prevScatter.center)
                        chart.AddArea();

                    if (drawShape(shapeCenter, shape.Shape, shape.Size, shape.Brush, shape.Pen))
                    {
                        intersectedScatter = shape;
                    }

                    if (shape.center != prevScatter.center)
                    {
                        chart.EndArea();
                        chart.segmentData.Add(seriesIndex);
                    }
                    prevScatter = shape;
                }
            }

            return intersectedScatter;
        }

        /// <summary>
        /// Keeps the shapes strictly below (Y greater than) the X axis start. Together with
        /// DrawPosHorScatter, every shape of a series is drawn exactly once.
        /// </summary>
        internal Scatter DrawNegHorScatter(int seriesIndex)
        {
            Scatter intersectedScatter = null;

            // Left to right
            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
			float dZ = (depth3D + distBtwSeriesCalc) / 2;
            int offset = 0;

            bool isVert = true;
            if (((int)lineType & (int)LineTypes.Horizontal) > 0 ||
                ((int)lineType & (int)LineTypes.HorizontalCumul) > 0)
                isVert = false;

            if (chart.Stacked || isVert == true)
            {
                offset = 0;
            }
            else
            {
                offset = chart.Scatters.Count - seriesIndex - 1;
            }

            ArrayList scatters = new ArrayList();
            if (seriesIndex < chart.Scatters.Count) // true for line scatters in spline chart
                scatters = chart.Scatters[seriesIndex] as ArrayList;

            Scatter prevScatter = new Scatter();
            foreach (Scatter shape in scatters)
            {
                if (shape.center.Y > chart.XAxis_StartCoord.Y)
                {
                    PointF shapeCenter = shape.center;
                    shapeCenter.X += offset * dZ;
                    shapeCenter.Y -= offset * dZ * sin45degr;

                    if (shape.center != prevScatter.center)
                        chart.AddArea();

                    if (drawShape(shapeCenter, shape.Shape, shape.Size, shape.Brush, shape.Pen))
                    {
                        intersectedScatter = shape;
                    }

                    if (shape.center != prevScatter.center)
                    {
                        chart.EndArea();
                        chart.segmentData.Add(seriesIndex);
                    }
                    prevScatter = shape;
                }
            }

            return intersectedScatter;
        }

        /// <summary>
        /// Keeps the shapes strictly left of the Y axis start, the complement of
        /// DrawPosVertScatter.
        /// </summary>
        internal Scatter DrawNegVertScatter(int seriesIndex)
        {
            Scatter intersectedScatter = null;

            // Start to end
            float sin45degr = (float)Math.Sin(45 * Math.PI / 180);
			float dZ = (depth3D + distBtwSeriesCalc) / 2;
            int offset = 0;

            bool isVert = true;
            if (((int)lineType & (int)LineTypes.Horizontal) > 0 ||
                ((int)lineType & (int)LineTypes.HorizontalCumul) > 0)
                isVert = false;

            if (chart.Stacked || isVert == true)
            {
                offset = 0;
            }
            else
            {
                offset = chart.Scatters.Count - seriesIndex - 1;
            }

            ArrayList scatters = new ArrayList();
            if (seriesIndex < chart.Scatters.Count) // true for line scatters in spline chart
                scatters = chart.Scatters[seriesIndex] as ArrayList;

            Scatter prevScatter = new Scatter();
            foreach (Scatter shape in scatters)
            {
                if (shape.center.X < chart.YAxis_StartCoord.X)
                {
                    PointF shapeCenter = shape.center;
                    shapeCenter.X += offset * dZ;
                    shapeCenter.Y -= offset * dZ * sin45degr;

                    if (shape.center != prevScatter.center)
                        chart.AddArea();

                    if (drawShape(shapeCenter, shape.Shape, shape.Size, shape.Brush, shape.Pen))
                    {
                        intersectedScatter = shape;
                    }

                    if (shape.center != prevScatter.center)
                    {
                        chart.EndArea();
                        chart.segmentData.Add(seriesIndex);
                    }
                    prevScatter = shape;
                }
            }

            return intersectedScatter;
        }

        /// <summary>
        /// Builds a path of size sSize centered on shapeCenter, filling it first and then outlining
        /// it, so the outline ends up on top. Shape values that are not handled draw nothing and
        /// return false.
        /// </summary>
        internal bool drawShape(PointF shapeCenter, Shape shape, double sSize,
            Brush brush, Pen pen)
        {

            bool ret = false;

            float size = (float)sSize;
            switch (shape)
            {
                case Shape.Circle:
                    {
                        GraphicsPath circle = new GraphicsPath();
                        circle.AddEllipse(shapeCenter.X - size / 2,
                            shapeCenter.Y - size / 2, size, size);
                        if (brush != null)
                            ret = pathOperator(circle, brush, null);
                        if (pen != null)
                            ret = pathOperator(circle, null, pen);
                        circle.Dispose();
                    }
                    break;

                case Shape.Rhombus:
                    {
                        GraphicsPath rhombusP = new GraphicsPath();

                        double angle = (45) * Math.PI / 180;
                        // tan 45° is 1, so tgX is about size / 2: a square turned 45° whose
                        // diagonals equal size. Example: size 10 at (50,50) gives the points
                        // (50,45), (45,50), (50,55) and (55,50).
                        float tgX = (size / 2) * (float)Math.Tan(angle);

                        PointF[] rhombus = new PointF[4];
                        rhombus[0] = new PointF(shapeCenter.X, shapeCenter.Y - size / 2);
                        rhombus[1] = new PointF(shapeCenter.X - tgX, shapeCenter.Y);
                        rhombus[2] = new PointF(shapeCenter.X, shapeCenter.Y + size / 2);
                        rhombus[3] = new PointF(shapeCenter.X + tgX, shapeCenter.Y);

                        rhombusP.AddPolygon(rhombus);
                        if (brush != null)
                            ret = pathOperator(rhombusP, brush, null);
                        if (pen != null)
                            ret = pathOperator(rhombusP, null, pen);
                        rhombusP.Dispose();
                    }
                    break;

                case Shape.Square:
                    {
                        GraphicsPath square = new GraphicsPath();
                        square.AddRectangle(new RectangleF(shapeCenter.X - size / 2, shapeCenter.Y - size / 2,
                            size, size));
                        if (brush != null)
                            ret = pathOperator(square, brush, null);
                        if (pen != null)
                            ret = pathOperator(square, null, pen);
                        square.Dispose();
                    }
                    break;

                case Shape.Triangle:
                    {
                        GraphicsPath triangleP = new GraphicsPath();
                        PointF[] triangle = new PointF[3];
                        // The apex is at the top center and the base spans size across the bottom
                        // edge.
                        triangle[0] = new PointF(shapeCenter.X, shapeCenter.Y - size / 2);
                        triangle[1] = new PointF(shapeCenter.X + size / 2, shapeCenter.Y + size / 2);
                        triangle[2] = new PointF(shapeCenter.X - size / 2, shapeCenter.Y + size / 2);

                        triangleP.AddPolygon(triangle);

                        if (brush != null)
                            ret = pathOperator(triangleP, brush, null);
                        if (pen != null)
                            ret = pathOperator(triangleP, null, pen);
                        triangleP.Dispose();
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Draws one bubble as a single area. It returns true if either the fill call or the
        /// outline call returns true.
        /// </summary>
        internal bool drawBubble(PointF center, float radius, Brush brush, Pen pen)
        {
            bool ret = false;

            chart.AddArea();

            // Radius becomes the half-size of the box: radius 8 at (20,20) gives a 16×16 rectangle
            // starting at (12,12).
            RectangleF rect = new RectangleF(
                center.X - radius, center.Y - radius, 2 * radius, 2 * radius);

            GraphicsPath ellipsePath = new GraphicsPath();
            ellipsePath.AddEllipse(rect);

            if (pathOperator(ellipsePath, brush, null))
                ret = true;


            // When the Glass flag is set, a gradient from near-opaque white to transparent black
            // is painted over the fill and before the outline. Its result does not affect ret.
            if (((int)lineType & (int)LineTypes.Glass) > 0)
            {
                // draw glassy luster
                PathGradientBrush pathBrush = new PathGradientBrush(
                     Color.FromArgb(236, Color.White), Color.FromArgb(0, Color.Black));

                // Paint the glass
                pathOperator(ellipsePath, pathBrush, null);
            }

            if (pathOperator(ellipsePath, null, pen))
                ret = true;

            ellipsePath.Dispose();
            chart.EndArea();

            return ret;
        }
    }
}
