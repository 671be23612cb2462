/*
 * Hosts charts as a Blazor component that draws through a SkiaSharp canvas view and sends pointer
 * input to chart components. BuildRenderTree emits a div wrapping the canvas view. After the first
 * render, a script module is imported and given the div and a .NET reference, and SetClientRect
 * stores the client size and forces a layout. Each paint-surface event wraps the Skia canvas, and
 * Paint then Draw bind data, run the plot range visitors, and lay out the root panel when flagged.
 * They then draw the tree, the active controller's interaction and the tooltip, with the watermark
 * added afterwards when the license check fails. A pointer down creates a controller that takes
 * moves until pointer up; otherwise moves highlight series items and update the tooltip.
 */
using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;

using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Skia;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using SkiaSharp;
using IImage = Microsoft.Maui.Graphics.IImage;
using Font = IxvoTran.Drawing.Font;
using SkiaSharp.Views.Blazor;

namespace IxvoTran.Charting.Blazor
{
    /// <summary>
    /// Represents a collection of charts.
    /// </summary>
    public class Dashboard : ComponentBase, IxvoTran.Charting.Components.RootControl, IDisposable
    {
        /// <summary>
        /// Records when the type was first initialised; FreezeIfEvalExpired measures elapsed time
        /// from this value.
        /// </summary>
        static Dashboard()
        {
            mVersionDate = DateTime.Now;
        }

        public Dashboard()
        {
            // Theme is assigned first so its PropertyChanged subscription is in place before any
            // component exists. The root panel holds the background image view followed by the
            // vertical layout panel.
            this.Theme = new Theme();
            RootPanel = new SimplePanel();

            // Starts collapsed; the BackgroundImage setter makes it visible only while a non-null
            // image is assigned.
            mImageView = new ImageComponent
            {
                ImageAlign = IxvoTran.Drawing.ImageAlign.Stretch,
                HorizontalAlignment = LayoutAlignment.Stretch,
                VerticalAlignment = LayoutAlignment.Stretch,
                Visibility = IxvoTran.Drawing.Visibility.Collapsed
            };
            RootPanel.Children.Add(mImageView);

            LayoutPanel = new StackPanel
            {
                Orientation = IxvoTran.Charting.Components.Orientation.Vertical,
                HorizontalAlignment = LayoutAlignment.Stretch,
                VerticalAlignment = LayoutAlignment.Stretch
            };
            // mPanel is the stack panel just assigned through the LayoutPanel setter.
            RootPanel.Children.Add(mPanel);

            // Created last so the builder receives a control whose root and layout panels already
            // exist.
            LayoutBuilder = new LayoutBuilder(this);
        }

        #region IRootControl

        public IxvoTran.Charting.Components.Panel RootPanel
        {
            get { return mRoot; }
            set
            {
                // The old root is detached only if it still points at this control, so a panel
                // already moved to another parent keeps that parent. The new value must not be
                // null, because it is dereferenced on the next line.
                if (mRoot != null && mRoot.ParentControl == this)
                    mRoot.ParentControl = null;
                mRoot = value;
                mRoot.ParentControl = this;
            }
        }

        public LayoutBuilder LayoutBuilder { get; private set; }

        /// <summary>
        /// Only swaps the stored reference; a new panel is not inserted into RootPanel.Children
        /// here.
        /// </summary>
        public IxvoTran.Charting.Components.Panel LayoutPanel
        {
            get { return mPanel; }
            set { mPanel = value; }
        }

        /// <summary>
        /// Updates internal component structure to match charts' settings.
        /// </summary>
        public void DataBind()
        {
            // mEmpty starts true, so binding does nothing until it is cleared; the three steps
            // then run in the order visuals, data, adornments.
            if (mEmpty)
                return;

            DataBindVisuals();
            DataBindData();
            DataBindAdornments();
        }


        /// <summary>
        /// Empty hook for the data-binding step of DataBind.
        /// </summary>
        internal virtual void DataBindData()
        {
        }

        // Steps of binding the charts to their data source, which the charts override: the series
        // built from the data, and taking the ones built before out of the chart and the new ones
        // in.
        internal virtual void CreateSeriesFromData()
        {
        }

        /// <summary>
        /// Remaining empty hooks for the data-binding steps described above.
        /// </summary>
        internal virtual void CutDataBoundSeries()
        {
        }

        internal virtual void PasteDataBoundSeries()
        {
        }

        internal virtual void ResetSeriesReferences()
        {
        }

        internal virtual void AssignSeriesReferences()
        {
        }

        internal virtual void ClearChartBinding()
        {
        }

        internal virtual void RestoreChartBinding()
        {
        }

        /// <summary>
        /// Updates the component structure of the control, to reflect component settings.
        /// </summary>
        /// <remarks>Before painting, the component structure is checked to see if it reflects the component settings.
        /// If some settings have changed after the last <see cref="DataBind()"/> call, 
        /// component structure is automatically regenerated.</remarks>
        internal virtual void DataBindVisuals()
        {
        }

        /// <summary>
        /// Updates the visuals which belong to adornment components.
        /// </summary>
        /// <remarks>Before painting, the component structure is checked to see if it reflects the component settings.
        /// If some settings have changed after the last <see cref="DataBind()"/> call, 
        /// component structure is automatically regenerated.</remarks>
        internal virtual void DataBindAdornments()
        {
        }
        #endregion

        #region Paint

        public void Paint(IGraphics graphics, Rect rect)
        {
            // Paint passes the converted rectangle as both the layout and the clip rectangle, so
            // Draw always gets a clip that starts at the layout origin.
            rect = DeviceToDoc(rect);

            Draw(graphics, rect, rect);
        }

        /// <summary>
        /// Draws contents of chart component rectangle.
        /// </summary>
        protected virtual void Draw(IGraphics g, Rect layoutRect, Rect clipRect)
        {
            // Binding runs on every draw, before any measuring, so the component tree matches the
            // current settings.
            DataBind();

            // Makes the clip relative to the layout rectangle; e.g. layout (10,20) and clip
            // (10,20,…) gives a clip at (0,0).
            clipRect.X -= layoutRect.X;
            clipRect.Y -= layoutRect.Y;

            var renderContext = CreateRenderContext(g, clipRect);

            // The three visitor passes run in order: start, measure ranges, then adjust ranges
            // after layout. Plots that change size therefore get their ranges adjusted for the
            // final arrangement.
            RootPanel.Visit(new StartMeasureDataVisitor(renderContext));
            RootPanel.Visit(new MeasureDataRangesVisitor(renderContext));

            // Measure and Arrange run only after InvalidateLayout, SetClientRect or a theme
            // change, or on the first draw, because the flag starts true. Otherwise the previous
            // arrangement is reused.
            if (mInvalidateLayout)
            {
                RootPanel.Measure(layoutRect.Width, layoutRect.Height, renderContext);
                RootPanel.Arrange(0, 0, layoutRect.Width, layoutRect.Height, renderContext);
                mInvalidateLayout = false;
            }

            RootPanel.Visit(new AdjustDataRangesVisitor(renderContext));

            // The whole layout rectangle is filled with the solid background colour before any
            // component is drawn.
            var background = new IxvoTran.Drawing.SolidBrush(BackgroundColor);
            g.FillRectangle(background, layoutRect);

            if (RootPanel.Visibility == IxvoTran.Drawing.Visibility.Visible)
            {
                // This translation is not undone here; OnPaintSurface wraps Paint in Save/Restore
                // for that reason.
                renderContext.Graphics.TranslateTransform(layoutRect.X, layoutRect.Y);
                RootPanel.Draw(renderContext);
            }

            if (mController != null)
            {
                // The controller draws in its component's local space, so the graphics are shifted
                // to the component's root-space origin. The state is saved and restored so the
                // shift does not affect the tooltip.
                Point pnt = mController.Component.LocalToRoot(new Point(0, 0));
                var opaqueToken = g.Save();
                g.TranslateTransform(pnt.X, pnt.Y);
                mController.DrawInteraction(g);
                g.Restore(opaqueToken);
            }

            // Drawn last so the tooltip sits above the charts and any interaction feedback.
            DrawToolTip(renderContext);
        }

        internal void ShowInvalidLicenseWatermark(IGraphics g)
        {
            // WatermarkLicensed is the negation of Licensed, so the text is written only when the
            // license check does not return Valid.
            if (WatermarkLicensed)
            {
                WriteWatermarkString(g, "IxvoTran.Charting for Blazor, trial version");
            }
        }

        void WriteWatermarkString(IGraphics g, string textToWrite)
        {
            // Far horizontal and Near vertical alignment place the text at the top-right corner of
            // mWatermarkBounds, the current client rectangle.
            Font font = new Font("Open Sans", 10, FontStyle.Bold);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Near;
            g.DrawString(textToWrite, font, Brushes.Red, mWatermarkBounds, format);
        }

        #endregion

        #region View Interface

        protected virtual RenderContext CreateRenderContext(IGraphics graphics, Rect clipRect)
        {
            // Every render context shares this control's Theme; hit testing passes null graphics,
            // so code that uses it there cannot rely on Graphics.
            return new RenderContext(clipRect, this.Theme)
                { Graphics = graphics };
        }

        #endregion

        #region Hit test

        /// <summary>
        /// Returns the first non-null result from the plot's renderers, in their enumeration order,
        /// tagged with the plot; returns null when plot is null or no renderer hits.
        /// </summary>
        private HitResult HitTestSeries(Point viewLocation, Plot plot)
        {
            if (plot != null)
            {
                foreach (var seriesRenderer in plot.SeriesRenderers)
                {
                    // mWatermarkBounds, the client rectangle, serves as the clip for hit testing;
                    // no graphics are needed to test a point.
                    var context = CreateRenderContext(null, mWatermarkBounds);
                    context.Component = plot;

                    // Renderers test in plot-local coordinates, so the root-space location is
                    // converted first.
                    var pos = plot.RootToLocal(new Point(viewLocation.X, viewLocation.Y));
                    HitResult result = seriesRenderer.HitTest(context, pos);
                    if (result != null)
                    {
                        result.Plot = plot;
                        return result;
                    }
                }
            }

            return null;
        }

        public HitResult HitTest(Point location)
        {
            // Only a Plot found at the point is searched for series items; any other component, or
            // none, gives a null result.
            Plot plot = RootPanel.HitTest(location.X, location.Y) as Plot;
            return HitTestSeries(location, plot);
        }

        #endregion

        #region Mouse events

        /// <summary>
        /// Declared here, but no handler in this class calls RaiseClicked, so the event is not
        /// raised by the pointer handlers shown.
        /// </summary>
        public event EventHandler<HitResult> DataItemClicked;

        private void RaiseClicked(HitResult hit)
        {
            if (DataItemClicked != null)
                DataItemClicked(this, hit);

        }

        private Point GetLocation(MouseEventArgs args) { 
            // Offsets are relative to the canvas element, which is the coordinate space the paint
            // code uses.
            return new Point(args.OffsetX, args.OffsetY); 
        }


        private void OnPointerDown(PointerEventArgs e) { 
            System.Console.Write("down");
            Point location = GetLocation(e);
            location = ViewToDoc(location);
            var hit = RootPanel.HitTest(location.X, location.Y);

            if (hit != null)
            {
                var context = CreateRenderContext(null, mWatermarkBounds);

                context.Component = hit;

                // A new press stops an animation left running by the previous gesture before a new
                // controller takes over.
                if (mAnimation != null) {
                    mAnimation.Stop();
                    mAnimation = null;
                }

                // The controller can be null for components without interaction; the context
                // carries the hit component so the controller knows its target.
                mController = hit.CreateController(context);
                // Mouse-down receives coordinates local to the hit component.
                Point p = hit.RootToLocal(location);
                if (mController != null)
                {
                    mController.OnMouseDown(p.X, p.Y);
                }
            }
        }

        
        private void OnPointerMove(PointerEventArgs e)
        {
            Point location = GetLocation(e);
            location = ViewToDoc(location);

            // The tooltip is cleared on every move. During a drag it stays cleared, because the
            // controller branch returns before hover text is looked up.
            ClearToolTip();

            Point pos;
            if (mController != null)
            {
                // A LegendController receives root coordinates; every other controller receives
                // coordinates local to its component.
                if (mController is LegendController)
                {
                    mController.OnMouseMove(location.X, location.Y);
                    return;
                }

                pos = mController.Component.RootToLocal(location);
                mController.OnMouseMove(pos.X, pos.Y);

                return;
            }
            else
            {
                var hitResult = HitTest(location);

                if (hitResult != null && hitResult.Plot != null)
                {
                    // Without a drag in progress, the series item under the pointer becomes the
                    // plot's highlighted item.
                    hitResult.Plot.HighlightedItem = hitResult;
                }
            }

            // maybe the component under this position has an assigned
            // tool tip text?
            var hoverText = HitTestHover(location.X, location.Y);
            ToolTip.Text = hoverText;
            ToolTip.Position = location;
            // A repaint is requested only when the text differs from the last seen text. Moving
            // within the same component updates Position without a repaint, so the new position
            // appears on the next paint.
            if (hoverText != mTooltipBuffer)
            {
                mTooltipBuffer = hoverText;

                Invalidate();
            }
        }

        private string HitTestHover(double xPos, double yPos)
        {
            // Returns the tooltip of the topmost component the root panel reports at the point, or
            // null when none is hit.
            var comp = RootPanel.HitTest(xPos, yPos);
            if (comp != null)
                return comp.ToolTip;
            return null;
        }


        private void DrawToolTip(RenderContext context)
        {
            if(!string.IsNullOrEmpty(ToolTip.Text))
            {
                var pos = ToolTip.Position;
                var text = ToolTip.Text;
                DrawToolTip(context, pos, text);
            }
        }

        /// <summary>
        /// Font choice: the tooltip font; else the theme's data-label font name at size 9, in which
        /// case the theme size is ignored; else Open Sans at the theme size when non-zero; else
        /// Open Sans 9.
        /// </summary>
        private void DrawToolTip(RenderContext context, Point pos, string text)
        {
            var g = context.Graphics;

            Font font;
            if (ToolTip.Font != null)
            {
                font = ToolTip.Font;
            }
            else if (this.Theme != null)
            {
                if(!string.IsNullOrEmpty(Theme.DataLabelsFontName))
                {
                    font = new Font(Theme.DataLabelsFontName, 9);
                }
                else if (Theme.DataLabelsFontSize != 0)
                {
                    font = new Font("Open Sans", Theme.DataLabelsFontSize);
                }
                else
                {
                    font = new Font("Open Sans", 9);
                }
                
            }
            else
            {
                font = new Font("Open Sans", 9);
            }

            var txtsz = g.MeasureString(text, font, int.MaxValue, StringFormat.Default);
            // Padding is added on both sides; e.g. text 50×12 with padding 4 and 2 gives a 58×16
            // box.
            txtsz.Width += ToolTip.HorizontalPadding * 2;
            txtsz.Height += ToolTip.VerticalPadding * 2;

            // With zero offsets the box's bottom-right corner lands on the pointer; e.g. pointer
            // (200,100) and a 58×16 box give top-left (142,84), with text at (146,86).
            var offsetX = -(txtsz.Width) + ToolTip.HorizontalOffset;
            var offsetY = -(txtsz.Height) + ToolTip.VerticalOffset;

            Point ptxt = new Point(pos.X + ToolTip.HorizontalPadding + offsetX, pos.Y + ToolTip.VerticalPadding + offsetY);
            Point p = new Point(pos.X + offsetX, pos.Y + offsetY);
            Rect back = new Rect(p, txtsz);

            // Missing brushes or pen fall back to a white box with a black border and black text.
            Brush brush = ToolTip.Brush != null ? ToolTip.Brush : Brushes.White;
            Brush txtbrush = ToolTip.TextBrush != null ? ToolTip.TextBrush : Brushes.Black;
            Pen pen = ToolTip.Pen != null ? ToolTip.Pen : new Pen(Colors.Black);

            g.FillRectangle(brush, back);
            g.DrawRectangle(pen, back);
            g.DrawString(text, font, txtbrush, ptxt.X, ptxt.Y);
        }

        private void ClearToolTip()
        {
            // Null text makes DrawToolTip skip drawing.
            ToolTip.Text = null;
            ToolTip.Position = new Point();
        }


        private void OnPointerUp(PointerEventArgs e) {
            Point location = GetLocation(e);
            location = ViewToDoc(location);

            if (mController != null) {
                Point pnt = mController.Component.RootToLocal(location);
                mController.OnMouseUp(pnt.X, pnt.Y);

                // The controller's running animation, if any, is kept so the next pointer down can
                // stop it. Clearing mController ends the drag, and later moves go back to hover
                // handling.
                mAnimation = mController.GetRunningAnimation();

                mController = null;
            }
        }

        #endregion

        #region Invalidation
        /// <summary>
        /// Requests force update of layout at the next <see cref="Paint(IGraphics, Rect)"/>.
        /// </summary>
        /// <param name="panel">Root of the contents.</param>
        public void InvalidateLayout(IxvoTran.Charting.Components.Component panel)
        {
            // Sets the flag read by Draw; the panel argument is not used to limit the re-layout.
            mInvalidateLayout = true;
            Invalidate();
        }

        public void Invalidate(Rect rect, IxvoTran.Charting.Components.Component panel)
        {
			// Each coordinate is truncated to an integer, e.g. X 10.7 becomes 10, before the
			// request goes on to InvalidateRect.
			Rect invalidRect = new Rect();
			invalidRect.X = (int)rect.X;
			invalidRect.Y = (int)rect.Y;
			invalidRect.Width = (int)rect.Width;
			invalidRect.Height = (int)rect.Height;			
			InvalidateRect(invalidRect);
        }


        #endregion

        #region Theme
		
        /// <summary>
        /// Gets or sets the visual style of this control.
        /// </summary>
        public Theme Theme
        {
            get => mTheme;
            set
            {
                // Assigning the same theme is a no-op. Otherwise the handler moves from the old
                // theme to the new one, which must not be null because it is dereferenced.
                if (mTheme != value)
                {
                    if (mTheme != null)
                        mTheme.PropertyChanged -= Theme_PropertyChanged;

                    mTheme = value;
                    mTheme.PropertyChanged += Theme_PropertyChanged;
                
                }
            }
        }

        private void Theme_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any theme property change forces a full re-layout and repaint.
            InvalidateLayout(mRoot);
        }

        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <remarks> Only a solid color brush is suitable.</remarks>
        [Parameter]
        public Color BackgroundColor
        {
            get => mBackgroundColor;
            set => mBackgroundColor = value;
        }

        [Parameter]
        public IImage BackgroundImage {
            set { 
                // A null image collapses the view so it takes no part in layout; any other image
                // makes it visible.
                mImageView.Image = value;
                mImageView.Visibility = value != null ? IxvoTran.Drawing.Visibility.Visible : IxvoTran.Drawing.Visibility.Collapsed; 
            }
            get { 
                return mImageView.Image; 
            }
        }

        [Parameter]
        public bool BackgroundImageAutoSize
        {
            get { return mImageView.AutoSize; }
            set { mImageView.AutoSize = value; }
        }

        [Parameter]
        public IxvoTran.Drawing.ImageAlign BackgroundImageAlign
        {
            get { return mImageView.ImageAlign; }
            set{ mImageView.ImageAlign = value; }
        }


        [Parameter]
        public bool AllowZoom
        {
            get => mAllowZoom;
            set
            {
                // Only stores the flag; nothing in this class reads it.
                if (mAllowZoom == value)
                    return;

                mAllowZoom = value;
            }
        }

        [System.ComponentModel.DefaultValue("")]
        public string LicenseKey
        {
            get => mLicenseKey;
            set
            {
                // Each distinct key is passed to LicenseManager.AddLicense once per change;
                // setting the same key again does nothing.
                if (mLicenseKey == value)
                    return;

                mLicenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        #endregion

        #region Device-independent graphics 
        public void SetTransform(IGraphics graphics)
        {
        }

        internal Point ViewToDoc(Point location)
        {
            // When no graphics are available, the location is returned unconverted. GetGraphics
            // returns null, so pointer locations pass through unchanged.
            var g = EnsureGraphics();
            if (g == null)
                return location;

            return Utilities.DeviceToDoc(g, location);
        }

        internal Rect DeviceToDoc(Rect rect)
        {
            return Utilities.DeviceToDoc(new IxvoTran.Drawing.MauiMatrix(), rect);
        }

        internal IGraphics EnsureGraphics()
        {
            var g = GetGraphics();
            if (g == null)
                return null;

            // SetTransform is applied at most once per control, tracked by mTransformSet.
            if (!mTransformSet)
            {
                SetTransform(g);
                mTransformSet = true;
            }

            return g;

        }

        public IGraphics GetGraphics()
        {
            return null;
        }
		
		#endregion


        /// <summary>
        /// Sets the padding of the plot area.
        /// </summary> 
        [Parameter]
        public Thickness Padding
        {
            get => mPadding;
            set => mPadding = value;
        }

        public void Dispose()
        {
            // Releases the reference handed to script and the imported module. Null-conditional calls
            // are used because both exist only after the first render.
            _dotNetObjectReference?.Dispose();
            _inputHandlerModule?.DisposeAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs only on the first render, once the div reference has been captured by
                // BuildRenderTree. The .NET reference lets the script module call [JSInvokable]
                // methods such as SetClientRect.
                _dotNetObjectReference = DotNetObjectReference.Create(this);

                _inputHandlerModule = await JS.InvokeAsync<IJSObjectReference>(
                    "import",
                "./_content/IxvoTran.Charting.Blazor/Dashboard.razor.js");

                await _inputHandlerModule.InvokeVoidAsync("initSize", _canvasDiv, _dotNetObjectReference);
            }


        }


        private string GetCanvasStyle()
        {
            // Extra attributes are appended as key:value pairs joined by commas, e.g. a cursor
            // entry gives "height: 100%; width: 100%;cursor:pointer".
            string style = "height: 100%; width: 100%;";
            if (mAttributes != null)
            {
                style += string.Join(",", mAttributes.Select(x => x.Key + ":" + x.Value).ToArray());
            }

            return style;
        }

        #region Utilities 

        [JSInvokable]
        public async void SetClientRect(double width, double height)
        {
            // The client size is kept in mWatermarkBounds, which is also the rectangle
            // OnPaintSurface paints into; it stays 600×300 until this is called. Layout is forced
            // because the size changed.
            mWatermarkBounds.Width = width;
            mWatermarkBounds.Height = height;
            mInvalidateLayout = true;
            _canvasView.Invalidate();
        }

        void DrawTest(SkiaCanvasEx graphics)
        {
            // The save and restore keep the fill paint set here from reaching later drawing.
            graphics.SaveState();

            // Three gradient stops fade white from alpha 175/255 at the centre, through 64/255
            // halfway, to fully transparent at the edge.
            RadialGradientPaint radialPaint = new RadialGradientPaint(
                new List<PaintGradientStop>
                {
                    new PaintGradientStop(0.00f, Colors.White.WithAlpha(175 / 255f)),
                    new PaintGradientStop(0.50f, Colors.White.WithAlpha(64 / 255f)),
                    new PaintGradientStop(1.00f, Colors.White.WithAlpha(0 / 255f)),
                }.ToArray());

            // Center and radius are relative to the bounds given to SetFillPaint: (0.5, 0.5) is
            // the middle of the rectangle, and 0.5 reaches its edge.
            radialPaint.Center = new Point(.5, .5);
            radialPaint.Radius = .5;

            RectF largeEllipseBounds = new RectF(100, 100, 400, 200);
            graphics.SetFillPaint(radialPaint, largeEllipseBounds);
            graphics.FillEllipse(largeEllipseBounds);


            // Adjust the Center property to move the gradient focal point.
            radialPaint.Center = new Point(.6, .7);
            radialPaint.Radius = .5;

            RectF smallEllipseBounds = new RectF(100, 400, 400, 200);
            graphics.SetFillPaint(radialPaint, smallEllipseBounds);
            graphics.FillEllipse(smallEllipseBounds);

            graphics.RestoreState();

        }

        #endregion

        private void OnPaintSurface(SkiaSharp.Views.Blazor.SKPaintSurfaceEventArgs e)
        {
            SKSurface surface = e.Surface;

            SKCanvas canvas = surface.Canvas;
            // The shared SkiaCanvasEx wrapper is pointed at this frame's canvas before any
            // drawing.
            _skiaCanvas.Canvas = canvas;

            var graphics = new IxvoTran.Drawing.MauiGraphics(_skiaCanvas);
            // Paint is wrapped in Save/Restore because Draw translates the graphics; the watermark
            // is then drawn untranslated, on top of the charts.
            var state = graphics.Save();
            Paint(graphics, mWatermarkBounds);
            graphics.Restore(state);

            ShowInvalidLicenseWatermark(graphics);
        }

        private void OnRepaintRequired(object sender, RepaintEventArgs e)
        {
            // Events raised by this control itself are ignored. Only an empty invalid rectangle
            // triggers a repaint here.
            if (e.SourceView == this)
                return;

            if (e.InvalidRect == Empty.Rect)
            {
                Invalidate();
                return;
            }
        }

        internal void Invalidate()
        {
            // The canvas reference exists only after the first render, so calls made earlier do
            // nothing.
            if (_canvasView != null)
            {
                _canvasView.Invalidate();
            }
        }

        internal void InvalidateRect(Rect rect)
        {
            if (_canvasView != null)
            {
                // Requests a repaint of the whole canvas view; the rectangle is not passed on.
                _canvasView.Invalidate();
            }
        }

        /// <summary>
        /// Gets screen resolution in dots per inch, in horizontal direction.
        /// </summary>
        public double DpiX
        {
            // Fixed at 96 regardless of the display.
            get { return 96.0; }
        }

        /// <summary>
        /// Gets screen resolution in dots per inch, in vertical direction.
        /// </summary>
        public double DpiY
        {
            get { return 96.0; }
        }

        /// <summary>
        /// Gets or sets whether the control captures mouse events.
        /// </summary>
        public bool Capture
        {
            get => mCapture;
            set => mCapture = value;   
        }

        /// <summary>
        /// Gets or sets type of cursor shown when the mouse is over the control.
        /// </summary>
        public string Cursor
        {
            get
            {
                // The cursor lives in the same attribute dictionary that GetCanvasStyle writes
                // into the canvas style; it reads as an empty string when unset.
                if (mAttributes != null && mAttributes.ContainsKey("cursor"))
                    return mAttributes["cursor"];
                else return "";
            }
            set
            {
                if(mAttributes == null)
                    mAttributes = new Dictionary<string, string>();

                mAttributes["cursor"] = value;
            }
        }

        internal string CursorFromCursorHint(CursorHint hint)
        {
            // Maps hints to CSS cursor names. NotPermitted and Prohibited both map to not-allowed,
            // and any unlisted hint falls back to the current Cursor value.
            switch (hint)
            {
                case CursorHint.Hand: return "pointer";
                case CursorHint.NESW: return "nesw-resize";
                case CursorHint.NWSE: return "nwse-resize";
                case CursorHint.NotPermitted: return "not-allowed";
                case CursorHint.Prohibited: return "not-allowed";
                case CursorHint.Pointer: return "pointer";
                case CursorHint.SizeEastWest: return "ew-resize";
                case CursorHint.SizeNSEW: return "move";
                case CursorHint.Default: return "default";
                case CursorHint.Pan: return "all-scroll";
                case CursorHint.SizeNorthSouth: return "ns-resize";
                case CursorHint.Text: return "text";
                default: return Cursor;
            }
        }

        bool WatermarkLicensed
        {
            get => !Licensed;
        }

        bool Licensed
        {
            get
            {
                // The release-date attribute is read once and cached. The assembly must carry it,
                // since indexing an empty attribute array throws.
                if (mReleaseDate == null)
                {
                    Assembly asm = Assembly.GetExecutingAssembly();
                    object[] attributes = asm.GetCustomAttributes(typeof(IxvoTran.Licensing.ReleaseDateAttribute), false);
                    mReleaseDate = (IxvoTran.Licensing.ReleaseDateAttribute)attributes[0];
                }

                // Licensed is true only when the license manager reports Valid for this product
                // against the release date.
                return IxvoTran.Licensing.LicenseManager.CheckLicense(mReleaseDate.ToDateTime(),
                    "IxvoTran.Charting.Blazor", "IxvoTran.Pack.Diagramming") == IxvoTran.Licensing.KeyValidity.Valid;
            }
        }

        internal static void FreezeIfEvalExpired()
        {
            // Sets the static freeze flag once more than 45 minutes have passed since type
            // initialisation; e.g. 46 minutes sets it, 45 does not.
            TimeSpan timeUsed = DateTime.Now - mVersionDate;
            if (timeUsed.TotalMinutes > 45.0)
                mFreeze = true;
        }

        public string VersionInfo
        {
            get { return "Charting for Blazor, version 1.0.0" ; }
        }

        #region Visitors

        /// <summary>
        /// Calls StartMeasureData on each Plot the visit reaches; first of the three passes in
        /// Draw.
        /// </summary>
        private class StartMeasureDataVisitor : ComponentVisitor
        {
            public StartMeasureDataVisitor(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.StartMeasureData(context);
            }

            private readonly RenderContext context;
        }

        /// <summary>
        /// Second pass: each Plot measures its data ranges before layout.
        /// </summary>
        private class MeasureDataRangesVisitor : ComponentVisitor
        {
            public MeasureDataRangesVisitor(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.MeasureDataRanges(context);
            }

            private readonly RenderContext context;
        }

        /// <summary>
        /// Third pass, run after Measure and Arrange, so ranges are adjusted to the final
        /// arrangement.
        /// </summary>
        private class AdjustDataRangesVisitor : ComponentVisitor
        {
            public AdjustDataRangesVisitor(RenderContext context)
            {
                this.context = context;
            }

            public override void VisitPlot(Plot plot)
            {
                plot.AdjustDataRanges(context);
            }

            private readonly RenderContext context;
        }

        #endregion

        #region Fields

        private IxvoTran.Charting.Components.Panel mRoot;
        private IxvoTran.Charting.Components.Panel mPanel;
        private string mTooltipBuffer;
        /// <summary>
        /// Non-null only between a pointer down that produced a controller and the following
        /// pointer up.
        /// </summary>
        private ComponentController mController;
        private ComponentAnimation mAnimation;
        /// <summary>
        /// Starts true so the first Draw measures and arranges the root panel.
        /// </summary>
        private bool mInvalidateLayout = true;
        private Theme mTheme;
        private Color mBackgroundColor = Colors.White;
        private bool mAllowZoom = true;
        private ImageComponent mImageView;
        /// <summary>
        /// While true, DataBind returns without binding.
        /// </summary>
        internal bool mEmpty = true;
        private string mLicenseKey = "";
        /// <summary>
        /// Holds the client size reported by script; used as the paint rectangle, the watermark
        /// area and the hit-test clip.
        /// </summary>
        private Rect mWatermarkBounds = new Rect(0, 0, 600, 300);
        private Thickness mPadding;
        private bool mTransformSet;
        private bool mCapture;
        private Dictionary<string, string> mAttributes;
        internal static bool mFreeze;
        private IxvoTran.Licensing.ReleaseDateAttribute mReleaseDate;
        internal static DateTime mVersionDate;

        #endregion

        #region Blazor

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed constants, as Blazor's diffing expects for a given
            // element position.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "style", "width:100%;height:100%;");
            // The div reference is handed to the script module after the first render.
            builder.AddElementReferenceCapture(2, element => _canvasDiv = element);
            builder.OpenComponent<SKCanvasView>(3);
            builder.AddComponentParameter(4, "style", GetCanvasStyle());
            // With pixel scaling ignored, drawing units match the CSS pixels used by the pointer
            // offsets.
            builder.AddComponentParameter(5, "IgnorePixelScaling", true);
            builder.AddComponentParameter(6, "onpointerdown",
                EventCallback.Factory.Create<PointerEventArgs>(this, OnPointerDown));
            builder.AddComponentParameter(7, "onpointermove",
                EventCallback.Factory.Create<PointerEventArgs>(this, OnPointerMove));
            builder.AddComponentParameter(8, "onpointerup",
                EventCallback.Factory.Create<PointerEventArgs>(this, OnPointerUp));
            builder.AddComponentParameter(9, "OnPaintSurface",
                new Action<SkiaSharp.Views.Blazor.SKPaintSurfaceEventArgs>(OnPaintSurface));
            // The captured canvas view is what Invalidate and SetClientRect ask to repaint.
            builder.AddComponentReferenceCapture(10, component => _canvasView = (SKCanvasView)component);
            builder.CloseComponent();
            builder.CloseElement();
        }

        private ElementReference _canvasDiv;
        private SKCanvasView _canvasView;
        private System.Timers.Timer interactionTimer;
        private IxvoTran.Drawing.SkiaCanvasEx _skiaCanvas = new IxvoTran.Drawing.SkiaCanvasEx();

        private IJSObjectReference _inputHandlerModule;
        private DotNetObjectReference<Dashboard> _dotNetObjectReference;

        [Inject]
        private IJSRuntime JS { get; set; }
       
        
        #endregion
    }
}
