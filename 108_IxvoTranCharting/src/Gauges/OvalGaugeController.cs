using IxvoTran.Charting.Components;

namespace IxvoTran.Charting.Gauges
{
	/// <summary>
	/// Implements a controller for IxvoTran.Gauges.OvalGauge.
	/// </summary>
	public class OvalGaugeController : IxvoTran.Charting.Components.ComponentController
	{
		/// <summary>
		/// Creates a new instance of the OvalGaugeController class.
		/// </summary>
		public OvalGaugeController(OvalGaugeRenderer r, RenderContext context)
		{
			// The controller forwards mouse input to the renderer's current gauge, so replacing
			// the gauge later is picked up without a new controller.
			_renderer = r;
			_drawContext = context;
		}

		/// <summary>
		/// Processes a mouse-down event.
		/// </summary>
		public void OnMouseDown(double x, double y)
		{
			// Coordinates are narrowed from double to float for the gauge's input methods.
			_renderer.Gauge.ProcessMouseDown((float)x, (float)y);
		}

		/// <summary>
		/// Processes a mouse-move event.
		/// </summary>
		public void OnMouseMove(double x, double y)
		{
			_renderer.Gauge.ProcessMouseMove((float)x, (float)y);
		}

		/// <summary>
		/// Processes a mouse-up event.
		/// </summary>
		public void OnMouseUp(double x, double y)
		{
			_renderer.Gauge.ProcessMouseUp((float)x, (float)y);
		}

		/// <summary>
		/// Draws on-screen highlights as an interaction response.
		/// </summary>
		public void DrawInteraction(IxvoTran.Drawing.IGraphics graphics)
		{
		}

		/// <summary>
		/// Gets the component's active animation when
		/// MouseListener is engaged in mouse tracking.
		/// </summary>
		public ComponentAnimation GetRunningAnimation()
		{
			return null;
		}

		/// <summary>
		/// Gets the component's suggested cursor.
		/// </summary>
		public Components.CursorHint GetCursorHint(double x, double y)
		{
			// The cursor is left as it is over the whole gauge, whatever the position.
			return CursorHint.DontChange;
		}

		/// <summary>
		/// Gets the renderer component.
		/// </summary>
		public Component Component
		{
			get { return _renderer; }
		}

		private OvalGaugeRenderer _renderer;
		private RenderContext _drawContext;
	}
}
