/*
 * Adds to property-change event args a flag saying whether the change needs an update; the
 * one-argument constructor sets it true.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf
{
	internal class GaugePropertyChangedEventArgs : PropertyChangedEventArgs
	{
		/// <summary>
		/// Set only by the constructor and read-only afterwards.
		/// </summary>
		private bool requiresUpdate ;

		public GaugePropertyChangedEventArgs (string propertyName) : this (propertyName, true) { }

		public GaugePropertyChangedEventArgs (string propertyName, bool requiresUpdate) : base (propertyName)
		{
			this.requiresUpdate = requiresUpdate;
		}

		public bool RequiresUpdate { get { return this.requiresUpdate; } }
	}
}
