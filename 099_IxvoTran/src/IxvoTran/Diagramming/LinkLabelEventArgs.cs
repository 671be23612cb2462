using System;

using IxvoTran.Common;

using Xamarin.Forms;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides data for link events.
    /// </summary>
    public class LinkLabelEventArgs : EventArgs
    {
        private LinkLabel label;
        /// <summary>
        /// Point.Zero when built with the one-argument constructor, so (0, 0) can mean either no
        /// position was given or a real event at the origin.
        /// </summary>
        private Point position;

        /// <summary>
        /// Initializes an instance of the LinkLabelEventArgs class.
        /// </summary>
        /// <param name="label">The event label.</param>
        public LinkLabelEventArgs(LinkLabel label)
            : this(label, Point.Zero)
        {
        }

        /// <summary>
        /// Initializes an instance of the LinkLabelEventArgs class.
        /// </summary>
        /// <param name="label">The event label.</param>
        /// <param name="position">Position in device coordinates.</param>
        public LinkLabelEventArgs(LinkLabel label, Point position)
        {
            Label = label;
            // Kept in device coordinates as given, with no conversion to diagram coordinates.
            Position = position;
        }

        /// <summary>
        /// Gets the label associated with the event.
        /// </summary>
        public LinkLabel Label
        {
            get
            {
                return label;
            }
            private set
            {
                label = value;
            }
        }

        /// <summary>
        /// Position of the event in device coordinates.
        /// </summary>
        public Point Position
        {
            get
            {
                return position;
            }
            // Private so handlers cannot move the reported position after the event is raised.
            private set
            {
                position = value;
            }
        }
    }
}
