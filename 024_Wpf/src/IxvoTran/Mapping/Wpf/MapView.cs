using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Licensing;
using LicenseManager = IxvoTran.Licensing.LicenseManager;
using Color = System.Windows.Media.Color;

namespace IxvoTran.Mapping.Wpf
{
	/// <summary>
	/// Shows map layers: each layer in a LayerPresenter of the template, all scaled from the
	/// visible map area (BaseBounds) to the view. The mouse wheel zooms about the pointer; a drag
	/// pans or, with Behavior Select, selects the shapes in the dragged rectangle; a click selects
	/// or toggles the element under the pointer.
	/// </summary>
	public class MapView : Control
	{
		public static readonly DependencyProperty BaseBoundsProperty = DependencyProperty.Register(
			nameof(BaseBounds), typeof(Rect), typeof(MapView),
			new PropertyMetadata(new Rect(-180, -90, 180, 90), OnBaseBoundsChanged));

		static MapView()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(MapView), new FrameworkPropertyMetadata(typeof(MapView)));
		}

		public MapView()
		{
			layers = new LayerList();
			layers.CollectionChanged += OnLayersChanged;
			isDesignMode = DesignerProperties.GetIsInDesignMode(this);
			ClipToBounds = true;
		}

		/// <summary>
		/// The map area shown in the view; zooming and panning replace it.
		/// </summary>
		public Rect BaseBounds
		{
			get { return (Rect)GetValue(BaseBoundsProperty); }
			set { SetValue(BaseBoundsProperty, value); }
		}

		private static void OnBaseBoundsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((MapView)d).RedrawLayers();
		}

		public LayerList Layers
		{
			get { return layers; }
		}

		public Behavior Behavior
		{
			get { return behavior; }
			set { behavior = value; }
		}

		/// <summary>
		/// 1 shows all layers; 2 shows half of their width and height.
		/// </summary>
		public double ZoomFactor
		{
			get { return zoomFactor; }
			set { SetZoomFactor(value, BaseBounds.GetCenter()); }
		}

		/// <summary>
		/// Zooms to the given factor, keeping the map point under pivot in its place.
		/// </summary>
		public void SetZoomFactor(double zoomFactor, Point pivot)
		{
			Rect full = GetLayersBounds();
			if (zoomFactor <= 0 || full == null)
				return;

			Rect current = BaseBounds;
			double width = full.Width / zoomFactor;
			double height = full.Height / zoomFactor;
			// The pivot keeps its relative place in the visible area.
			double fx = current.Width > 0 ? (pivot.X - current.XMin) / current.Width : 0.5;
			double fy = current.Height > 0 ? (pivot.Y - current.YMin) / current.Height : 0.5;
			double xMin = pivot.X - fx * width;
			double yMin = pivot.Y - fy * height;
			this.zoomFactor = zoomFactor;
			BaseBounds = new Rect(xMin, yMin, xMin + width, yMin + height);
		}

		/// <summary>
		/// Centres the view on the given map point.
		/// </summary>
		public void ScrollTo(Point point)
		{
			Rect bounds = BaseBounds;
			BaseBounds = new Rect(point.X - bounds.Width / 2, point.Y - bounds.Height / 2,
				point.X + bounds.Width / 2, point.Y + bounds.Height / 2);
		}

		/// <summary>
		/// The map point under a point of the view; null before a layer is shown.
		/// </summary>
		public Point ViewToMap(System.Windows.Point point)
		{
			LayerPresenter presenter = GetPresenter();
			return presenter != null ? presenter.ToMapPoint(point) : null;
		}

		/// <summary>
		/// Redraws the view after a layer changed its content.
		/// </summary>
		public void InvalidateMap()
		{
			InvalidateVisual();
			RedrawLabels();
		}

		public event EventHandler<MapEventArgs> MapElementClick;

		public event EventHandler<MapEventArgs> MapElementHover;

		public string LicenseKey
		{
			get { return licenseKey; }
			set
			{
				if (licenseKey == value)
					return;

				licenseKey = value;
				LicenseManager.AddLicense(value);
			}
		}

		internal bool IsLicensed
		{
			get
			{
				object[] objects = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(ReleaseDateAttribute), false);
				DateTime releaseDate = ((ReleaseDateAttribute)objects[0]).ToDateTime();
				return LicenseManager.CheckLicense(releaseDate, new string[] { "IxvoTran.Mapping.Wpf" }) == KeyValidity.Valid;
			}
		}

		/// <summary>
		/// Takes the labels presenter from the template; unlicensed, a notice is laid over the map
		/// (the template must hold the PART_Root grid).
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			labels = GetTemplateChild("PART_Labels") as LayerPresenter;

			if (!IsLicensed && !isDesignMode)
			{
				Grid root = GetTemplateChild("PART_Root") as Grid;
				if (root == null)
					throw new InvalidOperationException("Missing template part for MapView.");

				TextBlock notice = new TextBlock();
				notice.Text = "Mapping.Wpf version is not activated.";
				notice.Foreground = Brushes.Red;
				notice.FontFamily = new FontFamily("Courier");
				notice.Margin = new Thickness(2);
				notice.HorizontalAlignment = HorizontalAlignment.Left;
				notice.VerticalAlignment = VerticalAlignment.Top;
				root.Children.Add(notice);
			}
		}

		protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
		{
			base.OnRenderSizeChanged(sizeInfo);
			// A pixel covers another map distance now: lines and markers keep their pixel size.
			foreach (LayerPresenter presenter in GetPresenters())
				presenter.UpdateStrokeSizes();
			RedrawLabels();
		}

		protected override void OnMouseWheel(MouseWheelEventArgs e)
		{
			base.OnMouseWheel(e);
			Point pivot = ViewToMap(e.GetPosition(this));
			if (pivot == null)
				return;

			SetZoomFactor(e.Delta > 0 ? zoomFactor * 1.25 : zoomFactor / 1.25, pivot);
			e.Handled = true;
		}

		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonDown(e);
			dragStart = e.GetPosition(this);
			dragging = false;
			if (behavior == Behavior.Select)
				rubberBand = new RubberBand(this, dragStart);
			CaptureMouse();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			System.Windows.Point position = e.GetPosition(this);
			if (!IsMouseCaptured)
			{
				OnHover(position);
				return;
			}

			if (Math.Abs(position.X - dragStart.X) < SystemParameters.MinimumHorizontalDragDistance &&
				Math.Abs(position.Y - dragStart.Y) < SystemParameters.MinimumVerticalDragDistance && !dragging)
				return;
			dragging = true;

			if (rubberBand != null)
			{
				// From the first drag move on, the band is drawn over the map.
				AdornerLayer adorners = AdornerLayer.GetAdornerLayer(this);
				if (adorners != null && VisualTreeHelper.GetParent(rubberBand) == null)
					adorners.Add(rubberBand);
				rubberBand.SetEndPoint(position);
				return;
			}

			// Panning: the map point under the pointer follows it.
			Point from = ViewToMap(dragStart);
			Point to = ViewToMap(position);
			if (from == null || to == null)
				return;
			dragStart = position;
			Rect bounds = BaseBounds;
			double dx = from.X - to.X;
			double dy = from.Y - to.Y;
			BaseBounds = new Rect(bounds.XMin + dx, bounds.YMin + dy, bounds.XMax + dx, bounds.YMax + dy);
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (!IsMouseCaptured)
				return;
			ReleaseMouseCapture();

			if (rubberBand != null && dragging)
			{
				rubberBand.SetEndPoint(e.GetPosition(this));
				SelectRect(rubberBand.GetBounds());
			}
			else if (!dragging)
			{
				OnClick(e.GetPosition(this), MouseButton.Left);
			}

			if (rubberBand != null && VisualTreeHelper.GetParent(rubberBand) is AdornerLayer shown)
				shown.Remove(rubberBand);
			rubberBand = null;
			dragging = false;
		}

		/// <summary>
		/// Selects, in every layer that allows it, the elements inside a rectangle of the view.
		/// </summary>
		private void SelectRect(Rect viewBounds)
		{
			Point a = ViewToMap(new System.Windows.Point(viewBounds.XMin, viewBounds.YMin));
			Point b = ViewToMap(new System.Windows.Point(viewBounds.XMax, viewBounds.YMax));
			if (a == null || b == null)
				return;

			Rect mapBounds = new Rect(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
			foreach (Layer<Color, XamlPalette> layer in layers)
			{
				if (layer.Visible && layer.EnableSelection && layer.Select(mapBounds))
					ResetHighlights(layer);
			}
		}

		private void OnClick(System.Windows.Point position, MouseButton button)
		{
			Layer<Color, XamlPalette> layer;
			MapElement element = HitTest(position, out layer);
			if (layer != null && layer.EnableSelection)
			{
				bool changed = Keyboard.Modifiers.HasFlag(ModifierKeys.Control) ? layer.Toggle(element) : layer.Select(element);
				if (changed)
					ResetHighlights(layer);
			}

			if (element != null && MapElementClick != null)
				MapElementClick(this, new MapEventArgs(element, button));
		}

		private void OnHover(System.Windows.Point position)
		{
			Layer<Color, XamlPalette> layer;
			MapElement element = HitTest(position, out layer);
			foreach (Layer<Color, XamlPalette> other in layers)
			{
				if (other.EnableHighlight && other.Highlight(other == layer ? element : null))
					ResetHighlights(other);
			}

			if (element != null && element != hoverElement && MapElementHover != null)
				MapElementHover(this, new MapEventArgs(element, MouseButton.None));
			hoverElement = element;
		}

		/// <summary>
		/// The element under a point of the view, from the topmost layer that has one.
		/// </summary>
		private MapElement HitTest(System.Windows.Point position, out Layer<Color, XamlPalette> hitLayer)
		{
			hitLayer = null;
			for (int i = layers.Count - 1; i >= 0; i--)
			{
				Layer<Color, XamlPalette> layer = layers[i];
				LayerPresenter presenter;
				if (!layer.Visible || !LayerPresenter.PresenterByLayer.TryGetValue(layer, out presenter) || presenter.GetCanvas() == null)
					continue;

				XamlTransform transform = new XamlTransform(TransformToVisual(presenter.GetCanvas()));
				MapElement element = layer.HitTest(presenter.ToMapPoint(position), transform);
				if (element != null)
				{
					hitLayer = layer;
					return element;
				}
			}
			return null;
		}

		private void ResetHighlights(Layer<Color, XamlPalette> layer)
		{
			LayerPresenter presenter;
			if (LayerPresenter.PresenterByLayer.TryGetValue(layer, out presenter))
				presenter.ResetHighlights();
		}

		private void OnLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null)
				foreach (Layer<Color, XamlPalette> layer in e.OldItems)
					layer.AsyncLoadComplete -= OnLayerLoaded;
			if (e.NewItems != null)
				foreach (Layer<Color, XamlPalette> layer in e.NewItems)
					layer.AsyncLoadComplete += OnLayerLoaded;
			ShowAll();
		}

		private void OnLayerLoaded(object sender, EventArgs e)
		{
			ShowAll();
		}

		/// <summary>
		/// Shows the whole extent of the layers.
		/// </summary>
		private void ShowAll()
		{
			Rect full = GetLayersBounds();
			zoomFactor = 1;
			if (full != null)
				BaseBounds = full;
			else
				RedrawLayers();
		}

		private Rect GetLayersBounds()
		{
			Rect bounds = null;
			foreach (Layer<Color, XamlPalette> layer in layers)
			{
				Rect box = layer.BoundingBox;
				if (box == null || layer is DecorationLayer)
					continue;
				bounds = bounds == null ? box.Clone() : new Rect(
					Math.Min(bounds.XMin, box.XMin), Math.Min(bounds.YMin, box.YMin),
					Math.Max(bounds.XMax, box.XMax), Math.Max(bounds.YMax, box.YMax));
			}
			return bounds;
		}

		private void RedrawLayers()
		{
			foreach (LayerPresenter presenter in GetPresenters())
				presenter.Redraw();
			RedrawLabels();
		}

		/// <summary>
		/// Labels are drawn last, on their own presenter over all layers.
		/// </summary>
		private void RedrawLabels()
		{
			if (labels == null || labels.GetCanvas() == null)
				return;

			labels.PrepareCanvas(BaseBounds);
			foreach (Layer<Color, XamlPalette> layer in layers)
				if (layer.Visible)
					layer.DrawLabels(labels, BaseBounds);
		}

		private IEnumerable<LayerPresenter> GetPresenters()
		{
			foreach (Layer<Color, XamlPalette> layer in layers)
			{
				LayerPresenter presenter;
				if (LayerPresenter.PresenterByLayer.TryGetValue(layer, out presenter))
					yield return presenter;
			}
		}

		private LayerPresenter GetPresenter()
		{
			foreach (LayerPresenter presenter in GetPresenters())
				if (presenter.GetCanvas() != null)
					return presenter;
			return labels != null && labels.GetCanvas() != null ? labels : null;
		}

		private readonly LayerList layers;
		private readonly bool isDesignMode;
		private Behavior behavior = Behavior.Pan;
		private double zoomFactor = 1;
		private string licenseKey;
		private LayerPresenter labels;
		private RubberBand rubberBand;
		private System.Windows.Point dragStart;
		private bool dragging;
		private MapElement hoverElement;
	}
}
