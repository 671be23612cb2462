// Stand-in for Win2D's XAML controls (Microsoft.Graphics.Canvas.UI.Xaml): CanvasControl and
// CanvasVirtualControl. The real ones are XAML user controls; these are plain classes (a XAML
// element of the Windows SDK projection can only be made on Windows) that hold their size and
// DPI, raise Loaded, SizeChanged and the pointer events when the host calls them, and draw
// through recording sessions (Invalidate raises their draw event at once).
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace Microsoft.Graphics.Canvas.UI
{
	public class CanvasCreateResourcesEventArgs
	{
	}
}

namespace Microsoft.Graphics.Canvas.UI.Xaml
{
	public sealed class CanvasRegionsInvalidatedEventArgs
	{
		public CanvasRegionsInvalidatedEventArgs(Rect[] invalidatedRegions, Rect visibleRegion)
		{
			InvalidatedRegions = invalidatedRegions;
			VisibleRegion = visibleRegion;
		}

		public Rect[] InvalidatedRegions { get; }
		public Rect VisibleRegion { get; }
	}

	public sealed class CanvasDrawEventArgs
	{
		public CanvasDrawEventArgs(CanvasDrawingSession drawingSession) { DrawingSession = drawingSession; }
		public CanvasDrawingSession DrawingSession { get; }
	}

	/// <summary>What the canvas controls share: size, DPI, the events a host raises and the
	/// operations their sessions recorded.</summary>
	public abstract class CanvasControlBase : ICanvasResourceCreatorWithDpi
	{
		public CanvasDevice Device => CanvasDevice.GetSharedDevice();
		public float Dpi { get; set; } = 96;
		public double ActualWidth { get; private set; }
		public double ActualHeight { get; private set; }
		public Size Size => new Size(ActualWidth, ActualHeight);
		public bool ReadyToDraw { get; set; } = true;
		public Color ClearColor { get; set; }
		public Windows.UI.Xaml.Media.Transform RenderTransform { get; set; }
		/// <summary>What was drawn, in order.</summary>
		public List<CanvasDrawOperation> Operations { get; } = new List<CanvasDrawOperation>();

		public event RoutedEventHandler Loaded;
		public event SizeChangedEventHandler SizeChanged;
		public event PointerEventHandler PointerPressed;
		public event PointerEventHandler PointerMoved;
		public event PointerEventHandler PointerReleased;
		public event PointerEventHandler PointerWheelChanged;
		public event PointerEventHandler PointerCaptureLost;

		/// <summary>Takes a pointer's later events; here the host raises them on the control anyway.</summary>
		public bool CapturePointer(Pointer value) => true;

		/// <summary>Lays the control out at a size, as its host does.</summary>
		public void Arrange(double width, double height)
		{
			ActualWidth = width;
			ActualHeight = height;
		}

		public void RaiseLoaded() => Loaded?.Invoke(this, null);
		public void RaiseSizeChanged() => SizeChanged?.Invoke(this, null);
		public void RaisePointerPressed(PointerRoutedEventArgs e) => PointerPressed?.Invoke(this, e);
		public void RaisePointerMoved(PointerRoutedEventArgs e) => PointerMoved?.Invoke(this, e);
		public void RaisePointerReleased(PointerRoutedEventArgs e) => PointerReleased?.Invoke(this, e);
		public void RaisePointerWheelChanged(PointerRoutedEventArgs e) => PointerWheelChanged?.Invoke(this, e);
		public void RaisePointerCaptureLost(PointerRoutedEventArgs e) => PointerCaptureLost?.Invoke(this, e);

		public abstract void Invalidate();
	}

	public class CanvasControl : CanvasControlBase
	{
		public event TypedEventHandler<CanvasControl, CanvasDrawEventArgs> Draw;

		public override void Invalidate()
		{
			using (var session = new CanvasDrawingSession(this, Operations))
				Draw?.Invoke(this, new CanvasDrawEventArgs(session));
		}
	}

	public class CanvasVirtualControl : CanvasControlBase
	{
		public event TypedEventHandler<CanvasVirtualControl, CanvasRegionsInvalidatedEventArgs> RegionsInvalidated;

		/// <summary>A session for drawing a region (in the control's coordinates).</summary>
		public CanvasDrawingSession CreateDrawingSession(Rect updateRectangle) => new CanvasDrawingSession(this, Operations);

		public void Invalidate(Rect region)
		{
			RegionsInvalidated?.Invoke(this, new CanvasRegionsInvalidatedEventArgs(new[] { region }, Size == default ? region : new Rect(0, 0, ActualWidth, ActualHeight)));
		}

		public override void Invalidate() => Invalidate(new Rect(0, 0, ActualWidth, ActualHeight));

		/// <summary>The part of the control that shows what it drew.</summary>
		public Windows.UI.Xaml.Media.RectangleGeometry Clip { get; set; }

		public event PointerEventHandler PointerCanceled;
		public event DragEventHandler DragOver;
		public event DragEventHandler Drop;

		public void RaisePointerCanceled(PointerRoutedEventArgs e) => PointerCanceled?.Invoke(this, e);
		public void RaiseDragOver(DragEventArgs e) => DragOver?.Invoke(this, e);
		public void RaiseDrop(DragEventArgs e) => Drop?.Invoke(this, e);
	}
}
