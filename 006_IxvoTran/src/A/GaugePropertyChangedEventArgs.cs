/*
 * Property-change event data that also carries a flag telling listeners whether the changed
 * property needs an update.
 */
using System.ComponentModel;

namespace A
{
    internal class GaugePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// Chains with true, so a change requires an update unless a caller passes false.
        /// </summary>
        public GaugePropertyChangedEventArgs(string propertyName)
            : this(propertyName, true)
        {
        }

        public GaugePropertyChangedEventArgs(string propertyName, bool requiresUpdate)
            : base(propertyName)
        {
            this.requiresUpdate = requiresUpdate;
        }

        public bool RequiresUpdate
        {
            get { return requiresUpdate; }
        }

        private bool requiresUpdate = false;
    }
}
