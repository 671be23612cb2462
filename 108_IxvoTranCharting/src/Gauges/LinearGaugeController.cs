using IxvoTran.Charting.Components;
using IxvoTran.Drawing;
using IxvoTran.Gauges;

namespace IxvoTran.Charting.Gauges
{
	/// <summary>
	/// Implements <see cref="ComponentController"/> purposed to control the rendering of <see cref="LinearGauge"/>.
	/// </summary>
	public class LinearGaugeController : ComponentController
	{
		/// <summary>
		/// Initializes a new instance of LinearGaugeController.
		/// </summary>
		public LinearGaugeController(LinearGaugeRenderer r, RenderContext context)
		{
			// The renderer is both the target for mouse input and the value returned by Component.
			renderer = r;
			this.context = context;
		}

		/// <summary>
		/// Invoked when the mouse button is pressed and the mouse cursor is over an interactive part of the component.
		/// </summary>
		public void OnMouseDown(double x, double y)
		{
			// Mouse coordinates are narrowed to float and handed straight to the renderer's gauge.
			// No hit test happens here.
			this.renderer.Gauge.ProcessMouseDown((float)x, (float)y);
		}

		/// <summary>
		/// Invoked when the mouse cursor is moved over an interactive part of the component.
		/// </summary>
		public void OnMouseMove(double x, double y)
		{
			this.renderer.Gauge.ProcessMouseMove((float)x, (float)y);
		}

		/// <summary>
		/// Invoked when the mouse button is released and the mouse cursor is over an interactive part of the component.
		/// </summary>
		public void OnMouseUp(double x, double y)
		{
			this.renderer.Gauge.ProcessMouseUp((float)x, (float)y);
		}

		/// <summary>
		/// Renders interactive controls for the component.
		/// </summary>
		/// <remarks>Currently the component part doesn't expose any interactive functionality. Subsequently, the method is no implemented.</remarks>
		public void DrawInteraction(IGraphics graphics)
		{
		}

		/// <summary>
		/// Returns a <see cref="ComponentAnimation"/> that is in progress with the component.
		/// </summary>
		public ComponentAnimation GetRunningAnimation()
		{
			// No animation is ever reported, and GetCursorHint always leaves the cursor unchanged.
			return null;
		}

		/// <summary>
		/// Returns the hint for a cursor presented when the mouse cursor is over the component part.
		/// </summary>
		public CursorHint GetCursorHint(double x, double y)
		{
			return CursorHint.DontChange;
		}

		/// <summary>
		/// Gets the corresponding <see cref="Component"/> object.
		/// </summary>
		public Component Component
		{
			get { return renderer; }
		}

		private LinearGaugeRenderer renderer;
		private RenderContext context;
	}
}
