/*
 * Property-change event arguments that also carry whether the change needs an update; the
 * single-argument constructor defaults that flag to true.
 */
using System.ComponentModel;
namespace IxvoTran.Gauges
{
	internal class UpdatePropertyChangedEventArgs : PropertyChangedEventArgs
	{
		/// <summary>
		/// Set only in the constructor and exposed read-only, so it never changes after the event
		/// is raised.
		/// </summary>
		private bool requiresUpdate;

		public UpdatePropertyChangedEventArgs( string propertyName ) : this(propertyName, true) { }
		public UpdatePropertyChangedEventArgs( string propertyName, bool requiresUpdate ) : base(propertyName) { this.requiresUpdate = requiresUpdate; }

		public bool RequiresUpdate { get { return requiresUpdate; } }
	}
}
