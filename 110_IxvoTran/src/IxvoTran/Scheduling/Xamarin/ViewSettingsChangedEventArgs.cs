#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Carries what a view settings change touches (ViewSettings.Changed).
    /// </summary>
    internal class ViewSettingsChangedEventArgs : EventArgs
    {
        internal ViewSettingsChangedEventArgs(ChangeType changeType)
        {
            ChangeType = changeType;
        }

        internal ChangeType ChangeType { get; }
    }
}
#endif
