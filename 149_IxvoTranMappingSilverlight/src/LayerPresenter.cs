using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using IxvoTran.Common;

namespace IxvoTran.Mapping.Silverlight
{
	/// <summary>
	/// Visualizes a map layer.
	/// </summary>
	public class LayerPresenter: Control, ICanvasWithPalette<Color>
	{
		/// <summary>
		/// Identifies the <see cref="Layer"/> dependency property.
		/// </summary>
		public static DependencyProperty LayerProperty;
		/// <summary>
		/// Maps each layer to the presenter currently showing it; entries are added and removed
		/// only in OnLayerChanged, so a layer has at most one presenter here.
		/// </summary>
		internal static Dictionary<Layer<Color, XamlPalette>, LayerPresenter> Presenters;
		static LayerPresenter()
		{
			LayerProperty = DependencyProperty.Register(
				"Layer", typeof(Layer<Color, XamlPalette>), typeof(LayerPresenter),
				new PropertyMetadata(null, OnLayerChanged));

			Presenters = new Dictionary<Layer<Color, XamlPalette>, LayerPresenter>();
		}

		Panel canvas;
		Canvas highlights = new Canvas();
		IList<UIElement> target;
		IPalette<Color> palette;

		Color currentFillColor = Color.FromArgb(255, 255, 255, 255);
		Color currentLineColor = Color.FromArgb(255, 0, 0, 0);
		TextAlignment currentTextHAlignment = TextAlignment.Center;
		TextAlignment currentTextVAlignment = TextAlignment.Center;
		/// <summary>
		/// Cached world size of one screen pixel; NaN means it must be recomputed by GetPixelSize.
		/// Reset whenever the view transform is rebuilt.
		/// </summary>
		double pixelSize = double.NaN;
		/// <summary>
		/// Outlines to cut out of every polygon filled afterwards; null means no clipping. Cleared
		/// only by ResetClip.
		/// </summary>
		List<IList<Point>> clipExclude;

		/// <summary>
		/// Constructs a LayerPresenter instance.
		/// </summary>
		public LayerPresenter()
			: base()
		{
			DefaultStyleKey = typeof(LayerPresenter);
		}

		
		/// <summary>
		/// Gets or sets the layer to be presented.
		/// </summary>
		public Layer<Color, XamlPalette> Layer
		{
			get { return (Layer<Color, XamlPalette>)GetValue(LayerProperty); }
			set { SetValue(LayerProperty, value); }
		}


		/// <summary>
		/// The old layer is unregistered and unsubscribed before rendering, and the new one
		/// registered after, so a layer never keeps events pointing at a presenter that no longer
		/// shows it.
		/// </summary>
		static void OnLayerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var presenter = (LayerPresenter)d;

		    if (e.OldValue != null)
		    {
                if (Presenters.ContainsKey((Layer<Color, XamlPalette>)e.OldValue))
                    Presenters.Remove((Layer<Color, XamlPalette>)e.OldValue);

                var oldDecoLayer = e.OldValue as DecorationLayer;
                if (oldDecoLayer != null)
                    oldDecoLayer.Decorations.CollectionChanged -= presenter.OnDecorationsChanged;
		    }

            presenter.OnLayerChanged();

			if (e.NewValue != null)
				Presenters[(Layer<Color, XamlPalette>)e.NewValue] = presenter;

            var newDecoLayer = e.NewValue as DecorationLayer;
            if (newDecoLayer != null)
                newDecoLayer.Decorations.CollectionChanged += presenter.OnDecorationsChanged;
		}

        private void OnDecorationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals cannot be undone element by element, so the whole layer is redrawn;
            // additions are only appended to the existing canvas.
            if (e.Action == NotifyCollectionChangedAction.Reset || (e.OldItems != null && e.OldItems.Count > 0))
            {
                this.RenderLayer();

                MapView mv = this.MapView;
                if (mv != null) mv.RedrawLabels();
            }
            else if (e.NewItems != null)
            {
                if (canvas != null)
                {
                    // Draw calls write into target, which may still point at the highlights
                    // canvas, so it is reset to the main canvas first.
                    target = canvas.Children;
                    foreach (Decoration d in e.NewItems)
                        Layer.Draw(d, this);
                    if (canvas.Children.Contains(highlights))
                    {
                        canvas.Children.Remove(highlights);
                        canvas.Children.Add(highlights);
                    }
                }
                MapView mv = this.MapView;
                if (mv != null) mv.RedrawLabels();
            }
        }

		void OnLayerChanged()
		{
			RenderLayer();
		}

		/// <summary> 
		/// Builds the control's visual tree.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			canvas = GetTemplateChild("canvas") as Panel;
			RenderLayer();
		}


		/// <summary>
		/// Walks up the visual tree to the nearest MapView ancestor; returns null when the
		/// presenter is not inside one.
		/// </summary>
		MapView MapView
		{
			get
			{
				UIElement v = this as UIElement;
				do
				{
					v = VisualTreeHelper.GetParent(v) as UIElement;
				}
				while (v != null && !(v is MapView));

				return v as MapView;
			}
		}

		Rect BaseBounds
		{
			get 
			{
				MapView mv = this.MapView;
				if (mv != null)
					return mv.BaseBounds;

				return this.Layer.BoundingBox;
			}
		}

		internal void RenderLayer()
		{
			if (Layer == null || canvas == null) return;

			// Drawing order on the canvas is paint order, so highlights are added last to appear
			// on top.
			canvas.Children.Clear();
			target = canvas.Children;
			pixelSize = double.NaN;

			Rect bounds = BaseBounds ?? Layer.BoundingBox;

			// Flips the Y axis about the centre of the bounds so world Y grows upward, then shifts
			// the minimum corner to the origin. The scale is applied first, so the translation
			// works on flipped coordinates.
			canvas.RenderTransform = 
				new TransformGroup()
				{
					Children = new TransformCollection()
					{
						new ScaleTransform() 
						{ 
							CenterY = bounds.GetCenter().Y, 
							ScaleX = 1,
							ScaleY = -1
						},
						new TranslateTransform() 
						{ 
							X = -bounds.XMin, 
							Y = -bounds.YMin
						}
					}
				};


			palette = Layer.Palette;
			Layer.Draw(this, Layer.BoundingBox);

			RenderHighlights();
		}

		internal void RenderHighlights()
		{
			highlights.Children.Clear();
			target = highlights.Children;
			Layer.DrawHighlights(this, Layer.BoundingBox);
			// The highlights canvas is only attached when it has content, and RedrawHighlights
			// removes it before re-adding, so it is never added twice.
			if (highlights.Children.Count > 0)
				canvas.Children.Add(highlights);
		}

		internal void RedrawHighlights()
		{
			if (canvas == null)
				return;
			if (canvas.Children.Contains(highlights))
				canvas.Children.Remove(highlights);
			RenderHighlights();
		}

		/// <summary>
		/// Called after zooming: strokes, point radii and images are resized by the new pixel size
		/// so they keep a constant on-screen size.
		/// </summary>
		internal void UpdateScale()
		{
			if (Layer == null || canvas == null)
				return;

			// Clears the cache so GetPixelSize measures the new zoom instead of returning the old
			// value.
			this.pixelSize = double.NaN;
			
			double pixelSize = GetPixelSize();
			
			foreach (UIElement el in canvas.Children)
			{
				Polyline p = el as Polyline;
				if (p != null)
					p.StrokeThickness = pixelSize;

				Path path = el as Path;
				if (path != null)
				{
					// Default radius in pixels, the same value DrawPoint uses; a Tag of type int
					// overrides it.
					int radius = 3;
					if (path.Tag is int) 
						radius = (int)path.Tag;

					EllipseGeometry eg = 
						(EllipseGeometry)path.Data;
					eg.RadiusX = eg.RadiusY = radius * pixelSize;

					path.StrokeThickness = pixelSize;
					path.UpdateLayout();
				}

				Image img = el as Image;
                if (img != null)
                {
                    // Rebuilt with the translate kept in Tag by DrawImageUnscaled, so the pivot
                    // offset survives the rescale.
                    img.RenderTransform =
                        new TransformGroup()
                        {
                            Children = new TransformCollection()
						{
							(TranslateTransform)img.Tag,
							new ScaleTransform()
                            {
                                ScaleX = GetPixelSize(),
                                ScaleY = -GetPixelSize()
                            }
						}
                        };
                }
			}
		}

		#region ICanvas Members

		/// <summary>
		/// Draws a string at the specified location.
		/// </summary>
		/// <param name="s"> The string to be drawn. </param>
		/// <param name="point"> Position of the string. </param>
		/// <param name="bounds"> Specifies a rectangle to restrict the drawing of the string. </param>
		/// <param name="fontName"> Specifies the name of the font to be used. </param>
		/// <param name="fontSize"> Font size in world units. The font lose is determined by the 
		/// currently set text alignment.</param>
		public void DrawString(string s, Point point, Rect bounds, string fontName, double fontSize)
		{
			// text is drawn relative to its top left corner
			TextBlock l = new TextBlock();
			l.Text = s;
			l.FontFamily = new FontFamily(fontName);
			l.TextAlignment = System.Windows.TextAlignment.Center;
			// Font size is given in world units; with a pixel size of 0.5, a size 12 font becomes
			// 6.
			l.FontSize = fontSize * GetPixelSize();
			l.UpdateLayout();

			bool draw = true;
			if (bounds != null)
			{
				double w = l.ActualWidth;
				// Labels more than 10% wider than the bounds are skipped; a null bounds skips this
				// check.
				if (w > bounds.Width * 1.1) 
					// clip text strings slightly wider than bounds - e.g. font issues
					draw = false;
			}

			if (draw)
			{
				switch (currentTextHAlignment)
				{
					case TextAlignment.Left:
						Canvas.SetLeft(l, point.X);
						break;

					case TextAlignment.Center:
						Canvas.SetLeft(l, point.X - l.ActualWidth / 2);
						break;

					case TextAlignment.Right:
						Canvas.SetLeft(l, point.X - l.ActualWidth);
						break;
				}

				// Vertical alignment reuses TextAlignment: Left means top, Center middle, Right
				// bottom. Offsets are added because the canvas Y axis is flipped.
				switch (currentTextVAlignment)
				{
					case TextAlignment.Left:
						Canvas.SetTop(l, point.Y);
						break;

					case TextAlignment.Center:
						Canvas.SetTop(l, point.Y + l.ActualHeight / 2);
						break;

					case TextAlignment.Right:
						Canvas.SetTop(l, point.Y + l.ActualHeight);
						break;
				}

				target.Add(l);

				// text is drawn upside down
				l.RenderTransform = new ScaleTransform()
				{
					ScaleY = -1
				};
			}
		}

		/// <summary>
		/// Draws a point with the currently set line color.
		/// </summary>
		/// <param name="point"> The point to be drawn. </param>
		public void DrawPoint(Point point)
		{
			Path circle = new Path();
			Canvas.SetLeft(circle, point.X);
			Canvas.SetTop(circle, point.Y);
			double pixelSize = GetPixelSize();
			// Three screen pixels expressed in world units, so the dot keeps its size on screen at
			// any zoom.
			double radius = 3 * pixelSize;
			circle.Data = new EllipseGeometry()
			{
				RadiusX = radius, RadiusY = radius
			};
			circle.Stroke = new SolidColorBrush(currentLineColor);
			circle.StrokeThickness = GetPixelSize();

			target.Add(circle);
		}

		/// <summary>
		/// Draws a polyline using the currently set line color.
		/// </summary>
		/// <param name="points"> A list of points that define the polyline. </param>
		public void DrawPolyline(IList<Point> points)
		{
			Polyline p = new Polyline();
			p.Points = ToPointCollection(points);
			p.Stroke = new SolidColorBrush(currentLineColor);
			p.StrokeThickness = GetPixelSize();

			target.Add(p);
		}

		/// <summary>
		/// Draws a polygon using the currently set fill color.
		/// </summary>
		/// <param name="points"> A list of points that define the polygon. </param>
		public void FillPolygon(IList<Point> points)
		{
			Polygon p = new Polygon();
			p.Points = ToPointCollection(points);
			p.Fill = new SolidColorBrush(currentFillColor);

			// apply clipping applied to previously drawn polygons
			if (clipExclude != null)
				p.Clip = GetClipGeometry(clipExclude);

			target.Add(p);
		}

		/// <summary>
		/// Causes following drawing operations to avoid drawing
		/// the specified area.
		/// </summary>
		public void ClipExclude(IList<Point> points)
		{
			if (points.Count == 0)
				return;

			if (clipExclude == null)
				clipExclude = new List<IList<Point>>();
			clipExclude.Add(points);
		}

		/// <summary>
		/// Causes following drawing operations to avoid drawing
		/// the specified areas.
		/// </summary>
		public void ClipExclude(List<IList<Point>> points)
		{
			if (points.Count == 0)
				return;

			if (clipExclude == null)
				clipExclude = new List<IList<Point>>();
			clipExclude.AddRange(points);
		}

		/// <summary>
		/// Resets all clipping operations applied to the canvas.
		/// </summary>
		public void ResetClip()
		{
			clipExclude = null;
		}

		/// <summary>
		/// Sets the color used to draw the elements.
		/// </summary>
		/// <param name="color"> A constant defined by the LayerPresenter class. </param>
		public void SetFillColor(int color)
		{
			// Indexes past the end of the palette fall back to light grey; a negative index is not
			// handled.
			currentFillColor =
				color < Palette.FillColors.Length ? 
					Palette.FillColors[color] : Color.FromArgb(255, 211, 211, 211);
		}

		/// <summary>
		/// Sets the line color used to draw the elements.
		/// </summary>
		public void SetLineColor()
		{
			currentLineColor = palette.LineColor;
		}

		/// <summary>
		/// Sets the color used to draw highlighted elements.
		/// </summary>
		public void SetHighlightColor()
		{
			currentFillColor = currentLineColor = palette.HighlightColor;
		}

		/// <summary>
		/// Sets the alignment of text strings.
		/// </summary>
		/// <param name="horzAlignment"> One of the constants defined by the TextAlignment enum.</param>
		/// <param name="vertAlignment"> One of the constants defined by the TextAlignment enum.</param>
		public void SetTextAlignment(TextAlignment horzAlignment, TextAlignment vertAlignment)
		{
			currentTextHAlignment = horzAlignment;
			currentTextVAlignment = vertAlignment;
		}

		/// <summary>
		/// Gets the size of one pixel in terms of world system distance.
		/// </summary>
		public double GetPixelSize()
		{
			// The cached value is used until a transform rebuild or UpdateScale resets it to NaN.
			if (!double.IsNaN(pixelSize))
				return pixelSize;

			MapView mv = this.MapView;
			if (mv != null && this.Layer != null && mv.ActualWidth > 0)
			{
				// The larger ratio of the two axes is used, so the whole base bounds fit the view.
				// Example: 360 wide over 720 pixels gives 0.5.
				double horzRatio = mv.BaseBounds.Width / mv.ActualWidth;
				double vertRatio = mv.BaseBounds.Height / mv.ActualHeight;

				pixelSize = Math.Max(horzRatio, vertRatio);
				// Hit testing tolerance is kept at four screen pixels in world units.
				Shape.HitTestDistance = 4 * pixelSize;

				return pixelSize;
			}
			else
			{
				// pixel size cannot be determined from the map view
				// calculate using the root visual

				try
				{
					UIElement root = (UIElement)Application.Current.RootVisual;
					GeneralTransform transform = root.TransformToVisual(canvas);
					System.Windows.Point p1 = transform.Transform(new System.Windows.Point(0, 0));
					System.Windows.Point p2 = transform.Transform(new System.Windows.Point(1, 0));

					// World width of one root-visual pixel along X; if the transform cannot be
					// computed a fixed 0.1 is used.
					pixelSize = p2.X - p1.X;
				}
				catch (Exception)
				{
					pixelSize = 0.1;
				}

				Shape.HitTestDistance = 4 * pixelSize;

				return pixelSize;
			}
		}

		// IPalette<Color> Members

		/// <summary>
		/// Gets the associated palette.
		/// </summary>
		public IPalette<Color> Palette
		{
			get { return palette; }
			set { palette = value; }
		}
		#endregion


		#region Drawing additional objects

		/// <summary>
		/// Draws an image without performing any scaling.
		/// </summary>
		/// <param name="image">The image to draw.</param>
		/// <param name="point">Basic position of the image.</param>
		/// <param name="pivotX">X-coordinate of the bitmap point to be bound to the base point.</param>
		/// <param name="pivotY">Y-coordinate of the bitmap point to be bound to the base point.</param>
        public void DrawImageUnscaled(BitmapImage image, Point point, int pivotX, int pivotY)
		{
            // hang translate info so that we are able to use it in UpateScale
		    var transform = new TranslateTransform()
		    {
		        X = -pivotX,
                Y = -pivotY
		    };

            var img = new Image()
            {
                Source = image,
                Tag = transform
            };

			img.RenderTransform =
				new TransformGroup()
				{
					Children = new TransformCollection()
						{
						    transform,
							new ScaleTransform()
							{
								ScaleX = GetPixelSize(),
								ScaleY = -GetPixelSize()
							}
						}
				};

			Canvas.SetLeft(img, point.X);
			Canvas.SetTop(img, point.Y);

			target.Add(img);
		}
		#endregion

		#region Coordinate transformations

		internal static PointCollection ToPointCollection(IList<Point> points)
		{
			PointCollection psnc = new PointCollection();
			foreach (Point p in points)
				psnc.Add(ConvertPoint(p));
			return psnc;
		}

		internal static System.Windows.Point ConvertPoint(Point point)
		{
			return new System.Windows.Point(point.X, point.Y);
		}

		internal static Point ConvertPoint(System.Windows.Point point)
		{
			return new Point(point.X, point.Y);
		}

		GeometryGroup GetClipGeometry(List<IList<Point>> points)
		{
			GeometryGroup g = new GeometryGroup();
			// EvenOdd makes the excluded outlines holes in the layer rectangle, so the clipped
			// polygon only shows outside them.
			g.FillRule = FillRule.EvenOdd;
			
			Rect bbox = Layer.BoundingBox;
			g.Children.Add(new RectangleGeometry(){
				Rect = new System.Windows.Rect(
					new System.Windows.Point(bbox.XMin, bbox.YMin), 
					new System.Windows.Point(bbox.XMax, bbox.YMax)) });
			g.Children.Add(GeometryFromPoints(points));
			return g;
		}

		PathGeometry GeometryFromPoints(List<IList<Point>> points)
		{
			PathGeometry pth = new PathGeometry();
			foreach (IList<Point> ps in points)
				pth.Figures.Add(FigureFromPoints(ps));
			return pth;
		}

		PathFigure FigureFromPoints(IList<Point> points)
		{
			PathFigure pf = new PathFigure();

			// Fewer than three points cannot enclose an area, so an empty figure is returned and
			// cuts nothing out.
			if (points.Count < 3)
				return pf;

			pf.StartPoint = ConvertPoint(points[0]);
			for (int i = 1; i < points.Count; i++)
			{
				Point point = points[i];
				System.Windows.Point wp = ConvertPoint(point);

				LineSegment ls = new LineSegment();
				ls.Point = wp;
				pf.Segments.Add(ls);
			}

		  pf.IsClosed = true;
		  return pf;
		}

		internal Panel GetMapCanvas()
		{
			return canvas;
		}

		internal void Init(Rect bounds)
		{
			pixelSize = double.NaN;
			// Uses the same flip and shift as RenderLayer. canvas is used here before its null
			// check, so Init requires the template to be applied.
			canvas.RenderTransform =
				new TransformGroup()
				{
					Children = new TransformCollection()
					{
						new ScaleTransform() 
						{
							CenterY = bounds.GetCenter().Y, 
							ScaleX = 1, 
							ScaleY = -1
						},
						new TranslateTransform() 
						{ 
							X = -bounds.XMin, 
							Y = -bounds.YMin
						}
					}
				};

			if (canvas != null)
			{
				target = canvas.Children;
				canvas.Children.Clear();
			}
		}

		internal void ClearLabels()
		{
			if (canvas != null)
				canvas.Children.Clear();
		}

		internal double LengthToPixels(double len)
		{
			return len / GetPixelSize();
		}

		internal double LengthToWorld(double len)
		{
			return len * GetPixelSize();
		}

		internal System.Windows.Point WorldToDevice(Point point)
		{
			if (canvas == null)
				return new System.Windows.Point();

			GeneralTransform transform =
				canvas.TransformToVisual(Application.Current.RootVisual);
			System.Windows.Point p = 
				transform.Transform(LayerPresenter.ConvertPoint(point));
			return p;
		}

		internal Point DeviceToWorld(System.Windows.Point point)
		{
			if (canvas == null)
				return new Point(0, 0);

			GeneralTransform transform =
				Application.Current.RootVisual.TransformToVisual(canvas);
			return LayerPresenter.ConvertPoint(transform.Transform(point));
		}
		#endregion

		internal void AddElement(UIElement element)
		{
			target.Add(element);
		}
	}
}
