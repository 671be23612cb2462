/*
 * Renders one map layer as WPF elements by acting as the canvas that the layer draws itself into.
 * The layer calls back the Draw and Fill methods, and each one builds a shape, text block or image
 * and adds it to whichever child collection `_container` currently points at. Redraw clears the
 * templated panel and gives it a transform that flips and shifts map coordinates. It then has the
 * layer draw, and draws highlights into a separate canvas placed last. Line widths, markers, fonts
 * and images are scaled by a cached map-units-per-pixel value so they keep a fixed on-screen size.
 * A static dictionary, kept up to date by the Layer property's change callback, finds the
 * presenter for each layer.
 */
using IxvoTran.Mapping;
namespace IxvoTran.Mapping.Wpf

{
    /// <summary>
    /// Colours, text alignment and the clip set by earlier calls are read by later draw calls, so
    /// the layer must call the Set methods before the draw calls they are meant to affect.
    /// </summary>
    public class LayerPresenter : System.Windows.Controls.Control, ICanvasWithPalette<System.Windows.Media.Color>, IxvoTran.Mapping.ICanvas {
        
        /// <summary>
        /// Registered in the static constructor with a null default; every change of value runs
        /// OnLayerChanged.
        /// </summary>
        public static System.Windows.DependencyProperty LayerProperty;
        
        /// <summary>
        /// The template part named PART_Canvas, or null until OnApplyTemplate finds a Panel by that
        /// name; Redraw, ResetHighlights and UpdateStrokeSizes return at once while it is null.
        /// </summary>
        private System.Windows.Controls.Panel canvas;
        
        /// <summary>
        /// Target of every Draw method; Redraw, RedrawHighlights, PrepareCanvas and
        /// OnDecorationsChanged switch it between the main canvas and the highlight canvas, so it
        /// must point at the right one before the layer draws.
        /// </summary>
        private System.Windows.Controls.UIElementCollection _container;
        
        /// <summary>
        /// Holds the highlight elements; it is added to the main canvas only when it has children.
        /// </summary>
        private System.Windows.Controls.Canvas highlightCanvas = new System.Windows.Controls.Canvas();
        
        private System.Windows.Media.Color fillColor = System.Windows.Media.Color.FromArgb(255, 255, 255, 255);
        
        private System.Windows.Media.Color lineColor = System.Windows.Media.Color.FromArgb(255, 0, 0, 0);
        
        /// <summary>
        /// Replaced with Layer.Palette on every Redraw; SetLineColor and SetHighlightColor read it.
        /// </summary>
        private IPalette<System.Windows.Media.Color> _palette;
        
        private IxvoTran.Mapping.TextAlignment alignmentX = IxvoTran.Mapping.TextAlignment.Center;
        
        private IxvoTran.Mapping.TextAlignment alignmentY = IxvoTran.Mapping.TextAlignment.Center;
        
        /// <summary>
        /// Map units per screen pixel; NaN means not yet computed, and GetPixelSize fills it on the
        /// next call.
        /// </summary>
        private double pixelSize = double.NaN;
        
        /// <summary>
        /// Rings to cut out of later filled polygons; null means no clip, and rings accumulate
        /// until ResetClip.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>> clipPolygon;
        
        /// <summary>
        /// One entry per layer; the indexer overwrites, so the presenter most recently given a
        /// layer is the one stored for it.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>, IxvoTran.Mapping.Wpf.LayerPresenter> PresenterByLayer;
        
        static LayerPresenter() {
            LayerPresenter.LayerProperty = System.Windows.DependencyProperty.Register(@"Layer", typeof(IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>), typeof(IxvoTran.Mapping.Wpf.LayerPresenter), new System.Windows.PropertyMetadata(((object)(null)), new System.Windows.PropertyChangedCallback(IxvoTran.Mapping.Wpf.LayerPresenter.OnLayerChanged)));
            LayerPresenter.PresenterByLayer = new System.Collections.Generic.Dictionary<IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>, IxvoTran.Mapping.Wpf.LayerPresenter>();
            // Makes WPF look up the default style keyed by this type, whose template is expected
            // to supply PART_Canvas.
            System.Windows.FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(IxvoTran.Mapping.Wpf.LayerPresenter), new System.Windows.FrameworkPropertyMetadata(typeof(IxvoTran.Mapping.Wpf.LayerPresenter)));
        }
        public LayerPresenter() {
        }
        
        public IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette> Layer {
            get {
                return ((IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>)(this.GetValue(IxvoTran.Mapping.Wpf.LayerPresenter.LayerProperty)));
            }
            set {
                this.SetValue(IxvoTran.Mapping.Wpf.LayerPresenter.LayerProperty, value);
            }
        }
        
        /// <summary>
        /// Detaches from the old layer before redrawing, then registers and subscribes for the new
        /// one; inside this callback Layer already returns the new value, so Redraw draws the new
        /// layer.
        /// </summary>
        private static void OnLayerChanged(System.Windows.DependencyObject dependencyObject, System.Windows.DependencyPropertyChangedEventArgs e) {
            IxvoTran.Mapping.Wpf.LayerPresenter layerPresenter = ((IxvoTran.Mapping.Wpf.LayerPresenter)(dependencyObject));
            if ((e.OldValue != null)) {
                if (IxvoTran.Mapping.Wpf.LayerPresenter.PresenterByLayer.ContainsKey(((IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>)(e.OldValue)))) {
                    IxvoTran.Mapping.Wpf.LayerPresenter.PresenterByLayer.Remove(((IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>)(e.OldValue)));
                }
                IxvoTran.Mapping.DecorationLayer oldDecoLayer = (e.OldValue as IxvoTran.Mapping.DecorationLayer);
                // The core's Decorations list notifies only where it is an observable collection.
                if ((oldDecoLayer != null) && (oldDecoLayer.Decorations is System.Collections.Specialized.INotifyCollectionChanged)) {
                    ((System.Collections.Specialized.INotifyCollectionChanged)(oldDecoLayer.Decorations)).CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(layerPresenter.OnDecorationsChanged);
                }
            }
            // Runs after the old subscription is dropped, so a late change to the old layer's
            // decorations no longer reaches this presenter.
            layerPresenter.Invalidate();
            if ((e.NewValue != null)) {
                LayerPresenter.PresenterByLayer[((IxvoTran.Mapping.Layer<System.Windows.Media.Color, XamlPalette>)(e.NewValue))] = layerPresenter;
            }
            IxvoTran.Mapping.DecorationLayer decoLayer = (e.NewValue as IxvoTran.Mapping.DecorationLayer);
            // Subscribes only when the decoration list raises change events; other lists are drawn
            // once and not tracked.
            if ((decoLayer != null) && (decoLayer.Decorations is System.Collections.Specialized.INotifyCollectionChanged)) {
                ((System.Collections.Specialized.INotifyCollectionChanged)(decoLayer.Decorations)).CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(layerPresenter.OnDecorationsChanged);
            }
        }
        
        /// <summary>
        /// Elements are not linked back to their decorations, so a Reset or any change with removed
        /// items (Remove, Replace, Move) triggers a full Redraw, which also draws the new items.
        /// Pure additions are drawn one by one. For example, replacing one decoration has one old
        /// item, so it takes the first branch and is not drawn twice.
        /// </summary>
        private void OnDecorationsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            if ((e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset) || ((e.OldItems != null) 
                        && (e.OldItems.Count > 0))) {
                // if decorations removed, redraw the whole layer
                this.Redraw();
                // The map view is told to refresh after either kind of change.
                IxvoTran.Mapping.Wpf.MapView mapView = this.MapView;
                if ((mapView != null)) {
                    mapView.InvalidateMap();
                }
                return;
            }
            if ((e.NewItems != null)) {
                // if decorations added, draw them immediately
                if ((canvas != null)) {
                    // The container may still point at the highlight canvas from the last
                    // RedrawHighlights, so it is reset before the layer draws.
                    this._container = canvas.Children;
                    foreach (IxvoTran.Mapping.Decoration decoration in e.NewItems) {
                        // The layer calls back into this presenter's Draw methods using the
                        // colours and alignment left by earlier calls.
                        this.Layer.Draw(decoration, this);
                    }
                    // The highlight canvas is moved back to the end so it stays on top.
                    if (canvas.Children.Contains(highlightCanvas)) {
                        canvas.Children.Remove(highlightCanvas);
                        canvas.Children.Add(highlightCanvas);
                    }
                }
                IxvoTran.Mapping.Wpf.MapView mapView = this.MapView;
                if ((mapView != null)) {
                    mapView.InvalidateMap();
                }
            }
        }
        
        private void Invalidate() {
            this.Redraw();
        }
        
        /// <summary>
        /// The canvas exists only from this point on, so a layer assigned before the template was
        /// applied is drawn here.
        /// </summary>
        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            this.canvas = (this.GetTemplateChild("PART_Canvas") as System.Windows.Controls.Panel);
            this.Redraw();
        }
        
        /// <summary>
        /// Walks up the visual tree on each call and stops at the first MapView; returns null when
        /// the control is not inside one or not yet in a visual tree.
        /// </summary>
        private IxvoTran.Mapping.Wpf.MapView MapView {
            get {
                System.Windows.DependencyObject parent = this;
                do {
                    parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
                    if ((parent == null)) {
                        break;
                    }
                }
                while (!(parent is IxvoTran.Mapping.Wpf.MapView));
                return (parent as IxvoTran.Mapping.Wpf.MapView);
            }
        }
        
        /// <summary>
        /// Inside a map view, every presenter uses the view's base bounds, so their transforms
        /// match; outside one, the layer's own bounding box is used.
        /// </summary>
        private IxvoTran.Mapping.Rect BaseBounds {
            get {
                IxvoTran.Mapping.Wpf.MapView mapView = this.MapView;
                if ((mapView != null)) {
                    return mapView.BaseBounds;
                }
                return this.Layer.BoundingBox;
            }
        }
        
        /// <summary>
        /// Full rebuild: clear, set the transform, capture the palette, draw the layer, then draw
        /// the highlights on top.
        /// </summary>
        internal void Redraw() {
            if (((this.Layer == null) 
                        || (canvas == null))) {
                return;
            }
            // This also removes the highlight canvas, which RedrawHighlights adds back at the end.
            canvas.Children.Clear();
            _container = this.canvas.Children;
            // to reset cached pixel size
            this.pixelSize = double.NaN;
            IxvoTran.Mapping.Rect baseBounds = this.BaseBounds;
            // Covers a map view whose base bounds are null.
            if ((baseBounds == null)) {
                baseBounds = this.Layer.BoundingBox;
            }
            // Flips Y about the centre of the bounds and then shifts by the minimum corner. For
            // example, with bounds X 100..200 and Y 50..150 (centre Y 100), the map point
            // (150,140) flips to Y 60 and shifts to (50,10); the corner (100,150) lands at (0,0),
            // so Y grows downward on screen.
            canvas.RenderTransform = new System.Windows.Media.TransformGroup() {
                    Children = new System.Windows.Media.TransformCollection(new System.Windows.Media.Transform[] {
                                new System.Windows.Media.ScaleTransform() {
                                        ScaleX = 1,
                                        ScaleY = -1,
                                        CenterY = baseBounds.GetCenter().Y,
                                    },
                                new System.Windows.Media.TranslateTransform() {
                                        X = ((0 - baseBounds.XMin)),
                                        Y = ((0 - baseBounds.YMin)),
                                    },
                            }),
                };
            // Must come before drawing, because the layer's SetLineColor and SetHighlightColor
            // calls read the palette.
            this._palette = this.Layer.Palette;
            this.Layer.Draw(this, this.Layer.BoundingBox);
            // Runs after the main drawing so the highlight canvas is the last child and renders on
            // top.
            this.RedrawHighlights();
        }
        
        /// <summary>
        /// Leaves the container pointing at the highlight canvas. Adding an element that already
        /// has a parent throws in WPF, so the highlight canvas must not already be in the main
        /// canvas when this runs; Redraw clears the main canvas and ResetHighlights removes it
        /// first.
        /// </summary>
        internal void RedrawHighlights() {
            ((System.Windows.Controls.Panel)(this.highlightCanvas)).Children.Clear();
            this._container = ((System.Windows.Controls.Panel)(this.highlightCanvas)).Children;
            this.Layer.DrawHighlights(this, this.Layer.BoundingBox);
            if ((((System.Windows.Controls.Panel)(this.highlightCanvas)).Children.Count > 0)) {
                canvas.Children.Add(this.highlightCanvas);
            }
        }
        
        /// <summary>
        /// Redraws only the highlights, leaving the rest of the layer's elements in place.
        /// </summary>
        internal void ResetHighlights() {
            if ((canvas == null)) {
                return;
            }
            if (canvas.Children.Contains(highlightCanvas)) {
                canvas.Children.Remove(highlightCanvas);
            }
            this.RedrawHighlights();
        }
        
        /// <summary>
        /// After a zoom, recomputes the pixel size and rescales existing elements in place without
        /// asking the layer to redraw. Only direct children of the canvas that are polylines, paths
        /// or images are touched; text blocks and polygons keep their sizes.
        /// </summary>
        internal void UpdateStrokeSizes() {
            if (((this.Layer == null) 
                        || (canvas == null))) {
                return;
            }
            this.pixelSize = double.NaN;
            double unscale = this.GetPixelSize();
            foreach (System.Windows.UIElement element in canvas.Children) {
                System.Windows.Shapes.Polyline polyline = (element as System.Windows.Shapes.Polyline);
                if ((polyline != null)) {
                    polyline.StrokeThickness = unscale;
                }
                System.Windows.Shapes.Path path = (element as System.Windows.Shapes.Path);
                if ((path != null)) {
                    // Each path is treated as a point marker with an ellipse. The default radius
                    // of 3 pixels matches DrawPoint, and an int Tag overrides it. For example, at
                    // 0.5 map units per pixel a halo of 3 gives a radius of 1.5 map units, which
                    // is 3 pixels on screen.
                    int halo = 3;
                    if ((path.Tag is int)) {
                        halo = ((int)(path.Tag));
                    }
                    System.Windows.Media.EllipseGeometry data = ((System.Windows.Media.EllipseGeometry)(path.Data));
                    data.RadiusY = data.RadiusX = halo * unscale;
                    path.StrokeThickness = unscale;
                    path.UpdateLayout();
                }
                System.Windows.Controls.Image image = (element as System.Windows.Controls.Image);
                if ((image != null)) {
                    // The pivot translation saved in the Tag by DrawImageUnscaled is reused, and
                    // only the scale is rebuilt with the new pixel size.
                    image.RenderTransform = new System.Windows.Media.TransformGroup() {
                            Children = new System.Windows.Media.TransformCollection(new System.Windows.Media.Transform[] {
                                        ((System.Windows.Media.Transform)(image.Tag)),
                                        new System.Windows.Media.ScaleTransform() {
                                                ScaleX = this.GetPixelSize(),
                                                ScaleY = -(this.GetPixelSize()),
                                            },
                                    }),
                        };
                }
            }
        }
        
        /// <summary>
        /// The font size is in pixels and is converted to map units, with a floor of 0.005. Measure
        /// and Arrange run first so ActualWidth and ActualHeight are known for placement. With
        /// bounds, text wider than 110% of their width is dropped; for example, 115 units of text
        /// in a box 100 units wide is not drawn.
        /// </summary>
        public void DrawString(string s, IxvoTran.Mapping.Point point, IxvoTran.Mapping.Rect bounds, string fontName, double fontSize) {
            System.Windows.Controls.TextBlock text = new System.Windows.Controls.TextBlock();
            text.Text = s;
            text.FontFamily = new System.Windows.Media.FontFamily(fontName);
            text.TextAlignment = System.Windows.TextAlignment.Center;
            text.FontSize = System.Math.Max(0.005, (fontSize * this.GetPixelSize()));
            text.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            text.Arrange(new System.Windows.Rect(new System.Windows.Point(0, 0), text.DesiredSize));
            bool draw = true;
            if (((bounds != null) 
                        && (text.ActualWidth > (bounds.Width * 1.1)))) {
                draw = false;
            }
            if (draw) {
                // Near puts the left edge at the point, Center centres the text on it, and Far
                // puts the right edge at it.
                switch (alignmentX) {
                    case IxvoTran.Mapping.TextAlignment.Near:
                        System.Windows.Controls.Canvas.SetLeft(text, point.X);
                        break;
                    case IxvoTran.Mapping.TextAlignment.Center:
                        System.Windows.Controls.Canvas.SetLeft(text, (point.X - (text.ActualWidth / 2)));
                        break;
                    case IxvoTran.Mapping.TextAlignment.Far:
                        System.Windows.Controls.Canvas.SetLeft(text, (point.X - text.ActualWidth));
                        break;
                }
                // The text is flipped about its own top, so it occupies the span from Top minus
                // its height up to Top. With Center, Top = Y + h/2, which spans Y - h/2 to Y +
                // h/2. Near spans Y - h to Y, and Far spans Y to Y + h.
                switch (alignmentY) {
                    case IxvoTran.Mapping.TextAlignment.Near:
                        System.Windows.Controls.Canvas.SetTop(text, point.Y);
                        break;
                    case IxvoTran.Mapping.TextAlignment.Center:
                        System.Windows.Controls.Canvas.SetTop(text, (point.Y + (text.ActualHeight / 2)));
                        break;
                    case IxvoTran.Mapping.TextAlignment.Far:
                        System.Windows.Controls.Canvas.SetTop(text, (point.Y + text.ActualHeight));
                        break;
                }
                _container.Add(text);
                // Cancels the canvas's Y flip so the glyphs appear upright.
                text.RenderTransform = new System.Windows.Media.ScaleTransform() {
                        ScaleY = -1,
                    };
            }
        }
        
        /// <summary>
        /// Draws a circle of 3 screen pixels' radius with a one-pixel outline in the line colour.
        /// The ellipse is centred on the element's origin, and Canvas Left/Top place that origin at
        /// the point.
        /// </summary>
        public void DrawPoint(IxvoTran.Mapping.Point point) {
            System.Windows.Shapes.Path path = new System.Windows.Shapes.Path();
            System.Windows.Controls.Canvas.SetLeft(path, point.X);
            System.Windows.Controls.Canvas.SetTop(path, point.Y);
            double delta = this.GetPixelSize();
            double dim = (3 * delta);
            path.Data = new System.Windows.Media.EllipseGeometry() {
                    RadiusX = dim,
                    RadiusY = dim,
                };
            path.Stroke = new System.Windows.Media.SolidColorBrush(this.lineColor);
            path.StrokeThickness = this.GetPixelSize();
            _container.Add(path);
        }
        
        public void DrawPolyline(System.Collections.Generic.IList<IxvoTran.Mapping.Point> points) {
            System.Windows.Shapes.Polyline poly = new System.Windows.Shapes.Polyline();
            poly.Points = ToPointCollection(points);
            poly.Stroke = new System.Windows.Media.SolidColorBrush(this.lineColor);
            // One map-units-per-pixel value, so the line stays one screen pixel wide at any zoom.
            poly.StrokeThickness = this.GetPixelSize();
            _container.Add(poly);
        }
        
        /// <summary>
        /// Filled in the fill colour with no outline; when exclusions are set, the polygon is
        /// clipped to the layer's box minus those rings.
        /// </summary>
        public void FillPolygon(System.Collections.Generic.IList<IxvoTran.Mapping.Point> points) {
            System.Windows.Shapes.Polygon polygon = new System.Windows.Shapes.Polygon();
            polygon.Points = ToPointCollection(points);
            polygon.Fill = new System.Windows.Media.SolidColorBrush(this.fillColor);
            if ((this.clipPolygon != null)) {
                polygon.Clip = this.ClipPolygonGeometry(this.clipPolygon);
            }
            _container.Add(polygon);
        }
        
        /// <summary>
        /// An empty ring is ignored; the list is stored as given, so later changes to it alter the
        /// clip.
        /// </summary>
        public void ClipExclude(System.Collections.Generic.IList<IxvoTran.Mapping.Point> points) {
            if ((points.Count == 0)) {
                return;
            }
            if ((this.clipPolygon == null)) {
                this.clipPolygon = new System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>>();
            }
            this.clipPolygon.Add(points);
        }
        
        /// <summary>
        /// Appends every ring from the list; an empty list is ignored.
        /// </summary>
        public void ClipExclude(System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>> points) {
            if ((points.Count == 0)) {
                return;
            }
            if ((this.clipPolygon == null)) {
                this.clipPolygon = new System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>>();
            }
            this.clipPolygon.AddRange(points);
        }
        
        public void ResetClip() {
            this.clipPolygon = null;
        }
        
        /// <summary>
        /// Indexes the palette's fill colours; an index past the end gives opaque grey
        /// (211,211,211).
        /// </summary>
        public void SetFillColor(int color) {
            this.fillColor = ((color < Palette.FillColors.Length) ? Palette.FillColors[color] : System.Windows.Media.Color.FromArgb(255, 211, 211, 211));
        }
        
        public void SetLineColor() {
            this.lineColor = this._palette.LineColor;
        }
        
        public void SetHighlightColor() {
            // Sets both colours, so later fills and lines use the highlight colour until another
            // Set call changes them.
            this.fillColor = this.lineColor = this._palette.HighlightColor;
        }
        
        public void SetTextAlignment(IxvoTran.Mapping.TextAlignment horzAlignment, IxvoTran.Mapping.TextAlignment vertAlignment) {
            alignmentX = horzAlignment;
            alignmentY = vertAlignment;
        }
        
        /// <summary>
        /// Returns the cached value when there is one. Inside a sized map view it divides the base
        /// bounds by the view size and takes the larger axis, so the whole extent fits. For
        /// example, bounds of 1000×500 units in a 500×500-pixel view give max(2, 1) = 2. The static
        /// Shape.HitTestDistance, shared by all presenters, is set to 4 pixels in map units on
        /// every computation.
        /// </summary>
        public double GetPixelSize() {
            // Get cached value if possible
            if ((double.IsNaN(this.pixelSize) == false)) {
                return this.pixelSize;
            }
            IxvoTran.Mapping.Wpf.MapView mapView = this.MapView;
            if ((mapView != null)) {
                if (((this.Layer != null) 
                            && (mapView.ActualWidth > 0))) {
                    double deltaX = (mapView.BaseBounds.Width / mapView.ActualWidth);
                    double deltaY = (mapView.BaseBounds.Height / mapView.ActualHeight);
                    this.pixelSize = System.Math.Max(deltaX, deltaY);
                    IxvoTran.Mapping.Shape.HitTestDistance = (4 * this.pixelSize);
                    return this.pixelSize;
                }
            }
            // Without a map view, measures how far one main-window pixel moves in canvas units.
            try {
                System.Windows.Media.GeneralTransform transform = System.Windows.Application.Current.MainWindow.TransformToVisual(canvas);
                System.Windows.Point start = transform.Transform(new System.Windows.Point(0, 0));
                System.Windows.Point end = transform.Transform(new System.Windows.Point(1, 0));
                this.pixelSize = (end.X - start.X);
            }
            catch (System.Exception) {
                // Used when the transform cannot be made, for example when there is no main window
                // or no common ancestor with the canvas.
                this.pixelSize = 0.1;
            }
            IxvoTran.Mapping.Shape.HitTestDistance = (4 * this.pixelSize);
            return this.pixelSize;
        }
        
        /// <summary>
        /// Shares its backing field with Redraw, which overwrites it from Layer.Palette on the next
        /// redraw.
        /// </summary>
        public IPalette<System.Windows.Media.Color> Palette {
            get {
                return this._palette;
            }
            set {
                this._palette = value;
            }
        }
        
        /// <summary>
        /// Keeps the bitmap at its natural pixel size at any zoom. The image is shifted so that its
        /// pivot pixel sits at its origin, then scaled by the pixel size and flipped upright. For
        /// example, with pivot (8,16) at 2 units per pixel, the pivot pixel lands on the point and
        /// a 16-pixel width spans 32 map units. The pivot shift is kept in the Tag for
        /// UpdateStrokeSizes.
        /// </summary>
        public void DrawImageUnscaled(System.Windows.Media.Imaging.BitmapImage image, IxvoTran.Mapping.Point point, int pivotX, int pivotY) {
            System.Windows.Controls.Image element = new System.Windows.Controls.Image();
            element.Source = image;
            System.Windows.Media.TranslateTransform trans = new System.Windows.Media.TranslateTransform() {
                    X = ((0 - pivotX)),
                    Y = ((0 - pivotY)),
                };
            element.Tag = trans;
            element.RenderTransform = new System.Windows.Media.TransformGroup() {
                    Children = new System.Windows.Media.TransformCollection(new System.Windows.Media.Transform[] {
                                trans,
                                new System.Windows.Media.ScaleTransform() {
                                        ScaleX = this.GetPixelSize(),
                                        ScaleY = -(this.GetPixelSize()),
                                    },
                            }),
                };
            System.Windows.Controls.Canvas.SetLeft(element, point.X);
            System.Windows.Controls.Canvas.SetTop(element, point.Y);
            _container.Add(element);
        }
        
        internal static System.Windows.Media.PointCollection ToPointCollection(System.Collections.Generic.IList<IxvoTran.Mapping.Point> points) {
            System.Windows.Media.PointCollection ret = new System.Windows.Media.PointCollection();
            foreach (IxvoTran.Mapping.Point point in points) {
                ret.Add(ToPoint(point));
            }
            return ret;
        }
        
        internal static System.Windows.Point ToPoint(IxvoTran.Mapping.Point point) {
            return new System.Windows.Point(point.X, point.Y);
        }
        
        internal static IxvoTran.Mapping.Point ToPoint(System.Windows.Point point) {
            return new IxvoTran.Mapping.Point(point.X, point.Y);
        }
        
        /// <summary>
        /// The layer's bounding box plus the rings, combined with the EvenOdd rule: a spot inside
        /// the box and one ring is covered twice and hidden. A spot inside two overlapping rings is
        /// covered three times and shown again.
        /// </summary>
        private System.Windows.Media.GeometryGroup ClipPolygonGeometry(System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>> holes) {
            System.Windows.Media.GeometryGroup ret = new System.Windows.Media.GeometryGroup() {
                    FillRule = System.Windows.Media.FillRule.EvenOdd,
                };
            IxvoTran.Mapping.Rect bounds = this.Layer.BoundingBox;
            ret.Children.Add(new System.Windows.Media.RectangleGeometry() {
                        Rect = new System.Windows.Rect(new System.Windows.Point(bounds.XMin, bounds.YMin), new System.Windows.Point(bounds.XMax, bounds.YMax)),
                    });
            ret.Children.Add(GeometryFromPoints(holes));
            return ret;
        }
        
        private System.Windows.Media.PathGeometry GeometryFromPoints(System.Collections.Generic.List<System.Collections.Generic.IList<IxvoTran.Mapping.Point>> points) {
            System.Windows.Media.PathGeometry geometry = new System.Windows.Media.PathGeometry();
            foreach (System.Collections.Generic.IList<IxvoTran.Mapping.Point> figure in points) {
                geometry.Figures.Add(FigureFromPoints(figure));
            }
            return geometry;
        }
        
        /// <summary>
        /// A ring with fewer than 3 points becomes an empty figure that covers nothing.
        /// </summary>
        private System.Windows.Media.PathFigure FigureFromPoints(System.Collections.Generic.IList<IxvoTran.Mapping.Point> points) {
            System.Windows.Media.PathFigure figure = new System.Windows.Media.PathFigure();
            if ((points.Count < 3)) {
                return figure;
            }
            figure.StartPoint = ToPoint(points[0]);
            for (int i = 1; (i < points.Count); i = (i + 1)) {
                System.Windows.Point pt = ToPoint(points[i]);
                figure.Segments.Add(new System.Windows.Media.LineSegment() {
                            Point = pt,
                        });
            }
            figure.IsClosed = true;
            return figure;
        }
        
        internal System.Windows.Controls.Panel GetCanvas() {
            return canvas;
        }
        
        /// <summary>
        /// Sets the same flip-and-shift transform as Redraw, but for the bounds passed in, then
        /// clears the canvas and aims the container at it without drawing anything.
        /// </summary>
        internal void PrepareCanvas(IxvoTran.Mapping.Rect originalBounds) {
            // to reset cached pixel size
            this.pixelSize = double.NaN;
            canvas.RenderTransform = new System.Windows.Media.TransformGroup() {
                    Children = new System.Windows.Media.TransformCollection(new System.Windows.Media.Transform[] {
                                new System.Windows.Media.ScaleTransform() {
                                        ScaleX = 1,
                                        ScaleY = -1,
                                        CenterY = originalBounds.GetCenter().Y,
                                    },
                                new System.Windows.Media.TranslateTransform() {
                                        X = ((0 - originalBounds.XMin)),
                                        Y = ((0 - originalBounds.YMin)),
                                    },
                            }),
                };
            if ((this.canvas != null)) {
                this._container = this.canvas.Children;
                this.canvas.Children.Clear();
            }
        }
        
        internal void ClearCanvas() {
            if ((this.canvas != null)) {
                this.canvas.Children.Clear();
            }
        }
        
        /// <summary>
        /// For example, at 2 map units per pixel, 4 pixels become 8 units; ToScreenDistance divides
        /// instead.
        /// </summary>
        internal double ToWorldDistance(double pixels) {
            return (pixels * this.GetPixelSize());
        }
        
        internal double ToScreenDistance(double units) {
            return (units / this.GetPixelSize());
        }
        
        /// <summary>
        /// Maps a layer point through the canvas transform into map-view coordinates; returns (0,0)
        /// while there is no canvas.
        /// </summary>
        internal System.Windows.Point ToViewPoint(IxvoTran.Mapping.Point p) {
            if ((this.canvas == null)) {
                return new System.Windows.Point();
            }
            return this.canvas.TransformToVisual(this.MapView).Transform(ToPoint(p));
        }
        
        /// <summary>
        /// Inverse of ToViewPoint; the map view is found with the same visual-tree walk.
        /// </summary>
        internal IxvoTran.Mapping.Point ToMapPoint(System.Windows.Point pt) {
            if ((this.canvas == null)) {
                return new IxvoTran.Mapping.Point(0, 0);
            }
            return ToPoint(this.MapView.TransformToVisual(this.canvas).Transform(pt));
        }
        
        /// <summary>
        /// Goes to whichever collection is current, which may be the highlight canvas.
        /// </summary>
        internal void AddElement(System.Windows.UIElement element) {
            _container.Add(element);
        }
        
        /// <summary>
        /// Street-map features have no style table in the WPF build: their lines take the
        /// palette's line colour.
        /// </summary>
        public void SetPen(IxvoTran.Mapping.MapFeature penKey, bool isBorderPen) {
            this.SetLineColor();
        }
        
        /// <summary>
        /// Street-map areas take the palette's first fill colour.
        /// </summary>
        public void SetBrush(IxvoTran.Mapping.MapFeature brushKey) {
            this.SetFillColor(0);
        }
        
        /// <summary>
        /// Draws a label in the box UpdateLabel gave it, turned by its angle about the box centre.
        /// A label without a box is not drawn.
        /// </summary>
        public void DrawLabel(IxvoTran.Mapping.Label label) {
            if (string.IsNullOrEmpty(label.Text) || !label.Visible || label.BoundingBox == null) {
                return;
            }
            // The count taken before DrawString gives the index of the text block it appends; with
            // null bounds DrawString never drops the text, and the count check confirms something
            // was added.
            int count = _container.Count;
            // Both alignments stay Center after this call and also apply to later DrawString
            // calls.
            this.SetTextAlignment(IxvoTran.Mapping.TextAlignment.Center, IxvoTran.Mapping.TextAlignment.Center);
            this.DrawString(label.Text, label.BoundingBox.GetCenter(), null, label.FontName, label.FontSize);
            if (label.Rotate && _container.Count > count) {
                System.Windows.Controls.TextBlock text = (System.Windows.Controls.TextBlock)_container[count];
                // The rotation is added after the existing Y flip and applied about the block's
                // centre, so the label turns in place.
                text.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                text.RenderTransform = new System.Windows.Media.TransformGroup() {
                        Children = new System.Windows.Media.TransformCollection(new System.Windows.Media.Transform[] {
                                    text.RenderTransform,
                                    new System.Windows.Media.RotateTransform(label.RotationAngle),
                                }),
                    };
            }
        }
        
        /// <summary>
        /// Measures a shape's label and stores its box, in map units, in Label.BoundingBox: centred
        /// on the shape, or starting at it for a point. A label that has a box keeps it.
        /// </summary>
        public IxvoTran.Mapping.Rect UpdateLabel(IxvoTran.Mapping.Shape shape) {
            IxvoTran.Mapping.Label label = shape.Label;
            if (label.BoundingBox != null) {
                return label.BoundingBox;
            }
            // Uses the same font scaling as DrawString, so the measured box matches the drawn
            // text.
            System.Windows.Controls.TextBlock text = new System.Windows.Controls.TextBlock();
            text.Text = label.Text;
            text.FontFamily = new System.Windows.Media.FontFamily(label.FontName);
            text.FontSize = System.Math.Max(0.005, (label.FontSize * this.GetPixelSize()));
            text.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            double width = text.DesiredSize.Width;
            double height = text.DesiredSize.Height;
            IxvoTran.Mapping.Point anchor = shape.GetCenter();
            if (shape is IxvoTran.Mapping.Point) {
                // For example, with width 20, height 6 and anchor (100,50), a point gets Rect(100,
                // 44, 120, 50); any other shape gets Rect(90, 47, 110, 53).
                label.BoundingBox = new IxvoTran.Mapping.Rect(anchor.X, anchor.Y - height, anchor.X + width, anchor.Y);
            }
            else {
                label.BoundingBox = new IxvoTran.Mapping.Rect(anchor.X - width / 2, anchor.Y - height / 2, anchor.X + width / 2, anchor.Y + height / 2);
            }
            return label.BoundingBox;
        }
        
        /// <summary>
        /// Slides a shape's label along the shape's points to the place that overlaps the
        /// obstacles least, nearest the label's first place among equals; true when that place
        /// overlaps none.
        /// </summary>
        public bool ArrangeLabel(IxvoTran.Mapping.Shape shape, System.Collections.Generic.List<IxvoTran.Mapping.Rect> obstacles) {
            // The label must already have a box, for instance from UpdateLabel. Each point of the
            // shape is tried as the box centre and scored by the total area it shares with the
            // obstacles. A rotated label is scored with its rotated bounds, but the stored box
            // stays unrotated. With no points, the label stays put and the result is false.
            IxvoTran.Mapping.Label label = shape.Label;
            IxvoTran.Mapping.Point origin = label.BoundingBox.GetCenter();
            IxvoTran.Mapping.Point best = origin;
            double bestOverlap = double.MaxValue;
            double bestDistance = double.MaxValue;
            foreach (IxvoTran.Mapping.Point candidate in shape.GetPoints()) {
                IxvoTran.Mapping.Rect box = label.BoundingBox.Clone();
                box.SetCenter(candidate);
                if (label.Rotate) {
                    box = this.GetRotatedBounds(box, (float)label.RotationAngle);
                }
                double overlap = 0;
                foreach (IxvoTran.Mapping.Rect obstacle in obstacles) {
                    if (box.Intersects(obstacle)) {
                        IxvoTran.Mapping.Rect common = box.Intersect(obstacle);
                        overlap += common.Width * common.Height;
                    }
                }
                double distance = candidate.Distance(origin);
                // Strict comparisons keep the earliest candidate when overlap and distance are
                // both equal; for example, overlaps of 12 then 0 pick the second candidate and
                // return true.
                if (overlap < bestOverlap || (overlap == bestOverlap && distance < bestDistance)) {
                    best = candidate;
                    bestOverlap = overlap;
                    bestDistance = distance;
                }
            }
            label.BoundingBox.SetCenter(best);
            return bestOverlap == 0;
        }
        
        /// <summary>
        /// The axis-aligned box of a rectangle turned by angle degrees about its centre; for angle
        /// 0 the rectangle itself.
        /// </summary>
        public IxvoTran.Mapping.Rect GetRotatedBounds(IxvoTran.Mapping.Rect rect, float angle) {
            if (angle == 0) {
                return rect;
            }
            // Rotates by the angle in degrees about the centre, then takes the union of the four
            // moved corners; for example, a 4×2 rectangle turned 90 degrees gives a 2×4 box with
            // the same centre.
            System.Windows.Media.Matrix rotation = System.Windows.Media.Matrix.Identity;
            IxvoTran.Mapping.Point center = rect.GetCenter();
            rotation.RotateAt(angle, center.X, center.Y);
            System.Windows.Point[] corners = new System.Windows.Point[] {
                    new System.Windows.Point(rect.XMin, rect.YMin),
                    new System.Windows.Point(rect.XMax, rect.YMin),
                    new System.Windows.Point(rect.XMax, rect.YMax),
                    new System.Windows.Point(rect.XMin, rect.YMax),
                };
            // The corner array is transformed in place.
            rotation.Transform(corners);
            System.Windows.Rect bounds = new System.Windows.Rect(corners[0], corners[2]);
            bounds.Union(corners[1]);
            bounds.Union(corners[3]);
            return new IxvoTran.Mapping.Rect(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        }
    }
}
