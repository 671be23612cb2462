/*
 * Turns a radar chart's series into geometry. initalizeSettings runs first and does several things
 * in order: it may reorder the series, picks the start angle from the inner axis position, settles
 * the value range and ring count, sets the spoke count to the longest series' length, then sets
 * the segment angle and a provisional centre. preparePieces, prepareRadarChart and
 * preparePolarChart read those chart fields. They build one RadarPiece per spoke and, for each
 * series, a list of points or arc paths. prepareScatters turns the point lists in chartCoords into
 * markers, and every result is written into fields of the shared chart object.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxvoTran.Drawing;

namespace IxvoTran.Charting
{
    class RadarChartMeasurer : ChartMeasurer
    {
        /// <summary>
        /// Same object the base class receives, kept typed as RadarChart for its radar-only fields.
        /// </summary>
        private RadarChart chart;

        /// <summary>
        /// Initializes a new instance of the <see cref="RadarChartMeasurer"/> class.
        /// </summary>
        /// <param name="theChart">The chart.</param>
        protected internal RadarChartMeasurer(RadarChart theChart)
            : base(theChart)
        {
            chart = theChart;
        }

        /// <summary>
        /// Sorts the series.
        /// </summary>
        private void sortSeries()
        {
            //Choose value by which to sort the series
            ArrayList sortParams = new ArrayList(chart.dataCalc.Count);
            
            // Collects one key per series: its largest value or its sum. A series with no values
            // gets double.MinValue as its max or 0 as its sum. For any other SortSeriesBy value no
            // keys are collected, so the loop below does nothing.
            if (chart.SortSeriesBy == SortSeriesBy.Max)
            {
                foreach (ArrayList al in chart.dataCalc)
                {
                    double max = double.MinValue;

                    foreach (double d in al)
                    {
                        if (d > max)
                            max = d;
                    }

                    sortParams.Add(max);
                }
            }
            else if (chart.SortSeriesBy == SortSeriesBy.Sum)
            {
                foreach (ArrayList al in chart.dataCalc)
                {
                    double sum = 0;

                    foreach (double d in al)
                    {
                        sum += d;
                    }

                    sortParams.Add(sum);
                }
            }

            //Sort descending
            for (int i = 0; i <= sortParams.Count - 1; i++)
            {
                // Exchange sort into descending key order. Whenever a later key beats the one at i
                // they swap, and the series in dataCalc swap with them so keys and series stay
                // aligned. Keys 3, 7, 5 become 7, 3, 5 at i = 0, then 7, 5, 3 at i = 1.
                double exchangeVal = (double)sortParams[i];
                
                for (int j = i + 1; j < sortParams.Count; j++)
                {
                    if ((double)sortParams[j] > exchangeVal)
                    {
                        exchangeVal = (double)sortParams[j];

                        sortParams[j] = sortParams[i];
                        sortParams[i] = exchangeVal;

                        object exchangeData = chart.dataCalc[j];
                        chart.dataCalc[j] = chart.dataCalc[i];
                        chart.dataCalc[i] = exchangeData;
                    }
                }
            }//for
        }

        /// <summary>
        /// Sets the vert axes count.
        /// </summary>
        private void setVertAxesCount()
        {
            // The spoke count is the length of the longest series, so shorter series leave the
            // last spokes without values. With no series it stays 0.
            int count = 0;

            foreach (ArrayList al in chart.dataCalc)
            {
                if (al.Count > count)
                    count = al.Count;
            }

            chart.vertAxesCount = count;
        }

        /// <summary>
        /// Calcs the point position.
        /// </summary>
        /// <param name="radius">The radius.</param>
        /// <param name="angle">The angle.</param>
        /// <returns></returns>
        internal PointF calcPointPosition(float radius, double angle)
        {
            // A single subtraction maps 360..720 back into range. Larger angles pass unchanged to
            // AddArc.
            if (angle > 360)
                angle -= 360;

            PointF bounds = new PointF(chart.center.X - radius, chart.center.Y - radius);
            GraphicsPath gp = new GraphicsPath();

            // The point is read off a 0.5-degree arc that starts at angle on the circle of this
            // radius around chart.center. GDI+ measures these degrees clockwise from the positive
            // x axis, so 90 points down. The returned last point is the arc's end, 0.5 degrees
            // past angle. A zero or negative radius adds nothing to the path, so the centre is
            // returned.
            if (radius > 0)
                gp.AddArc(bounds.X, bounds.Y, 2 * radius, 2 * radius, (float)angle, 0.5f);

            if (gp.PointCount > 0)
            {
                PointF pos = gp.GetLastPoint();
                gp.Dispose();
                return pos;
            }
            else
            {
                return chart.center;
            }
        }

        /// <summary>
        /// Sets the alt axes count.
        /// </summary>
        private void setAltAxesCount()
        {
            // An explicit AltAxesCount wins, and the step becomes the range divided by it,
            // overriding any Span. Otherwise a known step, from Span or a value already in
            // spanCalc, sets the count. For example, range 100 with step 20 gives 100 / 20 = 5,
            // which is then reduced to 4.
            double span = chart.maxValueCalc - chart.minValueCalc;

            if( !double.IsNaN(chart.Span) )
                chart.spanCalc = chart.Span;

            if (chart.AltAxesCount > 0)
            {
                chart.altAxesCountCalc = chart.AltAxesCount;
                chart.spanCalc = span / chart.altAxesCountCalc;
            }
            else
            {
                if (!double.IsNaN(chart.spanCalc))
                {
                    chart.altAxesCountCalc = (int)(span / chart.spanCalc);

                    if (chart.altAxesCountCalc > 0)
                        chart.altAxesCountCalc--;
                }
                else//Default
                {
                    // With neither setting, 5 rings are used and the range is cut into 6 steps; a
                    // range of 60 gives a step of 10.
                    chart.altAxesCountCalc = 5;
                    chart.spanCalc = span / (chart.altAxesCountCalc + 1);
                }
            }
        }

        /// <summary>
        /// Sets the min max values.
        /// </summary>
        private void setMinMaxValues()
        {
            // An explicit MinValue wins. Otherwise an existing minValueCalc is kept, and only NaN
            // falls back to 0.
            if (!double.IsNaN(chart.MinValue))
                chart.minValueCalc = chart.MinValue;
            else if (double.IsNaN(chart.minValueCalc))
                chart.minValueCalc = 0;

            // An explicit MaxValue wins. Otherwise a NaN maxValueCalc is replaced by the largest
            // data value, which stays double.MinValue when there is no data.
            if (!double.IsNaN(chart.MaxValue))
            {
                chart.maxValueCalc = chart.MaxValue;
                return;
            }
            else if (double.IsNaN(chart.maxValueCalc))
            {
                double max = double.MinValue;

                foreach (ArrayList al in chart.dataCalc)
                {
                    foreach (double d in al)
                    {
                        if (d > max)
                            max = d;
                    }
                }

                chart.maxValueCalc = max;
            }
        }

        /// <summary>
        /// Initalizes the settings.
        /// </summary>
        internal void initalizeSettings()
        {
            //Sort by sum or max
            if (chart.SortSeriesBy != SortSeriesBy.Nothing)
                sortSeries();

            //Prepare start angle
            switch (chart.InnerAxisPosition)
            {
                // GDI+ angles grow clockwise from the right, so Bottom = 90, Left = 180, Top = 270
                // and anything else = 0. Spoke 0 is placed at startAngle, so it always runs along
                // the inner axis.
                case Position.Bottom:
                    chart.startAngle = 90;
                    break;
                case Position.Left:
                    chart.startAngle = 180;
                    break;
                case Position.Top:
                    chart.startAngle = 270;
                    break;
                default:
                    chart.startAngle = 0;
                    break;
            }

            //Calculate min max span
            setMinMaxValues();
            
            //Count adjacent axes
            setVertAxesCount();

            //Calculate alt axes count
            if (chart.dataCalc.Count > 0)
                setAltAxesCount();

            //Prepare drawing stuff :)
            chart.segmentAngle = (float)(360d / chart.vertAxesCount);
            // Placing the centre at (RadiusLength, RadiusLength) puts the circle's bounding square
            // at the origin; RadarSpaceCalculator later shifts centre and labels. The segment
            // angle above is 360 / spokes, e.g. 6 spokes give 60. With 0 spokes the floating-point
            // division gives infinity rather than throwing.
            chart.center = new PointF(chart.RadiusLength, chart.RadiusLength);
        }

        /// <summary>
        /// Prepares the pieces.
        /// </summary>
        internal void preparePieces()
        {
            // Angle values as outer axis labels are only produced for the polar types, matching
            // RadarSpaceCalculator.shouldDrawOuterAxisLabes.
            bool drawAxisValLabel = false;
            
            if (chart.RadarType == RadarType.Polar2D ||
                chart.RadarType == RadarType.Polar3D)
                drawAxisValLabel = true;

            // Pieces are built in spoke order, so radarPieces[i] belongs to spoke i. Labels get
            // only text and size here; their location is set by RadarSpaceCalculator.
            for (int i = 0; i < chart.vertAxesCount; i++)
            {
                RadarPiece rp = new RadarPiece();
                float angle = chart.startAngle + i * chart.segmentAngle;

                if (angle > 360)
                    angle -= 360;

                string s = "";

                if (chart.OuterAxisLabelType == AxisLabelType.Values &&
                    drawAxisValLabel == true)
                {
                    // The label is the spoke's angle relative to the start, not the absolute one.
                    // With 8 spokes the labels read 0º, 45º, 90º and so on.
                    s = chart.formatNumber(i * chart.segmentAngle, chart.OuterLabelFormat,
                            chart.LabelPrefix, chart.LabelSuffix);
                    s += "º";
                }
                else if (chart.OuterAxisLabelType == AxisLabelType.CustomText &&
                         chart.OuterAxisLabels.Count > i)
                {
                    // Custom text is used only while the list has an entry for this spoke; later
                    // spokes get no axis label.
                    s = (string)chart.OuterAxisLabels[i].ToString();
                }

                //Calculate labels size
                if (s.Length > 0)
                {
                    rp.axisLabel = s;
                    rp.axisLabelLayoutRect.Size = chart.ChartMeasurer.CalculateTextSize(s, chart.LabelFont);
                }

                // Outer labels are matched to spokes by index in the same way and measured with
                // the same font.
                if (chart.OuterLabels.Count > i)
                {
                    rp.outerLabel = chart.OuterLabels[i].ToString();
                    rp.outerLabelLayoutRect.Size = chart.radarChartMeasurer.CalculateTextSize(rp.OuterLabel,
                                                    chart.LabelFont);
                }
                
                rp.index = i;
                chart.radarPieces.Add(rp);
            }
        }

        /// <summary>
        /// Prepares the scatters.
        /// </summary>
        internal void prepareScatters()
        { 
            int scatterNumber = 0;
            
            BrushCollection brsColl = (BrushCollection)chart.ShapeBrushes.Clone();
            PenCollection pensColl = (PenCollection)chart.ShapePens.Clone();
            
            for (int i = 0; i < brsColl.Count; i++)
                brsColl[i] = Utilities.createTransparentBrush(brsColl[i]);

            for (int i = 0; i < pensColl.Count; i++)
                pensColl[i].Color = Color.FromArgb(150, pensColl[i].Color);

            // Builds one scatter list per point list in chartCoords, in the same order. In Arcs
            // style the prepare methods fill archCoords instead, so they add nothing here.
            for (int i = 0; i < chart.chartCoords.Count; i++)
            {
                ArrayList coords = (ArrayList)chart.chartCoords[i];
                ArrayList scatters = new ArrayList(coords.Count);

                ArrayList scVal = new ArrayList(coords.Count);
                int positionNumber = 0;

                // sValue comes from the series at the same index. It falls back to anglesCalc only
                // when there are more coordinate lists than series.
                if (i < chart.dataCalc.Count)
                    scVal = chart.dataCalc[i] as ArrayList;
                else if (i < chart.anglesCalc.Count)
                    scVal = chart.anglesCalc[i] as ArrayList;
                
                // Brush, pen, shape and size are picked once per series, so all markers of a
                // series share them.
                IxvoTran.Drawing.Brush brush = chart.getBrush(i, chart.ShapeBrushes, chart.ShapePens);
                IxvoTran.Drawing.Pen pen = chart.getPen(i, chart.ShapePens, chart.ShapeBrushes);
                Shape shape = getShape(i, chart.Shapes);
                float sz = (float)getSize(i, chart.ShapeSizes);

                foreach (PointF p in coords)
                {
                    Scatter s = new Scatter();
                    s.Brush = brush;
                    s.Pen = pen;
                    s.Size = sz;
                    s.Shape = shape;                    
                    s.center = p;
                    // scatterNumber runs across all series while positionNumber restarts for each
                    // one. Series of 3 and 4 points get indices 0-2 and 3-6.
                    s.index = scatterNumber;
                    
                    // Points beyond the series' values keep the default sValue.
                    if (positionNumber < scVal.Count)
                        s.sValue = (double)scVal[positionNumber];
                    
                    positionNumber++;
                    scatterNumber++;
                    scatters.Add(s);
                }

                chart.radarScatters.Add(scatters);
            }
 
        }

        /// <summary>
        /// Prepares the radar chart.
        /// </summary>
        internal void prepareRadarChart()
         {
             // Values are divided by |min| + |max| without being shifted by min. With min 0 and
             // max 50, a value of 25 gives 0.5, a point at half of RadiusLength from the centre.
             double span = Math.Abs(chart.minValueCalc) + Math.Abs(chart.maxValueCalc);
             
             for (int i = 0; i < chart.dataCalc.Count; i++)
             {
                 ArrayList al = chart.dataCalc[i] as ArrayList;
                 ArrayList coords = new ArrayList(al.Count);

                 for (int j = 0; j < al.Count; j++)
                 {
                     double value = (double)al[j] / span;
                     float pieceRadiusLength = chart.RadiusLength * (float)value;

                     // Value j sits on spoke j. With start 270 and 4 spokes of 90 the angles are
                     // 270, 360, 450, and calcPointPosition turns 450 into 90.
                     PointF pos = calcPointPosition(pieceRadiusLength,
                                                    chart.startAngle + chart.segmentAngle * j);

                     // Without the Arcs flag every value yields a point, so the list matches the
                     // series length. With it, each positive value yields an arc spanning its
                     // spoke's segment, while non-positive values add nothing, so paths need not
                     // line up with value indices.
                     if ((chart.RadarStyle & RadarStyle.Arcs) == 0)
                     {
                         coords.Add(pos);
                     }
                     else
                     {
                         if (pieceRadiusLength > 0)
                         {
                             GraphicsPath gp = new GraphicsPath();

                             gp.AddArc(chart.center.X - pieceRadiusLength,
                                     chart.center.Y - pieceRadiusLength,
                                     2 * pieceRadiusLength,
                                     2 * pieceRadiusLength,
                                     chart.startAngle + j * chart.segmentAngle,
                                     chart.segmentAngle);

                             coords.Add(gp);
                         }
                     }
                }

                 // Each series lands in exactly one of the two lists, chosen by the same flag.
                 if ((chart.RadarStyle & RadarStyle.Arcs) == 0)
                     chart.chartCoords.Add(coords);
                 else
                     chart.archCoords.Add(coords);
            }
         }

        /// <summary>
        /// Prepares the polar chart.
        /// </summary>
        internal void preparePolarChart()
         {
             double span = Math.Abs(chart.minValueCalc) + Math.Abs(chart.maxValueCalc);
            
             for (int i = 0; i < chart.dataCalc.Count; i++)
             {
                 ArrayList al = chart.dataCalc[i] as ArrayList;
                 ArrayList angles = new ArrayList();
                 
                 // Explicit angles from anglesCalc replace the even spacing value by value. Values
                 // without one fall back to segmentAngle * j.
                 if (i < chart.anglesCalc.Count)
                     angles = (ArrayList)chart.anglesCalc[i];
                 
                 ArrayList coords = new ArrayList(al.Count);

                 for (int j = 0; j < al.Count; j++)
                 {
                     double value = (double)al[j] / span;
                     float pieceRadiusLength = chart.RadiusLength * (float)value;
                     double angle = chart.segmentAngle * j;

                     if (j < angles.Count)
                     {
                         angle = (double)angles[j];
                     }

                     // startAngle is added to explicit angles too, so they are measured from the
                     // inner axis.
                     PointF pos = calcPointPosition(pieceRadiusLength,
                                                    chart.startAngle + angle);

                     // Arc paths use the spoke's even segment, whatever explicit angle the point
                     // had.
                     if ((chart.RadarStyle & RadarStyle.Arcs) == 0)
                     {
                         coords.Add(pos);
                     }
                     else if (pieceRadiusLength > 0)
                     {
                         GraphicsPath gp = new GraphicsPath();

                         gp.AddArc(chart.center.X - pieceRadiusLength,
                                 chart.center.Y - pieceRadiusLength,
                                 2 * pieceRadiusLength,
                                 2 * pieceRadiusLength,
                                 chart.startAngle + j * chart.segmentAngle,
                                 chart.segmentAngle);

                         coords.Add(gp);
                     }
                }

                 if ((chart.RadarStyle & RadarStyle.Arcs) == 0)
                     chart.chartCoords.Add(coords);
                 else
                     chart.archCoords.Add(coords);
            }
         }
	}
}
