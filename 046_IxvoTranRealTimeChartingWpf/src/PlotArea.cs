/*
 * Renders real-time chart data into a cached WriteableBitmap that OnRender draws inside a computed
 * plot rectangle, together with an X axis line, tick labels and a title. Commit is the entry point
 * for new data: it sizes the buffers to the area, redraws the grid when the bitmap is recreated or
 * the X origin moves back, can shift the cached pixels left in fast-scroll mode, and renders
 * background, grid and series into a RenderTargetBitmap whose changed columns are copied into the
 * cache. Coordinate conversions read the shared xScale and yScale fields, which CalcBitmapHelper
 * and drawGrid update, so they are only current after those run. Mouse handlers map the pointer to
 * the nearest data point, or to a raw data coordinate, and publish it through dependency
 * properties for tooltip and crosshair bindings.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Licensing;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <summary>
    /// Provides a drawing surface for the chart series.
    /// </summary>
    public class PlotArea : FrameworkElement
    {
        /// <summary>
        /// Plot rectangle in this element's coordinates, set by UpdateLayoutHelper after label and
        /// title space is taken out; area.X is never changed from 0. The bitmap size and every
        /// coordinate conversion derive from it, and a zero width or height makes Commit skip
        /// drawing.
        /// </summary>
        private Rect area;
        /// <summary>
        /// Cached plot image drawn by OnRender into area; null until the first Commit with a
        /// non-empty area, and ResetCache sets it back to null so the next Commit rebuilds the
        /// buffers and grid.
        /// </summary>
        private WriteableBitmap bitmap;
        /// <summary>
        /// Kept the same size as bitmap; each Commit renders its DrawingVisual onto it, then the
        /// changed region is copied out through pixels into bitmap.
        /// </summary>
        private RenderTargetBitmap rtBitmap;
        /// <summary>
        /// Scratch buffer of width * height * 4 bytes for Pbgra32 copies, shared by redrawGrid,
        /// Commit and refreshBitmap; e.g. a 400x300 area needs 480000 bytes.
        /// </summary>
        private byte[] pixels;
        private RealTimeChart chart;
        /// <summary>
        /// Set by the mouse handlers; while false, UpdatePointerPosition only hides the tooltip.
        /// </summary>
        private bool mouseInPlotArea;

        /// <summary>
        /// Gets or sets the chart this plot area belongs to.
        /// </summary>
        public RealTimeChart Chart
        {
            get { return chart; }
            set { chart = value; }
        }

        /// <summary>
        /// Pixels per X data unit. CalcBitmapHelper sets it from area width and XAxis.Length, or
        /// from BitmapOffset / ScrollOffset when scrolling in fixed steps; e.g. width 500 and
        /// Length 100 give 5.
        /// </summary>
        private double xScale = 1;
        /// <summary>
        /// Pixels per Y data unit of the grid axis, assigned only in drawGrid; DataToClientY reads
        /// it, so Y conversions before the first grid draw use 1.
        /// </summary>
        private double yScale = 1;
        /// <summary>
        /// Width in X data units that fits in the bitmap; equals XAxis.Length unless the step
        /// scroll floors the pixel step, in which case it is width / xScale.
        /// </summary>
        private double MaxScrollWidth = 100;
        /// <summary>
        /// XAxis.Origin as left by the previous Commit, NaN before the first one; Commit compares
        /// against it to detect the origin moving back.
        /// </summary>
        private double cacheOrigin = double.NaN;

        /// <summary>
        /// Identifies the <see cref="PlotArea.XAxis"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty XAxisProperty =
            DependencyProperty.Register("XAxis", typeof(Axis), typeof(PlotArea),
            new PropertyMetadata(new Axis()));

        /// <summary>
        /// Identifies the <see cref="PlotArea.SeriesCollection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SeriesCollectionProperty =
            DependencyProperty.Register("SeriesCollection", typeof(SeriesCollection), typeof(PlotArea),
            new PropertyMetadata(new SeriesCollection()));

        /// <summary>
        /// Identifies the <see cref="PlotArea.BitmapOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BitmapOffsetProperty =
            DependencyProperty.Register("BitmapOffset", typeof(int), typeof(PlotArea),
            new PropertyMetadata(5));

        /// <summary>
        /// Identifies the <see cref="PlotArea.ScrollOffset"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetProperty =
            DependencyProperty.Register("ScrollOffset", typeof(double), typeof(PlotArea),
            new PropertyMetadata(0.0 ));

        /// <summary>
        /// Last pointer position relative to this element, written on every mouse move.
        /// </summary>
        public static readonly DependencyProperty MousePositionProperty =
            DependencyProperty.Register("MousePosition", typeof(Point), typeof(PlotArea),
            new PropertyMetadata(new Point(0, 0)));

        /// <summary>
        /// Value shown in the tooltip: the hit point's data, or the pointer converted through
        /// ClientToDataX and ClientToDataY for the fallback tooltip.
        /// </summary>
        public static readonly DependencyProperty DataPointProperty =
           DependencyProperty.Register("DataPoint", typeof(Point), typeof(PlotArea),
           new PropertyMetadata(new Point(0, 0)));

        /// <summary>
        /// Follows Chart.ShowCrosshairs while the pointer is over the area with tooltips visible,
        /// and is hidden when neither a hit nor a fallback tooltip applies.
        /// </summary>
        public static readonly DependencyProperty CrosshairsVisibilityProperty =
          DependencyProperty.Register("CrosshairsVisibility", typeof(Visibility), typeof(PlotArea),
          new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Bitmap-relative screen position, from GetScreenPoint, of the point the tooltip shows;
        /// reset to (0,0) when nothing is shown.
        /// </summary>
        public static readonly DependencyProperty CrosshairsDataPointProperty =
           DependencyProperty.Register("CrosshairsDataPoint", typeof(Point), typeof(PlotArea),
           new PropertyMetadata(new Point(0, 0)));

        public static readonly DependencyProperty ToolTipVisibilityProperty =
          DependencyProperty.Register("ToolTipVisibility", typeof(Visibility), typeof(PlotArea),
          new PropertyMetadata(Visibility.Hidden));

        /// <summary>
        /// Copied from the hit series, or from Chart.FallbackTooltipBackground for the fallback
        /// tooltip.
        /// </summary>
        public static readonly DependencyProperty TooltipBackgroundProperty =
          DependencyProperty.Register("TooltipBackground", typeof(Brush), typeof(PlotArea),
          new PropertyMetadata(Brushes.White));

        /// <summary>
        /// Taken from the hit series' TooltipStroke, then its Stroke, then its ScatterStroke; black
        /// for the fallback tooltip.
        /// </summary>
        public static readonly DependencyProperty TooltipStrokeProperty =
          DependencyProperty.Register("TooltipStroke", typeof(Brush), typeof(PlotArea),
          new PropertyMetadata(Brushes.Black));

        /// <summary>
        /// Gets or sets the settings for the X-axis.
        /// </summary>
        [Category("Axes")]
        [Description("Gets or sets the settings for the X-axis.")]
        public Axis XAxis
        {
            get { return (Axis)GetValue(XAxisProperty); }
            set { SetValue(XAxisProperty, value); }
        }

        /// <summary>
        /// Gets or sets the collection of series for the plot area.
        /// </summary>
        [Category("Data")]
        [Description("Gets or sets the collection of Series for the plot area.")]
        public SeriesCollection SeriesCollection
        {
            get { return (SeriesCollection)GetValue(SeriesCollectionProperty); }
            set { SetValue(SeriesCollectionProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value that determines how much the chart is scrolled at once.
        /// </summary>
        public int BitmapOffset
        {
            // CalcBitmapHelper overwrites this with the computed pixel step when ScrollOffset is
            // in range and clears it back to the default 5 otherwise, so a value set here only
            // lasts until the next Commit or label draw.
            get { return (int)GetValue(BitmapOffsetProperty); }
            set { SetValue(BitmapOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the X-axis distance by which the plot area is scrolled at once.
        /// </summary>
        public double ScrollOffset
        {
            // Only values in (0, XAxis.Length] take effect in CalcBitmapHelper; the default 0 or a
            // larger value falls back to steps of BitmapOffset pixels.
            get { return (double)GetValue(ScrollOffsetProperty); }
            set { SetValue(ScrollOffsetProperty, value); }
        }

        public Point MousePosition
        {
            get { return (Point)GetValue(MousePositionProperty); }
            set { SetValue(MousePositionProperty, value); }
        }

        public Point DataPoint
        {
            get { return (Point)GetValue(DataPointProperty); }
            set { SetValue(DataPointProperty, value); }
        }

        public Point CrosshairsDataPoint
        {
            get { return (Point)GetValue(CrosshairsDataPointProperty); }
            set { SetValue(CrosshairsDataPointProperty, value); }
        }

        public Visibility CrosshairsVisibility
        {
            get { return (Visibility)GetValue(CrosshairsVisibilityProperty); }
            set { SetValue(CrosshairsVisibilityProperty, value); }
        }

        public Visibility ToolTipVisibility
        {
            get { return (Visibility)GetValue(ToolTipVisibilityProperty); }
            set { SetValue(ToolTipVisibilityProperty, value); }
        }

        public Brush TooltipBackground
        {
            get { return (Brush)GetValue(TooltipBackgroundProperty); }
            set { SetValue(TooltipBackgroundProperty, value); }
        }

        public Brush TooltipStroke
        {
            get { return (Brush)GetValue(TooltipStrokeProperty); }
            set { SetValue(TooltipStrokeProperty, value); }
        }

        /// <summary>
        /// Resets the plot area's cache.
        /// </summary>
        internal void ResetCache()
        {
            // OnRender draws no plot image until the next Commit recreates the buffers.
            bitmap = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotArea"/> class.
        /// </summary>
        public PlotArea()
        {
            // Starts empty, so a Commit before the first size change calls UpdateLayoutHelper
            // itself.
            area = new Rect(0, 0, 0, 0);
            SizeChanged += OnSizeChanged;
            // A default chart so Chart is not null before the owner assigns one through the
            // setter.
            Chart = new RealTimeChart();
          
            MouseMove += OnMouseMove;
            MouseEnter += OnMouseEnter;
            MouseLeave += OnMouseLeave;
        }

        /// <summary>
        /// Only records whether the pointer is inside area; tooltip state changes on the following
        /// move.
        /// </summary>
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            Point current = e.GetPosition(this);
            mouseInPlotArea = area.Contains(current);
        }

        /// <summary>
        /// Clearing the flag first makes UpdatePointerPosition hide the tooltip; crosshair
        /// visibility is left as it was.
        /// </summary>
        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            mouseInPlotArea = false;
            UpdatePointerPosition();
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            MousePosition = e.GetPosition(this);
            // area is in the same element coordinates as the pointer, so Contains needs no offset.
            mouseInPlotArea = area.Contains(MousePosition);
            UpdatePointerPosition();
        }

        /// <summary>
        /// Decides tooltip and crosshair state from MousePosition. Outside the area the tooltip is
        /// hidden; a chart TooltipVisibility other than Visible is copied over and nothing else
        /// changes; otherwise the nearest point within Chart.TooltipDistance is shown, or, when
        /// none is and the chart allows it, the data coordinate under the pointer, else everything
        /// is hidden. Commit also calls this after a fast scroll, since the data under a still
        /// pointer has moved.
        /// </summary>
        private void UpdatePointerPosition()
        {
            if (!mouseInPlotArea)
            {
                ToolTipVisibility = Visibility.Hidden;
                
                return;
            }
            else
            {
                if (Chart.TooltipVisibility != Visibility.Visible)
                {
                    ToolTipVisibility = Chart.TooltipVisibility;
                    return;
                }

                CrosshairsVisibility = Chart.ShowCrosshairs ? Visibility.Visible : Visibility.Hidden;
                Point mousePos = MousePosition;
                // HitTest compares against GetScreenPoint, which is relative to the bitmap's top,
                // so the area's top offset is removed from Y; X needs no shift because area.X
                // stays 0.
                mousePos.Y -= area.Top;
               HitTestResult hit = HitTest(mousePos, Chart.TooltipDistance);
                
                if (hit != null)
                {
                    ToolTipVisibility = Visibility.Visible;
                    DataPoint = hit.Value;

                    // HitTest only returns points from series on the tooltip axis, so that axis
                    // gives the matching screen Y.
                    CrosshairsDataPoint = GetScreenPoint(hit.Value, Chart.GetTooltipAxis());

                    TooltipBackground = hit.Series.TooltipBackground;
                    TooltipStroke = hit.Series.TooltipStroke;
                    // Brush fallback chain: TooltipStroke, then Stroke, then ScatterStroke when
                    // Stroke is null or the shared Brushes.Transparent instance (a reference
                    // comparison, so other transparent brushes do not match).
                    if (TooltipStroke == null)
                        TooltipStroke = hit.Series.Stroke;

                    if (TooltipStroke == null || TooltipStroke == Brushes.Transparent)
                        TooltipStroke = hit.Series.ScatterStroke;
                    
                }
                else if (Chart.ShowFallbackTooltip)
                {
                    ToolTipVisibility = Visibility.Visible;

                    // Uses the unshifted pointer, since ClientToDataY adds area.Top back itself.
                    double x = ClientToDataX(MousePosition.X);
                    double y = ClientToDataY(MousePosition.Y);

                    DataPoint = new Point(x, y);

                    // Without a tooltip axis a default Axis is used for the screen point, while
                    // ClientToDataY returned the raw pixel Y.
                    CrosshairsDataPoint = GetScreenPoint(DataPoint, Chart.GetTooltipAxis() ?? new Axis());
                    
                    TooltipBackground = Chart.FallbackTooltipBackground;
                    TooltipStroke = Brushes.Black;
                }
                else
                {
                    // No hit and no fallback: hide tooltip and crosshairs and reset the crosshair
                    // position.
                    CrosshairsDataPoint = new Point(0,0);
                    ToolTipVisibility = Visibility.Hidden;
                    CrosshairsVisibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Scans every point of each series whose Y axis, or the grid axis when it has none, is the
        /// tooltip axis, and measures screen distance from p to the point's GetScreenPoint
        /// position. The closest point under treshold wins; null is returned when none qualifies,
        /// so a threshold of 0 never hits. Cost grows with the total number of points.
        /// </summary>
        internal HitTestResult HitTest(Point p, double treshold)
        {
            HitTestResult hit = null;

            foreach (Series series in Chart.SeriesCollection)
            {
                Axis axis = series.YAxis ?? Chart.GetGridAxis();
                if (axis == null || axis != Chart.GetTooltipAxis())
                    continue;
                for (int i = 0; i < series.Data.Count; ++i)
                {
                    Point point = series.Data[i];
                    double d = Utilities.Distance(GetScreenPoint(point, axis), p);
                    if (d < treshold)
                    {
                        if (hit == null)
                            hit = new HitTestResult();
                        // The strict comparison keeps the earlier point on equal distances.
                        if (d < hit.Distance)
                        {
                            hit.Distance = d;
                            hit.Series = series;
                            hit.Index = i;
                            hit.Value = point;
                        }
                    }
                }
            }
            return hit;
        }

        /// <summary>
        /// Recomputes area and requests a repaint; the cached bitmap stays until the next Commit,
        /// which recreates it once its size no longer matches area.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateLayoutHelper();
            InvalidateVisual();
        }

        /// <summary>
        /// Draws the latest series data on the chart.
        /// </summary>
        public void Commit()
        {
            // Passing the current origin makes the whole visible range count as new.
            Commit(XAxis.Origin);
        }

        /// <summary>
        /// Derives xScale, MaxScrollWidth and BitmapOffset from area width and the X axis. With
        /// ScrollOffset in range, the pixel step is floored and xScale recomputed from it so each
        /// scroll moves a whole number of pixels; e.g. width 510, Length 100, ScrollOffset 7:
        /// floor(35.7) = 35 pixels, xScale 35 / 7 = 5, MaxScrollWidth 510 / 5 = 102.
        /// </summary>
        private void CalcBitmapHelper()
        {
            int w = (int)area.Width;
            int h = (int)area.Height;

            xScale = w / XAxis.Length;

            MaxScrollWidth = XAxis.Length;
            if (ScrollOffset > 0 && ScrollOffset <= XAxis.Length)
            {
                BitmapOffset = (int)Math.Floor(w * ScrollOffset / XAxis.Length);
                xScale = BitmapOffset / ScrollOffset;
                MaxScrollWidth = w / xScale;
            }
            else
                ClearValue(BitmapOffsetProperty);
        }

        /// <summary>
        /// Draws the latest series data or a subset of it on the chart.
        /// </summary>
        /// <param name="minAddedX">Overrides the chart's current horizontal coordinate.</param>
        public void Commit(double minAddedX)
        {
            // startIndex -1 selects the series overload that takes scroll state, and the series
            // are always drawn.
            Commit(minAddedX, -1, true);
        }

        /// <summary>
        /// Draws the latest series data or a subset of it on the chart.
        /// </summary>
        /// <param name="minAddedX">Overrides the chart's current horizontal coordinate.</param>
        /// <param name="startIndex">The index of the first point to draw.</param>
        /// <param name="drawSeries"><c>True</c> to redraw the data, otherwise <c>false</c>.</param>
        public void Commit(double minAddedX, int startIndex, bool drawSeries)
        {
            // Steps: detect an origin that moved back, make sure area and buffers exist,
            // optionally shift the cache for fast scrolling, render background, grid and series
            // from the first changed X into rtBitmap, then copy that column range into bitmap and
            // request a repaint. The origin test runs first, before a fast scroll can move
            // XAxis.Origin forward.
            bool originChanged = !double.IsNaN(cacheOrigin) && cacheOrigin > XAxis.Origin;

            // With no series nothing is drawn and cacheOrigin keeps its old value.
            if (SeriesCollection.Count == 0)
                return;

            // area can still be empty when Commit runs before any SizeChanged; the second check
            // stops if the element is too small for UpdateLayoutHelper to set it.
            if (area.Width == 0 || area.Height == 0)
                UpdateLayoutHelper();

            if (area.Width == 0 || area.Height == 0)
                return;

            int w = (int)area.Width;
            int h = (int)area.Height;
            // Must run before any DataToClientX below so xScale matches the current width and
            // scroll step.
            CalcBitmapHelper();
            // A size mismatch recreates all three buffers together so the copies below agree on
            // dimensions, then paints the grid over the whole bitmap.
            if (bitmap == null || bitmap.Width != w || bitmap.Height != h)
            {
                bitmap = new WriteableBitmap(w, h, 96, 96, PixelFormats.Pbgra32, null);
                rtBitmap = new RenderTargetBitmap(w, h, 96, 96, PixelFormats.Pbgra32);
                pixels = new byte[w * h * 4];
                redrawGrid();
            }
            else if (originChanged)
            {
                redrawGrid();
                // Drawing restarts at the new origin so the full visible width is rebuilt.
                minAddedX = XAxis.Origin;
            }

            if (drawSeries)
            {
                double minAddedX2 = minAddedX;
                bool scrolled = false;

                // Fast scroll: the start X is widened back through MinDataX so segments reaching
                // into the new range are redrawn whole, then the largest last X over all non-empty
                // series decides whether to scroll.
                if (Chart.FastScrollMode)
                {
                    minAddedX2 = MinDataX(minAddedX);
                    double lastX = XAxis.Origin;
                    foreach (Series series in this.SeriesCollection)
                    {
                        if (series.Data.Count == 0)
                            continue;
                        double x = series.Data[series.Data.Count - 1].X;
                        if (lastX < x)
                            lastX = x;
                    }

                    // Right edge of the visible X range; data beyond it triggers a scroll.
                    double XRange = XAxis.Origin + MaxScrollWidth;
                    if (lastX > XRange)
                    {
                        double width = lastX - XRange;

                        // Scroll distance in pixels, one BitmapOffset step more than the whole
                        // steps in the rounded-up overflow; e.g. BitmapOffset 5, xScale 2, data
                        // 3.2 units past the edge: ceil(6.4) = 7, 7 / 5 = 1, offset 5 + 5 = 10, so
                        // the origin advances 5 units.
                        int offset = BitmapOffset + BitmapOffset * ((int)Math.Ceiling(width * xScale) / BitmapOffset);
                        XAxis.Origin += offset / xScale;

                        // A shift narrower than the bitmap keeps the remaining pixels by moving
                        // them left; otherwise nothing survives and drawing restarts at the new
                        // origin.
                        if (bitmap.Width > offset)
                        {
                            refreshBitmap(offset);
                        }
                        else
                            minAddedX2 = XAxis.Origin;

                        scrolled = true;
                    }
                }

                // Everything drawn in this Commit goes into one visual that is rendered onto
                // rtBitmap.
                DrawingVisual visual = new DrawingVisual();
                DrawingContext context = visual.RenderOpen();

                if (Chart.FastScrollMode)
                {
                    // Fast mode repaints background and grid only right of the first changed X;
                    // the start is floored and the width ceilinged to cover partial pixels at the
                    // seam.
                    double X2 = DataToClientX(minAddedX2);
                    context.DrawRectangle(
                      Chart.Background, null,
                      new Rect(Math.Floor(X2), 0, Math.Ceiling(w - X2), h));

                    drawGrid(context, minAddedX2);

                    if (scrolled)
                    {
                        UpdatePointerPosition();
                    }
                }
                else if (startIndex <= 0)
                {
                    // Normal mode with startIndex 0 or -1 clears from the first changed X
                    // rightward and redraws the grid from the axis origin; a positive startIndex
                    // draws over the existing content without clearing.
                    double X = DataToClientX(minAddedX);
                    context.DrawRectangle(
                      Chart.Background, null,
                      new Rect(X, 0, bitmap.Width, h));

                    drawGrid(context, XAxis.Origin);
                }

                // -1, as passed by the shorter overloads, lets each series draw by X range with
                // scroll state; any other value draws from that point index.
                if (startIndex == -1)
                {
                    foreach (Series series in this.SeriesCollection)
                        series.DrawSeries(this, context, scrolled, minAddedX2, MaxScrollWidth);
                }
                else
                {
                    foreach (Series series in this.SeriesCollection)
                        series.DrawSeries(this, context, startIndex);
                }

                context.Close();

                // rtBitmap keeps earlier renders, so in fast mode a transparent or non-solid
                // background would not cover old content; clearing first avoids that.
                SolidColorBrush backgroundColor = Chart.Background as SolidColorBrush;
                if (Chart.FastScrollMode)
                {
                    if (backgroundColor == null || backgroundColor.Color.A == 0)
                        rtBitmap.Clear();
                }
                rtBitmap.Render(visual);
                // Only columns from the first changed X to the right edge are copied, which
                // preserves the shifted pixels in bitmap; a negative client X is clamped to 0.
                int dirtyX = Math.Max((int)DataToClientX(minAddedX2), 0);
                int dirtyW = (int)bitmap.Width - dirtyX;
                Int32Rect sourceRect = new Int32Rect(dirtyX, 0, dirtyW, h);

                int stride = w * 4;
                rtBitmap.CopyPixels(sourceRect, pixels, stride, 0);
                bitmap.WritePixels(sourceRect, pixels, stride, 0);
            }

            // The repaint is requested even when drawSeries is false; cacheOrigin records the
            // origin after any scroll for the next call's comparison.
            InvalidateVisual();
            cacheOrigin = XAxis.Origin;
        }

        /// <summary>
        /// Draws minor then major lines: vertical ones from the last grid multiple at or before
        /// origin, horizontal ones upward from the grid axis origin at the bottom row. Nothing is
        /// drawn without a grid axis, and a NaN or non-positive size turns that set of lines off.
        /// Sets yScale as a side effect, which DataToClientY later relies on.
        /// </summary>
        private void drawGrid(DrawingContext drawingContext, double origin)
        {
            Axis axis = Chart.GetGridAxis();
            if (axis == null)
                return;

            Pen minorGridPen = new Pen(Chart.MinorGridStroke, Chart.MinorGridStrokeThickness);
            Pen majorGridPen = new Pen(Chart.MajorGridStroke, Chart.MajorGridStrokeThickness);

            int w = (int)area.Width;
            int h = (int)area.Height;
            yScale = h / axis.Length;

            // Horizontal lines start at the origin's column, one pixel earlier when it lies past
            // 1, so in fast mode they span only the repainted part.
            double minX = DataToClientX(origin);
            if (minX > 1)
                minX--;

            // vertical minor lines
            if (!double.IsNaN(Chart.MinorGridSizeX) &&
                Chart.MinorGridSizeX > 0)
            {
                // Aligns lines to multiples of the grid size; e.g. size 10, origin 23: floor(2.3)
                // = 2 gives 20, so the first line sits 3 units left of the edge and lines stay on
                // multiples of 10 across scrolls.
                double temp = origin / Chart.MinorGridSizeX;
                double gridOrigin = Chart.MinorGridSizeX * Math.Floor(temp);
                double minorLinesStart = DataToClientX(gridOrigin);

                for (double x = minorLinesStart; x < w; x += Chart.MinorGridSizeX * xScale)
                {
                    drawingContext.DrawLine(
                      minorGridPen,
                      new Point(x, 0), new Point(x, h));
                }
            }

            // horizontal minor lines
            if (!double.IsNaN(Chart.MinorGridSizeY) &&
                Chart.MinorGridSizeY > 0)
            {
                // axis.Origin maps to the bottom row; lines step upward until the top, so values
                // below the axis origin get none.
                double minorLinesStart = DataToClientY(axis.Origin, axis);

                for (double y = minorLinesStart; y > 0; y -= Chart.MinorGridSizeY * yScale)
                {
                    drawingContext.DrawLine(
                      minorGridPen,
                      new Point(minX, y), new Point(w, y));
                }
            }

            // vertical major lines
            if (!double.IsNaN(Chart.MajorGridSizeX) &&
                Chart.MajorGridSizeX > 0)
            {
                double temp = origin / Chart.MajorGridSizeX;
                double gridOrigin = Chart.MajorGridSizeX * Math.Floor(temp);
                double majorLinesStart = DataToClientX(gridOrigin);

                for (double x = majorLinesStart; x < w; x += Chart.MajorGridSizeX * xScale)
                {
                    drawingContext.DrawLine(
                      majorGridPen,
                      new Point(x, 0), new Point(x, h));
                }
            }

            // horizontal major lines
            if (!double.IsNaN(Chart.MajorGridSizeY) &&
                Chart.MajorGridSizeY > 0)
            {
                double majorLinesStart = DataToClientY(axis.Origin, axis);
                for (double y = majorLinesStart; y > 0; y -= Chart.MajorGridSizeY * yScale)
                {
                    drawingContext.DrawLine(
                      majorGridPen,
                      new Point(minX, y), new Point(w, y));
                }
            }
        }

        /// <summary>
        /// Renders just the grid from the current origin into rtBitmap and copies the full area
        /// into bitmap; used after the buffers are recreated or when the origin moved back.
        /// </summary>
        private void redrawGrid()
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext context = visual.RenderOpen();
            drawGrid(context, XAxis.Origin);
            context.Close();

            int w = (int)area.Width;
            int h = (int)area.Height;

            rtBitmap.Render(visual);

            Int32Rect sourceRect = new Int32Rect(0, 0, w, h);
            int stride = w * 4;

            rtBitmap.CopyPixels(sourceRect, pixels, stride, 0);
            bitmap.WritePixels(sourceRect, pixels, stride, 0);
        }

        /// <summary>
        /// Returns the smallest X among xData and, for each series, the point at the index
        /// FindDataIndex returns, skipping -1 and the series' last point; e.g. xData 50 and a found
        /// point at X 48 give 48. With no qualifying series xData is returned.
        /// </summary>
        private double MinDataX(double xData)
        {
            double x2 = xData;
            for (int i = 0; i < this.SeriesCollection.Count; i++)
            {
                int index = this.SeriesCollection[i].FindDataIndex(xData);
                if (index > -1 && index < this.SeriesCollection[i].Data.Count - 1)
                    x2 = Math.Min(x2, this.SeriesCollection[i].Data[index].X);
            }
            return x2;
        }

        /// <summary>
        /// Maps a data point to bitmap-relative pixels: X through the shared xScale, Y with a scale
        /// computed here from the given axis and the axis origin on the bottom row. E.g. height
        /// 200, axis Length 50, origin 0: Y 10 maps to 200 - 10 * 4 = 160.
        /// </summary>
        internal Point GetScreenPoint(Point point, Axis axis)
        {
            double yScale = (int)area.Height / axis.Length;
            double X = (point.X - XAxis.Origin) * xScale;
            double Y = (int)area.Height - (point.Y - axis.Origin) * yScale;
           
            return new Point(X, Y);
        }

        /// <summary>
        /// Valid only after CalcBitmapHelper has set xScale; e.g. origin 100, xScale 5: X 110 maps
        /// to 50.
        /// </summary>
        internal double DataToClientX(double X)
        {
            return (X - XAxis.Origin) * xScale;
        }

        /// <summary>
        /// Unlike GetScreenPoint, uses the yScale field last set by drawGrid from the grid axis,
        /// whatever axis is passed.
        /// </summary>
        internal double DataToClientY(double Y, Axis axis)
        {
            return (int)area.Height - (Y - axis.Origin) * yScale;
        }

        /// <summary>
        /// Element X equals area X here because area.X stays 0.
        /// </summary>
        private double ClientToDataX(double X)
        {
            return XAxis.Origin + X / xScale;
        }

        /// <summary>
        /// Converts an element-relative Y through the tooltip axis, returning the pixel unchanged
        /// without one; e.g. area top 20, height 200, Length 100, origin 0: yScale 2, Y 120 gives
        /// (220 - 120) / 2 = 50.
        /// </summary>
        private double ClientToDataY(double Y)
        {
            Axis axis = Chart.GetTooltipAxis();

            if (axis == null)
                return Y;

            double yScale = (int)area.Height / axis.Length;

            return axis.Origin + ((area.Height + area.Top - Y) / yScale);
        }

        /// <summary>
        /// Axis line and labels are redrawn on every render; the cached bitmap's content only
        /// changes in Commit.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            drawXAxis(drawingContext);
            drawLabels(drawingContext);
            if (bitmap != null)
                drawingContext.DrawImage(bitmap, area);
        }

        /// <summary>
        /// Shifts bitmap content left by from pixels: columns from through the right edge are read
        /// into pixels and written back starting at column 0. The rightmost from columns keep their
        /// old pixels for Commit to paint over, and from must stay below the width, as Commit
        /// checks.
        /// </summary>
        private void refreshBitmap(int from)
        {
            int w = (int)area.Width;
            int h = (int)area.Height;
            int stride = w * 4;

            Int32Rect sourceRect = new Int32Rect(from, 0, w - from, h);
            bitmap.CopyPixels(sourceRect, pixels, stride, 0);

            sourceRect.X = 0;
            bitmap.WritePixels(sourceRect, pixels, stride, 0);
        }

        /// <summary>
        /// A 1-pixel black line along the bottom of area, or along its top for a top-aligned axis.
        /// </summary>
        private void drawXAxis(DrawingContext graphics)
        {
            Point start = new Point(area.Left, area.Bottom);
            Point end = new Point(area.Right, area.Bottom);
            if (XAxis.VerticalAlignment == VerticalAlignment.Top)
            {
                start = new Point(area.Left, area.Top);
                start = start;
                end = new Point(area.Right, area.Top);
            }

            graphics.DrawLine(new Pen(Brushes.Black, 1), start, end);
        }

        /// <summary>
        /// -1 until the first call, then the clock's current second, kept for the life of the
        /// element.
        /// </summary>
        private int labelsAnimator = -1;

        /// <summary>
        /// Draws the literal text in red at a corner of area chosen from labelsAnimator: multiples
        /// of 4 bottom-left, other multiples of 3 top-left, other even values top-right, the rest
        /// bottom-right. E.g. 12 gives bottom-left, 9 top-left, 10 top-right, 7 bottom-right.
        /// </summary>
        private void drawLabelsAnimation(DrawingContext graphics)
        {
            if (labelsAnimator == -1)
                labelsAnimator = DateTime.Now.Second;

            FormattedText text = new FormattedText(
              "{license}",
              System.Globalization.CultureInfo.CurrentCulture,
              FlowDirection.LeftToRight,
              new Typeface(XAxis.LabelFontFamily,
                FontStyles.Normal,
                FontWeights.Normal,
                FontStretches.Normal),
              XAxis.LabelFontSize, Brushes.Red);
            Point point = new Point();
            if (labelsAnimator % 4 == 0)
            {
                point = new Point(
                    area.Left + 10,
                  area.Bottom - XAxis.LabelFontSize - 10);
            }
            else if (labelsAnimator % 3 == 0)
            {
                point = new Point(
                  area.Left + 10,
                  area.Top + 10);
            }
            else if (labelsAnimator % 2 == 0)
            {
                Size size = Utilities.MeasureText("{license}", XAxis.LabelFontFamily, XAxis.LabelFontSize);
                point = new Point(
                  area.Right - 10 - size.Width,
                  area.Top + 10);
            }
            else
            {
                Size size = Utilities.MeasureText("{license}", XAxis.LabelFontFamily, XAxis.LabelFontSize);
                point = new Point(
                  area.Right - 10 - size.Width,
                  area.Bottom - 10 - XAxis.LabelFontSize);
            }

            graphics.DrawText(text, point);
        }

        /// <summary>
        /// Runs CalcBitmapHelper first so xScale and MaxScrollWidth match the current size even
        /// before any Commit. The interval defaults to a tenth of XAxis.Length; lines counts whole
        /// intervals in that length and axInterval is the pixel spacing used for pinned labels.
        /// </summary>
        private void drawLabels(DrawingContext graphics)
        {
            if (XAxis.DrawLabels == false)
                return;

            CalcBitmapHelper();

            double maxX = XAxis.Origin + MaxScrollWidth;
            FormattedText text;

            Size labelSize;
            double interval = XAxis.Length / 10;
            if (!double.IsNaN(XAxis.Interval))
                interval = XAxis.Interval;
            int lines = (int)Math.Floor(XAxis.Length / interval);
            double axInterval = area.Width / lines;

            // Returns when the spacing is zero or negative, e.g. an area of width 0 with at least
            // one interval.
            if (axInterval <= 0)
                return;

            double labelOrigin = 0;
            if (!double.IsNaN(XAxis.LabelOrigin))
                labelOrigin = XAxis.LabelOrigin;

            // First label value is labelOrigin, or, when that lies left of the axis origin, the
            // next step strictly after the origin; e.g. labelOrigin 0, interval 10, Origin 25: 0 +
            // 10 * (2 + 1) = 30.
            double x = labelOrigin;
            if (x < XAxis.Origin)
                x = labelOrigin + interval * ((int)((XAxis.Origin - labelOrigin) / interval) + 1);

            Point location = new Point();
            double baseline = area.Bottom;
            if (XAxis.VerticalAlignment == VerticalAlignment.Top)
                baseline = area.Top;

            double maxLabelHeight = 0;
            if (XAxis.PinLabels == false)
            {
                // Labels follow data values up to the right edge plus one pixel's worth of X, so a
                // label at the edge survives rounding.
                double delta = 1 / xScale;
                while (x <= maxX + delta)
                {
                    string value = "";
                    // Without a format provider ToString uses the current culture.
                    if (XAxis.LabelFormatProvider == null)
                        value = x.ToString(XAxis.LabelFormat);
                    else
                        value = String.Format(XAxis.LabelFormatProvider, XAxis.LabelFormat, x);
                    text = new FormattedText(
                      value,
                      System.Globalization.CultureInfo.CurrentCulture,
                      FlowDirection.LeftToRight,
                      new Typeface(XAxis.LabelFontFamily,
                        FontStyles.Normal,
                        FontWeights.Normal,
                        FontStretches.Normal),
                      XAxis.LabelFontSize, Brushes.Black);
                    labelSize = Utilities.MeasureText(text.Text, XAxis.LabelFontFamily, XAxis.LabelFontSize);

                    if (labelSize.Height > maxLabelHeight)
                        maxLabelHeight = labelSize.Height;

                    double X = DataToClientX(x);
                    // Centered on the value's column, LabelOffset below the baseline.
                    location = new Point(
                      area.Left + X - labelSize.Width / 2,
                      baseline + XAxis.LabelOffset);

                    // Top-aligned axes place the label's bottom LabelOffset above the top edge.
                    if (XAxis.VerticalAlignment == VerticalAlignment.Top)
                    {
                        location.Y = baseline - XAxis.LabelOffset;
                        location.Y -= labelSize.Height;
                    }

                    graphics.DrawText(text, location);
                    x += interval;
                }
            }
            else
            {
                // Pinned labels sit at fixed pixels i * axInterval while their text still advances
                // by interval from x, so values change with scrolling but positions do not.
                for (int i = 0; i < lines; i++)
                {
                    string value = "";
                    if (XAxis.LabelFormatProvider == null)
                        value = x.ToString(XAxis.LabelFormat);
                    else
                        value = String.Format(XAxis.LabelFormatProvider, XAxis.LabelFormat, x);
                    text = new FormattedText(
                      value,
                      System.Globalization.CultureInfo.CurrentCulture,
                      FlowDirection.LeftToRight,
                      new Typeface(XAxis.LabelFontFamily,
                        FontStyles.Normal,
                        FontWeights.Normal,
                        FontStretches.Normal),
                      XAxis.LabelFontSize, Brushes.Black);
                    labelSize = Utilities.MeasureText(text.Text, XAxis.LabelFontFamily, XAxis.LabelFontSize);

                    if (labelSize.Height > maxLabelHeight)
                        maxLabelHeight = labelSize.Height;

                    location = new Point(
                      area.Left + (i * axInterval) - labelSize.Width / 2,
                      baseline + XAxis.LabelOffset);

                    if (XAxis.VerticalAlignment == VerticalAlignment.Top)
                    {
                        location.Y = baseline - XAxis.LabelOffset;
                        location.Y -= labelSize.Height;
                    }

                    graphics.DrawText(text, location);
                    x += interval;
                }
            }

            // axis title
            if (XAxis.Title.Length > 0)
            {
                labelSize = Utilities.MeasureText(
                  XAxis.Title,
                  XAxis.TitleFontFamily,
                  XAxis.TitleFontSize);

                Point titleLocation = new Point(
                  area.Left + (area.Width / 2),
                  area.Height + XAxis.TitleOffset);
                if (XAxis.VerticalAlignment == VerticalAlignment.Top)
                {
                    titleLocation.Y = area.Top - XAxis.TitleOffset;
                    titleLocation.Y -= labelSize.Height;
                }

                if (maxLabelHeight > 0.0)
                {
                    if (XAxis.VerticalAlignment == VerticalAlignment.Bottom)
                    {
                        titleLocation.Y += maxLabelHeight;
                        titleLocation.Y += XAxis.LabelOffset;
                    }
                    else
                    {
                        titleLocation.Y -= maxLabelHeight;
                        titleLocation.Y -= XAxis.LabelOffset;
                    }
                }

                FormattedText t = new FormattedText(
                             XAxis.Title,
                             System.Globalization.CultureInfo.CurrentCulture,
                             FlowDirection.LeftToRight,
                             new Typeface(XAxis.TitleFontFamily,
                               FontStyles.Normal,
                               FontWeights.Normal,
                               FontStretches.Normal),
                             XAxis.TitleFontSize, Brushes.Black);
                // The text is translated so its center lands on titleLocation, then rotated around
                // that point; the two pushes are popped in reverse.
                if (XAxis.TitleRotationAngle != 0)
                {
                    TranslateTransform transform = new TranslateTransform(
                      titleLocation.X - labelSize.Width / 2,
                      titleLocation.Y - labelSize.Height / 2);
                    RotateTransform rotation = new RotateTransform(XAxis.TitleRotationAngle);
                    rotation.CenterX = titleLocation.X;
                    rotation.CenterY = titleLocation.Y;
                    graphics.PushTransform(rotation);
                    graphics.PushTransform(transform);
                    graphics.DrawText(t, new Point(0, 0));
                    graphics.Pop();
                    graphics.Pop();
                }
                else
                {
                    graphics.DrawText(
                      t,
                      new Point(
                        titleLocation.X - labelSize.Width / 2,
                        titleLocation.Y));
                }
            }

            // Drawn only when Chart.checkLicense() returns true and the chart is not in design
            // mode.
            if (Chart.checkLicense() && !Chart.IsDesignMode)
            {
                drawLabelsAnimation(graphics);
            }
        }

        /// <summary>
        /// Computes area from the element size: full width, height reduced by LabelOffset, by the
        /// title's rotated height plus TitleOffset when a title exists, and by the label height
        /// when labels are drawn and fit. For a top-aligned axis the same amounts also move area.Y
        /// down. Returns early, keeping the previous area, when the element is narrower or shorter
        /// than twice LabelOffset.
        /// </summary>
        private void UpdateLayoutHelper()
        {
            if (ActualWidth < XAxis.LabelOffset * 2 ||
              ActualHeight < XAxis.LabelOffset * 2)
                return;

            area.Y = 0;
            area.Width = ActualWidth;
            // E.g. a 400x300 element, LabelOffset 5, label height 16, no title, bottom axis: area
            // becomes (0, 0, 400, 279).
            area.Height = ActualHeight - XAxis.LabelOffset;

            // Measured from the largest axis value's text; when a title exists this is overwritten
            // by the title's size, and the label steps below then use that size.
            Size labelSize = Utilities.MeasureText(
              (XAxis.Origin + XAxis.Length).ToString(),
              XAxis.LabelFontFamily,
              XAxis.LabelFontSize);

            if (XAxis.Title.Length > 0)
            {
                labelSize = Utilities.MeasureRotatedText(
                  XAxis.Title,
                  XAxis.TitleFontFamily,
                  XAxis.TitleFontSize,
                  XAxis.TitleRotationAngle);
                area.Height -= labelSize.Height;
                area.Height -= XAxis.TitleOffset;

                if (XAxis.VerticalAlignment == VerticalAlignment.Top)
                {
                    area.Y += labelSize.Height;
                    area.Y += XAxis.TitleOffset;
                }
            }

            if (XAxis.DrawLabels && area.Height > labelSize.Height)
                area.Height -= labelSize.Height;

            if (XAxis.VerticalAlignment == VerticalAlignment.Top)
            {
                area.Y += labelSize.Height;
                area.Y += XAxis.LabelOffset;
            }
        }
    }
}
