namespace IxvoTran.Charting
{
    using IxvoTran.Charting.Components;
    using IxvoTran.Drawing;

    /// <summary>
    /// Base class for all plot controllers.
    /// </summary>
    public class PlotController : ComponentController
    {
        /// <summary>
        /// Initializes a new instance of a <see cref="PlotController"/> class.
        /// </summary>
        public PlotController(RenderContext renderContext)
        {
            // Component is read through this context on every access, so it reflects whatever
            // component the context holds at that moment.
            this.renderContext = renderContext;
        }

        /// <summary>
        /// Triggered when the left mouse button is pressed down.
        /// </summary>
        public virtual void OnMouseDown(double x, double y)
        {
        }

        /// <summary>
        /// Triggered while the mouse is being moved.
        /// </summary>
        public virtual void OnMouseMove(double x, double y)
        {
        }

        /// <summary>
        /// Triggered when the left button is released.
        /// </summary>
        public virtual void OnMouseUp(double x, double y)
        {
        }

        /// <summary>
        /// Gets called when some action in the charting library needs additional drawing in a particular area.
        /// </summary>
        public virtual void DrawInteraction(IGraphics graphics)
        {
        }

        /// <summary>
        /// Gets an animation that is currently running for a <see cref="Component"/>.
        /// </summary>
        /// <returns><b>null</b> always.</returns>
        public virtual ComponentAnimation GetRunningAnimation()
        {
            // The base controller never runs an animation.
            return null;
        }

        /// <summary>
        /// Gets a hint that specifies the cursor to change to when the controller is active above a certain point in the element.
        /// </summary>
        public CursorHint GetCursorHint(double x, double y)
        {
            // This method is not virtual and always returns DontChange, whatever the coordinates.
            return CursorHint.DontChange;
        }

        /// <summary>
        /// Gets the <see cref="Plot"/> object associated with this controller.
        /// </summary>
        public Component Component
        {
            get { return this.renderContext.Component; }
        }

        /// <summary>
        /// Contains the container and related objects, such as axes and data renderers.
        /// </summary>
        protected RenderContext renderContext;
    }
}
