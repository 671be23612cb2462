/*
 * Extends the standard property-change event data with a flag, fixed at construction, telling
 * handlers whether the change needs an update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf {
	class GaugePropertyChangedEventArgs : PropertyChangedEventArgs {
		/// <summary>
		/// Without an explicit flag, the change is taken to need an update.
		/// </summary>
		public GaugePropertyChangedEventArgs(string propertyName) : this(propertyName, true) {
		}

		public GaugePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName) {
			this.requiresUpdate = requiresUpdate;
		}

		public bool RequiresUpdate {
			get {
				return this.requiresUpdate;
			}
		}

		private bool requiresUpdate;
	}
}
