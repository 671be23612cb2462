using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Provides data for <see cref="IxvoTran.UI.WinForms.DockControl.DrawTitleBarButton"/> event.
    /// </summary>
    public sealed class ButtonDrawEventArgs : DrawEventArgs
    {
        /// <summary>
        /// Backing field for State; only the constructor assigns it, so the state stays fixed for
        /// the life of the event data.
        /// </summary>
        ButtonStates state;

        /// <summary>
        /// Initializes a new instance of the ButtonDrawEventArgs class with 
        /// the specified button state, drawing surface and bounds.
        /// </summary>
        /// <param name="state">State of the button to draw.</param>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="bounds">Bounding rectangle.</param>
        public ButtonDrawEventArgs(
            ButtonStates state, Graphics graphics, Rectangle bounds) : 
            base(graphics, bounds)
        {
            State = state;
        }

        /// <summary>
        /// Draws title bar button focus rectangle.
        /// </summary>
        public void DrawFocus()
        {
            // Uses the same hatched rectangle as other focus cues, inset three pixels inside
            // Bounds so it sits within the button face.
            FocusRectPainter.DrawFocusRectangle(Graphics, Bounds);
        }

        /// <summary>
        /// Gets the state of the drawn title bar button.
        /// </summary>
        public ButtonStates State
        {
            // Read-only to handlers; the private setter exists only so the constructor can assign
            // through the property.
            get { return state; }
            private set { state = value; }
        }
    }
}
