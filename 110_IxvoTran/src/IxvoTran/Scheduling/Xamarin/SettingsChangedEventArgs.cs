#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Carries the kind of a timeline setting that changed (TimelineSettings.PropertyChanged).
    /// </summary>
    internal class SettingsChangedEventArgs : EventArgs
    {
        internal SettingsChangedEventArgs(PropertyType propertyType)
        {
            PropertyType = propertyType;
        }

        internal PropertyType PropertyType { get; }
    }
}
#endif
