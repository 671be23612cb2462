using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Defines interface for low-level processing of events for a  Component.
    /// </summary>
    public interface ComponentController
    {
        /// <summary>
        /// Processes notification for mouse button pressed event for a Component.
        /// </summary>
        /// <param name="x">X-coordinate of the point where the mouse button was pressed.</param>
        /// <param name="y">Y-coordinate of the point where the mouse button was pressed.</param>
        void OnMouseDown(double x, double y);

        /// <summary>
        /// Processes notification for mouse movement event for a Component.
        /// </summary>
        /// <param name="x">X-coordinate of the point where the mouse was moved.</param>
        /// <param name="y">Y-coordinate of the point where the mouse was moved.</param>
        void OnMouseMove(double x, double y);

        /// <summary>
        /// Processes notification for mouse button released event for a Component.
        /// </summary>
        /// <param name="x">X-coordinate of the point where the mouse button was released.</param>
        /// <param name="y">Y-coordinate of the point where the mouse button was released.</param>
        void OnMouseUp(double x, double y);

        /// <summary>
        /// Draws the current status of the interactive operation.
        /// </summary>
        /// <param name="graphics">The graphics context.</param>
        void DrawInteraction(IGraphics graphics);

        /// <summary>
        /// Gets the mouse cursor associated with the current mouse position.
        /// </summary>
        CursorHint GetCursorHint(double x, double y);

        /// <summary>
        /// Gets the animation currently running for the component.
        /// </summary>
        ComponentAnimation GetRunningAnimation();

        /// <summary>
        /// Gets the Component corresponding to this controller.
        /// </summary>
        Component Component { get; }
    }
}
