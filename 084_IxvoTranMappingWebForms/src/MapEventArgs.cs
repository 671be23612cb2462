using System;
using System.Drawing;
using System.Xml.Serialization;
using Type = System.Type;

namespace IxvoTran.Mapping.WebForms
{
	/// <summary>
	/// Contains information about MapElement events.
	/// </summary>
    public class MapEventArgs : EventArgs 
    {
		/// <summary>
		/// Backing fields for the public properties; nothing here validates them, so a null element
		/// is stored as given.
		/// </summary>
		private MapElement element;
		private System.Drawing.Point position;
        private MouseButton button;

        /// <summary>
        /// Initializes a new instance of the MapEventArgs class.
        /// </summary>
        /// <param name="mapElement">The source of the event - a MapNode or a MapLink object.</param>
        /// <param name="button">Mouse button that triggered the event.</param>
        public MapEventArgs(MapElement mapElement, System.Drawing.Point position, MouseButton button) 
		{
			// Assignment goes through the setters so any logic later added there also runs on
			// construction; the order of the three assignments has no effect.
			Position = position;
            MapElement = mapElement;
            Button = button;
		}

		/// <summary>
		/// The element whose event is being handled.
		/// </summary>
		public MapElement MapElement
		{
			get { return element; }
			set { element = value; }
		}

		/// <summary>
		/// Gets the click position.
		/// </summary>
        public System.Drawing.Point Position
		{
			// Point is a value type, so callers receive a copy and changing it does not alter the
			// stored position.
			get { return position; }
			set { position = value; }
		}

        /// <summary>
        /// Specifies which mouse button triggered the event.
        /// </summary>
        public MouseButton Button
        {
            get { return button; }
            set { button = value; }
        }
    }
}
