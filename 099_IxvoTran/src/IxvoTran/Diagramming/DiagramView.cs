/*
 * Hosts a Diagram in a two-by-two Grid, with a vertical scrollbar in the thin right column, a
 * horizontal one in the thin bottom row, and the diagram's scroll toggle pinned to the
 * bottom-right of the main cell. Scrollbars and the diagram's ScrollX/ScrollY follow each other
 * both ways: scrollbar events clamp and write into the diagram, and diagram PropertyChanged events
 * write back into the bars. Replacing the diagram only queues child removals and insertions, which
 * AddPending applies from the setter and on each layout change. A 0.1 s timer applies auto-scroll
 * steps while an interaction point lies near the view's edges. Coordinate helpers rescale between
 * the diagram graphics DPI and the display DPI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTran.Drawing;
using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
	// Xamarin.Forms' layout options, not 047's LayoutOptions (global namespace).
	using LayoutOptions = Xamarin.Forms.LayoutOptions;

	/// <summary>
	/// Represents standard <see cref="Diagram"/> view.
	/// </summary>
	public class DiagramView : Grid	
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DiagramView"/> class.
		/// </summary>
		public DiagramView()
		{
			// Thickness of the scrollbar column and row, picked per platform.
			double size = Extensions.OnPlatform(7, 17, 17);
			ColumnDefinitions.Add(new ColumnDefinition());
			ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(size) });
			RowDefinitions.Add(new RowDefinition());
			RowDefinitions.Add(new RowDefinition { Height = new GridLength(size) });

			var hasDiagram = false;
			if (Children.Count > 0)
			{
				foreach (var child in Children)
				{
					if (child.GetType() == typeof(Diagram))
					{
						hasDiagram = true;
						break;
					}
				}
			}

			// Adding the Diagram runs OnAdded, which assigns the Diagram property, so _diagram is
			// set before its ScrollToggle is read below.
			if (!hasDiagram)
			{
				Children.Add(new Diagram());
			}

			RowSpacing = 0;
			ColumnSpacing = 0;

			_vsb = new ScrollBarView
			{
				Color = Color.FromRgba(0, 0, 0, 75),
				IsHorizontal = false,
				Opacity = 1
			};
			_vsb.Scroll += VScrollEventHandler;
			SetColumn(_vsb, 1);
			Children.Add(_vsb);

			_hsb = new ScrollBarView
			{
				Color = Color.FromRgba(0, 0, 0, 75),
				IsHorizontal = true,
				Opacity = 1
			};
			_hsb.Scroll += HScrollEventHandler;

			SetRow(_hsb, 1);
			Children.Add(_hsb);

			// The toggle goes in after the bars so it is drawn above the diagram in the same cell.
			_scrollToggle = _diagram.ScrollToggle;

			_scrollToggle.HorizontalOptions =
				new LayoutOptions(LayoutAlignment.End, false);

			_scrollToggle.VerticalOptions =
				new LayoutOptions(LayoutAlignment.End, false);

			SetColumn(_scrollToggle, 0);
			SetRow(_scrollToggle, 0);
			Children.Add(_scrollToggle);

			_asMargin = 10;
			_allowScroll = true;
			_asRemainder = 5;

			// Runs every 0.1 s while the view has a parent; returning true from AutoScrollTick
			// keeps the timer alive.
			_timerRunning = true;
			// If the first tick still finds no parent, the timer stops and OnParentSet starts it
			// again; _timerRunning keeps the two paths from running two timers at once.
			Device.StartTimer(TimeSpan.FromSeconds(.1), AutoScrollTick);
			LayoutChanged += OnLayoutChanged;			
		}

		/// <summary>
		/// Gets or sets the diagram that the <see cref="DiagramView"/> displays.
		/// </summary>
		public Diagram Diagram
		{
			get => _diagram;
			set
			{
				if (value is null)
					throw new ArgumentNullException(nameof(value));
				
				// On first assignment there is no old diagram to swap out, so nothing is queued
				// and AddPending is not run.
				var setting = false;

				if (_diagram != null)
				{
					_diagram.PropertyChanged -= OnDiagramPropertyChanged;

					// The old diagram and toggle are only queued here; AddPending removes them and
					// inserts the new ones. _setInProgress stops OnAdded from re-entering this
					// setter when the new diagram is inserted.
					_pendingRemove.Add(_diagram);
					_pendingRemoveToggle.Add(_diagram.ScrollToggle);
					_setInProgress = true;
					_pendingAdds.Add(value);
					value.ScrollToggle.HorizontalOptions = 
						new LayoutOptions(LayoutAlignment.End, false);

					value.ScrollToggle.VerticalOptions =
						new LayoutOptions(LayoutAlignment.End, false);

					SetColumn(value.ScrollToggle, 0);
					SetRow(value.ScrollToggle, 0);
					_scrollToggle = value.ScrollToggle;
					_pendingAddToggle.Add(value.ScrollToggle);

					setting = true;
				}				

				_diagram = value;
				_diagram.PropertyChanged += OnDiagramPropertyChanged;
				if (_hsb != null)
				{
					_hsb.Value = _diagram.ScrollX;
				}

				if (_vsb != null)
				{
					_vsb.Value = _diagram.ScrollY;
				}

				// The diagram spans both rows and columns, so the bars and toggle lie over its
				// edges.
				SetColumn(_diagram, 0);
				SetColumnSpan(_diagram, 2);

				SetRow(_diagram, 0);
				SetRowSpan(_diagram, 2);

				if (setting)
				{					
					AddPending();
				}
			}
		}

		/// <summary>
		/// Zooms the diagram contents to fit the view area.
		/// </summary>
		public void ZoomToFit()
		{
			// Fit the contents by scaling the larger of the width and height ratios to 100
			// percent.
			var contentBounds = Diagram.GetContentBounds(false, true);
			var measure = Diagram.CreateMeasureGraphics();

			if (measure == null)
				return;
			
			var diagramDpi = measure.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;
			
			var screenRect = Utilities.DocToDevice(measure, contentBounds);
			var viewport = this.Bounds;
			var viewW = viewport.Width;
			var viewH = viewport.Height;

			// Device size from DocToDevice is divided by the DPI ratio to match view units; e.g.
			// 96 dpi graphics on a 160 dpi display gives 0.6, so 600 becomes 1000.
			var contW = screenRect.Width / dpiScale;
			var contH = screenRect.Height / dpiScale;

			if ((viewW > 0) && (viewH > 0) && (contW > 0) && (contH > 0))
			{
				var relW = contW / viewW;
				var relH = contH / viewH;

				var relMax = Math.Max(relW, relH);
				Diagram.ScrollX = contentBounds.X;
				Diagram.ScrollY = contentBounds.Y;

				// Content 2000×1000 in a 1000×800 view gives ratios 2 and 1.25, so the factor is
				// 100/2 = 50; content 100×50 gives 0.1 and 0.0625, so 1000, which the step below
				// lowers to 998 as a small margin.
				var factor = 100 / relMax;

				if (factor > 10)
				{
					factor -= 2;
				}

				Diagram.ZoomFactor = factor;
			}
		}

		/// <summary>
		/// Converts a point from document to client coordinates.
		/// </summary>
		/// <param name="docPoint">Document point to convert.</param>
		public Point DocToClient(Point docPoint)
		{
			if (Diagram is null)
				return docPoint;

			var measure = Diagram.CreateMeasureGraphics();
			var result = Utilities.DocToDevice(measure, docPoint);

			var diagramDpi = measure.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;
			// Dividing by a ratio of 1 changes nothing, so the unconditional Y step gives the same
			// result either way.
			if (dpiScale != 1)
				result.X /= dpiScale;

			result.Y /= dpiScale;

			return result;
		}

		/// <summary>
		/// Converts a rectangle from document to client coordinates.
		/// </summary>
		/// <param name="docRect">Document rectangle to convert.</param>
		public Rectangle DocToClient(Rectangle docRect)
		{
			if (Diagram is null)
				return docRect;

			var measure = Diagram.CreateMeasureGraphics();
			var result = Utilities.DocToDevice(measure, docRect);

			var diagramDpi = measure.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;
			if (dpiScale != 1)
			{
				result.X /= dpiScale;
				result.Y /= dpiScale;
				result.Width /= dpiScale;
			}

			result.Height /= dpiScale;

			return result;
		}

		/// <summary>
		/// Converts a point from client to document coordinates.
		/// </summary>
		/// <param name="clientPoint">Client point to convert.</param>
		public Point ClientToDoc(Point clientPoint)
		{
			if (Diagram is null)
				return clientPoint;

			var measure = Diagram.CreateMeasureGraphics();
			var result = Utilities.DeviceToDoc(measure, clientPoint);

			var diagramDpi = measure.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;
			if (dpiScale != 1)
				result.X *= dpiScale;

			result.Y *= dpiScale;

			return result;
		}

		/// <summary>
		/// Converts a rectangle from client to document coordinates.
		/// </summary>
		/// <param name="clientRect">Client rectangle to convert.</param>
		public Rectangle ClientToDoc(Rectangle clientRect)
		{
			if (Diagram is null)
				return clientRect;

			var measure = Diagram.CreateMeasureGraphics();
			var result = Utilities.DeviceToDoc(measure, clientRect);

			var diagramDpi = measure.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;
			if (dpiScale != 1)
			{
				result.X *= dpiScale;
				result.Y *= dpiScale;
				result.Width *= dpiScale;
			}

			result.Height *= dpiScale;

			return result;
		}
				
		/// <summary>
		/// Gets the region of document coordinates to which the <see cref="DiagramView"/>'s client area currently corresponds.
		/// </summary>
		[Browsable(false)]
		public Rectangle Viewport => ClientToDoc(Bounds);
		
		/// <summary>
		/// Document-space rectangle the view covers, rescaled by the DPI ratio and kept in
		/// _actualBounds; that cache is cleared when Bounds or ZoomFactor change.
		/// </summary>
		private Rectangle CalcViewport()
		{
			var graphics = Diagram.CreateMeasureGraphics();
			if (graphics is null)
				return Rectangle.Zero;

			var diagramDpi = graphics.DpiX;
			var deviceDpi = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService().DpiX;
			var dpiScale = diagramDpi / deviceDpi;

			var viewport = Utilities.DeviceToDoc(graphics, Bounds);
			viewport.X *= dpiScale;
			viewport.Y *= dpiScale;
			viewport.Width *= dpiScale;
			viewport.Height *= dpiScale;
			
			_actualBounds = viewport;
			return viewport;
		}

		/// <summary>
		/// Rescales a rectangle from display pixels to diagram graphics pixels by going through
		/// inches: divide by display DPI, then multiply by graphics DPI per axis.
		/// </summary>
		private Rectangle DeviceToGraphics(Rectangle rect)
		{
			var graphics = _diagram.GetGraphics();
			var displayService = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService();

			var result = new Rectangle();
			result.X = rect.X / displayService.DpiX;
			result.Y = rect.Y / displayService.DpiY;
			result.Width = rect.Width / displayService.DpiX;
			result.Height = rect.Height / displayService.DpiY;

			result.X *= graphics.DpiX;
			result.Y *= graphics.DpiY;
			result.Width *= graphics.DpiX;
			result.Height *= graphics.DpiY;

			return result;
		}

		private void OnDiagramPropertyChanged(object o, PropertyChangedEventArgs args)
		{
			if (args.PropertyName == "ScrollX")
			{
				_hsb.Value = Diagram.ScrollX;
			}

			if (args.PropertyName == "ScrollY")
			{
				_vsb.Value = Diagram.ScrollY;
			}

			// A content-size or zoom change alters both the scroll range and the visible page
			// size.
			if (args.PropertyName == "Bounds" || args.PropertyName == "ZoomFactor")
			{
				_actualBounds = Rectangle.Zero;
				AdjustScrollbars();
			}

			if (args.PropertyName == "IsInteracting")
			{
				// Abort opacity animations while interacting.
				if (Diagram.IsInteracting)
				{
					_hsb.AbortAnimation("Opacity");
					_vsb.AbortAnimation("Opacity");
					_hsb.Opacity = 1.0;
					_vsb.Opacity = 1.0;
				}

				// Auto-scroll is re-evaluated whenever either interaction flag changes; the timer
				// only reads the cached result.
				_offsetAllowed = AllowOffset();
			}

			if (args.PropertyName == "IsAutoScrollInteracting")
				_offsetAllowed = AllowOffset();
		}

		/// <summary>
		/// Gets or sets whether <see cref="DiagramView"/> should scroll automatically when the mouse approaches the bounds of its client rectangle.
		/// </summary>
		public bool AllowAutoScroll
		{
			get => _allowScroll;
			set => _allowScroll = value;
		}

		/// <summary>
		/// Gets or sets the size of the diagram view region in which <see cref="DiagramView"/> determines whether to autoscroll or not.
		/// </summary>
		public double ScrollZoneSize
		{
			get => _asMargin;
			set => _asMargin = value;
		}

		/// <summary>
		/// Gets or sets the size of the autoscroll steps.
		/// </summary>
		public double AutoScrollAmount
		{
			get => _asRemainder;
			set => _asRemainder = value;
		}

		/// <summary>
		/// Gets the vertical scrollbar.
		/// </summary>
		[Browsable(false)]
		public ScrollBarView VScrollBar => _vsb;

		/// <summary>
		/// Gets the horizontal scrollbar.
		/// </summary>
		[Browsable(false)]
		public ScrollBarView HScrollBar => _hsb;

		private void OnLayoutChanged(object s, EventArgs a)
		{
			AddPending();
		}

#pragma warning disable XFA001
		[Obsolete]
		protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
		{
			// Requests a zero size, so the view's size comes from its parent's layout and not from
			// its children.
			return new SizeRequest(new Size(0, 0), new Size(0, 0));
		}
#pragma warning restore XFA001

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			AdjustScrollbars();
		}

		private void AdjustScrollbars()
		{
			var width = Width;
			var height = Height;

			// Only skipped when both sides are non-positive; one zero side still updates the bars.
			if ((width <= 0) && (height <= 0))
				return;

			if (_diagram is null)
				return;

			var measure = _diagram.GetMeasureGraphics();
			if (measure is null)
				return;
			
			var displayService = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService();
			// View pixels become inches, then the diagram's measure unit, then are divided by
			// zoom: 800 px at 160 dpi is 5 in, 127 mm, and 63.5 mm at zoom 200.
			var graphicsWidth = Width / displayService.DpiX;
			var graphicsHeight = Height / displayService.DpiY;
			var visWidth = MeasureUnit.Inch.Convert(graphicsWidth, _diagram.MeasureUnit, measure);
			var visHeight = MeasureUnit.Inch.Convert(graphicsHeight, _diagram.MeasureUnit, measure);
			
			visWidth /= _diagram.ZoomFactor / 100d;
			visHeight /= _diagram.ZoomFactor / 100d;
			// Bar range is the diagram's content size; the page step is the part of it that is
			// visible.
			_hsb.Maximum = _diagram.Bounds.Width;
			_hsb.LargeStep = visWidth;

			_vsb.Maximum = _diagram.Bounds.Height;
			_vsb.LargeStep = visHeight;
		}

		private void VScrollEventHandler(object sender, EventArgs e)
		{
			// Clamps the bar value into [Bounds.Y, Bounds.Y + Bounds.Height]; with Bounds.Y = 0
			// and Height = 500, a value of 620 gives 500 and -3 gives 0.
			_diagram.ScrollY = _vsb.Value < _diagram.Bounds.Y ? _diagram.Bounds.Y :
				(_vsb.Value > _diagram.Bounds.Y + _diagram.Bounds.Height
				? _diagram.Bounds.Y + _diagram.Bounds.Height : _vsb.Value);
		}

		private void HScrollEventHandler(object sender, EventArgs e)
		{
			_diagram.ScrollX = _hsb.Value < _diagram.Bounds.X ? _diagram.Bounds.X :
				(_hsb.Value > _diagram.Bounds.X + _diagram.Bounds.Width
				? _diagram.Bounds.X + _diagram.Bounds.Width : _hsb.Value);
		}

		/// <summary>
		/// Diagrams added from outside, e.g. declared as children, become the displayed diagram;
		/// the one insert made by AddPending only clears _setInProgress.
		/// </summary>
		protected override void OnAdded(View view)
		{
			var viewAsDiagram = view as Diagram;

			if (viewAsDiagram != null)
			{
				if (!_setInProgress)
				{
					Diagram = (Diagram)view;
				}
				else
					_setInProgress = false;
			}

			base.OnAdded(view);
		}
		protected override void OnRemoved(View view)
		{
			base.OnRemoved(view);
		}

		private void AddPending()
		{
			// If AddPending is entered again while it is removing or inserting a child, it returns
			// at once so the queues are not walked twice.
			if (_suppressChildRemove)
				return;

			while (_pendingRemove.Count>0)
			{
				_suppressChildRemove = true;
				// Entries leave the list only after the child is removed, so the loop ends once
				// the list is empty.
				Children.Remove(_pendingRemove[0]);
				_suppressChildRemove = false;
				_pendingRemove.RemoveAt(0);
			}
			
			while (_pendingAdds.Count > 0)
			{
				var child = _pendingAdds[0];
				_pendingAdds.RemoveAt(0);
				_suppressChildRemove = true;
				// Inserting at index 0 keeps the diagram beneath the scrollbars and toggle.
				Children.Insert(0, child);
				_suppressChildRemove = false;
			}

			// The new toggle is appended last, after the old one is removed, so it is drawn on top
			// of everything.
			while (_pendingRemoveToggle.Count>0)
			{
				_suppressChildRemove = true;
				Children.Remove(_pendingRemoveToggle[0]);
				_suppressChildRemove = false;
				_pendingRemoveToggle.RemoveAt(0);
			}

			while (_pendingAddToggle.Count > 0)
			{
				var child = _pendingAddToggle[0];
				_pendingAddToggle.RemoveAt(0);
				_suppressChildRemove = true;
				Children.Add(child);
				_suppressChildRemove = false;
			}

			AdjustScrollbars();
		}

		protected override void OnParentSet()
		{
			base.OnParentSet();
			// Keyboard notifications are registered against every new parent, including a null one
			// when the view is detached.
			PlatformProvider.AddKeyboardNotifications(this.Parent);
			if (Parent != null && !_timerRunning)
			{
				_timerRunning = true;
				Device.StartTimer(TimeSpan.FromSeconds(.1), AutoScrollTick);
			}
		}

		/// <summary>
		/// Once a parent is set, the timer keeps running; it is stopped only by returning false
		/// when the view has no parent.
		/// </summary>
		private bool AutoScrollTick()
		{
			if (Parent == null)
			{
				_timerRunning = false;
				return false;
			}

			// Each tick moves by the steps AllowOffset computed; with the default amount 5 that is
			// 50 scroll units per second on each axis.
			if (_offsetAllowed)
			{
				_diagram.ScrollX += _pdx;
				_diagram.ScrollY += _pdy;

				// The step stops as soon as auto-scroll interaction ends, even without another
				// property change.
				if (!_diagram.IsAutoScrollInteracting)
					_offsetAllowed = false;
			}

			return true;
		}

		/// <summary>
		/// Decides whether the interaction point is outside the inner zone and sets the per-tick
		/// steps _pdx/_pdy to plus or minus the amount per axis.
		/// </summary>
		private bool AllowOffset()
		{			
			if (!_allowScroll)
				return false;

			if (_diagram is null)
				return false;

			if (!_diagram.IsAutoScrollInteracting)
				return false;

			var graphics = _diagram.GetGraphics();

			if (graphics is null)
				return false;

			var displayService = DependencyService.Get<IPlatformProvider>(DependencyFetchTarget.GlobalInstance).GetDisplayService();

			// The interaction point is converted from graphics pixels to inches, then times
			// display DPI, giving view pixels comparable to Width and Height.
			var dx = MeasureUnit.Pixel.Convert(_diagram.InteractionPoint.X, MeasureUnit.Inch, graphics) * displayService.DpiX;
			var dy = MeasureUnit.Pixel.Convert(_diagram.InteractionPoint.Y, MeasureUnit.Inch, graphics) * displayService.DpiY;
			
			var zone = new Rectangle(0, 0, this.Width, this.Height);
			if ((zone.Width <= 0) || (zone.Height <= 0))
			{
				return false;
			}

			// The margin is removed from both sides only when the view is wider or taller than
			// twice the margin; a 15-wide view with margin 10 keeps its full width.
			if (zone.Width > (_asMargin * 2))
				zone = zone.Inflate(-_asMargin, 0);
			if (zone.Height > (_asMargin * 2))
				zone = zone.Inflate(0, -_asMargin);

			// Inside the zone no step is computed, and _pdx/_pdy keep their last values.
			if (zone.Contains(dx, dy))
				return false;
			
			_pdx = 0;
			_pdy = 0;
			// For a 300×200 view with margin 10 the zone runs from (10,10) to (290,190); a point
			// at (295,100) gives _pdx = 5 and _pdy = 0.
			if (dx < zone.Left)
			{
				_pdx = -_asRemainder;
			}

			if (dx > zone.Right)
			{
				_pdx = _asRemainder;
			}

			if (dy < zone.Top)
			{
				_pdy = -_asRemainder;
			}

			if (dy > zone.Bottom)
			{
				_pdy = _asRemainder;
			}

			return true;
		}
		internal Rectangle _clientBounds = new Rectangle();
		private Rectangle _actualBounds = Rectangle.Zero;
		/// <summary>
		/// Queues filled by the Diagram setter and emptied by AddPending, in the order: removals,
		/// adds, toggle removals, toggle adds.
		/// </summary>
		private List<Diagram> _pendingAdds = new List<Diagram>();
		private List<ScrollToggleView> _pendingAddToggle = new List<ScrollToggleView>();
		private List<Diagram> _pendingRemove = new List<Diagram>();
		private List<ScrollToggleView> _pendingRemoveToggle = new List<ScrollToggleView>();
		private Diagram _diagram;
		/// <summary>
		/// Set while the setter's own new diagram is waiting to be inserted, so OnAdded skips it
		/// once.
		/// </summary>
		private bool _setInProgress;
		private bool _suppressChildRemove;
		private ScrollBarView _hsb;
		private ScrollBarView _vsb;
		private ScrollToggleView _scrollToggle;
		private bool _allowScroll;
		/// <summary>
		/// Cached AllowOffset result read by the timer.
		/// </summary>
		private bool _offsetAllowed;
		private bool _timerRunning;
		/// <summary>
		/// Width of the edge band that triggers auto-scroll, in view pixels; exposed as
		/// ScrollZoneSize.
		/// </summary>
		private double _asMargin;
		/// <summary>
		/// Per-tick scroll step on each axis, set by AllowOffset.
		/// </summary>
		private double _pdx;
		private double _pdy;
		/// <summary>
		/// Step size per tick; exposed as AutoScrollAmount.
		/// </summary>
		private double _asRemainder;
	}
}
