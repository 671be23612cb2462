using System;
#if XAMARIN
using Xamarin.Forms;
#endif

namespace IxvoTran.Charting.Controls
{
    /// <summary>
    /// Contains information about a repaint event.
    /// </summary>
    public class RepaintEventArgs : EventArgs
    {
        Rectangle invalidRect;
        object sourceView;

        /// <summary>
        /// Initializes a new instance of the RepaintEventArgs class.
        /// </summary>
        /// <param name="invalidRect">The portion of the visual to be repainted.</param>
        public RepaintEventArgs(Rectangle invalidRect)
            : this(invalidRect, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the RepaintEventArgs class.
        /// </summary>
        /// <param name="invalidRect">The portion of the visual to be repainted.</param>
        /// <param name="sourceView">Specifies the source of the event.</param>
        public RepaintEventArgs(Rectangle invalidRect, object sourceView)
        {
            InvalidRect = invalidRect;
            SourceView = sourceView;
        }

        /// <summary>
        /// Gets the portion of the visual to be repainted.
        /// </summary>
        public Rectangle InvalidRect
        {
            get { return invalidRect; }
            private set { invalidRect = value; }
        }

        /// <summary>
        /// Gets the source of the event.
        /// </summary>
        public object SourceView
        {
            get { return sourceView; }
            private set { sourceView = value; }
        }
    }
}
