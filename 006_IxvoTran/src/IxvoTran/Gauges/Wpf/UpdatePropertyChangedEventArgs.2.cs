/*
 * Property-change event data that also carries a flag telling handlers whether the change needs an
 * update.
 */
namespace IxvoTran.Gauges.Wpf {
	internal class UpdatePropertyChangedEventArgs : System.ComponentModel.PropertyChangedEventArgs {
		private bool requiresUpdate;

		/// <summary>
		/// Defaults the flag to true, so callers pass false only for changes needing no update.
		/// </summary>
		public UpdatePropertyChangedEventArgs(string propertyName) : this(propertyName, true) {
		}

		public UpdatePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName) {
			this.requiresUpdate = requiresUpdate;
		}

		public bool RequiresUpdate { get { return requiresUpdate; } }
	}
}
