/*
 * Event data naming the rectangle to redraw and, optionally, the view it came from; both are fixed
 * at construction.
 */
using System;
using Xamarin.Forms;

namespace IxvoTran.Scheduling
{
    public class RepaintEventArgs : EventArgs
    {
        /// <summary>
        /// SourceView is null when no view is given.
        /// </summary>
        public RepaintEventArgs(Rectangle invalidRect)
            : this(invalidRect, null)
        {
        }

        public RepaintEventArgs(Rectangle invalidRect, object sourceView)
        {
            InvalidRect = invalidRect;
            SourceView = sourceView;
        }

        public Rectangle InvalidRect { get; private set; }

        public object SourceView { get; private set; }
    }
}
