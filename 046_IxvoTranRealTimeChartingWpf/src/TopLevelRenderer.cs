/*
 * Draws the A and B measurement cursors of the chart's x-axis and y-axes as square labelled icons,
 * with lines reaching across the plot area, and lets the user drag them with the mouse. OnRender
 * walks the y-axis collections for overlay or stacked mode and then the x-axis. It turns each
 * cursor value into pixels through the zoom-adjusted origin and length helpers. Hit tests reuse
 * the same geometry, and the icon size they use is whatever the last DrawCursorIcon call stored.
 * The owner routes mouse input to OnMouseDownEvent, OnMouseMoveEvent, OnMouseUpEvent and
 * OnLostMouseCapture: a successful press captures the mouse and records the grabbed cursor in
 * _seriesCursor, moves write new positions back into the axis, and release or lost capture ends
 * the drag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace IxvoTran.RealTimeCharting.Wpf
{
    public class TopLevelRenderer : UserControl
    {
        /// <summary>
        /// Chart whose axes and flags are read on every render and hit test; it is dereferenced
        /// without null checks, so it must be set before the control renders or receives mouse
        /// events.
        /// </summary>
        public RealTimeChart rtChart = null;
        /// <summary>
        /// Items controls hosting the per-axis presenters; the y and y2 controls are searched in
        /// overlay mode and the stacked control otherwise, to locate an axis presenter by series
        /// id.
        /// </summary>
        public ItemsControl YAxisItemsControl = null;
        public ItemsControl Y2AxisItemsControl = null;
        public ItemsControl YAxesStackedItemsControl = null;

        /// <summary>
        /// Far end of y-cursor lines and bottom end of x-cursor lines; it must be set before
        /// rendering.
        /// </summary>
        public PlotArea ThePlotArea;
        /// <summary>
        /// Side length of the square cursor icon, rewritten by each DrawCursorIcon call from the
        /// label's measured size; hit tests read it, so it stays 0 until the first icon has been
        /// drawn.
        /// </summary>
        double _dIconSize;

        /// <summary>
        /// At most one of these two flags is true; they pick the drag branch in OnMouseMoveEvent
        /// and are cleared together by EndMouseMoving.
        /// </summary>
        bool _bXMoveInProgress = false;
        bool _bYMoveInProgress = false;
        double _dStartingMousePos = 0.0;
        /// <summary>
        /// Cursor grabbed by the last successful mouse-down; read during a drag to know which axis,
        /// presenter and A/B position to update.
        /// </summary>
        SeriesCursor _seriesCursor;

        /// <summary>
        /// Renderer of the x-axis, used for its TotalAxisWidth and as the coordinate space of
        /// x-cursor icons; assigning it moves the PropertyChanged subscription through
        /// OnXAxisRendererChanged.
        /// </summary>
        public XAxisRenderer xAxisRenderer
        {
            get
            {
                return (XAxisRenderer)GetValue(XAxisRendererProperty);
            }

            set
            {
                SetValue(XAxisRendererProperty, value);
            }
        }

        public static readonly DependencyProperty XAxisRendererProperty =
            DependencyProperty.Register("XAxisRenderer", typeof(XAxisRenderer),
            typeof(TopLevelRenderer), new PropertyMetadata(null, new PropertyChangedCallback(OnXAxisRendererChanged)));

        /// <summary>
        /// Result of a hit test: the axis and the cursor (A or B) under the mouse, plus the element
        /// whose coordinates drag positions are translated into.
        /// </summary>
        private class SeriesCursor
        {
            public bool bIsXAxis;           // true for the x-axis; false for a y-axis;
            public string sCursorId;        // set either to "A" or "B"
            public Axis axis;
            /// <summary>
            /// For y cursors the axis presenter found by FindAxisPresenter; for x cursors the
            /// x-axis renderer itself.
            /// </summary>
            public FrameworkElement contentPresenter;

            public SeriesCursor()
            {
                bIsXAxis = true;
                sCursorId = null;
                axis = null;
                contentPresenter = null;
            }

            public SeriesCursor(bool isXAxis, FrameworkElement cp, Axis theAxis, string cursorId)
            {
                bIsXAxis = isXAxis;
                sCursorId = cursorId;
                axis = theAxis;
                contentPresenter = cp;
            }
        }

        /// <summary>
        /// Moves the PropertyChanged handler from the old renderer to the new one, so only the
        /// current renderer can trigger repaints and a replaced renderer no longer holds this
        /// control through the handler.
        /// </summary>
        private static void OnXAxisRendererChanged(
            DependencyObject source,
            DependencyPropertyChangedEventArgs e)
        {
            TopLevelRenderer owner = source as TopLevelRenderer;

            if (owner != null)
            {
                XAxisRenderer oldValue = (XAxisRenderer)e.OldValue;
                if (oldValue != null)
                    oldValue.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(owner.OnXAxisRendererPropertyChanged);

                XAxisRenderer axisRenderer = (XAxisRenderer)e.NewValue;
                if (axisRenderer != null)
                    axisRenderer.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(owner.OnXAxisRendererPropertyChanged);
            }
        }

        /// <summary>
        /// Only TotalAxisWidth changes repaint, because x-cursor positions are scaled by that
        /// width.
        /// </summary>
        public void OnXAxisRendererPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "TotalAxisWidth")
                InvalidateVisual();
        }

        public TopLevelRenderer()
        {
            // Cursor icons and lines are placed from the ActualWidth and ActualHeight of several
            // elements, so any resize needs a repaint.
            SizeChanged += new SizeChangedEventHandler(OnSizeChanged);            
        }

        /// <summary>
        /// Drops references to the chart and its parts and detaches both handlers; setting
        /// xAxisRenderer to null also runs OnXAxisRendererChanged, where removing the already
        /// removed handler has no effect. After this call the control must not render or handle
        /// mouse input, since rtChart is null.
        /// </summary>
        public void Dispose()
        {
            rtChart = null;
            ThePlotArea = null;
            YAxisItemsControl = null;
            Y2AxisItemsControl = null;
            YAxesStackedItemsControl = null;

            if (xAxisRenderer != null)
            {
                xAxisRenderer.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(OnXAxisRendererPropertyChanged);
                xAxisRenderer = null;
            }

            SizeChanged -= new SizeChangedEventHandler(OnSizeChanged);
        }

        // checks if the cursor (X-axis or Y-axis) is active and pointing at it
        private SeriesCursor CheckMouseOverCursor(Point mousePos)
        {
            // Hit-test order decides which cursor wins when icons overlap: y-axes before y2-axes
            // in overlay mode, the combined y-axes in stacked mode, and the x-axis last; within an
            // axis A is tested before B, and the first match is returned.
            if (rtChart.OverlayChannels)
            {
                foreach(Axis yAxis in rtChart.YAxisCollection)
                {
                    SeriesCursor cursor = CursorMouseIsOver(mousePos, yAxis, YAxisItemsControl);
                    if (cursor != null)
                        return cursor;
                }
                foreach (Axis y2Axis in rtChart.Y2AxisCollection)
                {
                    SeriesCursor cursor = CursorMouseIsOver(mousePos, y2Axis, Y2AxisItemsControl);
                    if (cursor != null)
                        return cursor;
                }
            }
            else
            {
                foreach(Axis yAxis in rtChart.YAxisCombinedCollection)
                {
                    SeriesCursor cursor = CursorMouseIsOver(mousePos, yAxis, YAxesStackedItemsControl);
                    if (cursor != null)
                        return cursor;
                }
            }

            SeriesCursor xCursor = XAxisCursorMouseIsOver(mousePos);

            if (xCursor != null)
                return xCursor;

            return null;
        }

        /// <summary>
        /// Gives both ends of a y-cursor line in this control's coordinates: the icon edge facing
        /// the plot area and the matching plot-area edge at the same height.
        /// </summary>
        private void ComputeCursorEndpoints(
            FrameworkElement axisPresenter,
            Axis yAxis,
            double dX,
            double dY,
            out Point ptIcon,
            out Point ptPlotArea)
        {
            ptIcon = new Point();
            ptPlotArea = new Point();

            // Overlay axes whose labels are not left-aligned run the line from the icon's left
            // edge to the plot area's right edge; all other axes use the icon's right edge and the
            // plot area's left edge at x = 0.
            if (yAxis.LabelHorizontalAlignment != AxisLabelAlignment.LEFT && yAxis.OverlayChannels == true)
            {
                ptIcon.X = dX - (_dIconSize * 0.5);
                ptIcon.Y = dY;
                ptIcon = axisPresenter.TranslatePoint(ptIcon, this);

                ptPlotArea.X = ThePlotArea.ActualWidth;
                ptPlotArea.Y = dY;
                ptPlotArea = ThePlotArea.TranslatePoint(ptPlotArea, this);
            }
            else
            {
                ptIcon.X = dX + (_dIconSize * 0.5);
                ptIcon.Y = dY;
                ptIcon = axisPresenter.TranslatePoint(ptIcon, this);

                ptPlotArea.X = 0.0;
                ptPlotArea.Y = dY;
                ptPlotArea = ThePlotArea.TranslatePoint(ptPlotArea, this);
            }
        }

        /// <summary>
        /// Maps an axis value to a pixel offset along the renderer's total width. Example: zoom
        /// origin 20, length 50, width 500 and cursor 30 give 500 * 10 / 50 = 100. A result outside
        /// 0..width means the cursor is off screen, which callers test; the length must be nonzero,
        /// which DrawXAxisCursor checks.
        /// </summary>
        double ComputeCursorXLocationInAxisCoordinateSystem(Axis xAxis, double dTotalAxisWidth, double dCursorPos)
        {
            double dOrigin, dLength;

            ComputeXOriginAndLengthAdjustedForZoom(xAxis, out dOrigin, out dLength);

            // the location of the cursor in the x-axis coordinate system given by xAxisRenderer.TotalAxisWidth
            return dTotalAxisWidth * (dCursorPos - dOrigin) / dLength;
        }

        /// <summary>
        /// Maps a y value to a vertical pixel position inside the presenter, with larger values
        /// higher up, or returns NaN when the value falls outside the visible band.
        /// </summary>
        double ComputeCursorYLocationInViewCoordinateSystem(FrameworkElement axisPresenter, Axis yAxis, double dCursorPos)
        {
            double dVerticalOffsetInPlotArea;
            double dVerticalHeight;

            // Overlay axes span the whole presenter height; stacked axes occupy their own band
            // given by StackedModeVerticalOffset and StackedModeVerticalHeight.
            if (yAxis.OverlayChannels == true)
            {
                dVerticalOffsetInPlotArea = 0;
                dVerticalHeight = axisPresenter.ActualHeight;
            }
            else
            {
                dVerticalOffsetInPlotArea = yAxis.StackedModeVerticalOffset;
                dVerticalHeight = yAxis.StackedModeVerticalHeight;
            }
            // The plot offset is added here and subtracted again when a drag writes the value back
            // in OnMouseMoveEvent, so drawing and dragging agree.
            dCursorPos += yAxis.PlotOffsetUnits;

            double dOrigin, dLength;
            ComputeYOriginAndLengthAdjustedForZoom(yAxis, out dOrigin, out dLength);

            // the location of the cursor in the y-axis coordinate system given by axisPresenter.ActualHeight
            double dCursorVerticalPosInAxisPresenter = dVerticalOffsetInPlotArea + dVerticalHeight -
                ((dCursorPos - dOrigin) / dLength) * dVerticalHeight;

            // Example: overlay presenter height 200, zoom origin 0, length 10, offset 0 and cursor
            // 2.5 give 200 - 0.25 * 200 = 150 pixels from the top; a cursor of 12 would give -40
            // and be rejected below.
            double dBottomLimit = dVerticalOffsetInPlotArea + dVerticalHeight;
            double dTopLimit = dVerticalOffsetInPlotArea;
            if (dCursorVerticalPosInAxisPresenter < dTopLimit ||
                dCursorVerticalPosInAxisPresenter > dBottomLimit)
            {
                // cursor value is outside of y-axis view bounds
                return Double.NaN;
            }

            return dCursorVerticalPosInAxisPresenter;
        }

        /// <summary>
        /// A zoom viewport of positive size limits the visible range to a fraction of the full
        /// axis: Width scales the length and X shifts the origin. Example: Origin 0, Length 100,
        /// viewport X 0.2 and Width 0.5 give origin 20 and length 50, i.e. 20..70.
        /// </summary>
        void ComputeXOriginAndLengthAdjustedForZoom(Axis xAxis, out double dOrigin, out double dLength)
        {
            Rect zoomViewport = xAxis.ZoomViewport;
            if (zoomViewport.Width > 0.0 && zoomViewport.Height > 0.0)
            {
                dLength = zoomViewport.Width * xAxis.Length;
                double dLargeMinDiff = xAxis.Length * xAxis.ZoomViewport.X;
                dOrigin = xAxis.Origin + dLargeMinDiff;
            }
            else
            {
                dLength = xAxis.Length;
                dOrigin = xAxis.Origin;
            }
        }

        /// <summary>
        /// Same as the x version, but viewport Y is measured from the top, so the visible start is
        /// Length * (1 - Y) minus the visible length above Origin. Example: Origin 0, Length 10, Y
        /// 0.25 and Height 0.5 give length 5 and origin 10 * 0.75 - 5 = 2.5, i.e. 2.5..7.5.
        /// </summary>
        void ComputeYOriginAndLengthAdjustedForZoom(Axis yAxis, out double dOrigin, out double dLength)
        {            
            Rect zoomViewport = yAxis.ZoomViewport;
            if (zoomViewport.Width > 0.0 && zoomViewport.Height > 0.0)
            {
                // I need the inverted y coordinate, because the ZoomViewport.Y value is the top-left corner y position in y-axis coordinate system
                dLength = zoomViewport.Height * yAxis.Length;
                double dLargeMinDiff = yAxis.Length * (1 - zoomViewport.Y) - dLength; // stays within [0, yAxis.Length] interval
                dOrigin = yAxis.Origin + dLargeMinDiff;
            }
            else
            {
                dLength = yAxis.Length;
                dOrigin = yAxis.Origin;
            }
        }

        // returns the cursor if the mouse is over an active cursor, or null, if not
        SeriesCursor CursorMouseIsOver(Point mousePos, Axis axis, ItemsControl itemsControl)
        {
            // Only cursors that are switched on are hit-tested; A takes priority over B when both
            // are under the mouse.
            if (axis.ShowCursorA == true)
            {
                SeriesCursor cursorA = IsMouseOverYAxisCursor(mousePos, axis, itemsControl, "A");
                if (cursorA != null)
                    return cursorA;
            }
            if (axis.ShowCursorB == true)
            {
                SeriesCursor cursorB = IsMouseOverYAxisCursor(mousePos, axis, itemsControl, "B");
                if (cursorB != null)
                    return cursorB;
            }
            return null;
        }

        /// <summary>
        /// Draws a square icon centred on (dX, dY), given in contentPresenter's coordinates, with
        /// the label inside. Its side is the larger of the label's measured width and height and is
        /// stored in _dIconSize for later hit tests, so a different label font also changes the hit
        /// area.
        /// </summary>
        void DrawCursorIcon(DrawingContext dc, FrameworkElement contentPresenter, Axis axis, Brush fillColor, string sLabel, double dX, double dY)
        {
            // measure the label text
            Size sLabelSize = Utilities.MeasureText(sLabel, axis.LabelFontFamily, axis.LabelFontSize);
            if (sLabelSize.Width > sLabelSize.Height)
                _dIconSize = sLabelSize.Width;
            else
                _dIconSize = sLabelSize.Height;
            double dHalfIconSize = 0.5 * _dIconSize;

            // create the path geometry
            PathGeometry pg = new PathGeometry();
            pg.FillRule = FillRule.Nonzero;

            PathFigure pf = new PathFigure();
            pg.Figures.Add(pf);

            pf.IsClosed = true;
            // The square is built around (0, 0) and placed by the translate transform below, which
            // the Pop at the end removes again.
            pf.StartPoint = new Point(dHalfIconSize, dHalfIconSize);

            LineSegment ls = new LineSegment(new Point(-dHalfIconSize, dHalfIconSize), true);
            pf.Segments.Add(ls);
            ls = new LineSegment(new Point(-dHalfIconSize, -dHalfIconSize), true);
            pf.Segments.Add(ls);
            ls = new LineSegment(new Point(dHalfIconSize, -dHalfIconSize), true);
            pf.Segments.Add(ls);

            Point p = new Point(dX, dY);
            p = contentPresenter.TranslatePoint(p, this);
            dc.PushTransform(new TranslateTransform(p.X, p.Y));

            // draw the path geometry
            Brush penColor;
            // IndicatorTextColor may be any brush type; the pen accepts it as is.
            if (axis.IndicatorTextColor != null)
                penColor = axis.IndicatorTextColor;
            else
                penColor = Brushes.Black; // default

            // The outline uses the indicator text colour, or black when none is set.
            Pen pen = new Pen(penColor, 0.5);
            dc.DrawGeometry(fillColor, pen, pg);

            // draw the A or B text
            if (axis.IndicatorTextColor != null)
            {
                // The label is drawn only when IndicatorTextColor is set; without it the icon is
                // an empty filled square.
                Typeface typeface = new Typeface(axis.LabelFontFamily, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

                FormattedText ft = new FormattedText(
                                                        sLabel,
                                                        System.Globalization.CultureInfo.CurrentCulture,
                                                        FlowDirection.LeftToRight,
                                                        typeface,
                                                        axis.LabelFontSize,
                                                        axis.IndicatorTextColor
                                                    );

                // Centres the label in the square relative to the icon centre. Example: a label of
                // 8 x 12 gives side 12 and half 6, so the text origin is (2 - 6, 0 - 6) = (-4,
                // -6).
                double dX1 = 0.5 * (_dIconSize - sLabelSize.Width) - dHalfIconSize;
                double dY1 = 0.5 * (_dIconSize - sLabelSize.Height) - dHalfIconSize;

                dc.DrawText(ft, new Point(dX1, dY1));
            }

            dc.Pop();
        }

        void DrawXAxisCursor(DrawingContext dc, Axis xAxis, string sCursorId)
        {
            // Zero length would divide by zero in the position mapping, a non-positive thickness
            // draws nothing, and without a renderer there is no width to scale by.
            if (xAxis.Length == 0.0 || xAxis.CursorLineThickness <= 0.0 || xAxisRenderer == null)
                return;

            double dCursorPos;
            LineStyle eCursorLineStyle;
            string sCursorLabel;
            if (sCursorId == "A")
            {
                dCursorPos = xAxis.CursorAPos;
                eCursorLineStyle = xAxis.CursorALineStyle;
                sCursorLabel = "A";
            }
            else
            {
                dCursorPos = xAxis.CursorBPos;
                eCursorLineStyle = xAxis.CursorBLineStyle;
                sCursorLabel = "B";
            }

            double dXCursorPos = ComputeCursorXLocationInAxisCoordinateSystem(xAxis, xAxisRenderer.TotalAxisWidth, dCursorPos);

            // Cursors zoomed or scrolled out of the visible range are not drawn.
            if (dXCursorPos >= 0.0 && dXCursorPos <= xAxisRenderer.TotalAxisWidth)
            {
                // location of icon in x-axis renderer coordinate system
                double dIconY = xAxisRenderer.ActualHeight * 0.5;  // assumed centered

                // draw the cursor
                Brush cursorColor;
                // While an area selection is active, both x cursors take the colour of the
                // selected series' axis, looked up first among y-axes and then y2-axes, falling
                // back to the x-axis colour.
                if (rtChart.IsAreaSelectionActive == true)
                {
                    Axis selectionAxis = rtChart.YAxisCollection.GetYAxisFromSeriesID(rtChart.AreaSelectionSeriesId);
                    if (selectionAxis == null)
                        selectionAxis = rtChart.Y2AxisCollection.GetYAxisFromSeriesID(rtChart.AreaSelectionSeriesId);

                    cursorColor = (selectionAxis == null) ? xAxis.ForegroundColor : selectionAxis.ForegroundColor;
                }
                else
                    cursorColor = xAxis.ForegroundColor;

                DrawCursorIcon(dc, xAxisRenderer, xAxis, cursorColor, sCursorLabel, dXCursorPos, dIconY);

                // The line runs from the icon's top edge down to the plot area's bottom; only the
                // Y values come from translation, while X keeps the position along the renderer's
                // total width.
                Point p1 = new Point(dXCursorPos, dIconY - _dIconSize * 0.5);
                p1 = xAxisRenderer.TranslatePoint(p1, this);
                p1.X = dXCursorPos;

                Point p2 = new Point(dXCursorPos, ThePlotArea.ActualHeight);
                p2 = ThePlotArea.TranslatePoint(p2, this);
                p2.X = dXCursorPos;

                Pen pen = new Pen(cursorColor, xAxis.CursorLineThickness);
                if (eCursorLineStyle == LineStyle.DASHED)
                {
                    // WPF dash lengths are multiples of the pen thickness, so dividing 20 by the
                    // thickness keeps each dash and gap at 20 units; thickness 2 gives 10 x 2 =
                    // 20.
                    double dDashLength = 20.0 / xAxis.CursorLineThickness;
                    pen.DashStyle = new DashStyle(new double[] { dDashLength, dDashLength }, 0.0);
                    pen.DashCap = PenLineCap.Flat;
                }
                else
                {
                    pen.DashStyle = DashStyles.Solid;
                }
                dc.DrawLine(pen, p2, p1);
            }
        }

        void DrawYAxisCursor(DrawingContext dc, ItemsControl itemsControl, Axis yAxis, string sCursorId)
        {
            // Zero length would divide by zero when mapping the position; a non-positive thickness
            // draws nothing.
            if (yAxis.Length == 0.0 || yAxis.CursorLineThickness <= 0.0)
                return;

            FrameworkElement axisPresenter = FindAxisPresenter(itemsControl, yAxis);

            // A presenter without height has not been laid out yet, so there is nothing to place
            // the cursor against.
            if (axisPresenter != null && axisPresenter.ActualHeight > 0.0)
            {
                // remember, the y-axis renderer origin is at the bottom, while min and max labels are at the top
                double dCursorPos;
                LineStyle eCursorLineStyle;
                string sCursorLabel;
                if (sCursorId == "A")
                {
                    dCursorPos = yAxis.CursorAPos;
                    eCursorLineStyle = yAxis.CursorALineStyle;
                    sCursorLabel = "A";
                }
                else
                {
                    dCursorPos = yAxis.CursorBPos;
                    eCursorLineStyle = yAxis.CursorBLineStyle;
                    sCursorLabel = "B";
                }

                double dCursorVerticalPos = ComputeCursorYLocationInViewCoordinateSystem(axisPresenter, yAxis, dCursorPos);

                // NaN marks a value outside the axis's visible band, and such cursors are skipped.
                if (!double.IsNaN(dCursorVerticalPos))
                {
                    double dXCentered = axisPresenter.ActualWidth * 0.5;

                    DrawCursorIcon(dc, axisPresenter, yAxis, yAxis.ForegroundColor, sCursorLabel,
                        dXCentered, dCursorVerticalPos);

                    Point ptIcon, ptPlotArea;
                    ComputeCursorEndpoints(axisPresenter, yAxis, dXCentered, dCursorVerticalPos, out ptIcon, out ptPlotArea);

                    Pen pen = new Pen(yAxis.ForegroundColor, yAxis.CursorLineThickness);
                    if (eCursorLineStyle == LineStyle.DASHED)
                    {
                        double dDashLength = 20.0 / yAxis.CursorLineThickness;
                        pen.DashStyle = new DashStyle(new double[] { dDashLength, dDashLength }, 0.0);
                        pen.DashCap = PenLineCap.Flat;
                    }
                    else
                    {
                        pen.DashStyle = DashStyles.Solid;
                    }
                    dc.DrawLine(pen, ptPlotArea, ptIcon);
                }
            }
        }

        // Returns false if a mouse move was not in progress
        private bool EndMouseMoving()
        {
            // Ends any drag: releases capture and the override pointer, clears both flags, and
            // reports whether a drag was active.
            if (_bXMoveInProgress || _bYMoveInProgress)
            {
                Mouse.Capture(null);
                Mouse.OverrideCursor = null;
                _bXMoveInProgress = false;
                _bYMoveInProgress = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Finds the container generated for the axis by comparing SeriesId, not object identity.
        /// Items whose container is not generated yet, or is not a ContentPresenter, are skipped;
        /// null means no match, and callers then draw or hit nothing for that axis.
        /// </summary>
        FrameworkElement FindAxisPresenter(ItemsControl itemsControl, Axis axis)
        {
            int nCount = itemsControl.Items.Count;
            for (int i = 0; i < nCount; ++i)
            {
                ContentPresenter cp = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as ContentPresenter;
                if (cp == null)
                    continue;
                Axis aCurr = cp.Content as Axis;
                if (aCurr != null && aCurr.SeriesId == axis.SeriesId)
                    return cp;
            }
            return null;
        }

        // returns the cursor if the mouse is over an active cursor, or null, if not
        SeriesCursor IsMouseOverYAxisCursor(Point mousePos, Axis yAxis, ItemsControl itemsControl, string sCursorId)
        {
            FrameworkElement axisPresenter = FindAxisPresenter(itemsControl, yAxis);

            if (axisPresenter != null)
            {
                double dCursorPos;
                if (sCursorId == "A")
                    dCursorPos = yAxis.CursorAPos;
                else
                    dCursorPos = yAxis.CursorBPos;

                double dCursorVerticalPos = ComputeCursorYLocationInViewCoordinateSystem(axisPresenter, yAxis, dCursorPos);

                if (!double.IsNaN(dCursorVerticalPos))
                {
                    double dXCentered = axisPresenter.ActualWidth * 0.5;

                    Point ptIcon, ptPlotArea;
                    ComputeCursorEndpoints(axisPresenter, yAxis, dXCentered, dCursorVerticalPos, out ptIcon, out ptPlotArea);

                    // The hit band is twice the icon size tall and centred on the cursor line,
                    // since ptIcon.Y is the line's height.
                    if (mousePos.Y >= ptIcon.Y - _dIconSize &&
                        mousePos.Y <= ptIcon.Y + _dIconSize)
                    {
                        // First the icon: ptIcon.X is the icon's inner edge, so the box reaches
                        // one icon size on either side of it. Then the line between that edge and
                        // the plot edge, whose direction mirrors the side choice in
                        // ComputeCursorEndpoints.
                        if (mousePos.X >= ptIcon.X - _dIconSize &&
                             mousePos.X <= ptIcon.X + _dIconSize)
                        {
                            // first, check if mouse is on the move icon part of the cursor
                            return new SeriesCursor(false, axisPresenter, yAxis, sCursorId);
                        }
                        else if (yAxis.LabelHorizontalAlignment == AxisLabelAlignment.LEFT || yAxis.OverlayChannels == false)
                        {
                            if (mousePos.X >= ptIcon.X &&
                                mousePos.X <= ptPlotArea.X)
                            {
                                // second, check if mouse is on the rest of the cursor
                                return new SeriesCursor(false, axisPresenter, yAxis, sCursorId);
                            }
                        }
                        else
                        {
                            if (mousePos.X >= ptPlotArea.X &&
                                mousePos.X <= ptIcon.X)
                            {
                                // second, check if mouse is on the rest of the cursor
                                return new SeriesCursor(false, axisPresenter, yAxis, sCursorId);
                            }
                        }
                    }
                }
            }
            return null;
        }

        // returns true if a mouse event was handled
        public bool OnLostMouseCapture()
        {
            // Covers capture being taken away without a normal mouse-up, so the drag state does
            // not stay set.
            return EndMouseMoving();
        }

        // returns true if a mouse event was handled
        public bool OnMouseDownEvent()
        {
            // A press during a drag is ignored.
            if (!_bYMoveInProgress && !_bXMoveInProgress)
            {
                Point mousePos = Mouse.GetPosition(this);

                SeriesCursor cursor = CheckMouseOverCursor(mousePos);
                if (cursor != null)
                {
                    _seriesCursor = cursor;

                    // Horizontal resize pointer for x cursors, vertical for y cursors; capturing
                    // keeps move and up events coming while the mouse is outside the control.
                    Mouse.OverrideCursor = (cursor.bIsXAxis ? Cursors.SizeWE : Cursors.SizeNS);
                    Mouse.Capture(this);

                    if (cursor.bIsXAxis)
                    {
                        _bXMoveInProgress = true;
                        _bYMoveInProgress = false;
                        _dStartingMousePos = mousePos.X;
                    }
                    else
                    {
                        _bXMoveInProgress = false;
                        _bYMoveInProgress = true;
                        _dStartingMousePos = mousePos.Y;
                    }
                    return true;
                }
            }
            return false;
        }

        // returns true if a mouse event was handled
        public bool OnMouseUpEvent()
        {
            // The drag ends on any release; the hit test afterwards only decides the hover pointer
            // and the return value.
            EndMouseMoving();

            bool bEventHandled = false;

            Point mousePos = Mouse.GetPosition(this);
            SeriesCursor cursor = CheckMouseOverCursor(mousePos);

            if (cursor != null)
            {
                Mouse.OverrideCursor = (cursor.bIsXAxis ? Cursors.SizeWE : Cursors.SizeNS);
                bEventHandled = true;
            }
            else
                Mouse.OverrideCursor = null;

            return bEventHandled;
        }

        /// <summary>
        /// Three modes: dragging an x cursor, dragging a y cursor, or hovering, where only the
        /// pointer shape is updated.
        /// </summary>
        public void OnMouseMoveEvent()
        {
            Point mousePos = Mouse.GetPosition(this);

            if (_bXMoveInProgress)
            {
                if (xAxisRenderer != null)
                {
                    // Taking the mouse position in the x-axis renderer's coordinates lines it up
                    // with TotalAxisWidth.
                    Point p = TranslatePoint(mousePos, _seriesCursor.contentPresenter);

                    double dTotalWidth = xAxisRenderer.TotalAxisWidth;

                    if (dTotalWidth > 0.0)
                    {
                        // In case there is a zoom viewport set, we have to map the x position of the cursor over the whole XAxis
                        // (p.X covers only the visible part of the axis) to the corresponding position on the viewport on the axis

                        double dOrigin, dLength;
                        // Repeats ComputeXOriginAndLengthAdjustedForZoom for rtChart.XAxis.
                        Rect zoomViewport = rtChart.XAxis.ZoomViewport;
                        if (zoomViewport.Width > 0.0 && zoomViewport.Height > 0.0)
                        {
                            dLength = zoomViewport.Width * rtChart.XAxis.Length;
                            double dLargeMinDiff = rtChart.XAxis.Length * zoomViewport.X;
                            dOrigin = rtChart.XAxis.Origin + dLargeMinDiff;
                        }
                        else
                        {
                            dOrigin = rtChart.XAxis.Origin;
                            dLength = rtChart.XAxis.Length;
                        }

                        // Inverse of ComputeCursorXLocationInAxisCoordinateSystem. Example: width
                        // 500, p.X 100, zoom origin 20 and length 50 give 20 + 0.2 * 50 = 30. The
                        // clamps below form one if/else chain, so at most one bound is applied per
                        // move.
                        double dCursorVal = dOrigin + (p.X / dTotalWidth) * dLength;

                        // make sure the coursor does not exceed the actual bounds of the axis
                        if (dCursorVal < dOrigin)
                            dCursorVal = dOrigin;
                        else if (dCursorVal < rtChart.XAxis.Origin)
                            dCursorVal = rtChart.XAxis.Origin;
                        else
                        {
                            // Upper bounds: first the end of the zoomed range, then the end of the
                            // full axis.
                            double dMax = dOrigin + dLength;
                            if (dCursorVal > dMax)
                                dCursorVal = dMax;
                            else
                            {
                                dMax = rtChart.XAxis.Origin + rtChart.XAxis.Length;
                                if (dCursorVal > dMax)
                                    dCursorVal = dMax;
                            }
                        }

                        if (_seriesCursor.sCursorId == "A")
                            rtChart.XAxis.CursorAPos = dCursorVal;
                        else
                            rtChart.XAxis.CursorBPos = dCursorVal;
                    }
                }
            }
            else if (_bYMoveInProgress)
            {
                // The position is taken relative to the grabbed axis presenter, whose band limits
                // are computed as when drawing.
                Point p = TranslatePoint(mousePos, _seriesCursor.contentPresenter);

                double dVerticalOffsetInPlotArea;
                double dVerticalHeight;

                if (_seriesCursor.axis.OverlayChannels == true)
                {
                    dVerticalOffsetInPlotArea = 0;
                    dVerticalHeight = _seriesCursor.contentPresenter.ActualHeight;
                }
                else
                {
                    dVerticalOffsetInPlotArea = _seriesCursor.axis.StackedModeVerticalOffset;
                    dVerticalHeight = _seriesCursor.axis.StackedModeVerticalHeight;
                }

                double dBottomLimit = dVerticalOffsetInPlotArea + dVerticalHeight;

                // Moves outside the axis band, or on an axis without height, are ignored, so the
                // cursor keeps its last value.
                if (dVerticalHeight > 0.0 && p.Y >= dVerticalOffsetInPlotArea && p.Y <= dBottomLimit)
                {
                    double dOrigin, dLength;
                    // The next line inverts ComputeCursorYLocationInViewCoordinateSystem: bottom
                    // 200, height 200, zoom origin 0, length 10 and p.Y 150 yield 0 + 50 / 200 *
                    // 10 = 2.5.
                    ComputeYOriginAndLengthAdjustedForZoom(_seriesCursor.axis, out dOrigin, out dLength);

                    // remember, the y-axis renderer origin is at the bottom, while min and max labels are at the top
                    double dCursorVal = dOrigin + ((dBottomLimit - p.Y) / dVerticalHeight) * dLength; // stays within [0, yAxis.Length] interval

                    // make sure the cursor does not exceed the actual bounds of the axis
                    if (dCursorVal < dOrigin)
                        dCursorVal = dOrigin;
                    else
                    {
                        double dMax = dOrigin + dLength;
                        if (dCursorVal > dMax)
                            dCursorVal = dMax;
                    }

                    // Removes the plot offset added when drawing, then clamps again to the full
                    // range Origin..Origin + Length, since the offset can push the value outside
                    // it.
                    dCursorVal -= _seriesCursor.axis.PlotOffsetUnits;
                    if (dCursorVal < _seriesCursor.axis.Origin)
                        dCursorVal = _seriesCursor.axis.Origin;
                    else
                    {
                        double dMax = _seriesCursor.axis.Origin + _seriesCursor.axis.Length;
                        if (dCursorVal > dMax)
                            dCursorVal = dMax;
                    }

                    if (_seriesCursor.sCursorId == "A")
                        _seriesCursor.axis.CursorAPos = dCursorVal;
                    else
                        _seriesCursor.axis.CursorBPos = dCursorVal;
                }
            }
            else
            {
                // Hovering only switches the pointer to a resize shape over a cursor and resets it
                // elsewhere.
                SeriesCursor cursor = CheckMouseOverCursor(mousePos);
                if (cursor != null)
                {
                    Mouse.OverrideCursor = (cursor.bIsXAxis ? Cursors.SizeWE : Cursors.SizeNS);
                }
                else
                    Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Draws y-axis cursors first and x cursors on top; the y collection and items control
        /// follow the overlay mode, as in CheckMouseOverCursor.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            bool bIsAreaSelectionActive = rtChart.IsAreaSelectionActive;

            if (rtChart.OverlayChannels == true)
            {
                foreach (Axis yAxis in rtChart.YAxisCollection)
                {
                    if (yAxis.ShowCursorA == true)
                        DrawYAxisCursor(dc, YAxisItemsControl, yAxis, "A");

                    if (yAxis.ShowCursorB == true)
                        DrawYAxisCursor(dc, YAxisItemsControl, yAxis, "B");
                }

                foreach (Axis y2Axis in rtChart.Y2AxisCollection)
                {
                    if (y2Axis.ShowCursorA == true)
                        DrawYAxisCursor(dc, Y2AxisItemsControl, y2Axis, "A");

                    if (y2Axis.ShowCursorB == true)
                        DrawYAxisCursor(dc, Y2AxisItemsControl, y2Axis, "B");
                }
            }
            else
            {
                foreach (Axis yAxis in rtChart.YAxisCombinedCollection)
                {
                    if (yAxis.ShowCursorA == true)
                        DrawYAxisCursor(dc, YAxesStackedItemsControl, yAxis, "A");

                    if (yAxis.ShowCursorB == true)
                        DrawYAxisCursor(dc, YAxesStackedItemsControl, yAxis, "B");
                }
            }

            if (rtChart.XAxis != null)
            {
                // During an area selection both x cursors are drawn even with ShowCursorA/B off;
                // hit tests still require those flags, so such cursors cannot be dragged.
                if (rtChart.XAxis.ShowCursorA == true || bIsAreaSelectionActive == true)
                    DrawXAxisCursor(dc, rtChart.XAxis, "A");

                if (rtChart.XAxis.ShowCursorB == true || bIsAreaSelectionActive == true)
                    DrawXAxisCursor(dc, rtChart.XAxis, "B");
            }
        }

        void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateVisual();
        }

        /// <summary>
        /// Needs an x-axis, a renderer and a positive TotalAxisWidth; A is checked before B.
        /// </summary>
        SeriesCursor XAxisCursorMouseIsOver(Point mousePos)
        {
            if (rtChart.XAxis != null && xAxisRenderer != null)
            {
                if (xAxisRenderer.TotalAxisWidth > 0.0)
                {
                    if (rtChart.XAxis.ShowCursorA == true)
                    {
                        SeriesCursor cursorA = XAxisCursorMouseIsOver(mousePos, "A");
                        if (cursorA != null)
                            return cursorA;
                    }

                    if (rtChart.XAxis.ShowCursorB == true)
                    {
                        SeriesCursor cursorB = XAxisCursorMouseIsOver(mousePos, "B");
                        if (cursorB != null)
                            return cursorB;
                    }
                }
            }

            return null;
        }

        SeriesCursor XAxisCursorMouseIsOver(Point mousePos, string sCursorId)
        {
            double dCursorPos;
            if (sCursorId == "A")
                dCursorPos = rtChart.XAxis.CursorAPos;
            else
                dCursorPos = rtChart.XAxis.CursorBPos;

            // Uses the same mapping as DrawXAxisCursor, so hit areas follow the drawn icons.
            double xCursorPosOverTotalWidth = ComputeCursorXLocationInAxisCoordinateSystem(rtChart.XAxis, xAxisRenderer.TotalAxisWidth, dCursorPos);

            if (xCursorPosOverTotalWidth >= 0.0 && xCursorPosOverTotalWidth <= xAxisRenderer.TotalAxisWidth)
            {
                double dIconY = 0.5 * xAxisRenderer.ActualHeight; // assumed centered

                Point p = new Point(xCursorPosOverTotalWidth, dIconY); // position in xAxisRenderer.TotalAxisWidth coord system
                p = xAxisRenderer.TranslatePoint(p, this); // position in actual window coord system

                // Horizontally the box reaches one icon size either side of the cursor; vertically
                // it runs from ThePlotArea.ActualHeight down to one icon size below the icon
                // centre.
                if (mousePos.X >= p.X - _dIconSize &&
                    mousePos.X <= p.X + _dIconSize &&
                    mousePos.Y >= ThePlotArea.ActualHeight &&
                    mousePos.Y <= p.Y + _dIconSize)
                {
                    return new SeriesCursor(true, xAxisRenderer, rtChart.XAxis, sCursorId);
                }
            }

            return null;
        }
    }
}
