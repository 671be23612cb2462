namespace IxvoTran.Charting
{
    using System.Collections.Generic;
#if !MAUI && !XAMARIN
    using System.Drawing;
    using System.Drawing.Drawing2D;
#endif
    using System.Linq;
    using IxvoTran.Charting.Components;

    /// <summary>
    /// Represents a component that displays numeric data using two axes ("X" and "Y").
    /// </summary>
    public class Plot2D : Plot
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Plot2D"/> class.
        /// </summary>
        public Plot2D()
        {
            // The history is created with this plot, and its Changed event is forwarded so that
            // every change to the stored zoom levels raises ZoomChanged.
            this.zoomHistory = new AxisZoomHistory(this);
            this.zoomHistory.Changed += this.OnZoomDataChanged;
            this.SeriesRenderers = new System.Collections.ObjectModel.ObservableCollection<SeriesRenderer>();
        }

        /// <summary>
        /// Creates a <see cref="PlotController"/> for the component.
        /// </summary>
        /// <param name="context">Rendering context that provides the requesting adapter and additional data.</param>
        /// <returns>A <see cref="PlotController"/> object or <c>null</c>.</returns>
        public override ComponentController CreateController(RenderContext context)
        {
            // AllowPan defaults to true, so a PanController is created unless panning is switched
            // off. VerticalScroll is passed by value, so later changes to it only affect
            // controllers created afterwards.
            if (this.AllowPan)
            {
                return new PanController(context, this.VerticalScroll);
            }

            return null;
        }

        /// <summary>
        /// Plot3D overrides this with a larger value.
        /// </summary>
        internal virtual double Tolerance()
        {
            return 0.00001;
        }

        /// <summary>
        /// Gets or sets the <see cref="Axis"/> used when displaying the X coordinates in a plot.
        /// </summary>
        public Axis XAxis
        {
            get
            {
                return this.xaxis;
            }

            set
            {
                // Only a different axis instance triggers a redraw. Assigning the same axis again
                // does nothing.
                if (this.xaxis != value)
                {
                    this.xaxis = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Axis"/> used when displaying the Y coordinates in a plot.
        /// </summary>
        public Axis YAxis
        {
            get
            {
                return this.yaxis;
            }

            set
            {
                if (this.yaxis != value)
                {
                    this.yaxis = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the kind of grid displayed in a plot.
        /// </summary>
        public GridType GridType
        {
            get
            {
                return this.gridType;
            }

            set
            {
                if (this.gridType != value)
                {
                    this.gridType = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the horizontal and vertical grid lines are pinned.
        /// </summary>
        public bool PinGrid
        {
            get
            {
                return this.pinGrid;
            }

            set
            {
                if (this.pinGrid != value)
                {
                    this.pinGrid = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Accepts a visitor object that performs a custom operation on the component.
        /// </summary>
        /// <param name="visitor">The <see cref="ComponentVisitor"/> object.</param>
        /// <remarks>This method implements the Visitor pattern.</remarks>
        public override void Visit(ComponentVisitor visitor)
        {
            visitor.VisitPlot(this);
        }

        /// <summary>
        /// Draws the background grid of the plot.
        /// </summary>
        /// <param name="context">Provides requesting adapter and additional data.</param>
        protected override void DrawGrid(RenderContext context)
        {
            this.DrawStripes(context);
            this.DrawGridLines(context);
        }

        /// <summary>
        /// Draws the center axes of the plot.
        /// </summary>
        /// <param name="context">Provides requesting adapter and additional data.</param>
        protected override void DrawOrigins(RenderContext context)
        {
            // The axes come from the series renderers with duplicates removed, so an axis shared
            // by several renderers draws its origin line only once.
            foreach (Axis axis in this.GetXAxes(context))
            {
                if (axis.Origin.HasValue)
                {
                    float x = (float)axis.MapValueToPixelX(axis.Origin.Value, this.ActualWidth);
#if MAUI || XAMARIN
                    context.Graphics.DrawLine(new Pen(Color.Black), x, 0, x, this.ActualHeight);
#else
                    context.Graphics.DrawLine(Pens.Black, x, 0, x, (float)this.ActualHeight);
#endif
                }
            }

            foreach (Axis axis in this.GetYAxes(context))
            {
                if (axis.Origin.HasValue)
                {
                    float y = (float)axis.MapValueToPixelY(axis.Origin.Value, this.ActualHeight);
#if MAUI || XAMARIN
                    context.Graphics.DrawLine(new Pen(Color.Black), 0, y, this.ActualWidth, y);
#else
                    context.Graphics.DrawLine(Pens.Black, 0, y, (float)this.ActualWidth, y);
#endif
                }
            }
        }

        /// <summary>
        /// Even indices, including index 0, take GridColor1 and odd indices take GridColor2. A
        /// color set on the plot wins over the theme color.
        /// </summary>
        private Color GetGridColor(int index, RenderContext context)
        {
            if (index % 2 == 0)
            {
                return GridColor1 ?? context.Theme.GridColor1;
            }
            else
            {
                return GridColor2 ?? context.Theme.GridColor2;
            }
        }

        private Color GetGridLineColor(RenderContext context)
        {
            return GridLineColor ?? context.Theme.GridLineColor;
        }

        private double GetGridLineThickness(RenderContext context)
        {
            return GridLineThickness ?? context.Theme.GridLineThickness;
        }

        private DashStyle GetGridLineStyle(RenderContext context)
        {
            return GridLineStyle ?? context.Theme.GridLineStyle;
        }

        private void DrawGridLines(RenderContext context)
        {
            // The plot's own axis takes precedence over the context axis. If either axis is
            // missing, no grid lines are drawn.
            Axis xaxis = this.XAxis ?? context.XAxis;
            Axis yaxis = this.YAxis ?? context.YAxis;

            if (xaxis != null && yaxis != null)
            {
                // The pen is disposed once both directions have been drawn.
#if MAUI || XAMARIN
                var pen = new Pen(this.GetGridLineColor(context), (float)this.GetGridLineThickness(context));
#else
                using (var pen = new Pen(this.GetGridLineColor(context), (float)this.GetGridLineThickness(context)))
#endif
                {
                    pen.DashStyle = this.GetGridLineStyle(context);

                    // Horizontal lines come from the Y ticks and vertical lines from the X ticks.
                    // Crossed draws both sets.
                    if (this.GridType == GridType.Horizontal || 
                        this.GridType == GridType.Crossed)
                        yaxis.EnumerateTicks(this.PinGrid, (value, i) =>
                        {
                            float y = (float)yaxis.MapValueToPixelY(value, this.ActualHeight);
                            context.Graphics.DrawLine(pen, 0, y, (float)this.ActualWidth, y);
                        });

                    if (this.GridType == GridType.Vertical ||
                        this.GridType == GridType.Crossed)
                        xaxis.EnumerateTicks(this.PinGrid, (value, i) =>
                        {
                            float x = (float)xaxis.MapValueToPixelX(value, this.ActualWidth);
                            context.Graphics.DrawLine(pen, x, 0, x, (float)this.ActualHeight);
                        });
                }
            }
        }

        private void DrawStripes(RenderContext context)
        {
            Axis xaxis = this.XAxis ?? context.XAxis;
            Axis yaxis = this.YAxis ?? context.YAxis;

            if (xaxis != null && yaxis != null)
            {
                // Channels are averaged with integer division, which truncates. For example,
                // averaging (A255,R255,G255,B255) with (A255,R200,G200,B200) gives
                // (255,227,227,227). This mixed color fills the Crossed cells whose row and column
                // indices differ in parity.
                Color color0 = GetGridColor(0, context), color1 = GetGridColor(1, context);

                // compute mixed color
#if XAMARIN
                Color colorMix = new Color((color0.R + color1.R) / 2, (color0.G + color1.G) / 2,
                    (color0.B + color1.B) / 2, (color0.A + color1.A) / 2);
#else
                int alpha = (color0.A + color1.A) / 2;
                int r = (color0.R + color1.R) / 2;
                int g = (color0.G + color1.G) / 2;
                int b = (color0.B + color1.B) / 2;
                Color colorMix = Color.FromArgb(alpha, r, g, b);
#endif

                var brush0 = new SolidBrush(color0);
                var brush1 = new SolidBrush(color1);
                var brush2 = new SolidBrush(colorMix);

                if (this.GridType == GridType.Horizontal)
                {
                    // No stripe is drawn at the first tick. Each later tick closes a stripe that
                    // reaches back to the previous tick, so n ticks give n-1 stripes. The color is
                    // chosen by the index of the closing tick.
                    float? lastY = null;
                    yaxis.EnumerateTicksWithEnds(this.PinGrid, true, (value, i) =>
                    {
                        float y = (float)yaxis.MapValueToPixelY(value, this.ActualHeight);
                        if (lastY.HasValue)
                        {
                            Brush brush = ((i % 2) == 0) ? brush0 : brush1;
                            context.Graphics.FillRectangle(brush,
                                RectangleF.FromLTRB(0, y, (float)this.ActualWidth, lastY.Value));
                        }
                        lastY = y;
                    });
                }

                if (this.GridType == GridType.Vertical)
                {
                    float? lastX = null;
                    xaxis.EnumerateTicksWithEnds(this.PinGrid, true, (value, i) =>
                    {
                        float x = (float)xaxis.MapValueToPixelX(value, this.ActualWidth);
                        if (lastX.HasValue)
                        {
                            Brush brush = ((i % 2) == 0) ? brush0 : brush1;
                            context.Graphics.FillRectangle(brush,
                                RectangleF.FromLTRB(lastX.Value, 0, x, (float)this.ActualHeight));
                        }
                        lastX = x;
                    });
                }

                // This builds a checkerboard. Cells whose column and row indices are both even use
                // color0, both odd use color1, and mixed parity uses the averaged color.
                if (this.GridType == GridType.Crossed)
                {
                    float? lastX = null;

                    void evaluateX(double value, long i)
                    {
                        float x = (float)xaxis.MapValueToPixelX(value, this.ActualWidth);
                        
                        if (lastX.HasValue)
                        {
                            // lastY is reset for every X column, and the Y ticks are enumerated
                            // again for each column. This keeps the first row of one column from
                            // joining onto the last row of the previous column.
                            float? lastY = null;

                            void evaluateY(double value, long j)
                            {
                                float y = (float)yaxis.MapValueToPixelY(value, this.ActualHeight);

                                bool evenX = (i % 2) == 0,
                                     evenY = (j % 2) == 0;
                                
                                if (lastY.HasValue)
                                {
                                    Brush brush = brush2; // when the arguments have different parity
                                    if (evenX &&  evenY) brush = brush0;
                                    if (!evenX && !evenY) brush = brush1;

                                    context.Graphics.FillRectangle(brush,
                                        RectangleF.FromLTRB(lastX.Value, y, x, lastY.Value));
                                }
                                lastY = y;
                            }

                            // This runs only from the second X tick onward, because a column needs
                            // both of its edges.
                            yaxis.EnumerateTicksWithEnds(this.PinGrid, true, evaluateY);
                        }
                        lastX = x;
                    }

                    xaxis.EnumerateTicksWithEnds(this.PinGrid, true, evaluateX);
                }

                brush0.Dispose();
                brush1.Dispose();
                brush2.Dispose();
            }
        }

        /// <summary>
        /// Zooms out the specified axes, or restores the previous zoom level if one has been stored.
        /// </summary>
        /// <param name="axes">The axes whose zoom levels are changed.</param>
        public void ZoomOut(IEnumerable<Axis> axes)
        {
            // restore the previous zoom level
            if (this.zoomHistory.CanRestore && !this.zoomHistory.IsZoomedOut)
            {
                // Restoring is chosen only when a stored level exists and the last step was not a
                // zoom-out. Otherwise repeated calls keep widening.
                this.zoomHistory.RestorePrevious();
            }
            else
            {
                // The current ranges are pushed before they change so that RestorePrevious can
                // return to them. The axes sequence is enumerated twice, so it must yield the same
                // axes both times.
                this.zoomHistory.PushAxisRanges(axes);
                this.zoomHistory.IsZoomedOut = true;

                foreach (Axis axis in axes)
                {
                    // Each axis grows by a fifth of its range, half on each side. For example,
                    // 0..100 gives a range of 20 and becomes -10..110. A zero range stays
                    // unchanged.
                    double range = axis.EffectiveMaxValue - axis.EffectiveMinValue;
                    range /= 5;

                    axis.MaxValue = axis.EffectiveMaxValue + range / 2;
                    axis.MinValue = axis.EffectiveMinValue - range / 2;
                }

                InvalidateLayout();
            }
        }

        /// <summary>
        /// Resets all axes to their default zoom level, canceling the effect of any zoom operation.
        /// </summary>
        public void ResetZoom()
        {
            // Clearing the flag lets a later ZoomOut restore a stored level again instead of
            // widening.
            this.zoomHistory.Reset();
            this.zoomHistory.IsZoomedOut = false;
        }

        /// <summary>
        /// Gets whether the plot is zoomed.
        /// </summary>
        /// <remarks>
        /// Can be used to determine whether a <see cref="ZoomOut"/> or <see cref="ResetZoom"/> are possible.
        /// </remarks>
        public bool IsZoomed
        {
            get 
            { 
                // This is true whenever a level can be restored, including after a zoom-out.
                return this.zoomHistory.CanRestore; 
            }
        }

        /// <summary>
        /// Gets or sets whether to create a default <see cref="PanController"/> for the plot.
        /// </summary>
        public bool AllowPan
        {
            get { return this.allowPan; }
            set 
            {
                // This value is read only in CreateController. Changing it does not redraw and
                // does not affect a controller that already exists.
                if (this.allowPan != value)
                {
                    this.allowPan = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to scroll left and right or down and up when the user drags the plot.
        /// </summary>
        public bool VerticalScroll
        {
            get { return this.verticalScroll; }
            set { this.verticalScroll = value; }
        }

        /// <summary>
        /// Occurs when a zoom operation is applied on the plot.
        /// </summary>
        public event System.EventHandler ZoomChanged;

        /// <summary>
        /// Gets or sets the color of the grid lines.
        /// </summary>
        public Color? GridLineColor
        {
            // A null value means the theme value is used. The setters for these grid style
            // properties do not trigger a redraw.
            get { return this.gridLineColor; }
            set { this.gridLineColor = value; }
        }

        /// <summary>
        /// Gets or sets the thickness of the grid lines.
        /// </summary>
        public double? GridLineThickness
        {
            get { return this.gridLineThickness; }
            set { this.gridLineThickness = value; }
        }

        /// <summary>
        /// Gets or sets the line style of the grid.
        /// </summary>
        public DashStyle? GridLineStyle
        {
            get { return this.gridLineStyle; }
            set { this.gridLineStyle = value; }
        }

        /// <summary>
        /// Gets or sets the color of the background in odd areas.
        /// </summary>
        public Color? GridColor1
        {
            get { return this.gridColor1; }
            set { this.gridColor1 = value; }
        }

        /// <summary>
        /// Gets or sets the color of the background in even areas.
        /// </summary>
        public Color? GridColor2
        {
            get { return this.gridColor2; }
            set { this.gridColor2 = value; }
        }

        /// <summary>
        /// This translates the history's Changed event into the plot's ZoomChanged event with empty
        /// arguments.
        /// </summary>
        private void OnZoomDataChanged(object sender, System.EventArgs e)
        {
            this.OnZoomChanged(System.EventArgs.Empty);
        }

        private void OnZoomChanged(System.EventArgs args)
        {
            if (this.ZoomChanged != null)
            {
                this.ZoomChanged(this, args);
            }
        }

        Axis xaxis;
        Axis yaxis;
        private bool verticalScroll = false;
        internal AxisZoomHistory zoomHistory = null;
        GridType gridType = GridType.None;
        bool pinGrid = false;

        private Color? gridLineColor;
        private double? gridLineThickness;
        private DashStyle? gridLineStyle;
        private Color? gridColor1;
        private Color? gridColor2;
        bool allowPan = true;

        /// <summary>
        /// Only Renderer2D renderers contribute. The query is lazy, so it is evaluated again on
        /// every enumeration and reflects the current renderers.
        /// </summary>
        internal IEnumerable<Axis> GetXAxes(RenderContext context)
        {
            return
                (from renderer in this.SeriesRenderers.OfType<Renderer2D>()
                let xaxis = context.GetXAxis(renderer)
                select xaxis).Distinct();
        }

        internal IEnumerable<Axis> GetYAxes(RenderContext context)
        {
            return
                (from renderer in this.SeriesRenderers.OfType<Renderer2D>()
                let yaxis = context.GetYAxis(renderer)
                select yaxis).Distinct();
        }
    }
}
