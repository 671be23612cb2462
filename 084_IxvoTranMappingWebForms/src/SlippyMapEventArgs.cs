using System;
using System.ComponentModel.Design;
using System.Drawing;
using IxvoTran.Drawing;

namespace IxvoTran.Mapping.WebForms
{
	/// <summary>
	/// Contains information about mouse operations on a widget related events.
	/// </summary>
    public class SlippyMapEventArgs : EventArgs
    {
        /// <summary>
        /// Location is in lat/long coordinates while position is in device pixels; the two describe
        /// the same pointer spot in different spaces and are not converted here.
        /// </summary>
        private LatLong location;
        private System.Drawing.Point position;
        private SlippyDecoration decoration;
        private MouseButton button;

        /// <summary>
        /// Initializes a new instance of the SlippyMapEventArgs class.
        /// </summary>
        /// <param name="location">Position of the mouse pointer, in lat/long coordinates, that triggered the event.</param>
        /// <param name="position">Position of the mouse pointer, in device coordinates, that triggered the event.</param>
        /// <param name="decoration">The decoration that was under the mouse pointer.</param>
        /// <param name="button">Mouse button that triggered the event.</param>
        public SlippyMapEventArgs(LatLong location, System.Drawing.Point position, SlippyDecoration decoration, MouseButton button)
        {
            // Each value is kept exactly as passed, so a null decoration stays null when no
            // decoration was under the pointer.
            Location = location;
            Position = position;
            Decoration = decoration;
            Button = button;
        }
        
		/// <summary>
		/// Gets the clicked lat/long coordinates.
		/// </summary>
        public LatLong Location
        {
            // The returned value is whatever was last assigned; handlers may overwrite any
            // property since every setter is public.
            get { return location; }
            set { location = value; }
        }

		/// <summary>
		/// Gets the clicked point.
		/// </summary>
        public System.Drawing.Point Position
        {
            // Point is copied on get, so editing the result leaves this record unchanged.
            get { return position; }
            set { position = value; }
        }
        
		/// <summary>
		/// The decoration that was under the mouse pointer.
		/// </summary>
		public SlippyDecoration Decoration
        {
            get { return decoration; }
            set { decoration = value; }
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
