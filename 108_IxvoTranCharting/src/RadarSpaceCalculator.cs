/*
 * Computes the radar chart's overall size and moves its centre and label rectangles so titles,
 * labels, legend and margins fit. calculateChartSize drives every step: it reserves title height
 * and starts the plot area as the circle's bounding square. It then places the outermost
 * inner-axis label, spoke labels and outer labels, grows the plot area to enclose them, and shifts
 * the layout when anything sticks out above or to the left. After the legend it sums plot area,
 * title and margins into chart.size and applies the margin offset. It works on the pieces, angles
 * and centre set up by RadarChartMeasurer.
 */
using System;
using System.Drawing;
using System.Collections;

namespace IxvoTran.Charting
{
    class RadarSpaceCalculator : SpaceCalculator
    {
        #region Fields

        private RadarChart chart;
        /// <summary>
        /// Rectangle of the label at the outer end of the inner axis. It stays Empty when no such
        /// label is laid out, and the later checks rely on that.
        /// </summary>
        RectangleF lastInnerAxisLabelRect;

        #endregion

        #region Constructors

        internal RadarSpaceCalculator(RadarChart theChart)
            : base(theChart)
        {
            chart = theChart;
            lastInnerAxisLabelRect = RectangleF.Empty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Same conditions under which preparePieces gives pieces axis label text: custom text with
        /// at least one label, or values on a polar chart.
        /// </summary>
        private bool shouldDrawOuterAxisLabes()
        {
            if (chart.OuterAxisLabelType == AxisLabelType.Empty)
                return false;

            if (chart.OuterAxisLabelType == AxisLabelType.CustomText &&
                chart.OuterAxisLabels.Count > 0)
                return true;

            if (chart.RadarType == RadarType.Polar2D ||
                chart.RadarType == RadarType.Polar3D)
            {
                if (chart.OuterAxisLabelType == AxisLabelType.Values)
                    return true;
            }

            return false;
        }

        internal void calculateChartSize()
        {
            //Calculate space for titles
            if (chart.TitleText.Length > 0 ||
                chart.SubTitleText.Length > 0)
            {
                // Title height is added before anything is placed, so moving the centre down here
                // carries every later rectangle below the title.
                chart.radarChartMeasurer.CalculateTitleAndSubtitleSize();
                chart.size.Height += chart.titleAndSubtitleSize.Height;
                chart.center.Y += chart.titleAndSubtitleSize.Height;
            }

            // The starting plot area is the circle's bounding square, 2 * RadiusLength on each
            // side.
            chart.plotAreaWLabelsRect.X = chart.center.X - chart.RadiusLength;
            chart.plotAreaWLabelsRect.Y = chart.center.Y - chart.RadiusLength;
            chart.plotAreaWLabelsRect.Size = new SizeF(2*chart.RadiusLength, 2*chart.RadiusLength);

            //Calculate last axis label position
            if (chart.InnerAxisLabelType != AxisLabelType.Empty)
                calcLastInnerAxisLabelSpace();

            //Count outer labels
            if (shouldDrawOuterAxisLabes())
                calculateOuterAxisLabelPositions();

            if (chart.OuterLabels.Count > 0)
                calculateOuterLabelPositions();

            // Runs after all label locations are known, because it unions their rectangles into
            // the plot area.
            calculateTopLeft();

            if (chart.LegendLabels.Count > 0)
                addLegend();

            //Calculate chart height
            float topCorr = 0;
            float leftCorr = 0;

            // By now the plot area includes labels and the legend, so its height and width drive
            // the chart size.
            chart.size.Height += chart.plotAreaWLabelsRect.Height;

            //Calculate chart width
            if (chart.plotAreaWLabelsRect.Width < chart.titleAndSubtitleSize.Width)
            {
                chart.size.Width = chart.titleAndSubtitleSize.Width;
                // A title wider than the plot sets the width and centres the plot under it. A
                // title 300 wide over a plot 200 wide gives a left shift of 50.
                leftCorr = (chart.titleAndSubtitleSize.Width - chart.plotAreaWLabelsRect.Width) / 2f;
            }
            else chart.size.Width = chart.plotAreaWLabelsRect.Width;

            //Margins
            chart.size.Width += chart.ChartMargins.HorizontalMargin;
            chart.size.Height += chart.ChartMargins.VerticalMargin;
            topCorr += chart.ChartMargins.Top;
            leftCorr += chart.ChartMargins.Left;

            //Correct radar coords
            if (topCorr > 0 || leftCorr > 0)
            {
                // Only the top and left margins, plus any centring, move the layout; the margin
                // totals added above only enlarge chart.size.
                updateChartCoords(leftCorr, topCorr);
                
                //Correct legend coords
                if (chart.LegendLabels.Count > 0)
                    CorrectLegendCoordsWithOffset(leftCorr, topCorr);
            }
        }

        private void calcLastInnerAxisLabelSpace()
        {
            string s = "";

            //First calculate text label
            if (chart.InnerAxisLabelType == AxisLabelType.Values)
            {
                // In Values mode the label shows the top of the range, maxValueCalc. Custom labels
                // need altAxesCountCalc + 2 entries and use index altAxesCountCalc + 1, so 4 rings
                // need 6 labels and use index 5. Otherwise an empty string is measured.
                s = chart.formatNumber(chart.maxValueCalc, chart.InnerLabelFormat,
                                        chart.LabelSuffix, chart.LabelPrefix);
            }
            else if (chart.InnerAxisLabels.Count >=
                     chart.altAxesCountCalc + 2)
                s = chart.InnerAxisLabels[chart.altAxesCountCalc + 1].ToString();

            lastInnerAxisLabelRect.Size = chart.ChartMeasurer.CalculateTextSize(s, chart.LabelFont);

            //Calculate its x and y
            switch (chart.InnerAxisPosition)
            {
                // The rectangle is centred on the point where the inner axis meets the circle,
                // e.g. (center.X, center.Y + RadiusLength) for Bottom. Other positions leave its
                // location unchanged.
                case Position.Bottom:
                    lastInnerAxisLabelRect.X = chart.center.X;
                    lastInnerAxisLabelRect.X -= lastInnerAxisLabelRect.Width / 2;

                    lastInnerAxisLabelRect.Y = chart.center.Y + chart.RadiusLength;
                    lastInnerAxisLabelRect.Y -= lastInnerAxisLabelRect.Height / 2;
                    break;

                case Position.Left:
                    lastInnerAxisLabelRect.X = chart.center.X;
                    lastInnerAxisLabelRect.X -= chart.RadiusLength;
                    lastInnerAxisLabelRect.X -= lastInnerAxisLabelRect.Width / 2;

                    lastInnerAxisLabelRect.Y = chart.center.Y;
                    lastInnerAxisLabelRect.Y -= lastInnerAxisLabelRect.Height / 2;
                    break;

                case Position.Right:
                    lastInnerAxisLabelRect.X = chart.center.X;
                    lastInnerAxisLabelRect.X += chart.RadiusLength;
                    lastInnerAxisLabelRect.X -= lastInnerAxisLabelRect.Width / 2;

                    lastInnerAxisLabelRect.Y = chart.center.Y;
                    lastInnerAxisLabelRect.Y -= lastInnerAxisLabelRect.Height / 2;
                    break;

                case Position.Top:
                    lastInnerAxisLabelRect.X = chart.center.X;
                    lastInnerAxisLabelRect.X -= lastInnerAxisLabelRect.Width / 2;

                    lastInnerAxisLabelRect.Y = chart.center.Y;
                    lastInnerAxisLabelRect.Y -= chart.RadiusLength;
                    lastInnerAxisLabelRect.Y -= lastInnerAxisLabelRect.Height / 2;
                    break;
            }
        }

        private void addLegend()
        {
            //Calculate legend size and shape positions
            chart.legendCalculator.PrepareAndCalculateLegend();

            // The legend step may move the plot area. The before-and-after difference is then
            // applied to the centre, legend and label rectangles, but only when the plot area now
            // starts further up or left than before.
            RectangleF oldPlotAreaWLabelRect = chart.plotAreaWLabelsRect;
            
            //Add legend with or without plot area, depending on available space
            chart.legendSpaceCalculator.calcPlotAreaWLegend();

            //Correct coords
            float topCorr = oldPlotAreaWLabelRect.Top - chart.plotAreaWLabelsRect.Top;
            float leftCorr = oldPlotAreaWLabelRect.Left - chart.plotAreaWLabelsRect.Left;

            if (leftCorr > 0 || topCorr > 0)
            {
                chart.SpaceCalculator.CorrectLegendCoordsWithOffset(leftCorr, topCorr);

                chart.center.X += leftCorr;
                chart.center.Y += topCorr;

                foreach (RadarPiece rp in chart.radarPieces)
                {
                    rp.axisLabelLayoutRect.Offset(leftCorr, topCorr);
                    rp.outerLabelLayoutRect.Offset(leftCorr, topCorr);
                }
            }
         }

        private void calculateTopLeft()
        {
            RectangleF rect = chart.plotAreaWLabelsRect;
            float angle = chart.startAngle;

            //Identify top left corner
            for (int i = 0; i < chart.radarPieces.Count; i++)
            {
                RadarPiece ra = (RadarPiece)chart.radarPieces[i];
                angle += chart.segmentAngle / 2;

                //Possible adjustment for outer labels
                StringAlignment align = StringAlignment.Near;
                
                // Only measured labels count. GetLabelBorderRect recomputes the rectangle,
                // applying the margin only when a border is drawn, and the union makes the plot
                // area enclose the label.
                if (ra.axisLabelLayoutRect.Width > 0)
                {
                    float margin = 0;
                    if (chart.OuterAxisLabelBorder != Border.None)
                        margin = chart.OuterAxisLabelMargin;

                    ra.axisLabelLayoutRect = chart.GetLabelBorderRect(ra.axisLabelLayoutRect.Size,
                                            ra.axisLabelLayoutRect.Location, margin, align);
                    chart.plotAreaWLabelsRect = RectangleF.Union(ra.axisLabelLayoutRect,
                                                    chart.plotAreaWLabelsRect);
                }

                if (ra.outerLabelLayoutRect.Width > 0)
                {
                    float margin = 0;

                    if (chart.OuterLabelBorder != Border.None)
                        margin = chart.OuterLabelMargin;

                    ra.outerLabelLayoutRect = chart.GetLabelBorderRect(ra.outerLabelLayoutRect.Size,
                                                ra.outerLabelLayoutRect.Location, margin, align);
                    chart.plotAreaWLabelsRect = RectangleF.Union(ra.outerLabelLayoutRect,
                                                    chart.plotAreaWLabelsRect);
                }

                angle += chart.segmentAngle / 2;
            }

            // The inner axis label rect is unioned only when it was set, since unioning with
            // RectangleF.Empty would also pull in the origin (0,0).
            if (lastInnerAxisLabelRect != RectangleF.Empty)
                chart.plotAreaWLabelsRect = RectangleF.Union(lastInnerAxisLabelRect,
                                            chart.plotAreaWLabelsRect);

            //Update chart coords
            float leftCorr = rect.X - chart.plotAreaWLabelsRect.X;
            // Union only grows a rectangle, so these corrections are never negative: they measure
            // how far labels reached left and up past the original plot area. If a label starts at
            // X = -30 and the plot area started at 0, leftCorr is 30 and everything moves right by
            // 30.
            float topCorr = rect.Y - chart.plotAreaWLabelsRect.Y;

            updateChartCoords(leftCorr, topCorr);
        }

        private void updateChartCoords(float leftCorr, float topCorr)
        {
            // Plot area and centre always move; label rectangles move only when at least one
            // offset is positive.
            chart.plotAreaWLabelsRect.Offset(leftCorr, topCorr);
            chart.center.X += leftCorr;
            chart.center.Y += topCorr;
            
            if (topCorr > 0 || leftCorr > 0)
            { 
                foreach (RadarPiece ra in chart.radarPieces)
                {
                    ra.outerLabelLayoutRect.Offset(leftCorr, topCorr);
                    ra.axisLabelLayoutRect.Offset(leftCorr, topCorr);
                }
            }

         }

        private void calculateOuterAxisLabelPositions()
        {
            //Prepare coords
            float[] angles = new float[chart.vertAxesCount];
            // Row 0 holds label heights and row 1 widths. Angles are cumulative multiples of the
            // segment, so 4 spokes give 90, 180, 270, 360. radarPieces must already hold
            // vertAxesCount pieces, as preparePieces creates.
            float[,] values = new float[2, chart.vertAxesCount];

            ArrayList labels = new ArrayList(chart.vertAxesCount);
            ArrayList positions = new ArrayList(chart.vertAxesCount);

            for (int i = 0; i < chart.vertAxesCount; i++)
            {
                RadarPiece ra = (RadarPiece)chart.radarPieces[i];

                values[1, i] = ra.axisLabelLayoutRect.Width;
                values[0, i] = ra.axisLabelLayoutRect.Height;
                angles[i] = (i + 1) * chart.segmentAngle;
            }

            if (chart.vertAxesCount > 0)
            {
                // The start is moved back half a segment, so spoke i lies midway between i *
                // segment and (i + 1) * segment from it. Adding 360 keeps the start positive;
                // start 270 with 4 spokes gives 585.
                PieChartInfo pieInfo = new PieChartInfo(angles, values, chart.center,
                    chart.RadiusLength, chart.RadiusLength, 0, (chart.startAngle + 360) - chart.segmentAngle / 2, 5);
                PieView.Arrange(pieInfo.Labels, 10, (chart.startAngle + 360) - chart.segmentAngle / 2, 5, 3, out labels, out positions);
            }

            // If the arranger returns lists of different lengths, the labels keep their earlier
            // locations.
            if (labels.Count != positions.Count)
                return;

            for (int i = 0; i < chart.radarPieces.Count; i++)
            {
                RadarPiece ra = (RadarPiece)chart.radarPieces[i];
                ra.axisLabelLayoutRect.Location = (PointF)labels[i];
            }

            //correct the coords of the first axis label depending on its position
            if (lastInnerAxisLabelRect != RectangleF.Empty)
                this.updateFirstLabelLocation();
        }

        /// <summary>
        /// Spoke 0 lies along the inner axis, where the outermost inner-axis label already sits.
        /// Its axis label is therefore pushed outward by half that label's height or width in the
        /// axis direction.
        /// </summary>
        private void updateFirstLabelLocation()
        {
            if (chart.radarPieces.Count > 0)
            {
                RadarPiece firstLabelRect = (RadarPiece)chart.radarPieces[0];

                switch (chart.InnerAxisPosition)
                {
                    case Position.Bottom:
                        firstLabelRect.axisLabelLayoutRect.Offset(0, lastInnerAxisLabelRect.Height / 2);
                        break;
                    case Position.Left:
                        firstLabelRect.axisLabelLayoutRect.Offset(-lastInnerAxisLabelRect.Width / 2, 0);
                        break;
                    case Position.Right:
                        firstLabelRect.axisLabelLayoutRect.Offset(+lastInnerAxisLabelRect.Width / 2, 0);
                        break;
                    case Position.Top:
                        firstLabelRect.axisLabelLayoutRect.Offset(0, -lastInnerAxisLabelRect.Height / 2);
                        break;
                }
            }
        }

        private void calculateOuterLabelPositions()
        {
            // Only spokes that have an outer label are arranged.
            int labelsCount = Math.Min(chart.vertAxesCount, chart.OuterLabels.Count);
            //Prepare coords
            float[] angles = new float[labelsCount];
            float[,] values = new float[2, labelsCount];

            ArrayList labels = new ArrayList(labelsCount);
            ArrayList positions = new ArrayList(labelsCount);

            float radius = chart.RadiusLength;
            
            // With a spider web, the radius shrinks to the distance from the centre to the middle
            // of the straight edge between two adjacent spoke ends, RadiusLength * cos(segment /
            // 2). Six spokes give cos 30° ≈ 0.866.
            if (chart.SpiderWeb)
            {
                double angle = chart.segmentAngle / 2.0;
                double hipotenuse = Math.Cos(angle * Math.PI / 180.0);
                radius = (float)Math.Abs(hipotenuse) * chart.RadiusLength;
            }

            for (int i = 0; i < labelsCount; i++)
            {
                RadarPiece ra = (RadarPiece)chart.radarPieces[i];

                values[1, i] = ra.outerLabelLayoutRect.Width;
                values[0, i] = ra.outerLabelLayoutRect.Height;
                angles[i] = (i + 1) * chart.segmentAngle;
            }

            if (labelsCount > 0)
            {
                // Unlike the axis labels, the start is not shifted, so label i's slice runs from
                // spoke i to spoke i + 1.
                PieChartInfo pieInfo = new PieChartInfo(angles, values, chart.center,
                    radius, radius, 0, chart.startAngle, 5);
                PieView.Arrange(pieInfo.Labels, 10, chart.startAngle, 5, 3, out labels, out positions);
            }

            if (labels.Count != positions.Count)
                return;
            
            for (int i = 0; i < labels.Count; i++)
            {
                RadarPiece ra = (RadarPiece)chart.radarPieces[i];
                ra.outerLabelLayoutRect.Location = (PointF)labels[i];
            }
        }

        #endregion
    }
}
