using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Provides data for DrawItem type of events.
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        /// <summary>
        /// Stays null when the two-argument constructor is used, so handlers must not assume a
        /// parent control.
        /// </summary>
        Control parentControl;
        Graphics graphics;
        Rectangle bounds;

        /// <summary>
        /// Initializes a new instance of the DrawEventArgs class with the specified 
        /// drawing surface and drawing coordinates.
        /// </summary>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="bounds">Drawing coordinates.</param>
        public DrawEventArgs(Graphics graphics, Rectangle bounds)
        {
            // ParentControl is left null on this path; only the three-argument overload sets it.
            Graphics = graphics;
            Bounds = bounds;
        }

        /// <summary>
        /// Initializes a new instance of the DrawEventArgs class with the 
        /// specified parent control, drawing surface and drawing coordinates.
        /// </summary>
        /// <param name="parentControl">Parent control.</param>
        /// <param name="graphics">Drawing surface.</param>
        /// <param name="bounds">Drawing coordinates.</param>
        public DrawEventArgs(Control parentControl, Graphics graphics, Rectangle bounds)
        {
            // All three values are fixed at construction and cannot be changed by handlers through
            // the public surface.
            ParentControl = parentControl;
            Graphics = graphics;
            Bounds = bounds;
        }

        /// <summary>
        /// Gets the parent control of the drawn item.
        /// </summary>
        public Control ParentControl
        {
            // May be null when the event data was built without a parent control.
            get { return parentControl; }
            private set { parentControl = value; }
        }

        /// <summary>
        /// Gets a drawing surface for the drawn item.
        /// </summary>
        public Graphics Graphics
        {
            // The Graphics object belongs to whoever raised the event; handlers draw on it but
            // must not dispose it.
            get { return graphics; }
            private set { graphics = value; }
        }

        /// <summary>
        /// Gets the drawing coordinates.
        /// </summary>
        public Rectangle Bounds
        {
            get { return bounds; }
            private set { bounds = value; }
        }
    }
}
