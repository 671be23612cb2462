using System;
using System.Windows.Input;
#if SILVERLIGHT
using IxvoTran.Mapping.Silverlight;
#endif

#if SILVERLIGHT
namespace IxvoTran.Mapping.Silverlight
#else
namespace IxvoTran.Mapping.Wpf
#endif
{
	/// <summary>
	/// Provides data about a map event.
	/// </summary>
	public class MapEventArgs : EventArgs
	{
		private MapElement mapElement;
		private MouseButton button;

		/// <summary>
		/// Both values are stored as passed and can be replaced through the setters; Button always
		/// holds some MouseButton value, even for events not caused by a click.
		/// </summary>
		public MapEventArgs(MapElement mapElement, MouseButton button)
		{
			MapElement = mapElement;
			Button = button;
		}

		/// <summary>
		/// Gets or sets the map element
		/// whose event is raised.
		/// </summary>
		public MapElement MapElement
		{
			get { return mapElement; }
			set { mapElement = value; }
		}

		/// <summary>
		/// Gets or sets the mouse button associated
		/// with this event, if any.
		/// </summary>
		public MouseButton Button
		{
			get { return button; }
			set { button = value; }
		}
	}
}
