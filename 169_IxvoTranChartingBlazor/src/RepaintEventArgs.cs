using System;

namespace IxvoTran.Charting.Blazor
{
    using Rect = Microsoft.Maui.Graphics.Rect;

    /// <summary>
    /// Contains information about a Repaint event.
    /// </summary>
    public class RepaintEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of {@see RepaintEventArgs}.
        /// </summary>
        /// <param name="invalidRect">rectangle that needs to be repainted</param>
        public RepaintEventArgs(Rect invalidRect)
            : this(invalidRect, null)
        {
        }

        /// <summary>
        /// Creates an instance of {@see RepaintEventArgs}.
        /// </summary>
        public RepaintEventArgs(Rect invalidRect, object sourceView)
        {
            // The single-argument constructor passes null here, so SourceView may be null.
            InvalidRect = invalidRect;
            SourceView = sourceView;
        }

        /// <summary>
        /// Gets or sets the invalid rectangle.
        /// </summary>
        public Rect InvalidRect
        {
            // Set only by the constructor; after creation the value cannot change.
            get; private set;
        }

        /// <summary>
        /// Gets or sets the control that was the source of repaint.
        /// </summary>
        public object SourceView
        {
            get; private set;
        }
    }
}
