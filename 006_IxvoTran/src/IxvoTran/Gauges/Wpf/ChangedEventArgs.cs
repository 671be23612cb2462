/*
 * Property-change event arguments that also carry a flag saying whether the change requires an
 * update; the one-argument constructor sets it to true.
 */
using System.ComponentModel;

namespace IxvoTran.Gauges.Wpf {
    internal class ChangedEventArgs : PropertyChangedEventArgs {
        // Fields...
       private bool requiresUpdate;

        // Constructors...
        public ChangedEventArgs(string propertyName) : this(propertyName, true) { }
        /// <summary>
        /// The flag is set only here and is read-only afterwards.
        /// </summary>
        public ChangedEventArgs(string propertyName, bool requiresUpdate) : base(propertyName) { this.requiresUpdate = requiresUpdate; }

        // Properties...
        public bool RequiresUpdate { 
            get { return requiresUpdate; } 
        }
    }
}
