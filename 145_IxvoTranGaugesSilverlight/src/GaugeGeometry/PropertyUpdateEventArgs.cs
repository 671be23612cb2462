using System.ComponentModel;

namespace GaugeGeometry
{
	/// <summary>
	/// Represents an extended version of the <see cref="PropertyChangedEventArgs"/> event.
	/// </summary>
	internal class PropertyUpdateEventArgs : PropertyChangedEventArgs
	{
		#region private fields
		///////////////////////////////////////////////////////////////////////////////
		// PRIVATE FIELDS

		bool requiresUpdate;

		///////////////////////////////////////////////////////////////////////////////
		#endregion

		#region ctor
		///////////////////////////////////////////////////////////////////////////////
		// CONSTRUCTOR

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="propertyName">The name of the property that was changed.</param>
		public PropertyUpdateEventArgs(string propertyName)
			: this(propertyName, true)
		{ }

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="propertyName">The name of the property that was changed.</param>
		public PropertyUpdateEventArgs(string propertyName, bool requiresUpdate)
			: base(propertyName)
		{
			// The one-argument constructor passes true, so a change notice requests a redraw
			// unless the caller opts out.
			this.requiresUpdate = requiresUpdate;
		}
		///////////////////////////////////////////////////////////////////////////////
		#endregion

		#region public properties
		///////////////////////////////////////////////////////////////////////////////
		// PUBLIC PROPERTIES

		/// <summary>
		/// Is a property update required.
		/// </summary>
		public bool RequiresUpdate
		{
			// Read-only: the flag is fixed when the notice is created and cannot be changed by
			// handlers.
			get
			{
				return requiresUpdate;
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		#endregion
	}
}
