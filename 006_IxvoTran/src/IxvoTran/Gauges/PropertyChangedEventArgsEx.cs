/*
 * Adds to the standard property-change event arguments a read-only flag saying whether the change
 * requires an update; it is set once at construction.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges
{
    class PropertyChangedEventArgsEx : PropertyChangedEventArgs
    {
        /// <summary>
        /// The single-argument form passes true, so the flag defaults to requiring an update.
        /// </summary>
        public PropertyChangedEventArgsEx(string propertyName) :
            this(propertyName, true)
        {
        }

        public PropertyChangedEventArgsEx(string propertyName, bool requiresUpdate) :
            base(propertyName)
        {
            this.requiresUpdate = requiresUpdate;
        }

        public bool RequiresUpdate
        {
            get { return requiresUpdate; }
        }

        private bool requiresUpdate;
    }
}
