/*
 * Extends the standard property-change event data with a read-only flag, fixed at construction,
 * saying whether the change needs an update.
 */
using System;
using System.Windows;
using System.ComponentModel;
namespace IxvoTran.Gauges.Wpf
{
    internal class UpdatingPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        private bool requiresUpdate;
        /// <summary>
        /// Chains with true, so omitting the flag means an update is required.
        /// </summary>
        public UpdatingPropertyChangedEventArgs(String propertyName) : this(propertyName, true)
        {
        }
        public UpdatingPropertyChangedEventArgs(String propertyName, bool requiresUpdate) : base(propertyName)
        {
            this.requiresUpdate = requiresUpdate;
        }
        public bool RequiresUpdate
        {
            get
            {
                return this.requiresUpdate;
            }
        }
    }
}
