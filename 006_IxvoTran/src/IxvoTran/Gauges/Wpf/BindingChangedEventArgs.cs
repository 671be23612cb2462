/*
 * Property-change event data that also carries a flag, fixed at construction, telling handlers
 * whether the change needs an update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf
{
	internal class BindingChangedEventArgs : PropertyChangedEventArgs
	{
		private bool requiresUpdate;

		/// <summary>
		/// Omitting the flag means an update is required.
		/// </summary>
		public BindingChangedEventArgs(string propertyName) : this(propertyName, true)
		{
		}
	
		public BindingChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName)
		{ 
			this.requiresUpdate = requiresUpdate; 
		}

		public bool RequiresUpdate
		{
			get { return requiresUpdate; }
		}
	}
}
