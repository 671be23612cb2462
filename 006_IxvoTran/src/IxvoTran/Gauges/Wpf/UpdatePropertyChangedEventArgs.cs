/*
 * Extends the standard property-change notification with a read-only flag, set only at
 * construction, saying whether the change requires an update.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf {
    class UpdatePropertyChangedEventArgs : PropertyChangedEventArgs {
        bool requiresUpdate; 

        /// <summary>
        /// Without the flag, an update is assumed to be required: new
        /// UpdatePropertyChangedEventArgs("Value") reports RequiresUpdate as true.
        /// </summary>
        public UpdatePropertyChangedEventArgs(string propertyName) : this(propertyName, true) {
        }

        public UpdatePropertyChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName) {
            this.requiresUpdate = requiresUpdate;
        }

        public bool RequiresUpdate {
            get {
                return requiresUpdate;
            }
        }
    }
}
