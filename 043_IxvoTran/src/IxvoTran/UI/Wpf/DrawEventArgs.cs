using System;
using System.Windows.Controls;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Provides data for the events that let an application draw into a control.
    /// </summary>
    public class DrawEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the DrawEventArgs class.
        /// </summary>
        /// <param name="parentControl">The control being drawn.</param>
        /// <param name="drawingContext">The drawing context to draw into.</param>
        public DrawEventArgs(Control parentControl, DrawingContext drawingContext)
        {
            ParentControl = parentControl;
            DrawingContext = drawingContext;
        }

        /// <summary>
        /// Gets the control being drawn.
        /// </summary>
        public Control ParentControl { get; private set; }

        /// <summary>
        /// Gets the drawing context to draw into.
        /// </summary>
        public DrawingContext DrawingContext { get; private set; }
    }
}
