/*
 * Carries a property-change notification plus a flag saying whether the change calls for an
 * update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf {
    internal class GaugePropertyChangedEventArgs : PropertyChangedEventArgs {

	/// <summary>
	/// Without an explicit flag, the change is treated as requiring an update.
	/// </summary>
	public GaugePropertyChangedEventArgs(string propertyName)
		: this(propertyName, true) {
	}

	public GaugePropertyChangedEventArgs(string propertyName, bool requiresUpdate)
		: base(propertyName) {
		this.requiresUpdate = requiresUpdate;
	}

	public bool RequiresUpdate {
		get { return requiresUpdate; }
	}

	private bool requiresUpdate;

    }
}
