/*
 * Draws a ScrollBarView on a Win2D CanvasVirtualControl. Size changes and every element property
 * change invalidate the canvas directly. Win2D then raises RegionsInvalidated, where a drawing
 * session over the visible region is handed to DrawRegion. DrawRegion points the shared graphics
 * factory at this canvas, wraps the session in UniversalGraphics with the view's logical DPI and
 * calls the element's Draw with the full canvas size.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Windows.Devices.Input;
using Windows.Foundation;
using Windows.UI.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Size = Xamarin.Forms.Size;
using DomText = Windows.UI.Text;
using IxvoTran.Common.Universal;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Windows.ApplicationModel.Core;
using Windows.Graphics.Display;

using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;


internal class ScrollBarRenderer : VisualElementRenderer<IxvoTran.Scheduling.ScrollBarView, CanvasVirtualControl>
{
	private bool disposed;
	private bool ignoreInvalidations;

	public ScrollBarRenderer()
	{
	}

	/// <summary>
	/// Makes the virtual canvas on the first element and wires its draw and size handlers.
	/// </summary>
	protected override void OnElementChanged(ElementChangedEventArgs<IxvoTran.Scheduling.ScrollBarView> e)
	{
		base.OnElementChanged(e);

		// The canvas and its two handlers are created once, and later elements reuse them.
		if (e.NewElement != null && this.Control == null)
		{
			var control = new CanvasVirtualControl();
			control.RegionsInvalidated += VirtualCanvas_RegionsInvalidated;
			control.SizeChanged += OnSizeChanged;
			SetNativeControl(control);
		}
	}

  private void VirtualCanvas_RegionsInvalidated(CanvasVirtualControl sender, Microsoft.Graphics.Canvas.UI.Xaml.CanvasRegionsInvalidatedEventArgs args)
	{
		using (var session = sender.CreateDrawingSession(args.VisibleRegion))
		{
			this.DrawRegion(args.VisibleRegion.ToRect(), session);
		}
	}

	private void OnSizeChanged(object sender, SizeChangedEventArgs args)
	{
		this.Invalidate(Rectangle.Zero);
	}

	protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		base.OnElementPropertyChanged(sender, e);
		this.Invalidate(Rectangle.Zero);
	}

	private void Invalidate(Rectangle region)
	{
		// Set during DrawRegion, so property changes raised while the element draws do not
		// invalidate the canvas again.
		if (this.ignoreInvalidations)
			return;

		// The region is not passed on; the whole canvas is invalidated.
		if (this.Control != null)
			this.Control.Invalidate();
	}

	private void DrawRegion(Rectangle rect, CanvasDrawingSession canvasSession = null)
	{
		var canvasCtrl = this.Control;
		if (canvasCtrl == null)
			return;
		ignoreInvalidations = true;

		var factory = Xamarin.Forms.DependencyService.Get<IxvoTran.Drawing.IGraphicsFactory>() as IxvoTran.Common.Universal.UniversalGraphicsFactory;
		factory.Canvas = canvasCtrl;
		
		var graphics = new UniversalGraphics(canvasCtrl);
		graphics.Session = canvasSession;
		var dpiInfo = DisplayInformation.GetForCurrentView();
		graphics.DpiX = (int)dpiInfo.LogicalDpi;
		graphics.DpiY = (int)dpiInfo.LogicalDpi;
		Rectangle clientRect = new Rectangle(0.0, 0.0,
			canvasCtrl.ActualWidth, canvasCtrl.ActualHeight);

		// Saving and restoring around Draw keeps graphics state changed by the element from
		// carrying into the next draw.
		object gState = graphics.Save();
		Element.Draw(graphics, clientRect);
		graphics.Restore(gState);

		ignoreInvalidations = false;
	}
  
  protected override void Dispose(bool disposing)
  {
    // Only Dispose(true) sets disposed.
    this.disposed = disposing;
    base.Dispose(disposing);
  }
}
