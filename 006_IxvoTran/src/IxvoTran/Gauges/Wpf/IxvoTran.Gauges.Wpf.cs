/*
 * Extends a property-change notification with a flag, fixed at construction, saying whether the
 * change calls for an update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf
{
	internal class GaugePropertyChangedEventArgs : PropertyChangedEventArgs
	{
		private bool requiresUpdate;

		public bool RequiresUpdate
		{
			get
			{
				return this.requiresUpdate;
			}
		}

		/// <summary>
		/// Chains with true, so updates are requested by default.
		/// </summary>
		public GaugePropertyChangedEventArgs(string propertyName) : this(propertyName, true)
		{
		}

		public GaugePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName)
		{
			this.requiresUpdate = requiresUpdate;
		}
	}
}
