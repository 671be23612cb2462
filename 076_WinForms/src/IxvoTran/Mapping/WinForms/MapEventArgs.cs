using System;

namespace IxvoTran.Mapping.WinForms
{
    /// <summary>
    /// Provides data for the MapElementClick event.
    /// </summary>
    public class MapEventArgs : EventArgs
    {
        MapElement mapElement;
        /// <summary>
        /// MouseButtons is a flags enumeration, so several buttons can be set at once.
        /// </summary>
        System.Windows.Forms.MouseButtons button;

        /// <summary>
        /// Constructs a MapEventArgs instance.
        /// </summary>
        /// <param name="mapElement">The map element (shape or pushpin) that was clicked.</param>
        /// <param name="button">The mouse buttons pressed while the event occurred.</param>
        public MapEventArgs(MapElement mapElement, System.Windows.Forms.MouseButtons button)
        {
            // Both values are stored as given, without checks.
            MapElement = mapElement;
            Button = button;
        }

        /// <summary>
        /// Gets the map element (shape or pushpin) that was clicked.
        /// </summary>
        public MapElement MapElement
        {
            get { return mapElement; }
            set { mapElement = value; }
        }

        /// <summary>
        /// Gets the mouse buttons that were pressed while the event occured.
        /// </summary>
        public System.Windows.Forms.MouseButtons Button
        {
            get { return button; }
            set { button = value; }
        }
    }
}
