/*
 * Renders a stack of map layers in a WinForms control and handles pan, zoom, hit-testing,
 * rubber-band selection and click and hover events. The view state is the pixel shift (shiftX,
 * shiftY) and zoomFactor. Transform combines them with the first layer's bounding box, fitted to
 * the target rectangle, into the matrix used for drawing, hit-testing and client/map point
 * conversion. Mouse handlers change that state and invalidate. OnPaint then calls DrawMap, which
 * draws each visible layer in collection order and then the labels. Street layers are drawn as
 * tiles that worker threads render into a shared cache, handing each bitmap back to the UI thread
 * through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using IxvoTran.Mapping;
using IxvoTran.Common.WinForms;
using IxvoTran.Diagramming.WinForms;
using IxvoTran.Licensing;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace IxvoTran.Mapping.WinForms
{
    /// <summary>
    /// Designers attach handlers to MapElementClick by default; the control also serves as an
    /// IZoomTarget and can be panned through IMapPannable.
    /// </summary>
    [DefaultEvent(nameof(MapElementClick))]
    public class MapView : Control, IZoomTarget, IMapPannable
    {
        /// <summary>
        /// Static, so it is shared by every MapView: InvokeRenderThread increments it per tile
        /// thread, and RenderingComplete or a skipping DrawTile decrements it. UpdateLoadingState
        /// turns it into RuntimePolicy.RunningThreads.
        /// </summary>
        internal static int LoadingThreadCount;

        /// <summary>
        /// Topmost element under the pointer from the last mouse move; clickTimerTick reports it as
        /// a hover.
        /// </summary>
        MapElement lastHoverElement;
        /// <summary>
        /// One-shot idle timer: it restarts on button-less mouse moves and stops itself after the
        /// first tick.
        /// </summary>
        System.Windows.Forms.Timer clickTimer;
        System.Collections.ObjectModel.ObservableCollection<Layer<Color, GdiPalette>> layers;
        /// <summary>
        /// Pixel translation applied after all scaling in Transform, so one unit of shift moves the
        /// map by one screen pixel.
        /// </summary>
        double shiftX;
        double shiftY;
        /// <summary>
        /// Last drag position, so each mouse move pans only by the distance moved since the
        /// previous event.
        /// </summary>
        System.Drawing.Point prevPoint;
        /// <summary>
        /// Mouse-down point; OnMouseUp treats 3 or more pixels from it as a drag rather than a
        /// click.
        /// </summary>
        System.Drawing.Point origin;
        RubberBandSelection selectionRect;
        bool isDesignMode;
        /// <summary>
        /// Street-layer tile bitmaps. A null value marks a tile whose render thread has started but
        /// not delivered yet.
        /// </summary>
        Dictionary<ItemSnapshot, Bitmap> imagesCache;
        /// <summary>
        /// True after ClearCache and set false at the start of every DrawStreetLayer; DrawTile
        /// renders only while it is false and otherwise just releases its count.
        /// </summary>
        bool imagesAreUpToDate;
        InertiaAnimator panDecelarator;
        /// <summary>
        /// Collects drag velocity samples so OnMouseUp can compute an inertia vector.
        /// </summary>
        MovementTracker panBehavior;
        /// <summary>
        /// Position and DateTime ticks of the last velocity sample; each new sample is measured
        /// from them.
        /// </summary>
        PointF initVal;
        double initTicks;

        /// <summary>
        /// When empty, TileSize makes a single tile the size of the whole client area.
        /// </summary>
        Size maxImageSize;

        [Category($"Client side mode")]
        [Description($"The size of image tiles of the map.")]
        public Size MaxImageSize
        {
            get { return maxImageSize; }
            set { maxImageSize = value; }
        }

        public MapView()
        {
            // Design-time use is detected through the System.ComponentModel license context;
            // DrawMap uses it to suppress the activation notice in the designer.
            this.isDesignMode = System.ComponentModel.LicenseManager.UsageMode
                == LicenseUsageMode.Designtime;

            // With Opaque and AllPaintingInWmPaint no background erase happens, so DrawMap must
            // fill the whole background itself.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Opaque, true);

            // Observing the collection lets load events be hooked as layers are added and unhooked
            // as they are removed or replaced.
            layers = new System.Collections.ObjectModel.ObservableCollection<Layer<Color, GdiPalette>>();
            layers.CollectionChanged += this.layersCollectionChanged;

            this.clickTimer = new System.Windows.Forms.Timer();
            // One second of idle pointer time before a hover is reported.
            this.clickTimer.Interval = 1000;
            this.clickTimer.Tick += clickTimerTick;

            // Matches the DefaultValue(true) declared on LabelsOnTop.
            this.labelsOnTop = true;
            this.BackColor = Color.White;
            this.panBehavior = new MovementTracker();
        }

        /// <summary>
        /// Keeps BeginLoad/EndLoad subscriptions in step with the collection. A Replace, such as
        /// the BaseMap setter assigning layers[0], supplies both lists, so the old layer is
        /// unhooked and the new one hooked.
        /// </summary>
        private void layersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Layer<Color, GdiPalette> item in e.OldItems)
                {
                    item.BeginLoad -= OnBeginLoad;
                    item.EndLoad -= OnEndLoad;
                }
            }
            if (e.NewItems != null)
            {
                foreach (Layer<Color, GdiPalette> item in e.NewItems)
                {
                    item.BeginLoad += OnBeginLoad;
                    item.EndLoad += OnEndLoad;
                }
            }
        }

        /// <summary>
        /// Refreshes the shared loading flag, then drops cached tiles only when no tile threads are
        /// reported running.
        /// </summary>
        protected virtual void OnBeginLoad(object sender, EventArgs e)
        {
            UpdateLoadingState();

            if (!RuntimePolicy.RunningThreads)
            {
                ClearCache();
            }
        }

        protected virtual void OnEndLoad(object sender, EventArgs e)
        {
            // Repaints so the data that finished loading becomes visible.
            Invalidate();
        }

        /// <summary>
        /// Map coordinate under the client's top-left corner, recorded on every paint so OnResize
        /// can keep that point in place.
        /// </summary>
        Point mapLocation;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
            // Computed before drawing, so it reflects the view state the frame is painted with.
            mapLocation = ClientToMap(System.Drawing.Point.Empty);
            DrawMap(e.Graphics, ClientRectangle, e.ClipRectangle);

            // The rubber band is drawn last, above the map and the labels.
            if (this.selectionRect != null)
                this.selectionRect.Draw(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus lets the control receive the mouse wheel events that drive zooming.
            Focus();

            // Pressing a button cancels any pending hover report.
            this.clickTimer.Stop();

            prevPoint = origin = e.Location;

            // A new press stops an inertia pan that is still running.
            if (panDecelarator != null)
                panDecelarator.Stop();

            // Velocity sampling starts fresh at the press point and time.
            this.panBehavior.Reset();
            initVal = new PointF(e.X, e.Y);
            initTicks = DateTime.Now.Ticks;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Rebuilt on every move, so a hover refers only to what is under the pointer now.
            this.lastHoverElement = null;

            if (layers.Count > 0)
            {
                Point p = ClientToMap(e.Location);
                if (p != null)
                {
                    // Every layer is hit-tested with the first layer's transform, the same one
                    // DrawLayer uses.
                    GdiTransform transform = new GdiTransform(Transform(layers[0]));
                    // Walks from the last layer (drawn on top) to the first. Each layer updates
                    // its own highlight, but lastHoverElement keeps only the first non-null hit,
                    // which is the topmost one.
                    for (int i = layers.Count - 1; i >= 0; i--)
                    {
                        Layer<Color, GdiPalette> layer = layers[i];
                        if (!layer.Visible)
                            continue;

                        MapElement hit = layer.HitTest(p, transform);
                        if (layer.EnableHighlight)
                        {
                            if (layer.Highlight(hit))
                                Invalidate();
                        }

                        if (this.lastHoverElement == null)
                            this.lastHoverElement = hit;
                    }
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                if (this.Behavior == Behavior.Pan)
                {
                    // Pans by the movement since the previous event, not since the press, so the
                    // shift accumulates step by step.
                    int dx = e.Location.X - prevPoint.X,
                        dy = e.Location.Y - prevPoint.Y;

                    shiftX += dx;
                    shiftY += dy;
                    prevPoint = e.Location;

                    // Street-layer labels are moved by the same pixel delta so they stay with
                    // their tiles.
                    foreach (var layer in Layers)
                        if (layer.Visible && layer is StreetMapLayer)
                            ((StreetMapLayer)layer).OffsetLabels(dx, dy);

                    long currTicks = DateTime.Now.Ticks;
                    Vector vec = new Vector(e.X - initVal.X, e.Y - initVal.Y);
                    // Elapsed time in DateTime ticks of 100 nanoseconds, paired with the pixel
                    // vector as one velocity sample.
                    double timeDelta = currTicks - initTicks;
                    initVal = new PointF(e.X, e.Y);
                    initTicks = currTicks;
                    this.panBehavior.AddSample(vec, timeDelta);
                }
                else if (this.Behavior == Behavior.Select)
                {
                    // The rubber band is created on the first move with the button down, anchored
                    // at that move's location.
                    if (this.selectionRect == null)
                        this.selectionRect = new RubberBandSelection(e.Location);
                    else
                        this.selectionRect.SetCurrent(e.Location);
                }

                // Runs for any behavior while the left button is held, so the view repaints and
                // ViewChanged fires even when neither Pan nor Select is active.
                Invalidate();
                OnViewChanged(EventArgs.Empty);
            }

            // start again timer if user stays idle
            this.clickTimer.Stop();

            // The timer restarts only when no button is pressed, so a hover fires after one second
            // without movement and never during a drag.
            if (e.Button == MouseButtons.None)
                this.clickTimer.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // return if there are no topmost layers
            if (layers.Count == 0)
                return;

            // A rubber-band release applies the map rectangle to every visible selectable layer
            // and returns, so it never raises a click.
            if (this.selectionRect != null)
            {
                Rect selection = GetMapBounds(this.selectionRect.GetRectangle());
                for (int i = layers.Count - 1; i >= 0; i--)
                {
                    Layer<Color, GdiPalette> layer = layers[i];
                    if (layer.Visible && layer.EnableSelection)
                    {
                        if (layer.Select(selection))
                            Invalidate();
                    }
                }
                this.selectionRect = null;
                return;
            }

            // don't iterate layers if the user is dragging the map
            if (DistPoints(e.Location, origin) >= 3)
            {
                // Inertia needs pan mode, the option enabled and enough samples; the release point
                // adds a final sample before the vector is computed.
                if (this.Behavior == Behavior.Pan && this.EnablePanAnimations && this.panBehavior.CanCalculate)
                {
                    this.panBehavior.AddSample(new Vector(e.X - initVal.X, e.Y - initVal.Y), DateTime.Now.Ticks - initTicks);
                    Vector vec = this.panBehavior.Calculate();
                    if (vec.Length > 0)
                    {
                        this.panDecelarator = new InertiaAnimator(this, vec);
                        this.panDecelarator.Start();
                    }
                }
                return;
            }

            Point mapPoint = ClientToMap(e.Location);
            if (mapPoint == null)
                return;

            // Click handling: the topmost visible layer with a hit wins and the loop stops there.
            GdiTransform transform = new GdiTransform(Transform(layers[0]));
            for (int i = layers.Count - 1; i >= 0; i--)
            {
                Layer<Color, GdiPalette> layer = layers[i];
                if (!layer.Visible)
                    continue;

                MapElement hit = layer.HitTest(mapPoint, transform);
                if (hit != null)
                {
                    if (layer.EnableSelection)
                    {
                        // Ctrl+click toggles the element in the layer's selection; a plain click
                        // selects it.
                        bool redraw = ((ModifierKeys & Keys.Control) == Keys.Control)
                            ? layer.Toggle(hit)
                            : layer.Select(hit);
                        if (redraw)
                            Invalidate();
                    }

                    // The click event is raised for the hit even when its layer does not allow
                    // selection.
                    RaiseMapElementClick(hit, e.Button);
                    return;
                }
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // return if there are no topmost layers
            if (layers.Count == 0)
                return;

            // Each wheel notch of 120 scales the zoom by 1.1 when rolling up and by 1/1.1 (about
            // 0.909) when rolling down. For example, zoom 2.0 with Delta 120 becomes 2.2.
            double delta = zoomFactor *
                (e.Delta > 0
                    ? 1.0f + e.Delta / 1200f
                    : 1.0f / (1.0f - e.Delta / 1200f));

            // Keeps the zoom between 0.05 and 20000 before it is applied around the pointer
            // position.
            delta = Math.Max(delta, 0.05);
            delta = Math.Min(delta, 20000f);

            SetZoomFactor(delta, e.Location);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // don't resize if there are no layers there
            if (layers.Count == 0)
                return;

            // Maps the recorded top-left map point through the transform at the new client size
            // and shifts it back to (0,0), so resizing keeps that corner fixed.
            if (mapLocation != null)
            {
                PointF mpCenterPoint = GdiCanvas.ToPointF(mapLocation);
                PointF after = GetOffset(Transform(layers[0]), mpCenterPoint);

                shiftX -= after.X;
                shiftY -= after.Y;
            }

            //clear cache for the layers
            foreach (var layer in layers)
                layer.ClearCache();

            //clear cache for the view
            ClearCache();
        }

        /// <summary>
        /// Zooms while keeping the map point under pivotPoint fixed on screen. If the pivot is
        /// (100,50) and the new zoom moves that map point to (130,70), the shift is reduced by
        /// (30,20) so the point returns to (100,50).
        /// </summary>
        public void SetZoomFactor(double zoomFactor, System.Drawing.Point pivotPoint)
        {
            // The map point under the pivot must be read with the old zoom, before the field
            // changes.
            PointF before = GetOffset(GetInverseTransform(), pivotPoint);

            this.zoomFactor = zoomFactor;

            // return if there are no topmost layers
            if (layers.Count == 0)
                return;

            PointF after = GetOffset(Transform(layers[0]), before);
            foreach (var layer in layers)
                layer.ClearCache();

            // Shift is the last step of the transform, so the pixel error can be subtracted from
            // it directly.
            shiftX -= after.X - pivotPoint.X;
            shiftY -= after.Y - pivotPoint.Y;

            Invalidate();
            OnZoomLevelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Scrolls the view so that the specified point is at the center.
        /// </summary>
        public void ScrollTo(Point point)
        {
            // Y is passed as latitude and X as longitude, so the point is rebuilt with the same
            // coordinates.
            ScrollTo(point.Y, point.X);
        }

        /// <summary>
        /// Scrolls the view so that the point with specified coordinates is at the center.
        /// </summary>
        public void ScrollTo(double latitude, double longitude)
        {
            // return if there are no layers
            if (layers.Count == 0)
                return;

            // Moves the point's current client position onto the client center by changing only
            // the shift.
            System.Drawing.Point center = new System.Drawing.Point(ClientRectangle.Width / 2, ClientRectangle.Height / 2);
            System.Drawing.Point mapLocation = MapToClient(new Point(longitude, latitude));

            shiftX -= mapLocation.X - center.X;
            shiftY -= mapLocation.Y - center.Y;

            Invalidate();
        }

        /// <summary>
        /// Fires at most once per idle period: it reports the remembered element if there is one
        /// and then stops the timer.
        /// </summary>
        void clickTimerTick(object sender, EventArgs e)
        {
            if (this.lastHoverElement != null)
            {
                RaiseMapElementHover(this.lastHoverElement);
            }

            this.clickTimer.Stop();
        }

        /// <summary>
        /// Applies a matrix to a single point; an integer and a float overload share this approach.
        /// </summary>
        PointF GetOffset(System.Drawing.Drawing2D.Matrix matrix, System.Drawing.Point p)
        {
            PointF[] ptf = { new PointF(p.X, p.Y) };
            matrix.TransformPoints(ptf);
            return ptf[0];
        }

        PointF GetOffset(System.Drawing.Drawing2D.Matrix matrix, PointF p)
        {
            PointF[] ptf = { p };
            matrix.TransformPoints(ptf);
            return ptf[0];
        }

        int DistPoints(System.Drawing.Point p, System.Drawing.Point q)
        {
            int dx = p.X - q.X, dy = p.Y - q.Y;
            // The distance is truncated, so a move of (2,2), about 2.83 pixels, counts as 2 and
            // still registers as a click.
            return (int)Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Renders the image.
        /// </summary>
        /// <returns>A Bitmap containing the image of the rendered map.</returns>
        public Bitmap CreateImage()
        {
            // Renders at the control's current client size.
            return CreateImage(ClientRectangle.Size);
        }

        /// <summary>
        /// Renders the image with the specified size.
        /// </summary>
        public Bitmap CreateImage(Size size)
        {
            Bitmap img = new Bitmap(size.Width, size.Height);
            var grfx = Graphics.FromImage(img);
            var rect = new Rectangle(new System.Drawing.Point(0, 0), size);
            DrawMap(grfx, rect, rect);
            grfx.Dispose();

            return img;
        }

        void DrawMap(Graphics g, Rectangle bounds, Rectangle clipBounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            SolidBrush backgBrush = new SolidBrush(BackColor);
            // The fill always covers bounds, which may be a different image size than the control.
            g.FillRectangle(backgBrush, bounds);
            backgBrush.Dispose();

            // Layers are painted in collection order, so the first layer is at the bottom. Street
            // layers go through the tile cache; all other layers are drawn directly.
            foreach (Layer<Color, GdiPalette> layer in layers)
            {
                if (!layer.Visible)
                    continue;

                // Prerender layers
                if (layer is StreetMapLayer)
                {
                    DrawStreetLayer((StreetMapLayer)layer, g, bounds, clipBounds);
                }
                else
                {
                    DrawLayer(layer, g, bounds, clipBounds);
                }
            }

            // With labels on top, all labels are drawn in a second pass after every layer's
            // geometry, so no geometry covers them.
            if (this.labelsOnTop)
                foreach (Layer<Color, GdiPalette> layer in layers)
                    if (layer.Visible)
                        DrawLayerLabels(layer, g, bounds, clipBounds);

            // The license is checked on every paint outside the designer; a key added later takes
            // effect on the next repaint.
            if (!this.IsLicensed && !this.IsDesignMode)
            {
                Font font = new Font("Courier", 10);
                g.DrawString("Mapping.WinForms version is not activated.", font, Brushes.Red, 2, 2);
                font.Dispose();
            }
        }

        void DrawLayer(Layer<Color, GdiPalette> layer, Graphics g, Rectangle bounds, Rectangle clipBounds)
        {
            // While IZoomTarget.IsDrawing is set, the canvas is offset by the control's location
            // within its parent.
            GdiCanvas canvas = new GdiCanvas(g, isDrawing ? this.Bounds.Location : new System.Drawing.Point(0, 0));
            // Non-street layers share the first layer's transform, so they line up with the base
            // map.
            canvas.Transform = this.Transform(layers[0], bounds);
            // The Graphics transform is set only to compute the visible map rectangle and is reset
            // at once, since drawing goes through the canvas transform.
            g.Transform = canvas.Transform;
            Rect screenClipRect = GetTransformedClip(g, clipBounds);
            g.ResetTransform();
            layer.Draw(canvas, screenClipRect);
            // Without labels on top, each layer's labels are drawn right after its own geometry.
            if (!this.LabelsOnTop)
                layer.DrawLabels(canvas, screenClipRect);
        }

        void DrawLayerLabels(Layer<Color, GdiPalette> layer, Graphics g, Rectangle bounds, Rectangle clipBounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;

            GdiCanvas canvas = new GdiCanvas(g, isDrawing ? this.Bounds.Location : new System.Drawing.Point(0, 0));

            // Like DrawLayer, labels are drawn with the first layer's transform. Street layers use
            // their own transform, matching their tiles.
            canvas.Transform = this.Transform(layer is StreetMapLayer ? layer : layers[0], bounds);
            g.Transform = canvas.Transform;
            Rect screenClipRect = GetTransformedClip(g, clipBounds);
            g.ResetTransform();

            // The canvas receives the current zoom so label drawing can depend on it.
            canvas.ZoomFactor = this.zoomFactor;
            layer.DrawLabels(canvas, screenClipRect);
        }

        void DrawStreetLayer(StreetMapLayer layer, Graphics g, Rectangle bounds, Rectangle clipBounds)
        {
            this.imagesAreUpToDate = false;
            if (imagesCache == null)
                imagesCache = new Dictionary<ItemSnapshot, Bitmap>();

            PruneTileCache(TimeSpan.FromSeconds(10));

            // The tile grid is widened by ceil(|shift| / tile size) tiles on both sides. With
            // 800-wide tiles and shiftX = -1000, the offset is -2, so with one column j runs from
            // -2 to 2 and tile j = 1 lands at x = -200.
            int imgOffsetY = -(int)Math.Ceiling((float)Math.Abs(shiftY) /
                this.TileSize.Height);
            int imgOffsetX = -(int)Math.Ceiling((float)Math.Abs(shiftX) /
                this.TileSize.Width);
            int rows = (int)Math.Ceiling((float)bounds.Height / (float)TileSize.Height);
            int columns = (int)Math.Ceiling((float)bounds.Width / (float)TileSize.Width);
            for (int i = imgOffsetY; i < rows - imgOffsetY; i++)
            {
                for (int j = imgOffsetX; j < columns - imgOffsetX; j++)
                {
                    // Each tile's screen position is its grid cell plus the current shift; the
                    // tile bitmap itself is rendered without the shift.
                    System.Drawing.Point drawP = new System.Drawing.Point(
                        (int)Math.Floor(TileSize.Width * j + (float)shiftX),
                        (int)Math.Floor(TileSize.Height * i + (float)shiftY));

                    Rectangle drawRect = new Rectangle(drawP, TileSize);

                    // Only tiles that overlap the target rectangle are looked up or requested.
                    if (drawRect.IntersectsWith(bounds))
                    {
                        // The key records the layer's index, current zoom, grid cell, clip
                        // rectangle and creation time.
                        ItemSnapshot cacheKey = new ItemSnapshot(
                            Layers.IndexOf(layer),
                            this.zoomFactor,
                            i,
                            j,
                            clipBounds,
                            DateTime.Now);

                        if (!imagesCache.ContainsKey(cacheKey))
                        {
                            // A null placeholder marks the request so later paints do not start
                            // another thread for the same tile.
                            imagesCache.Add(cacheKey, null);

                            if (!imagesAreUpToDate)
                                InvokeRenderThread(this, cacheKey);
                        }

                        if (imagesCache[cacheKey] != null)
                        {
                            // A tile is drawn only once its bitmap has arrived; until then the
                            // background shows through.
                            g.DrawImage(imagesCache[cacheKey], drawP);

                            Bitmap bmp = imagesCache[cacheKey];

                            // The entry is removed, restamped and added back, rather than changing
                            // its key while it is stored, so pruning sees the tile as recently
                            // used.
                            imagesCache.Remove(cacheKey);

                            cacheKey.Timestamp = DateTime.Now;
                            imagesCache.Add(cacheKey, bmp);
                        }
                    }
                }
            }

            // With labels on top, DrawMap draws this layer's labels in its final pass instead.
            if (!LabelsOnTop)
                DrawLayerLabels(layer, g, bounds, clipBounds);
        }

        internal void UpdateLoadingState()
        {
            // The volatile read gets the current count as updated by the UI thread and by skipping
            // worker threads.
            RuntimePolicy.RunningThreads = Thread.VolatileRead(ref LoadingThreadCount) > 0;
        }

        private Thread InvokeRenderThread(MapView view, ItemSnapshot key)
        {
            // Each tile gets its own new thread; the count rises once the thread has started.
            Thread renderThread = new Thread(delegate ()
            {
                DrawTile(view, key);
            });
            renderThread.Start();

            Interlocked.Increment(ref LoadingThreadCount);
            UpdateLoadingState();

            return renderThread;
        }

        private static void DrawTile(MapView view, ItemSnapshot key)
        {
            // The tile rectangle is built from the key's Priority and Rank, multiplied by the tile
            // width and height. Key.Id selects the layer and key.Bounds serves as the clip.
            if (!view.imagesAreUpToDate)
            {
                Rectangle rect = new Rectangle(
                    key.Priority * view.TileSize.Width,
                    key.Rank * view.TileSize.Height,
                    view.TileSize.Width,
                    view.TileSize.Height);
                var img = view.RenderTile(view.ClientRectangle, key.Bounds, rect, view.Layers[key.Id]);

                // Invoke blocks this worker until RenderingComplete has run on the UI thread,
                // which also owns the cache dictionary.
                view.Invoke(new TileRenderedHandler(view.RenderingComplete), new Object[] { view, key, img });
            }
            else
            {
                // Nothing is rendered in this case, so only the thread count is released.
                Interlocked.Decrement(ref LoadingThreadCount);
            }
        }

        private delegate void TileRenderedHandler(MapView view, ItemSnapshot key, Bitmap img);

        private Bitmap RenderTile(Rectangle bounds, Rectangle clipBounds, Rectangle tileRect, Layer<Color, GdiPalette> tileLayer)
        {
            Bitmap img = new Bitmap(tileRect.Width, tileRect.Height);

            var grfx = Graphics.FromImage(img);
            grfx.SmoothingMode = SmoothingMode.AntiAlias;
            GdiCanvas canvas = new GdiCanvas(grfx, isDrawing ? this.Bounds.Location : new System.Drawing.Point(0, 0));
            // Passing tileRect makes Transform translate by the tile's origin instead of the view
            // shift, so the bitmap holds that cell of the unshifted map. The street layer uses its
            // own transform here, not the first layer's.
            canvas.Transform = this.Transform(tileLayer, bounds, tileRect);

            grfx.Transform = canvas.Transform;
            Rect screenClipRect = GetTransformedClip(grfx, clipBounds);
            grfx.ResetTransform();

            canvas.ZoomFactor = this.zoomFactor;
            tileLayer.Draw(canvas, screenClipRect);

            grfx.ResetTransform();

            return img;
        }

        /// <summary>
        /// Runs on the UI thread. The indexer stores the bitmap even if pruning or clearing has
        /// already dropped the placeholder; the count is then released and a repaint draws the
        /// tile.
        /// </summary>
        private void RenderingComplete(MapView view, ItemSnapshot key, Bitmap img)
        {
            imagesCache[key] = img;

            Interlocked.Decrement(ref LoadingThreadCount);
            UpdateLoadingState();

            view.Invalidate();
        }

        /// <summary>
        /// Disposes every delivered bitmap, skipping pending null placeholders, and starts an empty
        /// cache.
        /// </summary>
        public void ClearCache()
        {
            //clear images cache
            if (imagesCache != null)
                foreach (Bitmap bmp in imagesCache.Values)
                    if (bmp != null)
                        bmp.Dispose();
            imagesCache = new Dictionary<ItemSnapshot, Bitmap>();
            imagesAreUpToDate = true;
        }

        /// <summary>
        /// Builds a new dictionary from entries stamped after the cutoff. Older bitmaps are
        /// disposed; older placeholders are simply dropped.
        /// </summary>
        internal void PruneTileCache(TimeSpan dateDiff)
        {
            DateTime cutoff = DateTime.Now - dateDiff;
            var kept = new Dictionary<ItemSnapshot, Bitmap>();
            foreach (var x in imagesCache)
                if (x.Key.Timestamp > cutoff)
                    kept.Add(x.Key, x.Value);
                else if (x.Value != null)
                    x.Value.Dispose();
            imagesCache = kept;
        }

        internal Size TileSize
        {
            get
            {
                // Splits the client area into the fewest equal tiles no larger than MaxImageSize.
                // A width of 1000 with a maximum of 300 gives ceil(3.33) = 4 columns, each 250
                // wide.
                if (!this.MaxImageSize.IsEmpty)
                    return new Size(
                        ClientRectangle.Width / (int)Math.Ceiling(((double)ClientRectangle.Width / (double)this.MaxImageSize.Width)),
                        ClientRectangle.Height / (int)Math.Ceiling(((double)ClientRectangle.Height / (double)this.MaxImageSize.Height)));
                else
                    return ClientRectangle.Size;
            }
        }

        internal Rect GetTransformedClip(Graphics graphics, Rectangle clipBounds)
        {
            // The clip corners keep client order, and with the flipped Y axis the first corner has
            // the larger map Y.
            PointF screen1 = new PointF(clipBounds.Left, clipBounds.Top);
            PointF screen2 = new PointF(clipBounds.Right, clipBounds.Bottom);
            PointF[] screenPoints = new PointF[] { screen1, screen2 };

            // transform from physical to world, through the inverted world transform (Mono's
            // libgdiplus leaves Graphics.TransformPoints between coordinate spaces undone)
            Matrix deviceToWorld = graphics.Transform;
            deviceToWorld.Invert();
            deviceToWorld.TransformPoints(screenPoints);
            screen1 = screenPoints[0];
            screen2 = screenPoints[1];

            return new Rect(GdiCanvas.ToPoint(screen1), GdiCanvas.ToPoint(screen2));
        }

        /// <summary>
        /// Calculates transformation matrix for the topmost layer.
        /// </summary>
        public Matrix Transform()
        {
            // Without layers there is no bounding box to fit, so the identity matrix is returned.
            if (layers.Count == 0)
                return new Matrix();
            return Transform(layers[0], this.ClientRectangle);
        }

        /// <summary>
        /// Calculates transformation matrix for the given layer.
        /// </summary>
        public Matrix Transform(Layer<Color, GdiPalette> layer)
        {
            return Transform(layer, this.ClientRectangle);
        }

        Matrix Transform(Layer<Color, GdiPalette> layer, Rectangle bounds)
        {
            return Transform(layer, bounds, Rectangle.Empty);
        }

        Matrix Transform(Layer<Color, GdiPalette> layer, Rectangle bounds, Rectangle offsetRect)
        {
            // GDI+ matrix calls prepend by default, so a point goes through these steps in reverse
            // order: centre on the box, fit with Y flipped, move to the middle of bounds, apply
            // zoomFactor, then shift or tile offset.
            Matrix matrix = new Matrix();
            if (offsetRect != Rectangle.Empty)
            {
                matrix.Translate(-offsetRect.X, -offsetRect.Y);
            }
            else
            {
                matrix.Translate((float)this.shiftX, (float)this.shiftY);
            }
            matrix.Scale((float)zoomFactor, (float)zoomFactor);

            Rect mapBounds = layer.BoundingBox;
            // The fit leaves one pixel on each side. With bounds 402x202 and a box from (0,0) to
            // (100,50), both ratios are 4, and the corner (100,50) maps to (401,1) at zoom 1 with
            // no shift.
            double fitx = Math.Max(bounds.Width - 2, 1) / mapBounds.Width;
            double fity = Math.Max(bounds.Height - 2, 1) / mapBounds.Height;
            float zoom = (float)Math.Min(fitx, fity);

            int w = bounds.Width / 2, h = bounds.Height / 2;
            float x = (float)(mapBounds.XMin + mapBounds.XMax) / 2;
            float y = (float)(mapBounds.YMin + mapBounds.YMax) / 2;

            matrix.Translate(w, h);
            // Negating Y makes map Y grow upward on screen.
            matrix.Scale(zoom, -zoom);
            matrix.Translate(-x, -y);

            return matrix;
        }

        /// <summary>
        /// Calculates the inverse transformation for the topmost layer.
        /// </summary>
        private Matrix GetInverseTransform()
        {
            // return if there are no topmost layers
            if (layers.Count == 0)
                return new Matrix();

            // Used to go from client pixels back to map coordinates for the first layer.
            Matrix inverse = Transform(layers[0]);
            inverse.Invert();
            return inverse;
        }

        /// <summary>
        /// Converts a point in device coordinates to a point in map coordinates.
        /// </summary>
        public Point ClientToMap(System.Drawing.Point point)
        {
            Matrix mapTransform = GetInverseTransform();
            PointF[] ptf = { new PointF(point.X, point.Y) };
            mapTransform.TransformPoints(ptf);
            return GdiCanvas.ToPoint(ptf[0]);
        }

        /// <summary>
        /// Converts a point in map coordinates to a point in device coordinates.
        /// </summary>
        public System.Drawing.Point MapToClient(Point point)
        {
            Matrix mapTransform = Transform();
            PointF[] ptf = { GdiCanvas.ToPointF(point) };
            mapTransform.TransformPoints(ptf);
            // Casting to int truncates toward zero rather than rounding.
            return new System.Drawing.Point((int)ptf[0].X, (int)ptf[0].Y);
        }

        private EventHandler<MapEventArgs> mapElementClick;

        /// <summary>
        /// Raised when the user clicks a map element.
        /// </summary>
        [Category("Map")]
        [Description("Raised when the user clicks a map element.")]
        public event EventHandler<MapEventArgs> MapElementClick
        {
            // Handlers are kept in a private delegate field that OnMapElementClick calls.
            add { mapElementClick += value; }
            remove { mapElementClick -= value; }
        }

        private EventHandler<MapEventArgs> mapElementHover;

        /// <summary>
        /// Raised when the mouse pointer rests over a map element.
        /// </summary>
        [Category("Map")]
        [Description("Raised when the mouse pointer rests over a map element.")]
        public event EventHandler<MapEventArgs> MapElementHover
        {
            add { mapElementHover += value; }
            remove { mapElementHover -= value; }
        }

        protected virtual void OnMapElementClick(MapEventArgs e)
        {
            if (mapElementClick != null) mapElementClick(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MapElementClick">MapElementClick</see> event for a given <see cref="MapElement">MapElement</see>
        /// with MouseEventArgs.
        /// </summary>
        /// <param name="mapElement">The map element clicked.</param>
        /// <param name="button">The mouse button used to click on the element.</param>
        public void RaiseMapElementClick(MapElement mapElement, MouseButtons button)
        {
            OnMapElementClick(new MapEventArgs(mapElement, button));
        }

        protected virtual void OnMapElementHover(MapEventArgs e)
        {
            if (mapElementHover != null) mapElementHover(this, e);
        }

        /// <summary>
        /// Raises the <see cref="MapElementHover">MapElementHover</see> event for a given <see cref="MapElement">MapElement</see>.
        /// </summary>
        /// <param name="mapElement">The map element under the mouse pointer.</param>
        public void RaiseMapElementHover(MapElement mapElement)
        {
            // Hover events always carry MouseButtons.None.
            OnMapElementHover(new MapEventArgs(mapElement, MouseButtons.None));
        }

        // data

        /// <summary>
        /// Gets or sets the Map that will be displayed of this view.
        /// </summary>
        [Category("Data")]
        [Description("The Map that should be displayed in the first layer.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Map BaseMap
        {
            get
            {
                // return null if there are no layers
                if (layers.Count == 0)
                    return null;

                // Only a MapLayer in the first position counts as the base map; any other layer
                // type gives null.
                MapLayer layer = layers[0] as MapLayer;
                if (layer == null)
                    return null;

                return layer.Map;
            }
            set
            {
                // Any different value replaces layer 0 with a new MapLayer, whatever type it had,
                // or adds it when there are no layers.
                if (value != BaseMap)
                {
                    MapLayer layer = new MapLayer();
                    layer.Map = value;

                    if (layers.Count == 0)
                        layers.Add(layer);
                    else
                        layers[0] = layer;

                    Invalidate();
                    OnViewChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the Map Layers that should be displayed in this view.
        /// </summary>
        [Category("Data")]
        [Description("A list of Layer objects rendered together in the map view.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.ObjectModel.ObservableCollection<Layer<Color, GdiPalette>> Layers
        {
            get { return layers; }
        }

        bool labelsOnTop;

        // Appearance

        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Specifies if labels of map elements should be drawn after rendering all layers.")]
        public bool LabelsOnTop
        {
            get { return labelsOnTop; }
            set { labelsOnTop = value; }
        }


        double zoomFactor = 1.0f;

        [Category("Appearance")]
        [DefaultValue(1.0)]
        [Description("Specifies the current zoom level.")]
        public double ZoomFactor
        {
            get { return zoomFactor; }
            set
            {
                // Zooms around the center of the client area.
                if (value != this.zoomFactor)
                {
                    Rectangle r = ClientRectangle;
                    System.Drawing.Point p = new System.Drawing.Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                    SetZoomFactor(value, p);
                }
            }
        }

        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor 
        {
            get { return base.BackColor; }
            set{base.BackColor = value; }
        }

        Behavior mouseBehavior;

        public Behavior Behavior
        {
            get { return mouseBehavior; }
            set { mouseBehavior = value; }
        }

        internal bool IsLicensed
        {
            get
            {
                // The assembly must carry a ReleaseDateAttribute, because the first match is read
                // without checking.
                object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(ReleaseDateAttribute), false);
                DateTime releaseDate = ((ReleaseDateAttribute)objects[0]).ToDateTime();

                string[] namespaces = new string[]
                {
                    "IxvoTran.Mapping.WinForms",
                    StringResources.Lookup(18192),
                };
                // Valid only when the license manager accepts a key for the release date and one
                // of the listed namespaces.
                return
                    IxvoTran.Licensing.LicenseManager.CheckLicense(
                        releaseDate,
                        namespaces) == KeyValidity.Valid;
            }
        }

        internal bool IsDesignMode
        {
            get { return isDesignMode; }
        }

        string licenseKey;

        [Description("The license key of the control.")]
        [DefaultValue("")]
        public string LicenseKey
        {
            get { return licenseKey; }
            set
            {
                // Setting the same key again does nothing; any other value is registered with the
                // license manager.
                if (licenseKey == value)
                    return;

                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        bool enablePanAnimations;

        [Category("Appearance")]
        [DefaultValue(false)]
        [Description("Specifies whether the view will apply inertia to pan interactions.")]
        public bool EnablePanAnimations
        {
            get { return enablePanAnimations; }
            set { enablePanAnimations = value; }
        }

        internal Rect GetMapBounds(Rectangle rectangle)
        {
            // Converts a client rectangle, such as the rubber band, into map coordinates through
            // the first layer's inverse transform.
            Matrix transform = GetInverseTransform();
            PointF[] ptf =
            {
                new PointF(rectangle.Left, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom)
            };
            transform.TransformPoints(ptf);
            return new Rect(GdiCanvas.ToPoint(ptf[0]), GdiCanvas.ToPoint(ptf[1]));
        }

        void IZoomTarget.SetZoomLevel(float zoom)
        {
            // Zoom levels are percentages: 150 sets ZoomFactor 1.5. Values of zero or less are
            // ignored, and Refresh repaints at once.
            if (zoom > 0)
            {
                this.ZoomFactor = zoom / 100.0f;
                this.Refresh();
            }
        }

        float IZoomTarget.GetZoomLevel()
        {
            return (float)(ZoomFactor * 100.0f);
        }

        void IZoomTarget.SetScrollX(float offset)
        {
            // Sets the raw pixel shift directly, without the ViewChanged event.
            shiftX = offset;
            Invalidate();
        }

        float IZoomTarget.GetScrollX()
        {
            return (float)shiftX;
        }

        void IZoomTarget.SetScrollY(float offset)
        {
            shiftY = offset;
            Invalidate();
        }

        float IZoomTarget.GetScrollY()
        {
            return (float)shiftY;
        }

        void IZoomTarget.ScrollTo(float x, float y)
        {
            // The floats are passed in the order (x, y) to the overload's (latitude, longitude)
            // parameters.
            this.ScrollTo(x, y);
        }

        /// <summary>
        /// When true, canvases are offset by the control's location within its parent.
        /// </summary>
        bool isDrawing;
        bool IZoomTarget.IsDrawing
        {
            get
            {
                return isDrawing;
            }
            set
            {
                isDrawing = value;
            }
        }

        private void OnZoomLevelChanged(EventArgs e)
        {
            if (zoomLevelChanged != null)
                zoomLevelChanged(this, e);
        }

        private void OnViewChanged(EventArgs e)
        {
            // The extra synchronous Refresh happens only when there are subscribers, so they see
            // the repainted view immediately.
            if (viewChanged != null)
            {
                viewChanged(this, e);
                this.Refresh();
            }
        }

        void IMapPannable.Pan(Vector shift)
        {
            // Applies a pixel shift the same way a drag step does, including the street-layer
            // label offset.
            double dx = shift.X, dy = shift.Y;
            this.shiftX += dx;
            this.shiftY += dy;

            foreach (var layer in Layers)
                if (layer.Visible && layer is StreetMapLayer)
                    ((StreetMapLayer)layer).OffsetLabels(dx, dy);

            Invalidate();
            OnViewChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Both of these events can be subscribed to only through the IZoomTarget interface.
        /// </summary>
        private event EventHandler zoomLevelChanged;
        event EventHandler IZoomTarget.ZoomLevelChanged
        {
            add { zoomLevelChanged += value; }
            remove { zoomLevelChanged -= value; }
        }

        private event EventHandler viewChanged;
        event EventHandler IZoomTarget.ViewChanged
        {
            add { viewChanged += value; }
            remove { viewChanged -= value; }
        }
    }
}
