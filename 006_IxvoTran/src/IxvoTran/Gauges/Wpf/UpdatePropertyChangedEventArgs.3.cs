/*
 * Carries a property-change notification plus a read-only flag saying whether listeners should
 * treat the change as needing an update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf
{
    class UpdatePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private bool requiresUpdate;

        /// <summary>
        /// Defaults the flag to true when only a name is given.
        /// </summary>
        public UpdatePropertyChangedEventArgs(string propertyName) : this(propertyName, true) { }
        public UpdatePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName) { this.requiresUpdate = requiresUpdate; }

        public bool RequiresUpdate { get { return requiresUpdate; } }
    }
}
