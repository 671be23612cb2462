using System;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Provides data for radial menu events.
    /// </summary>
    public class RadialMenuEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor and never changed after, so every handler of one event sees
        /// the same menu.
        /// </summary>
        private RadialMenu menu;

        /// <summary>
        /// Creates an instance of an event arguments object.
        /// </summary>
        /// <param name="menu">The radial menu raising the event.</param>
        internal RadialMenuEventArgs(RadialMenu menu)
        {
            // Stored as passed with no null check, so Menu is null if the caller passes null.
            Menu = menu;
        }

        /// <summary>
        /// Gets the radial menu raising the event.
        /// </summary>
        public RadialMenu Menu
        {
            get
            {
                return menu;
            }
            private set
            {
                menu = value;
            }
        }
    }
}
