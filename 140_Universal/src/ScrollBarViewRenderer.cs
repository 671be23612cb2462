/*
 * Draws a ScrollBarView on a Win2D virtual canvas and turns pointer input into scrolling. A press
 * on the thumb starts a drag. Each move of the pressing pointer then passes the current and
 * starting pointer offsets within the thumb to ScrollThumb. A release without a drag steps Value
 * by 10 toward the press side of the thumb, kept within Minimum and Maximum. The drag fields are
 * shared between the three pointer handlers and are reset on every release.
 */
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.UI.Xaml;
using System.ComponentModel;
using Windows.UI.Xaml.Input;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using IxvoTran.Common.Universal;

internal class ScrollBarViewRenderer : VisualElementRenderer<IxvoTran.Diagramming.ScrollBarView, Microsoft.Graphics.Canvas.UI.Xaml.CanvasVirtualControl>
{
	/// <summary>
	/// Set only by a press inside the thumb and cleared on every release.
	/// </summary>
	private bool _IsDragging = false;
	private bool _Disposing = false;
	/// <summary>
	/// -1 means no pointer is being tracked.
	/// </summary>
	private int _CapturedPointerId = -1;

	/// <summary>
	/// Pointer offset from the thumb's top-left corner at the moment the drag started. It stays
	/// fixed for the whole drag.
	/// </summary>
	private Point _ThumbPosAtDragStarted = Point.Zero;
	/// <summary>
	/// Despite the name, PointerMoved overwrites this on every move with the current offset within
	/// the thumb.
	/// </summary>
	private Point _PointerPosAtDragStarted = Point.Zero;
	private Point _ThumbPosAfterDrag = Point.Zero;
	public ScrollBarViewRenderer() {
	}

	/// <summary>
	/// Creates the Win2D virtual control the bar is drawn on and wires its drawing, sizing and
	/// pointer events.
	/// </summary>
	protected override void OnElementChanged(ElementChangedEventArgs<IxvoTran.Diagramming.ScrollBarView> e)
	{
		base.OnElementChanged(e);

		if (e.NewElement != null && Control == null)
		{
			var control = new CanvasVirtualControl();
			control.RegionsInvalidated += DrawView;
			control.SizeChanged += OnSizeChanged;
			control.PointerPressed += PointerPressed;
			control.PointerMoved += PointerMoved;
			control.PointerReleased += PointerReleased;
			SetNativeControl(control);
		}
	}

	void OnThumbDragStarted(object s, PointerRoutedEventArgs e)
	{
		Element.Animate(Element.IsHorizontal ? StringResources.GetString(33905) : StringResources.GetString(33935), new Animation((v) => Element.Opacity = v, 1, 0), 16, 500);
	}

	void OnThumbDragCompleted(object s, PointerRoutedEventArgs e)
	{
		Element.AbortAnimation(Element.IsHorizontal ? StringResources.GetString(33901) : StringResources.GetString(33915));
		Element.Opacity = 1d;
	}

	void PointerPressed(object s, PointerRoutedEventArgs e)
	{
		// The id is recorded for every press, even outside the thumb, so moves from any other
		// pointer are ignored.
		_CapturedPointerId = (int)e.Pointer.PointerId;

		var thumbPos = UniversalUtilities.ToPoint(e.GetCurrentPoint(this).Position);

		if (Element.ThumbContainsPoint(thumbPos))
		{
			var thumbRect = Element.GetThumbRect();
			_IsDragging = true;
			// Example: a press at (40,12) on a thumb at (30,0) stores (10,12) in both fields.
			_ThumbPosAtDragStarted = new Point(thumbPos.X - thumbRect.X, thumbPos.Y - thumbRect.Y);
			_PointerPosAtDragStarted = new Point(thumbPos.X - thumbRect.X, thumbPos.Y - thumbRect.Y);
		}
	}

	void PointerMoved(object s, PointerRoutedEventArgs e)
	{
		if (!_IsDragging)
			return;

		if ((int)e.Pointer.PointerId != _CapturedPointerId)
			return;

		var thumbPos = UniversalUtilities.ToPoint(e.GetCurrentPoint(this).Position);
		var thumbRect = Element.GetThumbRect();
		// This is recomputed against the thumb's current rectangle. The difference from
		// _ThumbPosAtDragStarted is how far the pointer has slid relative to the thumb.
		_PointerPosAtDragStarted = new Point(thumbPos.X - thumbRect.X, thumbPos.Y - thumbRect.Y);
		_ThumbPosAfterDrag = thumbPos;
		// Capture is taken on a drag's moves, so later moves and the release reach this renderer
		// even after the pointer leaves its bounds.
		CapturePointer(e.Pointer);

		Element.ScrollThumb(_PointerPosAtDragStarted, _ThumbPosAtDragStarted);
	}

	void PointerReleased(object s, PointerRoutedEventArgs e)
	{
		// A release with no drag in progress is treated as a click on the track.
		if (!_IsDragging)
		{
			var thumbPos = UniversalUtilities.ToPoint(e.GetCurrentPoint(this).Position);
			var thumbRect = Element.GetThumbRect();

			var newScroll = Element.Value;
			double velocity = 10;

			// Example: for a horizontal bar with Value 50, a click left of the thumb gives 40. If
			// Minimum is 45, the clamp below raises it to 45.
			if (Element.IsHorizontal && thumbPos.X < thumbRect.X || !Element.IsHorizontal && thumbPos.Y < thumbRect.Y)
			{
				newScroll = Element.Value - velocity;
			}
			else if (Element.IsHorizontal && thumbPos.X > thumbRect.Right || !Element.IsHorizontal && thumbPos.Y > thumbRect.Bottom)
			{
				newScroll = Element.Value + velocity;
			}

			if (newScroll > Element.Maximum)
				newScroll = Element.Maximum;

			if (newScroll < Element.Minimum)
				newScroll = Element.Minimum;

			// UpdateScroll runs only on a real change. A click before the thumb while already at
			// Minimum does nothing.
			if (newScroll != Element.Value)
				Element.UpdateScroll(newScroll);
		}

		_CapturedPointerId = -1;
		_IsDragging = false;

		ReleasePointerCapture(e.Pointer);
	}

	void DrawView(CanvasVirtualControl sender, CanvasRegionsInvalidatedEventArgs args)
	{
		using (var d = sender.CreateDrawingSession(args.VisibleRegion))
		{
			DrawSession(d);
		}
	}

	private void OnSizeChanged(object sender, Windows.UI.Xaml.SizeChangedEventArgs e)
	{
		// A resize only invalidates. No timer is involved here.
		if (Control != null)
			Control.Invalidate();
	}

	protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		base.OnElementPropertyChanged(sender, e);
		if (Control != null)
			Control.Invalidate();
	}

	private void DrawSession(CanvasDrawingSession e = null)
	{
		if (Control != null)
		{
			// Same shared factory Canvas setup as the toggle renderer. The registered factory must
			// be a UniversalGraphicsFactory.
			var factory = Xamarin.Forms.DependencyService.Get<IxvoTran.Drawing.IGraphicsFactory>() as IxvoTran.Common.Universal.UniversalGraphicsFactory;
			factory.Canvas = Control;
			var gr = new IxvoTran.Common.Universal.UniversalGraphics((ICanvasResourceCreator)Control);
			gr.Session = e;
			var info = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
			gr.DpiX = (int)info.LogicalDpi;
			gr.DpiY = (int)info.LogicalDpi;

			Rectangle bounds = new Rectangle(0, 0, Control.ActualWidth, Control.ActualHeight);

			object state = gr.Save();

			Element.Draw(gr, bounds);

			gr.Restore(state);
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Records the disposing flag, then leaves cleanup to the base renderer.
		this._Disposing = disposing;

		base.Dispose(disposing);
	}
}
