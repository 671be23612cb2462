namespace IxvoTran.SvgViewer
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using IxvoTran.Drawing;
    using IxvoTran.Svg;

    /// <summary>
    /// Displays SVG files.
    /// </summary>
    [Description("Displays SVG files.")]
    [ToolboxBitmap(typeof(SvgViewer), "SvgViewer")]
    public class SvgViewer : Control
    {
        private EventHandler sizeModeChanged;
        private EventHandler zoomFactorChanged;
        private EventHandler scrollChanged;

        private string filename;
        private SvgContent content;
        private Size savedSize;
        private SizeMode sizeMode = SizeMode.Normal;
        private float zoom = 100;
        private float scrollX;
        private float scrollY;
        private VScrollBar vScrollBar;
        private HScrollBar hScrollBar;
        private PointF panPoint;
        private Point startPoint;
        private bool interaction;
        private SmoothingMode smoothingMode = SmoothingMode.AntiAlias;
        private TextRenderingHint textRenderingHint = TextRenderingHint.SystemDefault;

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgViewer"/> class.
        /// </summary>
        public SvgViewer()
        {
            // Double buffering, with all painting done in WM_PAINT, avoids flicker during
            // drag-panning. ResizeRedraw repaints on resize because the layout depends on the
            // client size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Gets or set the content to be displayed.
        /// </summary>
        /// <value>The content.</value>
        [Browsable(false)]
        public SvgContent Content
        {
            get
            {
                return this.content;
            }

            set
            {
                this.content = value;
            }
        }

        /// <summary>
        /// Gets the bounds of the content.
        /// </summary>
        /// <value>The content bounds.</value>
        internal Rectangle ContentBounds
        {
            get
            {
                if (this.Content != null)
                {
                    // Fractional content bounds are truncated toward zero, which can lose up to
                    // one unit on each side.
                    RectangleF bounds = this.Content.GetBounds();
                    return new Rectangle(
                        (int)bounds.X,
                        (int)bounds.Y,
                        (int)bounds.Width,
                        (int)bounds.Height);
                }
                else
                {
                    return Rectangle.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets the location of the svg drawing, the content of which must be rendered in this control.
        /// </summary>
        [Description("The location of the SVG drawing rendered in this control.")]
        [Editor("System.Windows.Forms.Design.FileNameEditor, System.Design", typeof(UITypeEditor))]
        [DefaultValue("")]
        public string FileName
        {
            get
            {
                return this.filename;
            }

            set
            {
                // Assigning FileName always reloads the file, even if the name did not change.
                this.filename = value;
                this.Load();
            }
        }

        /// <summary>
        /// Gets or sets the positioning of the drawing within the control.
        /// </summary>
        /// <value>The size mode.</value>
        [DefaultValue(SizeMode.Normal)]
        [Description("The positioning of the drawing within the control.")]
        public SizeMode SizeMode
        {
            get
            {
                return this.sizeMode;
            }

            set
            {
                if (this.sizeMode != value)
                {
                    this.sizeMode = value;
                    // Each mode change resets zoom to 100 percent before sizeModeChanged is
                    // raised. Handlers therefore see the new mode and the reset zoom together.
                    // The zoom setter returns early when the zoom already is 100, so the
                    // scrollbars are rebuilt here for the new mode.
                    this.ZoomFactor = 100;
                    this.ResetScrollbars();
                    this.Invalidate();

                    if (this.sizeModeChanged != null)
                    {
                        this.sizeModeChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the zoom factor. The value is a percentage.
        /// </summary>
        /// <value>The zoom factor.</value>
        [Category("Layout")]
        [DefaultValue(100f)]
        [Description("The zoom factor used to scale control's content.")]
        public float ZoomFactor
        {
            get
            {
                return this.zoom;
            }

            set
            {
                if (this.zoom != value)
                {
                    this.zoom = value;
                    // The new value is compared before clamping. Assigning 2000 twice therefore
                    // runs the body twice, and zoomFactorChanged fires even though the stored
                    // value stays 1500.
                    if (this.zoom < 1)
                    {
                        this.zoom = 1;
                    }

                    if (this.zoom > 1500)
                    {
                        this.zoom = 1500;
                    }

                    this.Invalidate();
                    // Scrollbar ranges depend on the zoomed bounds, so they are rebuilt on every
                    // zoom change.
                    this.ResetScrollbars();

                    if (this.zoomFactorChanged != null)
                    {
                        this.zoomFactorChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the scroll bar's X coordinate offset.
        /// </summary>
        /// <value>The scroll X offset.</value>
        [Category("Layout")]
        [DefaultValue(0f)]
        [Description("The control's X scroll position.")]
        public float ScrollX
        {
            get
            {
                return this.scrollX;
            }

            set
            {
                if (this.scrollX != value)
                {
                    // The stored offset is not clamped here, only the scrollbar value is. ScrollX
                    // can therefore hold a value the scrollbar cannot show.
                    this.SetScrollX(value);

                    if (this.hScrollBar != null)
                    {
                        // Assigning Value from code does not raise the bar's Scroll event, so
                        // OnScroll does not run a second time.
                        this.hScrollBar.Value = (int)ValueToScrollbar(this.scrollX, this.hScrollBar);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the scroll bar's Y coordinate offset.
        /// </summary>
        /// <value>The scroll Y offset.</value>
        [Category("Layout")]
        [DefaultValue(0f)]
        [Description("The control's Y scroll position.")]
        public float ScrollY
        {
            get
            {
                return this.scrollY;
            }

            set
            {
                if (this.scrollY != value)
                {
                    this.SetScrollY(value);

                    if (this.vScrollBar != null)
                    {
                        this.vScrollBar.Value = (int)ValueToScrollbar(this.scrollY, this.vScrollBar);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the vertical <see cref="ScrollBar"/>.
        /// </summary>
        /// <value>The vertical scrollbar.</value>
        [Browsable(false)]
        public VScrollBar VScrollBar
        {
            get
            {
                return this.vScrollBar;
            }
        }

        /// <summary>
        /// Gets the horizontal <see cref="ScrollBar"/>.
        /// </summary>
        /// <value>The horizontal scrollbar.</value>
        [Browsable(false)]
        public HScrollBar HScrollBar
        {
            get
            {
                return this.hScrollBar;
            }
        }

        /// <summary>
        /// Gets or sets the smoothing mode.
        /// </summary>
        /// <value>The smoothing mode.</value>
        [DefaultValue(SmoothingMode.AntiAlias)]
        [Category("Appearance")]
        [Description("Anti-aliasing mode.")]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return this.smoothingMode;
            }

            set
            {
                // SmoothingMode.Invalid is rejected, so an assignment of it is silently ignored.
                if (this.smoothingMode != value && value != SmoothingMode.Invalid)
                {
                    this.smoothingMode = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the text rendering hint.
        /// </summary>
        /// <value>The text rendering hint.</value>
        [Category("Appearance")]
        [DefaultValue(TextRenderingHint.SystemDefault)]
        [Description("Text rendering mode.")]
        public TextRenderingHint TextRenderingHint
        {
            get
            {
                return this.textRenderingHint;
            }

            set
            {
                if (this.textRenderingHint != value)
                {
                    this.textRenderingHint = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Occurs when the size mode has changed.
        /// </summary>
        [Category("Property Changed")]
        [Description("Raised when SizeMode changes.")]
        public event EventHandler SizeModeChanged
        {
            // Lock-free add: a combined delegate is built and published only if the field still
            // holds the delegate it was built from. Otherwise the loop retries with the newer
            // value, so concurrent subscriptions are not lost.
            add
            {
                EventHandler handler;
                EventHandler eventHandler = this.sizeModeChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)System.Delegate.Combine(handler, value);
                    eventHandler = System.Threading.Interlocked.
                        CompareExchange<EventHandler>(
                        ref this.sizeModeChanged,
                        newHandler,
                        handler);
                }
                while (eventHandler != handler);
            }

            // Same compare-and-swap retry as add. Removing a handler that was never added leaves
            // the list unchanged.
            remove
            {
                EventHandler handler;
                EventHandler eventHandler = this.sizeModeChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    eventHandler = System.Threading.Interlocked.
                    CompareExchange<EventHandler>(
                    ref this.sizeModeChanged,
                    newHandler,
                    handler);
                }
                while (eventHandler != handler);
            }
        }

        /// <summary>
        /// Occurs when the zoom factor has changed.
        /// </summary>
        [Category("Property Changed")]
        [Description("Raised when the zoom factor changes.")]
        public event EventHandler ZoomFactorChanged
        {
            add
            {
                EventHandler handler;
                EventHandler eventHandler = this.zoomFactorChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
                    eventHandler = System.Threading.Interlocked.
                    CompareExchange<EventHandler>(
                    ref this.zoomFactorChanged,
                    newHandler,
                    handler);
                }
                while (eventHandler != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler eventHandler = this.zoomFactorChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    eventHandler = System.Threading.Interlocked.
                    CompareExchange<EventHandler>(
                    ref this.zoomFactorChanged,
                    newHandler,
                    handler);
                }
                while (eventHandler != handler);
            }
        }

        /// <summary>
        /// Occurs when the scroll bars position has changed.
        /// </summary>
        [Category("Property Changed")]
        [Description("Raised when the scroll position changes.")]
        public event EventHandler ScrollChanged
        {
            add
            {
                EventHandler handler;
                EventHandler eventHandler = this.scrollChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
                    eventHandler = System.Threading.Interlocked.
                    CompareExchange<EventHandler>(
                    ref this.scrollChanged,
                    newHandler,
                    handler);
                }
                while (eventHandler != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler eventHandler = this.scrollChanged;

                do
                {
                    handler = eventHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    eventHandler = System.Threading.Interlocked.
                    CompareExchange<EventHandler>(
                    ref this.scrollChanged,
                    newHandler,
                    handler);
                }
                while (eventHandler != handler);
            }
        }

        /// <summary>
        /// Paints the control.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Content != null)
            {
                IGraphics graphics = new GdiGraphics(e.Graphics);
                graphics.SmoothingMode = this.smoothingMode;
                graphics.TextRenderingHint = this.textRenderingHint;

                // Applies the scroll offset in the opposite direction, so a larger ScrollX moves
                // the drawing left.
                graphics.TranslateTransform(-this.ScrollX, -this.ScrollY);

                // Content is drawn into the zoomed, mode-adjusted bounds. When content is null
                // nothing is drawn and only the base paint runs.
                this.DrawContent(graphics, this.GetBounds());

                graphics.ResetTransform();
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// Performs control resizing.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The size is recorded only outside AutoSize mode, so sizes forced by AutoSize never
            // become the size that is restored.
            if (this.sizeMode != SizeMode.AutoSize)
            {
                this.savedSize = this.Size;
            }

            this.ResetScrollbars();
        }

        /// <summary>
        /// Activates scrolling.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.Content == null)
            {
                return;
            }

            // Remembers the offset at the start of the drag. Every later move is computed relative
            // to it.
            this.panPoint = new PointF(this.ScrollX, this.ScrollY);
            this.startPoint = e.Location;
            this.interaction = true;
        }

        /// <summary>
        /// Performs scrolling.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.interaction)
            {
                // The content follows the pointer. Dragging 30 pixels right from a start offset of
                // 100 gives 70. The offset is measured from where the drag began, so rounding
                // errors do not build up.
                this.ScrollInBounds(this.panPoint.X - (e.Location.X - this.startPoint.X), this.panPoint.Y - (e.Location.Y - this.startPoint.Y));
            }
        }

        /// <summary>
        /// De-activates scrolling.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends the drag even when the press was ignored because there was no content.
            this.interaction = false;
        }

        /// <summary>
        /// Loads an SVG drawing from specified file.
        /// </summary>
        public void Load()
        {
            // A new empty content object is created on every load. An empty or null FileName
            // therefore shows nothing, rather than the previous drawing.
            this.Content = new SvgContent();
            if (string.IsNullOrEmpty(this.FileName) == false)
            {
                this.Content.Parse(this.FileName);
            }

            // Loading a file resets the zoom. The setter returns early when the zoom already is
            // 100, so the scrollbars are rebuilt here for the new bounds.
            this.ZoomFactor = 100;
            this.ResetScrollbars();
            this.Invalidate();
        }

        /// <summary>
        /// Loads the specified SVG drawing.
        /// </summary>
        /// <param name="filename">The filename.</param>
        public void Load(string filename)
        {
            this.FileName = filename;
        }

        /// <summary>
        /// Zooms in.
        /// </summary>
        public void ZoomIn()
        {
            // The step size depends on the current zoom. For example 9 goes to 10, 10 to 15, 15 to
            // 20 and 20 to 30, and the setter caps the result at 1500.
            if (this.ZoomFactor < 10)
            {
                this.ZoomFactor += 1;
            }
            else if (this.ZoomFactor < 20)
            {
                this.ZoomFactor += 5;
            }
            else
            {
                this.ZoomFactor += 10;
            }
        }

        /// <summary>
        /// Zooms out.
        /// </summary>
        public void ZoomOut()
        {
            // These are the same bands as ZoomIn, tested from the top down. For example 30 goes to
            // 20, 20 to 15, 15 to 10 and 10 to 9, and the setter keeps the value at least 1.
            if (this.ZoomFactor > 20)
            {
                this.ZoomFactor -= 10;
            }
            else if (this.ZoomFactor > 10)
            {
                this.ZoomFactor -= 5;
            }
            else
            {
                this.ZoomFactor -= 1;
            }
        }

        /// <summary>
        /// Scrolls control content to specified offset.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        public void ScrollTo(float x, float y)
        {
            // An axis with no scrollbar is left unchanged. This keeps the view from drifting along
            // an axis that fits.
            if (this.hScrollBar != null)
            {
                this.ScrollX = x;
            }

            if (this.vScrollBar != null)
            {
                this.ScrollY = y;
            }
        }

        /// <summary>
        /// Renders the SVG drawing on the control's surface.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="bounds">The bounds to be rendered.</param>
        internal void DrawContent(IGraphics graphics, RectangleF bounds)
        {
            this.content.Draw(graphics, bounds);
        }

        /// <summary>
        /// Gets the displayed content bounds calculated in order to fit the positioning mode.
        /// </summary>
        /// <returns>The content bounds.</returns>
        internal RectangleF GetBoundsBySizeMode()
        {
            // This getter has a side effect: in AutoSize mode it resizes the control to the
            // content. It is called from painting and from scrollbar layout.
            if (this.SizeMode == SizeMode.AutoSize)
            {
                // Setting Size raises OnResize. In AutoSize mode OnResize does not overwrite
                // savedSize, so the size the user chose is kept for when the mode changes back.
                this.Size = new Size(this.ContentBounds.Width, this.ContentBounds.Height);
                return new RectangleF(this.ClientRectangle.X, this.ClientRectangle.Y, this.ContentBounds.Width, this.ContentBounds.Height);
            }

            // Leaving AutoSize restores the size recorded by OnResize. Before any resize has
            // happened this is the default Size.
            this.Size = this.savedSize;
            if (this.SizeMode == SizeMode.Normal)
            {
                return new RectangleF(this.ClientRectangle.X, this.ClientRectangle.Y, this.ContentBounds.Width, this.ContentBounds.Height);
            }

            if (this.SizeMode == SizeMode.Center)
            {
                // If the content is larger than the client area the offset is negative, so the
                // drawing spills evenly past both edges.
                return new RectangleF(this.ClientRectangle.X + ((this.ClientRectangle.Width - this.ContentBounds.Width) / 2), this.ClientRectangle.Y + ((this.ClientRectangle.Height - this.ContentBounds.Height) / 2), this.ContentBounds.Width, this.ContentBounds.Height);
            }

            if (this.SizeMode == SizeMode.Zoom)
            {
                // Uses the smaller of the two ratios, so the whole drawing fits while keeping its
                // aspect ratio. For a 400x200 client and 200x50 content, min(2, 4) = 2 gives
                // 400x100 placed at (0, 50). Empty content bounds make both divisors zero.
                float zoom = Math.Min((float)this.ClientRectangle.Width / (float)this.ContentBounds.Width, (float)this.ClientRectangle.Height / (float)this.ContentBounds.Height);

                RectangleF result = new RectangleF();
                result.Width = (int)(this.ContentBounds.Width * zoom);
                result.Height = (int)(this.ContentBounds.Height * zoom);
                result.X = (this.ClientRectangle.Width - result.Width) / 2.0f;
                result.Y = (this.ClientRectangle.Height - result.Height) / 2.0f;
                return result;
            }

            // Stretch, and any unlisted value, fills the whole client rectangle, so the aspect
            // ratio is not preserved.
            return this.ClientRectangle;
        }

        /// <summary>
        /// Gets the content bounds based on current zoom factor.
        /// </summary>
        /// <returns>The zoomed bounds.</returns>
        internal Rectangle GetBounds()
        {
            // Converts the percentage to a scale factor, so 100 gives 1.0 and 250 gives 2.5.
            float zoom = this.ZoomFactor / 100;
            GraphicsPath gp = new GraphicsPath();

            RectangleF sizeBounds = this.GetBoundsBySizeMode();
            gp.AddRectangle(sizeBounds);

            Matrix matrix = new Matrix();
            // In Center and Zoom mode the scale is applied about the client centre, so the drawing
            // grows outward in every direction. In the other modes it grows from the origin, right
            // and down only.
            if (this.SizeMode == SizeMode.Center || this.SizeMode == SizeMode.Zoom)
            {
                // Matrix operations are prepended, so the path is moved to the centre, scaled,
                // then moved back. With a 400x300 client and zoom 2, a rectangle at (100,50) of
                // size 200x200 maps to (0,-50) of size 400x400.
                matrix.Translate((this.ClientRectangle.X + this.ClientRectangle.Width) / 2, (this.ClientRectangle.Y + this.ClientRectangle.Height) / 2);
            }

            matrix.Scale(zoom, zoom);
            if (this.SizeMode == SizeMode.Center || this.SizeMode == SizeMode.Zoom)
            {
                matrix.Translate(-(this.ClientRectangle.X + this.ClientRectangle.Width) / 2, -(this.ClientRectangle.Y + this.ClientRectangle.Height) / 2);
            }

            gp.Transform(matrix);
            matrix.Dispose();

            RectangleF rectBounds = gp.GetBounds();
            gp.Dispose();

            // Truncation to int can shrink the result by up to one pixel on each edge. The
            // scrollbar ranges and the scroll clamps all rely on this truncated rectangle.
            return new Rectangle((int)rectBounds.X, (int)rectBounds.Y, (int)rectBounds.Width, (int)rectBounds.Height);
        }

        /// <summary>
        /// Adds the horizontal scrollbar.
        /// </summary>
        private void AddHScrollbar()
        {
            if (this.hScrollBar == null)
            {
                this.hScrollBar = new HScrollBar();
                this.hScrollBar.Dock = DockStyle.Bottom;
                this.hScrollBar.Scroll += new ScrollEventHandler(this.OnScroll);
                this.Controls.Add(this.hScrollBar);
            }
        }

        /// <summary>
        /// Adds the vertical scrollbar.
        /// </summary>
        private void AddVScrollbar()
        {
            if (this.vScrollBar == null)
            {
                this.vScrollBar = new VScrollBar();
                this.vScrollBar.Dock = DockStyle.Right;
                this.vScrollBar.Scroll += new ScrollEventHandler(this.OnScroll);
                this.Controls.Add(this.vScrollBar);
            }
        }

        /// <summary>
        /// Removes the horizontal scrollbar.
        /// </summary>
        private void RemoveHScrollbar()
        {
            if (this.hScrollBar != null)
            {
                this.Controls.Remove(this.hScrollBar);
                this.hScrollBar.Scroll -= new ScrollEventHandler(this.OnScroll);
                this.hScrollBar.Dispose();
            }

            // Clears the reference and resets the offset even when no bar existed. This raises
            // scrollChanged each time.
            this.hScrollBar = null;
            this.SetScrollX(0);
        }

        /// <summary>
        /// Removes the vertical scrollbar.
        /// </summary>
        private void RemoveVScrollbar()
        {
            if (this.vScrollBar != null)
            {
                this.Controls.Remove(this.vScrollBar);
                this.vScrollBar.Scroll -= new ScrollEventHandler(this.OnScroll);
                this.vScrollBar.Dispose();
            }

            this.vScrollBar = null;
            this.SetScrollY(0);
        }

        /// <summary>
        /// Adjust the scrollbars based on current state.
        /// </summary>
        private void ResetScrollbars()
        {
            Rectangle bounds = this.GetBounds();
            // The scrollbars are removed when the drawing fits in the client area.
            if (this.ClientRectangle.Contains(bounds))
            {
                this.RemoveHScrollbar();
                this.RemoveVScrollbar();
                return;
            }

            // Each axis is checked on its own, so one scrollbar can appear without the other.
            if (this.ClientRectangle.Width < bounds.Width)
            {
                this.AddHScrollbar();
                this.hScrollBar.Minimum = bounds.Left;
                // LargeChange is the visible thumb span. The furthest value a user can reach is
                // therefore Maximum - LargeChange + 1, not Maximum.
                this.hScrollBar.LargeChange = this.ClientRectangle.Width;
                // Minimum is set before Maximum, and the current value is clamped into the new
                // range right after. This keeps Value from falling outside the range when the
                // bounds shrink.
                this.hScrollBar.Maximum = bounds.Right;
                this.hScrollBar.Value = (int)ValueToScrollbar(this.ScrollX, this.hScrollBar);
            }
            else
            {
                this.RemoveHScrollbar();
            }

            if (this.ClientRectangle.Height < bounds.Height)
            {
                this.AddVScrollbar();
                this.vScrollBar.Minimum = bounds.Top;
                this.vScrollBar.LargeChange = this.ClientRectangle.Height;
                this.vScrollBar.Maximum = bounds.Bottom;
                this.vScrollBar.Value = (int)ValueToScrollbar(this.ScrollY, this.vScrollBar);
            }
            else
            {
                this.RemoveVScrollbar();
            }

            // When both bars are shown, each one covers part of the client area along the other
            // axis. The range is extended by the other bar's thickness so the last row and column
            // can still be scrolled into view.
            if (this.hScrollBar != null && this.vScrollBar != null)
            {
                this.hScrollBar.Maximum += this.vScrollBar.Width;
                this.vScrollBar.Maximum += this.hScrollBar.Height;
            }

            // The offset is only pulled back when it is non-zero. The value is limited to the last
            // position the thumb can reach, so a zoom-out cannot leave the view past the content's
            // end.
            if (this.hScrollBar != null && this.ScrollX != 0)
            {
                this.SetScrollX(Math.Min(this.hScrollBar.Value, this.hScrollBar.Maximum - this.hScrollBar.LargeChange + 1));
            }

            if (this.vScrollBar != null && this.ScrollY != 0)
            {
                this.SetScrollY(Math.Min(this.vScrollBar.Value, this.vScrollBar.Maximum - this.vScrollBar.LargeChange + 1));
            }
        }

        /// <summary>
        /// Calculates new scroll value.
        /// </summary>
        /// <param name="value">The value to be assigned.</param>
        /// <param name="scrollBar">The scroll bar to be scrolled.</param>
        /// <returns>The updated value.</returns>
        private static float ValueToScrollbar(float value, ScrollBar scrollBar)
        {
            // Clamps into [Minimum, Maximum]. Assigning a value outside that range to a ScrollBar
            // throws, so every assignment in this class goes through this clamp.
            return Math.Min(Math.Max(value, scrollBar.Minimum), scrollBar.Maximum);
        }

        /// <summary>
        /// Sets the X coordinate value of scroll bar.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetScrollX(float value)
        {
            this.scrollX = value;
            this.Invalidate();

            if (this.scrollChanged != null)
            {
                this.scrollChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets the Y coordinate value.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetScrollY(float value)
        {
            this.scrollY = value;
            this.Invalidate();

            if (this.scrollChanged != null)
            {
                this.scrollChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Scrolls to the given coordinates restricted to the bounding rectangle.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        internal void ScrollInBounds(float x, float y)
        {
            Rectangle bounds = this.GetBounds();

            // The near-edge clamp comes first. The far-edge check may then raise it, but never
            // above bounds.Left.
            if (x < bounds.Left)
            {
                x = bounds.Left;
            }

            // The view may not go past the far edge. Math.Max handles content smaller than the
            // client area: the limit then falls back to the near edge instead of going below it.
            if (x > bounds.Right - this.ClientRectangle.Width)
            {
                x = Math.Max(bounds.Right - this.ClientRectangle.Width, bounds.Left);
            }

            if (y < bounds.Top)
            {
                y = bounds.Top;
            }

            if (y > bounds.Bottom - this.ClientRectangle.Height)
            {
                y = Math.Max(bounds.Bottom - this.ClientRectangle.Height, bounds.Top);
            }

            this.ScrollTo(x, y);
        }

        /// <summary>
        /// Coordinates svg content scrolling.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void OnScroll(object sender, ScrollEventArgs e)
        {
            // e.NewValue is already within the bar's range, so the value is stored directly with
            // no extra clamping.
            if (sender == this.hScrollBar)
            {
                this.SetScrollX(e.NewValue);
            }

            if (sender == this.vScrollBar)
            {
                this.SetScrollY(e.NewValue);
            }
        }
    }
}
