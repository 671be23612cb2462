/*
 * Event data that carries a single UpdateType value to event handlers; the value is fixed at
 * construction and read-only.
 */
using System;

namespace IxvoTran.Scheduling.Wpf
{
    internal class SettingsChangedEventArgs : EventArgs
    {
        private UpdateType _updateType;

        public SettingsChangedEventArgs(UpdateType updateType)
        {
            _updateType = updateType;
        }

        public UpdateType UpdateType
        {
            get { return _updateType; }
        }
    }
}
