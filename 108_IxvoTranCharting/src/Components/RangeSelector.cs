namespace IxvoTran.Charting.Components
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
#if !MAUI && !XAMARIN
    using System.Drawing;
#endif
    using System.Text;
    using IxvoTran.Charting;
    using IxvoTran.Drawing;
#if !MAUI && !XAMARIN
    using Brush = IxvoTran.Drawing.Brush;
    using SolidBrush = IxvoTran.Drawing.SolidBrush;
#endif

    /// <summary>
    /// A strip that shows the whole value span and a thumb for the part the axis currently
    /// displays; dragging the thumb or its handles rewrites the axis MinValue and MaxValue.
    /// </summary>
    public class RangeSelector : Component
    {
        /// <summary>
        /// Gets or sets the chart axes.
        /// </summary>
        /// <value>The axes.</value>
        public SeriesContainer AxesSource
        {
            get { return axesSource; }
            set { axesSource = value; }
        }
        private SeriesContainer axesSource;

        /// <summary>
        /// An axis that the range selector must control.
        /// </summary>
        public Axis Axis
        {
            get { return axis; }
            private set { axis = value; }
        }
        private Axis axis;

        /// <summary>
        /// Gets or sets the minimum value in the range.
        /// </summary>
        /// <value>The minimum value in the range.</value>
        [DefaultValue(null)]
        public double? MinValue
        {
            get { return minValue; }
            set
            {
                if (minValue == value)
                    return;
                minValue = value;
                Invalidate();
            }
        }
        private double? minValue;

        /// <summary>
        /// Gets or sets the maximum value in the range.
        /// </summary>
        /// <value>The maximum value in the range.</value>
        [DefaultValue(null)]
        public double? MaxValue
        {
            get { return maxValue; }
            set
            {
                if (maxValue == value)
                    return;
                maxValue = value;
                Invalidate();
            }
        }
        private double? maxValue;

        /// <summary>
        /// Gets the smaller of the range minimum and the axis minimum.
        /// </summary>
        internal double EffectiveMinValue
        {
            get
            {
                // The span is widened to include the axis range so the thumb can never fall
                // outside the strip, even when the axis is zoomed past MinValue.
                if (MinValue.HasValue)
                    return Math.Min(MinValue.Value, Axis.EffectiveMinValue);
                else
                    return Axis.EffectiveMinValue;
            }
        }

        /// <summary>
        /// Gets the larger of the range maximum and the axis maximum.
        /// </summary>
        internal double EffectiveMaxValue
        {
            get
            {
                // Same widening on the upper side; with MaxValue null the strip ends exactly at
                // the axis maximum.
                if (MaxValue.HasValue)
                    return Math.Max(MaxValue.Value, Axis.EffectiveMaxValue);
                else
                    return Axis.EffectiveMaxValue;
            }
        }

        /// <summary>
        /// Determines the size of the selector strip, in pixels.
        /// </summary>
        public int Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    Invalidate();
                }
            }
        }
        private int size;

        /// <summary>
        /// Gets or sets the handle size.
        /// </summary>
        /// <value>The handle size, in pixels.</value>
        public int HandleSize
        {
            get { return handleSize; }
            set
            {
                if (handleSize != value)
                {
                    handleSize = value;
                    Invalidate();
                }
            }
        }
        private int handleSize;

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        /// <value>The brush.</value>
        public Brush Brush
        {
            get { return brush; }
            set
            {
                if (brush != value)
                {
                    brush = value;
                    Invalidate();
                }
            }
        }
        private Brush brush;

        /// <summary>
        /// Gets or sets the brush used for the selected part.
        /// </summary>
        public Brush ThumbBrush
        {
            get { return activeBrush; }
            set
            {
                if (activeBrush != value)
                {
                    activeBrush = value;
                    Invalidate();
                }
            }
        }
        private Brush activeBrush;

        /// <summary>
        /// Gets or sets the brush used for the selection handles.
        /// </summary>
        public Brush HandleBrush
        {
            get { return passiveBrush; }
            set
            {
                if (passiveBrush != value)
                {
                    passiveBrush = value;
                    Invalidate();
                }
            }
        }
        private Brush passiveBrush;

        /// <summary>
        /// Gets or sets the orientation of the selector.
        /// </summary>
        /// <value>The orientation.</value>
        public Orientation Orientation
        {
            get { return orientation; }
            set
            {
                if (orientation != value)
                {
                    orientation = value;
                    InvalidateLayout();
                }
            }
        }
        private Orientation orientation;

        public RangeSelector(Axis axis, double? minValue, double? maxValue)
        {
            Axis = axis;
            // Any axis property change can move the thumb, so layout is redone rather than just
            // repainted.
            axis.PropertyChanged += (a, b) => InvalidateLayout();

            MinValue = minValue;
            MaxValue = maxValue;

            size = 20;

            handleSize = 10;

            brush = new SolidBrush(Color.LightGray);
            activeBrush = new SolidBrush(Color.Gray);
            passiveBrush = new SolidBrush(Color.DarkGray);
        }

        /// <summary>
        /// Measures the component.
        /// </summary>
        /// <param name="maxWidth">The max width.</param>
        /// <param name="maxHeight">The max height.</param>
        /// <param name="context">The context.</param>
        public override void Measure(double maxWidth, double maxHeight, RenderContext context)
        {
            if (Orientation == Orientation.Vertical)
            {
                DesiredWidth = Size;
            }
            else
            {
                DesiredHeight = Size;
            }
        }

        /// <summary>
        /// Arranges the component.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <param name="w">The w.</param>
        /// <param name="h">The h.</param>
        /// <param name="context">The context.</param>
        public override void Arrange(double x, double y, double w, double h, RenderContext context)
        {
            base.Arrange(x, y, w, h, context);
        }

        /// <summary>
        /// Draws the component.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void Draw(RenderContext context)
        {
            // Both effective bounds already include the axis range, so this only trips when the
            // axis itself reports a maximum below its minimum.
            if (EffectiveMaxValue < EffectiveMinValue)
                throw new ArgumentOutOfRangeException(StringResources.GetString(20127));

            var g = context.Graphics;
            var clippingRect = context.GetClipRect(this);

            if (Brush != null)
            {
                // Drawn in local coordinates; the render context is expected to have translated
                // the origin to the component.
                var boundingRect = new RectangleF(0, 0, (float)ActualWidth, (float)ActualHeight);
#if MAUI || XAMARIN
                context.Graphics.FillRectangle(Brush, boundingRect);
#else
                using var brush = Brush.CreateGdiBrush(boundingRect);
                context.Graphics.FillRectangle(brush, boundingRect);
#endif
            }

            var selectionRect = GetSelectionRect();
#if MAUI || XAMARIN
            var thumbBrush = ThumbBrush;
#else
            if (ThumbBrush != null)
            using (var thumbBrush = ThumbBrush.CreateGdiBrush(selectionRect))
#endif
            {
                context.Graphics.FillRectangle(thumbBrush, selectionRect);
            }

            RectangleF handleRect1, handleRect2;
            if (Orientation == Orientation.Vertical)
            {
                handleRect1 = new RectangleF(selectionRect.X, selectionRect.Y, selectionRect.Width, this.HandleSize);
                handleRect2 = new RectangleF(selectionRect.X, selectionRect.Bottom - this.HandleSize, selectionRect.Width, this.HandleSize);
            }
            else
            {
                handleRect1 = new RectangleF(selectionRect.X, selectionRect.Y, this.HandleSize, selectionRect.Height);
                handleRect2 = new RectangleF(selectionRect.Right - this.HandleSize, selectionRect.Y, this.HandleSize, selectionRect.Height);
            }

            // The gradient is sized to the selection, not the handle, so both handles share one
            // continuous brush.
#if MAUI || XAMARIN
            var handleBrush = HandleBrush;
#else
            if (HandleBrush != null)
            using (var handleBrush = HandleBrush.CreateGdiBrush(selectionRect))
#endif
            {
                context.Graphics.FillRectangle(handleBrush, handleRect1);
                context.Graphics.FillRectangle(handleBrush, handleRect2);
            }
        }

        public override CursorHint GetCursorHint(double x, double y)
        {
            var local = RootToLocal(new PointD(x, y));
            var region = GetMouseRegion(local.X, local.Y);
            if (region.HasValue)
            {
                switch (region.Value)
                {
                    case StringAlignment.Near:
                    case StringAlignment.Far:
                        return Orientation == Orientation.Vertical ? CursorHint.VerticalResize : CursorHint.HorizontalResize;
                    case StringAlignment.Center:
                        return CursorHint.Move;
                }
            }

            return CursorHint.Pointer;
        }

        /// <summary>
        /// Maps the axis range onto the strip. Example: span 0..100, axis 20..50, width 200 gives x
        /// = 40 and width 60.
        /// </summary>
        private RectangleF GetSelectionRect()
        {
            float x = 0, y = 0, width = (float)ActualWidth, height = (float)ActualHeight;

            var totalRange = (double)(EffectiveMaxValue - EffectiveMinValue);
            var axisRange = (double)(Axis.EffectiveMaxValue - Axis.EffectiveMinValue);
            var rangeSize = Orientation == Orientation.Vertical ? height : width;
            if (Orientation == Orientation.Vertical)
            {
                // The thumb is kept at least two handles long so both handles stay visible and
                // grabbable on a tiny range.
                height = Math.Max(HandleSize * 2, (float)(axisRange * (rangeSize / totalRange)));
                // Vertical values grow upward, so the offset is measured from the bottom edge and
                // the thumb height subtracted.
                y = rangeSize - (float)((Axis.EffectiveMinValue - EffectiveMinValue) * (rangeSize / totalRange)) - height;
            }
            else
            {
                x = (float)((Axis.EffectiveMinValue - EffectiveMinValue) * (rangeSize / totalRange));
                width = Math.Max(HandleSize * 2, (float)(axisRange * (rangeSize / totalRange)));
            }

            var selectionRect = new RectangleF(x, y, width, height);
            return selectionRect;
        }

        /// <summary>
        /// Returns Near or Far for a handle, Center for the thumb body, and null outside the thumb;
        /// in vertical mode the top handle is Far because it sets the maximum.
        /// </summary>
        private StringAlignment? GetMouseRegion(double x, double y)
        {
            var selectionRect = GetSelectionRect();
            if (selectionRect.Contains((float)x, (float)y))
            {
                if (Orientation == Orientation.Vertical && y < selectionRect.Y + HandleSize)
                    return StringAlignment.Far;
                else
                    if (Orientation == Orientation.Vertical && y > selectionRect.Bottom - HandleSize)
                    return StringAlignment.Near;
                else
                        if (Orientation == Orientation.Horizontal && x < selectionRect.X + HandleSize)
                    return StringAlignment.Near;
                else
                            if (Orientation == Orientation.Horizontal && x > selectionRect.Right - HandleSize)
                    return StringAlignment.Far;
                else
                    return StringAlignment.Center;
            }

            return null;
        }

        public override ComponentController CreateController(RenderContext context)
        {
            return new DragController(this, context);
        }

        private class DragController : ComponentController
        {
            private RangeSelector control;
            private RenderContext context;
            private bool vertical;
            private StringAlignment? region;

            private double origMouse;
            private double origOffset;

            public DragController(RangeSelector control, RenderContext context)
            {
                this.control = control;
                this.context = context;
                this.vertical = control.Orientation == Orientation.Vertical;
            }

            public void OnMouseDown(double x, double y)
            {
                region = control.GetMouseRegion(x, y);
                origMouse = vertical ? y : x;

                var fullRange = (double)(control.EffectiveMaxValue - control.EffectiveMinValue);
                var rangeSize = vertical ? Component.ActualHeight : Component.ActualWidth;
                // Pixel position of the thumb start when the drag begins, used so a move keeps the
                // grab point under the cursor.
                var origPosition = (float)((control.Axis.EffectiveMinValue - control.EffectiveMinValue) * (rangeSize / fullRange));
                this.origOffset = origMouse - origPosition;
                if (vertical)
                    this.origOffset = rangeSize - origMouse - origPosition;
            }

            public void OnMouseMove(double x, double y)
            {
                // A press outside the thumb leaves region null, so moves are ignored until the
                // next press on it.
                if (region == null)
                    return;

                var axesSource = control.AxesSource;
                List<Axis> axes = new List<Axis>();

                if (axesSource != null)
                {
                    var plot = (Plot2D)axesSource;
                    if (plot != null)
                        axes.AddRange(vertical ? plot.GetYAxes(context) : plot.GetXAxes(context));

                    // With an axes source every axis of the plot in this direction is driven
                    // together, not just the selector's own axis.
                    if (plot.zoomHistory.IsZoomedOut)
                    {
                        plot.zoomHistory.PushZoomedState(axes);
                        plot.zoomHistory.IsZoomedOut = false;
                    }
                    else
                    {
                        plot.zoomHistory.PushAxisRanges(axes);
                    }
                }
                else
                {
                    axes.Add(control.Axis);
                }

                foreach (var axis in axes)
                {
                    var mouse = vertical ? y : x;
                    var chartMin = control.EffectiveMinValue;
                    var rangeLength = vertical ? Component.ActualHeight : Component.ActualWidth;
                    var chartRange = control.EffectiveMaxValue - control.EffectiveMinValue;

                    var axisRange = axis.EffectiveMaxValue - axis.EffectiveMinValue;
                    // Smallest allowed axis span, in values, matching the two-handle minimum thumb
                    // length. Example: span 100, handle 10, length 200 gives 10.
                    var minRange = chartRange * (control.HandleSize * 2 / rangeLength);

                    if (vertical)
                        mouse = rangeLength - mouse;

                    switch (region)
                    {
                        case StringAlignment.Far:
                            // Half a handle is added so the cursor sits in the handle's middle
                            // rather than at the range edge.
                            mouse += control.HandleSize / 2;
                            var maxValue = (chartRange * (mouse / rangeLength)) + chartMin;
                            maxValue = Math.Min(maxValue, control.EffectiveMaxValue);
                            // The maximum is kept at least minRange above the current minimum so
                            // the handles cannot cross.
                            axis.MaxValue = Math.Max(maxValue, axis.EffectiveMinValue + minRange);
                            break;
                        case StringAlignment.Near:
                            mouse -= control.HandleSize / 2;
                            var minValue = (chartRange * (mouse / rangeLength)) + chartMin;
                            minValue = Math.Max(minValue, control.EffectiveMinValue);
                            // The minimum is kept at least minRange below the current maximum.
                            axis.MinValue = Math.Min(minValue, axis.EffectiveMaxValue - minRange);
                            break;
                        case StringAlignment.Center:
                            mouse -= origOffset;
                            var axisMin = (chartRange * (mouse / rangeLength)) + chartMin;
                            axisMin = Math.Max(axisMin, control.EffectiveMinValue);
                            // The maximum is clamped first and the minimum derived from it, so a
                            // move keeps the axis span and stops at either end of the strip.
                            axis.MaxValue = Math.Min(axisMin + axisRange, control.EffectiveMaxValue);
                            axis.MinValue = axis.MaxValue - axisRange;
                            break;
                        default:
                            break;
                    }
                }
            }

            public void OnMouseUp(double x, double y)
            {
                region = null;
            }

            public void DrawInteraction(IGraphics graphics)
            {
            }

            public ComponentAnimation GetRunningAnimation()
            {
                return null;
            }

            public CursorHint GetCursorHint(double x, double y)
            {
                if (region.HasValue)
                {
                    switch (region.Value)
                    {
                        case StringAlignment.Near:
                        case StringAlignment.Far:
                            return vertical ? CursorHint.VerticalResize : CursorHint.HorizontalResize;
                        case StringAlignment.Center:
                            return CursorHint.Move;
                    }
                }

                return CursorHint.DontChange;
            }

            public Component Component
            {
                get { return control; }
            }
        }
    }
}
