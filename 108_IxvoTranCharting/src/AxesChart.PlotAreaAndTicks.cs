/*
 * Holds drawing and data-preparation helpers of the axes chart that share its graphics surface,
 * the axis start coordinates, the calculated axis lengths and the 3D depth offset. Mouse positions
 * become a selection band, drawn over a freshly redrawn chart, or become axis values by linear
 * interpolation along an axis. CheckDataFormat turns the raw Y2 input into per-series lists of
 * doubles, filling nulls as the empty-value setting dictates. The plot area, grid and ticks are
 * drawn from coordinate lists that must already be filled. DrawTicks picks between evenly spaced
 * ticks and ticks at label positions.
 */
using System;
using System.Collections;
using System.Drawing;

namespace IxvoTran.Charting
{
    /// <summary>
    /// Represents the top-level chart object, which contains all axes.
    /// </summary>
    public abstract partial class AxesChart : Chart
    {
        #region private
        private void DrawSelection(Point start, Point end)
        {
            // sin 45° (about 0.7071) projects the 3D depth onto the vertical, so a depth of 10
            // lifts the back plane by about 7.07 pixels while moving it 10 pixels right.
            float sin45 = (float)Math.Sin(Math.PI / 4);
            float depth45 = depth3DSpace * sin45;

            m_rcSelection = new RectangleF();

            // A horizontal chart selects a band of rows across the whole X extent; otherwise a
            // band of columns spans the whole Y extent, both widened by the depth offset.
            if (Horizontal)
            {
                // Taking the minimum and the absolute difference makes the band the same whatever
                // direction the mouse was dragged in.
                m_rcSelection.Y = (float)Math.Min(start.Y, end.Y);
                m_rcSelection.Y += depth45;
                m_rcSelection.Height = (float)Math.Abs(start.Y - end.Y);

                m_rcSelection.X = XAxis_StartCoord.X;
                m_rcSelection.Width = xAxisLengthCalc;
                m_rcSelection.Width += depth3DSpace;
            }
            else
            {
                m_rcSelection.X = (float)Math.Min(start.X, end.X);
                m_rcSelection.X += depth3DSpace;
                m_rcSelection.Width = (float)Math.Abs(start.X - end.X);

                m_rcSelection.Y = YAxis_StartCoord.Y;
                m_rcSelection.Y -= depth45;
                m_rcSelection.Height = yAxisLengthCalc;
                m_rcSelection.Height += depth45;
            }

            // RectangleF.IsEmpty is true when width or height is zero or less, so a drag with no
            // extent along the selection direction draws nothing.
            if (!m_rcSelection.IsEmpty)
            {
                // The chart is redrawn first so the earlier selection band disappears before the
                // new one is painted over it. The field is then emptied, so the band lives only
                // for this one paint.
                DrawChart();
                DrawSelectionRect();
                m_rcSelection = Rectangle.Empty;
            }
        }

		/// <summary>
		/// Sets a clipping region around the axes lines. This region can be used 
		/// for inner plot area triggering.
		/// </summary>
		internal void SetClipRect()
		{
			// Two pixels of slack on every side keep the axis lines themselves inside the clip.
			// Example: start (50, 20), lengths 200 by 100, no depth gives the rectangle (48, 18,
			// 204, 104).
			const float delta = 2;
			RectangleF rect = new RectangleF();
			rect.X = XAxis_StartCoord.X - delta;
			rect.Y = YAxis_StartCoord.Y - delta;
			rect.Width = xAxisLengthCalc + 2 * delta;
			rect.Height = yAxisLengthCalc + 2 * delta;
			// With depth the region also reaches the back plane: up by depth·sin45 and right by
			// depth. A depth of 10 turns the example into (48, 10.93, 214, 111.07).
			if (depth3DSpace > 0)
			{
				float sin45 = (float)Math.Sin(Math.PI / 4);
				rect.Y -= depth3DSpace * sin45;
				rect.Width += depth3DSpace;
				rect.Height += depth3DSpace * sin45;
			}
			m_graphics.Clip = new Region(rect);
		}

		/// <summary>
		/// Resets the clipping region. 
		/// </summary>
		internal void ResetClipRect()
		{
			// A Region built with no arguments is infinite, so this lifts any clipping that
			// SetClipRect set.
			m_graphics.Clip = new Region();
		}

		/// <summary>
		/// Maps a pixel X to an axis value linearly: the distance from the axis start, as a
		/// fraction of the axis length, scales the span between the first and last X coordinate
		/// values, and that is added to or subtracted from axisLimits[0]. Example: start 50, length
		/// 200, span 0 to 100, origX 150 gives axisLimits[0] + 50; origX 30 gives axisLimits[0] −
		/// 10.
		/// </summary>
		internal double GetAxisValueFromPointX(double origX)
		{
            // With no coordinates there is no span to interpolate over, so 0 is returned.
            if (XCoords.Count == 0)
                return 0;

			double pixelDelta = Math.Abs(origX - xAxis_StartCoord.X);
			double ratio = pixelDelta / xAxisLengthCalc; 
			CoordInfo firstItem = (CoordInfo)XCoords[0];
			CoordInfo lastItem = (CoordInfo)XCoords[XCoords.Count - 1];
			double values = lastItem.Value - firstItem.Value;
			double valueDelta = values * ratio;
			if (origX >= xAxis_StartCoord.X)
			{
				return axisLimits[0] + valueDelta;
			}
			else
			{
				return axisLimits[0] - valueDelta;
			}
		}

		/// <summary>
		/// Mirrors the X conversion with the Y direction flipped: screen Y grows downward, so
		/// points above the baseline add to axisLimits[1] and points below subtract. The baseline
		/// is taken from xAxis_StartCoord.Y and the scale from yAxisLengthCalc and the first and
		/// last Y coordinates.
		/// </summary>
		internal double GetAxisValueFromPointY(double origY)
		{
            if (YCoords.Count == 0)
                return 0;

			double pixelDelta = Math.Abs(xAxis_StartCoord.Y - origY);
			double ratio = pixelDelta / yAxisLengthCalc; 
			CoordInfo firstItem = (CoordInfo)YCoords[0];
			CoordInfo lastItem = (CoordInfo)YCoords[YCoords.Count - 1];
			double values = lastItem.Value - firstItem.Value;
			double valueDelta = values * ratio;
			if (origY <= xAxis_StartCoord.Y)
			{
				return axisLimits[1] + valueDelta;
			}
			else
			{
				return axisLimits[1] - valueDelta;
			}
		}

        /// <summary>
        /// Clamps the start data index at zero, so a negative StartDataIndex acts as the first
        /// point.
        /// </summary>
        internal int GetStart()
        {
            return Math.Max(0, StartDataIndex);
		}

		/// <summary>
		/// Returns the element as a double when its text parses under the current culture;
		/// otherwise, and when i is past the end, returns i itself. Example: ["3.5", "x"] gives 3.5
		/// for i = 0, 1 for i = 1 and 5 for i = 5.
		/// </summary>
		internal double GetSingleValue(ArrayList values, int i)
		{
            if (values.Count > i)
			{
				double d;
				if (double.TryParse(values[i].ToString(), out d))
					return d;
			}
			return double.Parse(i.ToString());
		}

        /// <summary>
        /// Returns the element's text, or an empty string when i is past the end of the list.
        /// </summary>
        internal string GetSingleTextValue(ArrayList values, int i)
        {
            if (values.Count > i)
            {
                return values[i].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the index of the first data point (across all displayed series) to be 
        /// considered when hit-testing the specified point.
        /// </summary>
        /// <param name="point">The point to hit-test.</param>
        /// <param name="previous">If true, a positive result is decreased by one.</param>
        /// <param name="horizontal">If true, the X coordinates of the displayed points 
        /// are compared, otherwise their Y coordinates.</param>
        /// <returns>The displayed points index of the first data point to consider 
        /// when determining which data point was hit.</returns>
        /// <remarks>This method is used to reduce the number of checks required to 
        /// hit-test a point.</remarks>
        private int GetFirstHittableIndex(Point point, bool previous, bool horizontal)
        {
            // Each series is scanned from its start for the first point past the hit point:
            // further right when horizontal, higher up (smaller Y) otherwise. A series with no
            // such point yields its own length. The smallest such index over all series is kept.
            if (DisplayedCoords.Count == 0)
                return 0;

            // If every series is empty the loop never lowers this, so Int32.MaxValue comes back,
            // minus one when previous is set.
            int first = Int32.MaxValue;
            foreach (PointF[] displayedPoints in DisplayedCoords)
            {
                if (displayedPoints.Length == 0)
                    continue;

                int i;
                for (i = 0; i < displayedPoints.Length; i++)
                {
                    if (horizontal)
                    {
                        if (displayedPoints[i].X > point.X)
                            break;
                    }
                    else
                    {
                        if (displayedPoints[i].Y < point.Y)
                            break;
                    }
                }
                // Example: X values 10, 20, 30 and 5, 40 with point.X 25 give 2 and 1, so first is
                // 1, and 0 when previous is set.
                if (first > i)
                    first = i;
            }

            int index = first;
            if (index > 0 && previous)
                index--;

            return index;
        }

        internal void CheckDataFormat()
        {
            // The format is worked out only while it is still Unknown; once set, later calls reuse
            // it, and any date in the Y2 data makes the whole axis DateTime.
            if (actualDataFormat == DataFormat.Unknown)
            {
                if (ContainsDates(Y2Data))
                    actualDataFormat = DataFormat.DateTime;
                else
                    actualDataFormat = DataFormat.Number;
            }

            // Numeric data goes through GetDoubleValues and skips the object-level conversion
            // below.
            if (actualDataFormat == DataFormat.Number)
            {
                y2Series = GetDoubleValues(y2Values, AxisType.Y2Axis);
                return;
            }

            y2Series = new ArrayList(Y2Data.Count);

            y2Series = new ArrayList();
            // Each series is copied element by element into a new list, so the conversions below
            // write into the copies and y2Values keeps its original objects.
            foreach (IList seriesValues in y2Values)
            {
                ArrayList doubles = new ArrayList();
                for (int j = 0; j < seriesValues.Count; j++)
                {
                    doubles.Add(seriesValues[j]);
                }
                y2Series.Add(doubles);
            }

            // Under Ignore the empty entries are removed before the null scan below, so that scan
            // only sees what removal kept.
            if (this.HandleEmptyValue == HandleEmptyValue.Ignore)
                DataUtil.RemoveEmptyValues(ref y2Series);

            bool validDoubles = false;
            foreach (IList ilist in y2Series)
            {
                for (int j = 0; j < ilist.Count; j++)
                {
                    double temp = 0;
                    if (ilist[j] == null)
                    {
                        validDoubles = true;
                        continue;
                    }

                    // Entries that parse are replaced by boxed doubles in place; entries that
                    // don't parse stay as they are and count as non-numeric neighbours below.
                    if (double.TryParse(ilist[j].ToString(), out temp))
                        ilist[j] = temp;
                }
            }

            // Nulls are replaced left to right within each list, so in a run of nulls each later
            // one sees the value just put in front of it as its previous neighbour, provided that
            // value is a double.
            if (validDoubles)
            {
                foreach (IList ilist in y2Series)
                {
                    for (int j = 0; j < ilist.Count; j++)
                    {
                        if (ilist[j] == null)
                        {
                            switch (HandleEmptyValue)
                            {
                                case HandleEmptyValue.PutMinimalValue:
                                    // NaN marks a missing or non-numeric neighbour, including at
                                    // either end of the list.
                                    double prev = double.NaN;
                                    double next = double.NaN;
                                    if (j > 0 && ilist[j - 1] is double)
                                        prev = (double)ilist[j - 1];
                                    if (j < ilist.Count - 1 && ilist[j + 1] is double)
                                        next = (double)ilist[j + 1];
                                    ilist[j] = DataUtil.GetEmptyValueReplacement(HandleEmptyValue, prev, next);
                                    break;
                                default:
                                    // Every other empty-value mode fills the gap with 0.0.
                                    ilist[j] = 0.0;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        internal virtual void InitValueGroups()
        {
        }

        /// <summary>
        /// The base data is cleared first, then this class's own collections, and only then are the
        /// value groups set up again, so a subclass override of InitValueGroups starts from empty
        /// collections.
        /// </summary>
        public override void ClearData()
        {
            base.ClearData();
            ClearCollections();
            InitValueGroups();
        }

        internal override void ResetChart()
        {
            base.ResetChart();
            ClearCollections();
            InitValueGroups();
        }

        /// <summary>
        /// Empties every series, label, label-value and label-coordinate collection for all three
        /// axes, plus the summary values, after the base class has cleared its own.
        /// </summary>
        internal override void ClearCollections()
        {
            base.ClearCollections();
            xSeries.Clear();
            ySeries.Clear();
            y2Values.Clear();
            y2Series.Clear();
            xLabels.Clear();
            yLabels.Clear();
            y2Labels.Clear();
            xLabelValues.Clear();
            yLabelValues.Clear();
            y2LabelValues.Clear();
            XLabelCoords.Clear();
            YLabelCoords.Clear();
            Y2LabelCoords.Clear();
            SummaryValues.Clear();
        }

        /// <summary>
        /// Converts tree-data points to a collection of lists of string values.
        /// </summary>
        /// <param name="dataCollection"></param>
        /// <returns></returns>
        /// <remarks>
        /// For a null element of the dataCollection an empty ArrayList is added 
        /// to the resulting collection; elements that are not lists are skipped.
        /// </remarks>
        private ArrayList ToDoubles(ArrayList dataCollection)
        {
            // The result has one entry for each null or list element in order, and each inner list
            // holds the text of its non-null items, so an inner list can be shorter than its
            // source.
            ArrayList res = new ArrayList();
            foreach (object obj in dataCollection)
            {
                if (obj == null)
                {
                    res.Add(new ArrayList(1));
                    continue;
                }

                if (obj is ArrayList)
                {
                    ArrayList m = obj as ArrayList;
                    ArrayList list = new ArrayList();

                    foreach (object obj2 in m)
                    {
                        if (obj2 == null)
                            continue;

                        list.Add(obj2.ToString());
                    }

                    res.Add(list);
                }
            }

            return res;
        }

        internal void DrawPlotArea(bool background)
        {
            // The rectangle starts at the axis origin, with YAxis_StartCoord.Y as its top, and is
            // then moved right by the depth and up by depth·sin45 so it covers the back plane of a
            // 3D chart.
            RectangleF rect = new RectangleF(XAxis_StartCoord.X, YAxis_StartCoord.Y,
                xAxisLengthCalc, yAxisLengthCalc);
            float sin45 = (float)Math.Sin(Math.PI / 4);
            rect.X += depth3DSpace;
            rect.Y -= depth3DSpace * sin45;

            // Each call does one of two things: with background set it fills with the plot-area
            // brush, otherwise it outlines with the plot-area pen. Filling and outlining therefore
            // need two calls.
            if (PlotAreaBrush != null && background)
            {
                Brush brush = PlotAreaBrush.CreateGdiBrush(ChartRect);
                m_graphics.FillRectangle(brush, rect);
                brush.Dispose();
            }

            if (PlotAreaOutlinePen != null && !background)
            {
                Pen pen = PlotAreaOutlinePen.CreateGdiPen(ChartRect);
                m_graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                pen.Dispose();
            }
        }

        internal void PaintGrid()
        {
            // The grid counts as filled when its brushes differ from the plot-area brush and it
            // isn't a lines-only grid. fillGrid is a field and keeps its earlier value whenever no
            // condition here sets it.
            bool sameAsPlotArea = gridBrush == PlotAreaBrush && altGridBrush == PlotAreaBrush;
            if (!sameAsPlotArea && gridType != GridType.Lines)
                fillGrid = true;

            // This check comes after the one above, so two null grid brushes turn filling off even
            // when the first check turned it on.
            if (gridBrush == null && altGridBrush == null)
                fillGrid = false;

            // A crossed grid is always drawn by the custom painter, whether or not a pen or fill
            // is set; per-line brushes for either direction force filling on.
            if (gridType == GridType.Crossed)
            {
                if (vertGridBrushes.Count > 0 || horGridBrushes.Count > 0)
                    fillGrid = true;

                gridPainter.DrawCustom();
                return;
            }

            // Other grid types are drawn only when there is a pen for the lines or a fill to
            // paint.
            if (gridType != GridType.None)
            {
                if (gridPen != null || fillGrid)
                    gridPainter.Draw();
            }
        }

        private void DrawSelectionRect()
        {
            // An alpha of 100 out of 255 keeps the chart visible under the band.
            Brush selectionBrush = new SolidBrush(Color.FromArgb(100, 192, 192, 255));
            m_graphics.FillRectangle(selectionBrush, m_rcSelection);
            selectionBrush.Dispose();

            // The outline uses the rectangle truncated to whole pixels, so it can sit up to a
            // pixel inside the float-based fill.
            using (Pen selectionPen = new Pen(Color.FromArgb(100, 102, 102, 255)))
                m_graphics.DrawRectangle(
                    selectionPen,
                    Rectangle.Truncate(m_rcSelection));
        }

        /// <summary>
        /// Draws ticks at every axis coordinate, with minor ticks evenly spaced between neighbours.
        /// Pens are created from the axis settings on each call and disposed at the end.
        /// </summary>
        private void DrawUniformTicks(AxisType axis)
        {
            switch (axis)
            {
            case AxisType.XAxis:
                    {
                        Pen penMajor = XAxisSettings.MajorTickPen.CreateGdiPen();
                        Pen penMinor = XAxisSettings.MinorTickPen.CreateGdiPen();

                        float minorDistance = 0;
                        // Minor spacing comes from the first two coordinates only, assuming even
                        // spacing. Example: coordinates at X 100 and 160 with 2 minor ticks give
                        // 60 / 3 = 20, so minor ticks fall at 120 and 140.
                        if (XAxisSettings.MinorTicksPerInterval > 0 && XCoords.Count > 1)
                        {
                            float from = ((CoordInfo)XCoords[0]).Point.X;
                            float to = ((CoordInfo)XCoords[1]).Point.X;
                            minorDistance = Math.Abs(to - from) / (XAxisSettings.MinorTicksPerInterval + 1);
                        }

                        int index = 0;
                        foreach (CoordInfo pointInfo in XCoords)
                        {
                            index++;

                            // Draw minor-tick
                            if (minorDistance > 0 && index < XCoords.Count)
                            {
                                for (int i = 1; i <= XAxisSettings.MinorTicksPerInterval; i++)
                                {
                                    PointF tickPoint = new PointF(pointInfo.Point.X + i * minorDistance,
                                        XAxis_StartCoord.Y);

                                    // Each tick is drawn downward from its start point: Far leaves
                                    // it hanging below the axis line, Center moves it up by half
                                    // its length to straddle the line, and Near moves it up by its
                                    // full length so it sits above.
                                    if (XAxisSettings.TickAlignment == StringAlignment.Center)
                                        tickPoint.Y -= XAxisSettings.MinorTickLength / 2;
                                    else if (XAxisSettings.TickAlignment == StringAlignment.Near)
                                        tickPoint.Y -= XAxisSettings.MinorTickLength;
                                    m_graphics.DrawLine(penMinor, tickPoint,
                                        new PointF(tickPoint.X,
                                            tickPoint.Y + XAxisSettings.MinorTickLength));
                                }
                            }

                            // Draw a major-tick
                            if (pointInfo.Value == 0)
                                continue;

                            PointF point = new PointF(pointInfo.Point.X, XAxis_StartCoord.Y);
                            if (XAxisSettings.TickAlignment == StringAlignment.Center)
                                point.Y -= XAxisSettings.MajorTickLength / 2;
                            else if (XAxisSettings.TickAlignment == StringAlignment.Near)
                                point.Y -= XAxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X, point.Y + XAxisSettings.MajorTickLength));
                        }

                        penMajor.Dispose();
                        penMinor.Dispose();
                        break;
                    }
            
            case AxisType.YAxis:
                    {
                        Pen penMajor = YAxisSettings.MajorTickPen.CreateGdiPen();
                        Pen penMinor = YAxisSettings.MinorTickPen.CreateGdiPen();

                        // Get minor-tick distance
                        float minorDistance = 0;
                        if (YAxisSettings.MinorTicksPerInterval > 0 && YCoords.Count > 1)
                        {
                            float from = ((CoordInfo)YCoords[0]).Point.Y;
                            float to = ((CoordInfo)YCoords[1]).Point.Y;
                            minorDistance = Math.Abs(to - from) / (YAxisSettings.MinorTicksPerInterval + 1);
                        }

                        int index = 0;
                        foreach (CoordInfo pointInfo in YCoords)
                        {
                            index++;

                            // Draw minor-tick
                            if (minorDistance > 0 && index < YCoords.Count)
                            {
                                for (int i = 1; i <= YAxisSettings.MinorTicksPerInterval; i++)
                                {
                                    // Minor ticks step toward smaller Y, that is up the screen,
                                    // from each coordinate, matching Y coordinates that run bottom
                                    // to top.
                                    PointF tickPoint = new PointF(YAxis_StartCoord.X,
                                        pointInfo.Point.Y - i * minorDistance);

                                    // Ticks run rightward from their start: Near leaves them to
                                    // the right of the axis, Center centres them on it, and Far
                                    // moves them left by their full length.
                                    if (YAxisSettings.TickAlignment == StringAlignment.Center)
                                        tickPoint.X -= YAxisSettings.MinorTickLength / 2;
                                    else if (YAxisSettings.TickAlignment == StringAlignment.Far)
                                        tickPoint.X -= YAxisSettings.MinorTickLength;
                                    m_graphics.DrawLine(penMinor, tickPoint,
                                        new PointF(tickPoint.X + YAxisSettings.MinorTickLength,
                                            tickPoint.Y));
                                }
                            }

                            if (pointInfo.Value == 0)
                                continue;

                            PointF point = new PointF(YAxis_StartCoord.X, pointInfo.Point.Y);
                            if (YAxisSettings.TickAlignment == StringAlignment.Center)
                                point.X -= YAxisSettings.MajorTickLength / 2;
                            else if (YAxisSettings.TickAlignment == StringAlignment.Far)
                                point.X -= YAxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X + YAxisSettings.MajorTickLength, point.Y));
                        }

                        penMajor.Dispose();
                        penMinor.Dispose();
                        break;
                    }
            
            default: // Y2 axis
                    {
                        Pen penMajor = Y2AxisSettings.MajorTickPen.CreateGdiPen();
                        Pen penMinor = Y2AxisSettings.MinorTickPen.CreateGdiPen();

                        // Get minor-tick distance
                        float minorDistance = 0;
                        if (Y2AxisSettings.MinorTicksPerInterval > 0 && Y2Coords.Count > 1)
                        {
                            float from = ((CoordInfo)Y2Coords[0]).Point.Y;
                            float to = ((CoordInfo)Y2Coords[1]).Point.Y;
                            minorDistance = Math.Abs(to - from) / (Y2AxisSettings.MinorTicksPerInterval + 1);
                        }

                        int index = 0;
                        foreach (CoordInfo pointInfo in Y2Coords)
                        {
                            index++;

                            // Draw minor-tick
                            if (minorDistance > 0)
                            {
                                if (index < Y2Coords.Count)
                                {
                                    for (int i = 1; i <= Y2AxisSettings.MinorTicksPerInterval; i++)
                                    {
                                        // The Y2 axis uses its own start X. Here Near, not Far,
                                        // moves ticks fully left, the reverse of the Y axis rule.
                                        PointF tickPoint = new PointF(y2Axis_StartCoord.X,
                                            pointInfo.Point.Y - i * minorDistance);

                                        if (Y2AxisSettings.TickAlignment == StringAlignment.Center)
                                            tickPoint.X -= Y2AxisSettings.MinorTickLength / 2;
                                        else if (Y2AxisSettings.TickAlignment == StringAlignment.Near)
                                            tickPoint.X -= Y2AxisSettings.MinorTickLength;
                                        m_graphics.DrawLine(penMinor, tickPoint,
                                            new PointF(tickPoint.X + Y2AxisSettings.MinorTickLength,
                                                tickPoint.Y));
                                    }
                                }
                            }

                            // As on the other axes, a coordinate with value 0 gets no major tick.
                            if (pointInfo.Value == 0)
                                continue;

                            PointF point = new PointF(y2Axis_StartCoord.X, pointInfo.Point.Y);
                            if (Y2AxisSettings.TickAlignment == StringAlignment.Center)
                                point.X -= Y2AxisSettings.MajorTickLength / 2;
                            else if (Y2AxisSettings.TickAlignment == StringAlignment.Near)
                                point.X -= Y2AxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X + Y2AxisSettings.MajorTickLength, point.Y));
                        }
                        
                        penMajor.Dispose();
                        penMinor.Dispose();
                        break;
                    }
            }
        }

        /// <summary>
        /// Draws only major ticks, one at each label coordinate, so tick positions follow the
        /// labels rather than an even spacing. Alignment works as in DrawUniformTicks.
        /// </summary>
        private void DrawNonUniformTicks(AxisType axis)
        {
            switch (axis)
            {
            case AxisType.XAxis:
                    {
                        Pen penMajor = XAxisSettings.MajorTickPen.CreateGdiPen();

                        foreach (CoordInfo pointInfo in XLabelCoords)
                        {
                            // Unlike the uniform ticks, a zero-valued position still gets its tick
                            // when the axis's DrawZero setting is on.
                            if (pointInfo.Value == 0)
                                if (!(XAxisSettings.DrawZero))
                                    continue;

                            PointF point = new PointF(pointInfo.Point.X, XAxis_StartCoord.Y);
                            
                            if (XAxisSettings.TickAlignment == StringAlignment.Center)
                                point.Y -= XAxisSettings.MajorTickLength / 2;
                            else if (XAxisSettings.TickAlignment == StringAlignment.Near)
                                point.Y -= XAxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X, point.Y + XAxisSettings.MajorTickLength));
                        }

                        penMajor.Dispose();
                        break;
                    }

            case AxisType.YAxis:
                    {
                        Pen penMajor = YAxisSettings.MajorTickPen.CreateGdiPen();

                        foreach (CoordInfo pointInfo in YLabelCoords)
                        {
                            if (pointInfo.Value == 0)
                                if (!(YAxisSettings.DrawZero))
                                    continue;

                            PointF point = new PointF(YAxis_StartCoord.X, pointInfo.Point.Y);
                            
                            if (YAxisSettings.TickAlignment == StringAlignment.Center)
                                point.X -= YAxisSettings.MajorTickLength / 2;
                            else if (YAxisSettings.TickAlignment == StringAlignment.Far)
                                point.X -= YAxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X + YAxisSettings.MajorTickLength, point.Y));
                        }

                        penMajor.Dispose();
                        break;
                    }

            default: // Y2 axis
                    {
                        Pen penMajor = Y2AxisSettings.MajorTickPen.CreateGdiPen();

                        foreach (CoordInfo pointInfo in Y2LabelCoords)
                        {
                            if (pointInfo.Value == 0)
                                if (!(Y2AxisSettings.DrawZero))
                                    continue;

                            PointF point = new PointF(y2Axis_StartCoord.X, pointInfo.Point.Y);
                            
                            if (Y2AxisSettings.TickAlignment == StringAlignment.Center)
                                point.X -= Y2AxisSettings.MajorTickLength / 2;
                            else if (Y2AxisSettings.TickAlignment == StringAlignment.Near)
                                point.X -= Y2AxisSettings.MajorTickLength;
                            m_graphics.DrawLine(
                                penMajor,
                                point,
                                new PointF(point.X + Y2AxisSettings.MajorTickLength, point.Y));
                        }

                        penMajor.Dispose();
                        break;
                    }
            }
        }
        
        /// <summary>
        /// DrawTicksUniformly overrides the label type. Otherwise Empty and AutoScale labels get
        /// even ticks, CustomText and ChartData get ticks at their label positions, and any other
        /// label type gets no ticks at all.
        /// </summary>
        private void DrawTicks(AxisType axisX)
        {
            switch (axisX)
            {
                case AxisType.XAxis:
                    if (XAxisSettings.DrawTicksUniformly)
                    {
                        DrawUniformTicks(AxisType.XAxis);
                    }
                    else
                    {
                        AxisLabelType xAxisLabelType = XAxisSettings.LabelType;
                        switch (xAxisLabelType)
                        {
                            case AxisLabelType.Empty:
                            case AxisLabelType.AutoScale:
                                DrawUniformTicks(AxisType.XAxis);
                                break;

                            case AxisLabelType.CustomText:
                            case AxisLabelType.ChartData:
                                DrawNonUniformTicks(AxisType.XAxis);
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                case AxisType.YAxis:
                    if (YAxisSettings.DrawTicksUniformly)
                    {
                        DrawUniformTicks(AxisType.YAxis);
                    }
                    else
                    {
                        AxisLabelType yAxisLabelType = YAxisSettings.LabelType;
                        switch (yAxisLabelType)
                        {
                            case AxisLabelType.Empty:
                            case AxisLabelType.AutoScale:
                                DrawUniformTicks(AxisType.YAxis);
                                break;

                            case AxisLabelType.CustomText:
                            case AxisLabelType.ChartData:
                                DrawNonUniformTicks(AxisType.YAxis);
                                break;

                            default:
                                break;
                        }
                    }
                    break;

                default:
                    if (Y2AxisSettings.DrawTicksUniformly)
                    {
                        DrawUniformTicks(AxisType.Y2Axis);
                    }
                    else
                    {
                        AxisLabelType y2AxisLabelType = Y2AxisSettings.LabelType;
                        switch (y2AxisLabelType)
                        {
                            case AxisLabelType.Empty:
                            case AxisLabelType.AutoScale:
                                DrawUniformTicks(AxisType.Y2Axis);
                                break;

                            case AxisLabelType.CustomText:
                            case AxisLabelType.ChartData:
                                DrawNonUniformTicks(AxisType.Y2Axis);
                                break;

                            default:
                                break;
                        }
                    }
                    break;
            }

        }
        
        /// <summary>
        /// Flattens all series of the chosen axis into one list in series order, keeping
        /// duplicates.
        /// </summary>
        private ArrayList GetValues(AxisType axisType)
        {
            ArrayList res = new ArrayList();
            ArrayList sends = new ArrayList();

            if (axisType == AxisType.XAxis)
                sends = xSeries;
            else if (axisType == AxisType.YAxis)
                sends = ySeries;
            else
                sends = y2Series;

            foreach (ArrayList array in sends)
            {
                // The foreach casts each element to double, so every series entry must already be
                // a boxed double or an InvalidCastException is thrown.
                foreach (double value in array)
                    res.Add(value);
            }

            // For the category direction (the X axis when horizontal, the Y axis when not), values
            // from m_pairsXAxis are appended, each only if an equal value isn't already in the
            // list.
            if (axisType == AxisType.XAxis && horizontal ||
                axisType == AxisType.YAxis && !horizontal)
            {
                foreach (CoordInfo info in m_pairsXAxis)
                {
                    if (!res.Contains(info.Value))
                        res.Add(info.Value);
                }
            }

            
            return res;
        }

        /// <summary>
        /// By default labels are the raw axis values; subclasses can override this to provide other
        /// label values.
        /// </summary>
        internal virtual ArrayList GetLabels(AxisType axisType)
        {
            return GetValues(axisType);
        }
        #endregion
    }
}
