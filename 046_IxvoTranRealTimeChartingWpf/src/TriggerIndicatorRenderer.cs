/*
 * Draws a draggable trigger-level marker for a WPF chart and turns mouse drags on it into new
 * trigger positions. In vertical orientation the marker sits on the left edge and shows
 * TriggerIndicatorRendererPosY in trigger-channel axis units. In horizontal orientation it sits on
 * the top edge and shows TriggerIndicatorPosX in X axis units. Each repaint runs OnRender, then
 * DrawButton: it maps the level through the axis zoom viewport to a pixel, draws a square when the
 * level is in view or an edge arrow when it is not, and stores that square for hit testing. The
 * host calls the public mouse methods, which return whether they handled the event. A drag updates
 * the position properties, whose change callbacks repaint and raise TriggerLevelXChanged or
 * TriggerLevelYChanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using System.Timers;
using System.Windows.Shapes;

namespace IxvoTran.RealTimeCharting.Wpf
{
    /// <exclude />
    public class TriggerIndicatorRenderer : UserControl
    {
        /// <summary>
        /// Side of the icon's square body and hit area, in device-independent pixels. The square is
        /// centred on the computed position, so a 16 px icon at pixel 100 spans pixels 92 to 108.
        /// </summary>
        private static double _dIconSize = 16;

        /// <exclude />
        public static readonly DependencyProperty XAxisProperty = DependencyProperty.Register("XAxis",
                  typeof(Axis), typeof(TriggerIndicatorRenderer), new PropertyMetadata(null, new PropertyChangedCallback(OnXAxisChanged)));

        /// <exclude />
        public static readonly DependencyProperty TriggerChannelAxisProperty = DependencyProperty.Register("TriggerChannelAxis",
                  typeof(Axis), typeof(TriggerIndicatorRenderer), new PropertyMetadata(null, new PropertyChangedCallback(OnTriggerChannelAxisChanged)));

        /// <exclude />
        public static readonly DependencyProperty TriggerIndicatorPosXProperty = DependencyProperty.Register("TriggerIndicatorPosX",
                  typeof(double), typeof(TriggerIndicatorRenderer), new PropertyMetadata(0.0, new PropertyChangedCallback(OnTriggerIndicatorPosXChanged)));

        /// <exclude />
        public static readonly DependencyProperty TriggerIndicatorRendererPosYProperty = DependencyProperty.Register("TriggerIndicatorRendererPosY",
                  typeof(double), typeof(TriggerIndicatorRenderer), new PropertyMetadata(0.0, new PropertyChangedCallback(OnTriggerIndicatorRendererPosYChanged)));

        /// <exclude />
        public static readonly DependencyProperty TriggerChannelYAxisOffsetPcntProperty = DependencyProperty.Register("TriggerChannelYAxisOffsetPcnt",
            typeof(double), typeof(TriggerIndicatorRenderer), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <exclude />
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(Orientation), typeof(TriggerIndicatorRenderer), new PropertyMetadata(Orientation.Vertical));

        /// <exclude />
        public static readonly DependencyProperty SymbolProperty = DependencyProperty.Register("Symbol",
            typeof(string), typeof(TriggerIndicatorRenderer), new PropertyMetadata(null));

        /// <exclude />
        public static readonly DependencyProperty ZoomViewportProperty = DependencyProperty.Register("ZoomViewport",
            typeof(Rect), typeof(TriggerIndicatorRenderer), new FrameworkPropertyMetadata(new Rect(), FrameworkPropertyMetadataOptions.AffectsRender));

        /// <exclude />
        public static readonly DependencyProperty TriggerIndicatorDragEnabledProperty = DependencyProperty.Register("TriggerIndicatorDragEnabled",
            typeof(bool), typeof(TriggerIndicatorRenderer), new PropertyMetadata(true));

        /// <exclude />
        public event EventHandler<TriggerLevelChangedEventArgs> TriggerLevelXChanged;

        /// <exclude />
        public event EventHandler<TriggerLevelChangedEventArgs> TriggerLevelYChanged;

        /// <exclude />
        public Axis XAxis
        {
            get
            {
                return (Axis)GetValue(XAxisProperty);
            }
            set
            {
                SetValue(XAxisProperty, value);
            }
        }

        /// <exclude />
        public Axis TriggerChannelAxis
        {
            get
            {
                return (Axis)GetValue(TriggerChannelAxisProperty);
            }
            set
            {
                SetValue(TriggerChannelAxisProperty, value);
            }
        }

        /// <exclude />
        public double TriggerIndicatorPosX
        {
            get
            {
                return (double)GetValue(TriggerIndicatorPosXProperty);
            }
            set
            {
                SetValue(TriggerIndicatorPosXProperty, value);                
            }
        }

        /// <exclude />
        public double TriggerIndicatorRendererPosY
        {
            get
            {
                return (double)GetValue(TriggerIndicatorRendererPosYProperty);
            }
            set
            {
                SetValue(TriggerIndicatorRendererPosYProperty, value);                
            }
        }

        /// <exclude />
        public double TriggerChannelYAxisOffsetPcnt
        {
            get
            {
                return (double)GetValue(TriggerChannelYAxisOffsetPcntProperty);
            }
            set
            {
                SetValue(TriggerChannelYAxisOffsetPcntProperty, value);
                // Only this CLR setter calls PositionButton; bindings and direct SetValue calls
                // rely on the AffectsRender flag instead.
                PositionButton();
            }
        }

        /// <exclude />
        public Orientation Orientation
        {
            get
            {
                return (Orientation)GetValue(OrientationProperty);
            }
            set
            {
                SetValue(OrientationProperty, value);
            }
        }

        /// <exclude />
        public string Symbol
        {
            get
            {
                return (string)GetValue(SymbolProperty);
            }
            set
            {
                SetValue(SymbolProperty, value);
            }
        }

        /// <exclude />
        public Rect ZoomViewport
        {  
            get 
            {
                return (Rect)GetValue(ZoomViewportProperty);
            }
            set 
            { 
                SetValue(ZoomViewportProperty, value);
            }
        }

        /// <exclude />
        public bool TriggerIndicatorDragEnabled
        {
            get
            {
                return (bool)GetValue(TriggerIndicatorDragEnabledProperty);
            }
            set
            {
                SetValue(TriggerIndicatorDragEnabledProperty, value);
            }
        }

        /// <summary>
        /// Built again in each DrawButton call from IndicatorTextColor, 0.5 px wide. The shape
        /// methods read it, so they must run only after DrawButton has set it.
        /// </summary>
        private Pen _iconBorderPen;
        /// <summary>
        /// Shape picked by DrawButton: a square while the level is inside the visible range,
        /// otherwise an arrow pointing toward the side where the level lies.
        /// </summary>
        private enum TriggerIconStyle { SquareStyle, UpArrowStyle, DownArrowStyle, LeftArrowStyle, RightArrowStyle };

        /// <exclude />
        public TriggerIndicatorRenderer()
        {
            // An empty Rect has zero width, so IsMouseOverButton reports no hit until the first
            // render stores a real icon square.
            _currentButtonLocation = new Rect();
            _bMoveInProgress = false;
            _dViewWidth = 0;
            _dViewHeight = 0;
            _dTopOffset = 0;
            _dLeftOffset = 0;
            _dRightOffset = 0;
            _dMouseDownIndicatorPosition = 0;
            _mouseDownPt = new Point();

            // Loaded and SizeChanged both request a repaint so the icon follows layout changes;
            // Dispose removes these same handlers.
            Loaded += new RoutedEventHandler(OnLoadedEvent);
            SizeChanged += new SizeChangedEventHandler(OnSizeChanged);
        }

        /// <summary>
        /// Set from IndicatorTextColor in DrawButton and reused by DrawSymbol and the symbol glyphs
        /// in the same render pass.
        /// </summary>
        private Brush _contrastColorBrush;
        /// <summary>
        /// True from a mouse down on the icon with dragging enabled until mouse up or lost capture.
        /// </summary>
        private bool _bMoveInProgress;
        /// <summary>
        /// Pixel position of the mouse down; MoveButton measures drag distance from it.
        /// </summary>
        private Point _mouseDownPt;
        /// <summary>
        /// Level at the start of a drag, clamped into the visible zoom range, so a drag from an
        /// edge arrow starts at that edge.
        /// </summary>
        private double _dMouseDownIndicatorPosition;
        /// <summary>
        /// Last drawn icon square in control coordinates; IsMouseOverButton tests against it.
        /// </summary>
        private Rect _currentButtonLocation;
        /// <summary>
        /// View width and height come from SizeChanged and are read by the drag code; the left and
        /// right margins start at zero and shift the horizontal drawing and clamping.
        /// </summary>
        private double _dViewWidth, _dViewHeight, _dTopOffset, _dLeftOffset, _dRightOffset;
        /// <summary>
        /// Visible range start and length in axis units, written by the Compute methods. They are
        /// shared scratch values, so each reader calls a Compute method first.
        /// </summary>
        private double _dZoomOrigin, _dZoomLength;
        /// <summary>
        /// Pending one-shot repaint timer created by DelayedUpdate.
        /// </summary>
        private Timer _delayUpdateTimer;

        /// <exclude />
        public void DelayedUpdate()
        {
            // Each call stops the previous timer and starts a fresh 200 ms one, so a burst of
            // calls ends in one repaint about 200 ms after the last call.
            if (_delayUpdateTimer != null)
                _delayUpdateTimer.Stop();

            // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why HandleTimer
            // marshals the repaint to the dispatcher.
            _delayUpdateTimer = new Timer(200.0);
            _delayUpdateTimer.Elapsed += HandleTimer;
            _delayUpdateTimer.Start();
        }

        /// <exclude />
        private void HandleTimer(Object source, ElapsedEventArgs e)
        {
            ((Timer)source).Dispose();

            // The timer is disposed on its first tick, so it fires once even though its AutoReset
            // default would repeat it.
            try
            {
                // InvalidateVisual must run on the UI thread; Invoke blocks this pool thread until
                // the dispatcher has run it.
                Dispatcher.Invoke(() => InvalidateVisual());
            }
            catch (OperationCanceledException)
            {
                // A cancelled invocation, for example while the dispatcher shuts down, just skips
                // the repaint.
                return;
            }
        }

        /// <exclude />
        public void Dispose()
        {
            // Detaches the handlers wired in the constructor and clears both axes; clearing them
            // runs the axis change callbacks, which request a repaint.
            _delayUpdateTimer = null;
            Loaded -= new RoutedEventHandler(OnLoadedEvent);
            SizeChanged -= new SizeChangedEventHandler(OnSizeChanged);
            XAxis = null;
            TriggerChannelAxis = null;
        }

        /// <summary>
        /// Fills _dZoomOrigin and _dZoomLength with the visible range in axis units. Vertical mode
        /// uses the trigger-channel axis, whose viewport Y counts from the top; horizontal mode
        /// uses the X axis. Nothing is written when TriggerChannelAxis is null, and horizontal mode
        /// needs XAxis set.
        /// </summary>
        private void ComputeTriggerChannelZoomArea()
        {
            if (TriggerChannelAxis != null)
            {
                if (Orientation == Orientation.Vertical)
                {
                    if (TriggerChannelAxis.ZoomViewport.Width > 0 && TriggerChannelAxis.ZoomViewport.Height > 0)
                    {
                        // Example: Length 10 and viewport Height 0.5 give a visible length of 5.
                        _dZoomLength = TriggerChannelAxis.ZoomViewport.Height * TriggerChannelAxis.Length;
                        // Viewport Y is measured from the top, so the bottom is found from 1 - Y.
                        // With Length 10, Y 0.25 and visible length 5: 10 * 0.75 - 5 = 2.5 above
                        // Origin.
                        double dBottom = TriggerChannelAxis.Length * (1.0 - TriggerChannelAxis.ZoomViewport.Y) - _dZoomLength;
                        _dZoomOrigin = TriggerChannelAxis.Origin + dBottom;
                    }
                    else
                    {
                        _dZoomLength = TriggerChannelAxis.Length;
                        _dZoomOrigin = TriggerChannelAxis.Origin;
                    }

                    // Only vertical mode adds the plot offset, moving the range by PlotOffsetPcnt
                    // of the full axis length; 0.1 on a length 10 axis adds 1.
                    _dZoomOrigin += TriggerChannelAxis.Length * TriggerChannelAxis.PlotOffsetPcnt;
                }
                else
                {
                    // An empty or zero-sized viewport means no zoom, so the full axis is used.
                    if (XAxis.ZoomViewport.Width > 0 && XAxis.ZoomViewport.Height > 0)
                    {
                        _dZoomLength = XAxis.ZoomViewport.Width * XAxis.Length;
                        double dLeft = XAxis.Length * XAxis.ZoomViewport.X;
                        _dZoomOrigin = XAxis.Origin + dLeft;
                    }
                    else
                    {
                        _dZoomLength = XAxis.Length;
                        _dZoomOrigin = XAxis.Origin;
                    }
                }
            }
        }

        /// <summary>
        /// X axis visible range with no plot offset; OnMouseUpEvent uses it for horizontal
        /// snapping. With Length 100, viewport X 0.2 and Width 0.5, the range starts at Origin + 20
        /// and spans 50.
        /// </summary>
        private void ComputeXAxisZoomArea()
        {
            if (XAxis.ZoomViewport.Width > 0 && XAxis.ZoomViewport.Height > 0)
            {
                _dZoomLength = XAxis.ZoomViewport.Width * XAxis.Length;
                double dLeft = XAxis.Length * XAxis.ZoomViewport.X;
                _dZoomOrigin = XAxis.Origin + dLeft;
            }
            else
            {
                _dZoomLength = XAxis.Length;
                _dZoomOrigin = XAxis.Origin;
            }
        }

        /// <summary>
        /// Sets _dTopOffset to the top of the trigger channel's vertical band and returns the band
        /// height. Overlaid channels share the whole control height. Stacked channels draw only
        /// inside their own band, which starts at StackedModeVerticalOffset.
        /// </summary>
        private double SelectVerticalBand()
        {
            if (TriggerChannelAxis.OverlayChannels)
            {
                _dTopOffset = 0;
                return ActualHeight;
            }
            else
            {
                _dTopOffset = TriggerChannelAxis.StackedModeVerticalOffset;
                return TriggerChannelAxis.StackedModeVerticalHeight;
            }
        }

        /// <summary>
        /// Maps the current level to a pixel on the active edge, picks the icon shape, draws it and
        /// the symbol, and stores the icon square for hit testing. Nothing is drawn, and the stored
        /// square stays as it was, when an axis or the text colour is missing or the channel length
        /// is not positive.
        /// </summary>
        private void DrawButton(DrawingContext dc)
        {
            // TriggerChannelAxis is required in both orientations because the icon colours come
            // from it.
            if (TriggerChannelAxis != null && TriggerChannelAxis.Length > 0 &&
                XAxis != null && TriggerChannelAxis.IndicatorTextColor != null)
            {
                // IndicatorTextColor may be any brush type; it is used as is for the border pen
                // and the symbol.
                _contrastColorBrush = TriggerChannelAxis.IndicatorTextColor;
                // A new pen each render, so changing the axis colour takes effect on the next
                // repaint.
                _iconBorderPen = new Pen(_contrastColorBrush, 0.5);

                if (Orientation == Orientation.Vertical)
                {
                    // Also sets _dTopOffset, which the pixel mapping below needs.
                    double dViewHeight = SelectVerticalBand();

                    if (dViewHeight > 0)
                    {
                        ComputeTriggerChannelZoomArea();
                        // Fraction of the visible range at which the level lies, 0 at the bottom
                        // and 1 at the top. Zoom origin -5, length 10 and level 0 give 0.5.
                        double dPcnt = (TriggerIndicatorRendererPosY - _dZoomOrigin) / _dZoomLength;
                        // Pixel Y grows downward, so the fraction is flipped: with top offset 0
                        // and height 200, a fraction of 0.5 gives pixel 100 and a fraction of 1
                        // gives pixel 0.
                        double dYPos = _dTopOffset + dViewHeight - dViewHeight * dPcnt;

                        TriggerIconStyle iconStyle;
                        // A level above the visible range is pinned to the band top with an up
                        // arrow; one below is pinned to the bottom with a down arrow.
                        if (dYPos < _dTopOffset)
                        {
                            dYPos = _dTopOffset;
                            iconStyle = TriggerIconStyle.UpArrowStyle;
                        }
                        else if (dYPos > _dTopOffset + dViewHeight)
                        {
                            dYPos = _dTopOffset + dViewHeight;
                            iconStyle = TriggerIconStyle.DownArrowStyle;
                        }
                        else
                        {
                            iconStyle = TriggerIconStyle.SquareStyle;
                        }

                        // The square is centred vertically on the level and sits at the left edge
                        // of the control.
                        _currentButtonLocation.X = 0;
                        _currentButtonLocation.Y = dYPos - 0.5 * _dIconSize;
                        _currentButtonLocation.Width = _dIconSize;
                        _currentButtonLocation.Height = _dIconSize;

                        // draw the icon
                        switch (iconStyle)
                        {
                            case TriggerIconStyle.UpArrowStyle:
                                DrawUpArrow(dc, _currentButtonLocation);
                                break;
                            case TriggerIconStyle.DownArrowStyle:
                                DrawDownArrow(dc, _currentButtonLocation);
                                break;
                            default:
                                DrawSquare(dc, _currentButtonLocation);
                                break;
                        }

                        // draw the symbol
                        DrawSymbol(dc, _currentButtonLocation);
                    }
                }
                else
                {
                    // Width available between the left and right margins; the control's actual
                    // width is read here, while the drag code uses the width cached by
                    // SizeChanged.
                    double dViewWidth = ActualWidth - _dLeftOffset - _dRightOffset;

                    if (dViewWidth > 0)
                    {
                        ComputeTriggerChannelZoomArea();
                        // With zoom origin 0, length 50 and a view width of 500, level 10 gives a
                        // fraction of 0.2 and pixel 100; the left margin is not added to this
                        // pixel.
                        double dPcnt = (TriggerIndicatorPosX - _dZoomOrigin) / _dZoomLength;
                        double dXPos = dViewWidth * dPcnt;

                        TriggerIconStyle iconStyle;
                        // Positions left of the left margin or past the right margin are pinned
                        // there and drawn as left or right arrows.
                        if (dXPos < _dLeftOffset)
                        {
                            dXPos = _dLeftOffset;
                            iconStyle = TriggerIconStyle.LeftArrowStyle;
                        }
                        else if (dXPos > ActualWidth - _dRightOffset)
                        {
                            dXPos = ActualWidth - _dRightOffset;
                            iconStyle = TriggerIconStyle.RightArrowStyle;
                        }
                        else
                        {
                            iconStyle = TriggerIconStyle.SquareStyle;
                        }

                        // The square is centred horizontally on the level and sits at the top of
                        // the control.
                        _currentButtonLocation.X = dXPos - 0.5 * _dIconSize;
                        _currentButtonLocation.Y = 0;
                        _currentButtonLocation.Width = _dIconSize;
                        _currentButtonLocation.Height = _dIconSize;

                        // draw the icon
                        switch (iconStyle)
                        {
                            case TriggerIconStyle.LeftArrowStyle:
                                DrawLeftArrow(dc, _currentButtonLocation);
                                break;
                            case TriggerIconStyle.RightArrowStyle:
                                DrawRightArrow(dc, _currentButtonLocation);
                                break;
                            default:
                                DrawSquare(dc, _currentButtonLocation);
                                break;
                        }

                        // draw the symbol
                        DrawSymbol(dc, _currentButtonLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Pentagon pointing down: the icon square followed by a tip one icon width below its
        /// bottom edge, so with a 16 px icon the shape reaches 32 px down from rect.Y, past the
        /// band bottom where it is drawn. Filled with the axis foreground and outlined with the pen
        /// from DrawButton.
        /// </summary>
        private void DrawDownArrow(DrawingContext dc, Rect rect)
        {
            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            double dX = rect.X;
            double dY = rect.Y;
            double dWidth = rect.Width;
            pathFigure.StartPoint = new Point(dX, dY);

            double dX1 = dX + dWidth;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY), true);
            pathFigure.Segments.Add(lineSegment);

            // The width is used for the height as well, so the body stays square.
            double dY1 = dY + dWidth;
            lineSegment = new LineSegment(new Point(dX1, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX2 = dX + 0.5 * dWidth;
            double dY2 = dY + dWidth + dWidth;
            lineSegment = new LineSegment(new Point(dX2, dY2), true);
            pathFigure.Segments.Add(lineSegment);

            dY1 = dY + dWidth;
            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            //  fill it
            path.Fill = TriggerChannelAxis.ForegroundColor;
            path.Data = pathData;
            //  border it
            dc.DrawGeometry(TriggerChannelAxis.ForegroundColor, _iconBorderPen, pathData);
        }

        /// <summary>
        /// Pentagon pointing left: the icon square plus a tip one icon width left of it at
        /// mid-height, which is outside the control when the icon is pinned at X 0 or less.
        /// </summary>
        private void DrawLeftArrow(DrawingContext dc, Rect rect)
        {
            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            double dX = rect.X;
            double dY = rect.Y;
            double dHeight = rect.Height;
            double dWidth = rect.Width;
            pathFigure.StartPoint = new Point(dX, dY);

            double dX1 = dX + dWidth;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY), true);
            pathFigure.Segments.Add(lineSegment);

            double dY1 = dY + dHeight;
            lineSegment = new LineSegment(new Point(dX1, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            // A tip at rect.X - width; with a 16 px icon at X -8 it reaches X -24.
            double dX2 = dX - dWidth;
            double dY2 = dY + 0.5 * dHeight;
            lineSegment = new LineSegment(new Point(dX2, dY2), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            //  fill it
            path.Fill = TriggerChannelAxis.ForegroundColor;
            path.Data = pathData;
            //  border it
            dc.DrawGeometry(TriggerChannelAxis.ForegroundColor, _iconBorderPen, pathData);
        }

        /// <summary>
        /// Pentagon pointing right: the square's top edge, a tip one icon width beyond the right
        /// edge at mid-height, then the bottom edge.
        /// </summary>
        private void DrawRightArrow(DrawingContext dc, Rect rect)
        {
            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            double dX = rect.X;
            double dY = rect.Y;
            double dHeight = rect.Height;
            double dWidth = rect.Width;
            pathFigure.StartPoint = new Point(dX, dY);

            double dX1 = dX + dWidth;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY), true);
            pathFigure.Segments.Add(lineSegment);

            // dX1 is already the right edge, so the tip is two widths from rect.X.
            double dX2 = dX1 + dWidth;
            double dY2 = dY + 0.5 * dHeight;
            lineSegment = new LineSegment(new Point(dX2, dY2), true);
            pathFigure.Segments.Add(lineSegment);

            double dY1 = dY + rect.Height;
            dX2 = dX + rect.Width;
            lineSegment = new LineSegment(new Point(dX2, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            //  fill it
            path.Fill = TriggerChannelAxis.ForegroundColor;
            path.Data = pathData;
            //  border it
            dc.DrawGeometry(TriggerChannelAxis.ForegroundColor, _iconBorderPen, pathData);
        }

        /// <summary>
        /// Plain filled and outlined square marking a level inside the visible range.
        /// </summary>
        private void DrawSquare(DrawingContext dc, Rect rect)
        {
            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            double dX = rect.X;
            double dY = rect.Y;
            double dWidth = rect.Width;
            pathFigure.StartPoint = new Point(dX, dY);

            double dX1 = dX + dWidth;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY), true);
            pathFigure.Segments.Add(lineSegment);

            // Height is taken from the width, keeping the shape square.
            double dY1 = dY + dWidth;
            lineSegment = new LineSegment(new Point(dX1, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            //  fill it
            path.Fill = TriggerChannelAxis.ForegroundColor;
            path.Data = pathData;
            //  border it            
            dc.DrawGeometry(TriggerChannelAxis.ForegroundColor, _iconBorderPen, pathData);
        }

        /// <summary>
        /// Draws the Symbol over the icon square in the contrast brush; the font comes from
        /// whichever axis matches the orientation.
        /// </summary>
        private void DrawSymbol(DrawingContext dc, Rect rect)
        {
            if (Symbol != null)
            {
                Axis symbolAxis;
                // The label font in vertical mode belongs to the trigger-channel axis, in
                // horizontal mode to the X axis.
                if (Orientation == Orientation.Vertical)
                {
                    symbolAxis = TriggerChannelAxis;
                }
                else
                {
                    symbolAxis = XAxis;
                }

                // Exact, case-sensitive ordinal comparison; only these two literal values select a
                // glyph instead of text.
                if (String.Equals(Symbol, "UpArrow"))
                {
                    Rect rectA = new Rect(rect.X, rect.Y, _dIconSize, _dIconSize);
                    DrawSymbolUpArrow(dc, rectA);
                }
                else if (String.Equals(Symbol, "DownArrow"))
                {
                    Rect rectA = new Rect(rect.X, rect.Y, _dIconSize, _dIconSize);
                    DrawSymbolDownArrow(dc, rectA);
                }
                else
                {
                    // Bold text at the axis label font size; the culture affects only text
                    // shaping.
                    FormattedText symbolText = new FormattedText(Symbol, CultureInfo.CurrentCulture,
                        FlowDirection.LeftToRight, new Typeface(symbolAxis.LabelFontFamily, FontStyles.Normal, FontWeights.Bold, FontStretches.Normal), symbolAxis.LabelFontSize, _contrastColorBrush);

                    // Centred horizontally on the icon and top-aligned; text wider than the icon
                    // overhangs both sides equally.
                    double dXOffset = rect.X + (_dIconSize - symbolText.Width) * 0.5;
                    double dYOffset = rect.Y;

                    dc.DrawText(symbolText, new Point(dXOffset, dYOffset));
                }
            }
        }

        /// <summary>
        /// Down-arrow glyph inside the icon square, drawn as fractions of its size with no outline.
        /// For 16 px: a shaft from X 6 to 10, running from Y 2 to 8, a head from X 2 to 14 at Y 8,
        /// and a tip at X 8, Y 14.5.
        /// </summary>
        private void DrawSymbolDownArrow(DrawingContext dc, Rect rect)
        {
            double dWidth = rect.Width;
            double dHeight = rect.Height;

            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            // The shaft starts 3/8 across and 1/8 down.
            double dX = rect.X + dWidth * 0.375;
            double dY = rect.Y + dHeight * 0.125;
            pathFigure.StartPoint = new Point(dX,dY);

            double dX1 = dX + dWidth * 0.25;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY), true);
            pathFigure.Segments.Add(lineSegment);

            double dY1 = dY + dHeight * 0.375;
            lineSegment = new LineSegment(new Point(dX1, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX2 = rect.X + dWidth * 0.875;
            lineSegment = new LineSegment(new Point(dX2, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX3 = rect.X + dWidth * 0.5;
            // 0.90625 * 16 = 14.5, putting the tip 1.5 px above the bottom.
            double dY3 = rect.Y + dHeight * 0.90625;
            lineSegment = new LineSegment(new Point(dX3, dY3), true);
            pathFigure.Segments.Add(lineSegment);

            dX2 = rect.X + dWidth * 0.125;
            lineSegment = new LineSegment(new Point(dX2, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            path.Fill = _contrastColorBrush;
            path.Data = pathData;
            dc.DrawGeometry(_contrastColorBrush, null, pathData);
        }

        /// <summary>
        /// Up-arrow glyph, the down glyph mirrored with the head on top. For 16 px: a shaft from X
        /// 6 to 10 between Y 14 and 8, a head from X 2 to 14 at Y 8, and a tip at X 8, Y 1.5.
        /// </summary>
        private void DrawSymbolUpArrow(DrawingContext dc, Rect rect)
        {
            double dWidth = rect.Width;
            double dHeight = rect.Height;

            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            // Starts at the shaft's bottom-left, 3/8 across and 7/8 down.
            double dX = rect.X + dWidth * 0.375;
            double dY = rect.Y + dHeight * 0.875;
            pathFigure.StartPoint = new Point(dX,dY);

            double dY1 = dY - dHeight * 0.375;
            LineSegment lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(rect.X + dWidth * 0.125, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX2 = rect.X + 0.5 * dWidth;
            // This offset is scaled by dHeight, like the other coordinates in this glyph.
            double dY2 = rect.Y + dHeight * 0.09375;
            lineSegment = new LineSegment(new Point(dX2, dY2), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(rect.X + dWidth * 0.875, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX3 = rect.X + dWidth * 0.625;
            lineSegment = new LineSegment(new Point(dX3, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX3, dY), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            path.Fill = _contrastColorBrush;
            path.Data = pathData;
            dc.DrawGeometry(_contrastColorBrush, null, pathData);
        }

        /// <summary>
        /// Pentagon pointing up: a tip one icon width above rect.Y, then the square below it, so
        /// with a 16 px icon pinned at the band top the tip reaches 24 px above the level pixel.
        /// </summary>
        private void DrawUpArrow(DrawingContext dc, Rect rect)
        {
            PathGeometry pathData = new PathGeometry();
            pathData.FillRule = FillRule.Nonzero;
            PathFigure pathFigure = new PathFigure();
            pathData.Figures.Add(pathFigure);
            pathFigure.IsClosed = true;

            double dX = rect.X;
            double dY = rect.Y;
            pathFigure.StartPoint = new Point(dX,dY);

            double dX1 = dX + 0.5 * rect.Width;
            // A tip one width above the top edge; the body below keeps the full square.
            double dY1 = dY - rect.Width;
            LineSegment lineSegment = new LineSegment(new Point(dX1, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            double dX2 = dX + rect.Width;
            lineSegment = new LineSegment(new Point(dX2, dY), true);
            pathFigure.Segments.Add(lineSegment);

            dY1 = dY + rect.Width;
            lineSegment = new LineSegment(new Point(dX2, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            lineSegment = new LineSegment(new Point(dX, dY1), true);
            pathFigure.Segments.Add(lineSegment);

            Path path = new Path();
            path.Stretch = Stretch.Fill;
            //  fill it
            path.Fill = TriggerChannelAxis.ForegroundColor;
            path.Data = pathData;
            //  border it
            dc.DrawGeometry(TriggerChannelAxis.ForegroundColor, _iconBorderPen, pathData);
        }

        /// <summary>
        /// Cancels an active drag, clears the cursor override and releases capture. Returns whether
        /// a drag was active, for the host's handled flag.
        /// </summary>
        private bool EndMouseMoving()
        {
            if (_bMoveInProgress)
            {
                _bMoveInProgress = false;
                Mouse.OverrideCursor = null;
                Mouse.Capture(null);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Tests the current mouse position against the last drawn icon square, edges inclusive.
        /// The arrow tips fall outside this square and are not hit.
        /// </summary>
        private bool IsMouseOverButton()
        {
            bool isMouseOverButton = false;

            // Zero width means no icon has been drawn, or MoveButton had no space to work in.
            if (_currentButtonLocation.Width > 0)
            {
                Point pt = Mouse.GetPosition(this);
                double dYPos = pt.Y;
                if (dYPos >= _currentButtonLocation.Y && dYPos <= _currentButtonLocation.Y + _dIconSize)
                {
                    double dXPos = pt.X;
                    if (dXPos >= _currentButtonLocation.X && dXPos <= _currentButtonLocation.X + _dIconSize)
                    {
                        isMouseOverButton = true;
                    }
                }
            }

            return isMouseOverButton;
        }

        /// <summary>
        /// Converts the mouse travel since mouse down into a new level and writes it to the
        /// position property, whose callback repaints and raises the change event. Without a usable
        /// view size the icon square is cleared so hover and press stop hitting it.
        /// </summary>
        private void MoveButton()
        {
            if (Orientation == Orientation.Vertical)
            {
                double dTriggerChannelHeight;
                // Overlaid channels use the height cached by SizeChanged; stacked channels use
                // their own band height.
                if (TriggerChannelAxis.OverlayChannels)
                    dTriggerChannelHeight = _dViewHeight;
                else
                    dTriggerChannelHeight = TriggerChannelAxis.StackedModeVerticalHeight;

                if (dTriggerChannelHeight > 0)
                {
                    Point ptMousePos = Mouse.GetPosition(this);
                    // Measured from the mouse-down point, not the previous move, so rounding does
                    // not build up over a long drag.
                    double dYOffset = ptMousePos.Y - _mouseDownPt.Y;

                    ComputeTriggerChannelZoomArea();
                    double dYPcnt = dYOffset / dTriggerChannelHeight;
                    // Pixel Y grows downward, so moving down lowers the level. Band 200 px,
                    // visible length 5, 20 px down: 0.1 * 5 = 0.5 below the start level.
                    double dYPos = _dMouseDownIndicatorPosition - dYPcnt * _dZoomLength;

                    // Clamped to the full axis range, not the zoomed one, so a drag can move the
                    // level outside the visible window.
                    if (dYPos < TriggerChannelAxis.Origin)
                    {
                        dYPos = TriggerChannelAxis.Origin;
                    }
                    else
                    {
                        double offsetTheEnd = TriggerChannelAxis.Origin + TriggerChannelAxis.Length;
                        if (dYPos > offsetTheEnd)
                        {
                            dYPos = offsetTheEnd;
                        }
                    }

                    TriggerIndicatorRendererPosY = dYPos;
                    PositionButton();
                    return;
                }
            }
            else
            {
                // Uses the width cached by SizeChanged, less both margins.
                double dViewWidth = _dViewWidth - _dLeftOffset - _dRightOffset;

                if (dViewWidth > 0)
                {
                    Point ptMousePos = Mouse.GetPosition(this);
                    double dXOffset = ptMousePos.X - _mouseDownPt.X;

                    ComputeTriggerChannelZoomArea();
                    double dXPcnt = dXOffset / dViewWidth;
                    // Moving right raises the level. View 500 px, visible length 50, 50 px right:
                    // 0.1 * 50 = 5 above the start level.
                    double dXPos = _dMouseDownIndicatorPosition + dXPcnt * _dZoomLength;

                    // make sure in range
                    if (dXPos < XAxis.Origin)
                    {
                        dXPos = XAxis.Origin;
                    }
                    else
                    {
                        double offsetTheEnd = XAxis.Origin + XAxis.Length;
                        if (dXPos > offsetTheEnd)
                        {
                            dXPos = offsetTheEnd;
                        }
                    }

                    TriggerIndicatorPosX = dXPos;
                    PositionButton();
                    return;
                }
            }

            // Reached only when the orientation's view size is zero or less.
            _currentButtonLocation.Width = 0;
        }

        /// <summary>
        /// Repaints once layout is done so ActualWidth and ActualHeight are valid for DrawButton.
        /// </summary>
        private void OnLoadedEvent(object sender, RoutedEventArgs args)
        {
            PositionButton();
        }

        /// <exclude />
        public bool OnLostMouseCapture()
        {
            // Host entry point for lost capture; returns whether a drag was cancelled.
            return EndMouseMoving();
        }

        /// <exclude />
        public bool OnMouseDownEvent()
        {
            // A second press during a drag is consumed without restarting it.
            if (_bMoveInProgress)
            {
                return true;
            }

            // A press on the icon is reported as handled even when dragging is disabled, so the
            // host does not treat it as a chart click.
            if (IsMouseOverButton())
            {
                if (TriggerIndicatorDragEnabled)
                {
                    _bMoveInProgress = true;
                    _mouseDownPt = Mouse.GetPosition(this);

                    // Fills the visible range used to clamp the starting level below.
                    ComputeTriggerChannelZoomArea();

                    double dEnd = _dZoomOrigin + _dZoomLength;

                    if (Orientation == Orientation.Vertical)
                    {
                        // A level already inside the visible range starts the drag as it is; one
                        // beyond either end starts from that end, matching where its arrow is
                        // drawn.
                        if (TriggerIndicatorRendererPosY >= _dZoomOrigin && TriggerIndicatorRendererPosY <= dEnd)
                        {
                            _dMouseDownIndicatorPosition = TriggerIndicatorRendererPosY;
                        }
                        else
                        {
                            if (TriggerIndicatorRendererPosY < _dZoomOrigin)
                            {
                                _dMouseDownIndicatorPosition = _dZoomOrigin;
                            }
                            else
                            {
                                _dMouseDownIndicatorPosition = dEnd;
                            }
                        }
                        // The cursor override stays until mouse up or lost capture.
                        Mouse.OverrideCursor = Cursors.SizeNS;
                    }
                    else
                    {
                        if (TriggerIndicatorPosX >= _dZoomOrigin && TriggerIndicatorPosX <= dEnd)
                        {
                            _dMouseDownIndicatorPosition = TriggerIndicatorPosX;
                        }
                        else
                        {
                            if (TriggerIndicatorPosX < _dZoomOrigin)
                            {
                                _dMouseDownIndicatorPosition = _dZoomOrigin;
                            }
                            else
                            {
                                _dMouseDownIndicatorPosition = dEnd;
                            }
                        }
                        Mouse.OverrideCursor = Cursors.SizeWE;
                    }

                    // Capture keeps mouse events coming while the pointer leaves the control
                    // during the drag.
                    Mouse.Capture(this);
                }
                else
                {
                    // Shows that the marker cannot be dragged; the cursor remains until another
                    // handler replaces it.
                    Mouse.OverrideCursor = Cursors.No;
                }
                // Returned for both the drag start and the blocked-drag case.
                return true;                
            }

            return false;
        }

        /// <exclude />
        public bool OnMouseMoveEvent()
        {
            // Returns true while dragging or while hovering the icon, so the host can skip its own
            // cursor and move handling.
            bool bHandled = false;

            // During a drag every move repositions the level and reasserts the resize cursor.
            if (_bMoveInProgress)
            {
                MoveButton();

                Mouse.OverrideCursor = Orientation == Orientation.Vertical ? Cursors.SizeNS : Cursors.SizeWE;

                bHandled = true;                
            }
            else if (IsMouseOverButton())
            {
                // Hovering only changes the cursor; nothing is moved. The override is not cleared
                // here when the pointer leaves the icon.
                if (TriggerIndicatorDragEnabled)
                {
                    Mouse.OverrideCursor = Orientation == Orientation.Vertical ? Cursors.SizeNS : Cursors.SizeWE;

                    bHandled = true;
                }
                else
                {
                    Mouse.OverrideCursor = Cursors.No;

                    bHandled = true;
                }
            }

            return bHandled;
        }

        /// <exclude />
        public bool OnMouseUpEvent()
        {
            // Ends a drag, first trying to snap the level to axis value 0 when the release is
            // close to where 0 is drawn. Returns false when no drag was active.
            if (_bMoveInProgress)
            {
                // Holding Control while releasing skips the snap and keeps the dragged value.
                if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
                {
                    if (Orientation == Orientation.Vertical)
                    {
                        // The same band as in DrawButton.
                        double dViewHeight = SelectVerticalBand();
                        if (dViewHeight > 0)
                        {
                            // The snap target is always axis value 0.
                            double dPos = 0;

                            // The reference pixel in vertical mode is where dPos falls in the
                            // visible zoom range, including the plot offset.
                            ComputeTriggerChannelZoomArea();
                            // Same mapping as DrawButton: with top offset 0, height 200, zoom
                            // origin -5 and length 10, value 0 lies at pixel 100.
                            double dYPos = _dTopOffset + dViewHeight - dViewHeight * ((dPos - _dZoomOrigin) / _dZoomLength);

                            // see if the mouse up position is < 1% of the viewHeight from best TriggerIndicatorRendererPosY
                            Point ptMousePos = Mouse.GetPosition(this);
                            // Tolerance is 1% of the band height on each side; a 200 px band snaps
                            // releases between 98 and 102 in that example.
                            double dDiff = 0.01 * dViewHeight;
                            bool bIsMouseOverThePosition = ptMousePos.Y >= dYPos - dDiff && ptMousePos.Y <= dYPos + dDiff;

                            if (bIsMouseOverThePosition)
                            {
                                // The snap applies only when 0 lies within the axis's full range.
                                if (dPos >= TriggerChannelAxis.Origin && dPos <= TriggerChannelAxis.Origin + TriggerChannelAxis.Length)
                                {
                                    TriggerIndicatorRendererPosY = dPos;
                                    PositionButton();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Uses the width cached by SizeChanged, as MoveButton does.
                        double dViewWidth = _dViewWidth - _dLeftOffset - _dRightOffset;
                        if (dViewWidth > 0)
                        {
                            double dPos = 0;

                            // Pixel at which the X value 0 falls in the visible zoom range.
                            ComputeXAxisZoomArea();
                            // Here the left margin is added and the X axis range without plot
                            // offset is used. Zoom origin -10, length 20 and width 500 put 0 at
                            // pixel 250.
                            double dXPos = _dLeftOffset + (dPos - _dZoomOrigin) / _dZoomLength * dViewWidth;

                            // see if the mouse up position is < 1% of the viewWidth from best TriggerIndicatorPosX
                            Point ptMousePos = Mouse.GetPosition(this);                            
                            // 1% of 500 px is 5, so a release between 245 and 255 snaps the level
                            // to 0.
                            double dDiff = 0.01 * dViewWidth;
                            bool bIsMouseOverThePosition = ptMousePos.X >= dXPos - dDiff && ptMousePos.X <= dXPos + dDiff;

                            if (bIsMouseOverThePosition)
                            {
                                // Snaps only when 0 lies inside the full X axis range.
                                if (dPos >= XAxis.Origin && dPos <= XAxis.Origin + XAxis.Length)
                                {
                                    TriggerIndicatorPosX = dPos;
                                    PositionButton();
                                }
                            }
                        }
                    }
                }

                // finish the move
                _bMoveInProgress = false;
                // The same teardown as EndMouseMoving, done whether or not a snap happened.
                Mouse.OverrideCursor = null;
                Mouse.Capture(null);
                return true;
            }

            // if no active move then we don't care about the mouse up
            return false;
        }

        /// <summary>
        /// Resets the drag state and releases capture, like EndMouseMoving, but returns nothing.
        /// </summary>
        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            _bMoveInProgress = false;
            Mouse.OverrideCursor = null;
            Mouse.Capture(null);
        }

        /// <summary>
        /// The whole visual is the icon, drawn straight into the drawing context on every render
        /// pass.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            DrawButton(dc);
        }

        /// <summary>
        /// Caches only the dimension the current orientation drags along; the drag and snap code
        /// read these cached values.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Orientation == Orientation.Vertical)
            {
                _dViewHeight = e.NewSize.Height;
                PositionButton();
            }
            else
            {
                _dViewWidth = e.NewSize.Width;
                PositionButton();
            }
        }

        /// <summary>
        /// Repaints twice in a row, since PositionButton also invalidates; the two requests
        /// coalesce into one render.
        /// </summary>
        private static void OnTriggerChannelAxisChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerIndicatorRenderer _this = (TriggerIndicatorRenderer)sender;
            _this.InvalidateVisual();
            _this.PositionButton();
        }

        /// <summary>
        /// Also runs for values set during a drag, so listeners see every intermediate level, not
        /// just the final one.
        /// </summary>
        private static void OnTriggerIndicatorPosXChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerIndicatorRenderer _this = (TriggerIndicatorRenderer)sender;
            _this.PositionButton();

            if (_this.TriggerLevelXChanged != null)
            {
                TriggerLevelChangedEventArgs ee = new TriggerLevelChangedEventArgs(_this.TriggerIndicatorPosX);
                _this.TriggerLevelXChanged(_this, ee);
            }
        }

        /// <summary>
        /// Raises TriggerLevelYChanged with the new value after requesting the repaint.
        /// </summary>
        private static void OnTriggerIndicatorRendererPosYChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerIndicatorRenderer _this = (TriggerIndicatorRenderer)sender;
            _this.PositionButton();
           
            if (_this.TriggerLevelYChanged != null)
            {
                TriggerLevelChangedEventArgs ee = new TriggerLevelChangedEventArgs(_this.TriggerIndicatorRendererPosY);
                _this.TriggerLevelYChanged(_this, ee);
            }
        }

        /// <summary>
        /// A new X axis changes the mapping in horizontal mode, so the icon is redrawn.
        /// </summary>
        private static void OnXAxisChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TriggerIndicatorRenderer _this = (TriggerIndicatorRenderer)sender;
            _this.PositionButton();
        }

        /// <summary>
        /// Positioning is done entirely in DrawButton, so moving the button just means requesting a
        /// repaint.
        /// </summary>
        private void PositionButton() 
        {
            InvalidateVisual();
        }
    }

}
