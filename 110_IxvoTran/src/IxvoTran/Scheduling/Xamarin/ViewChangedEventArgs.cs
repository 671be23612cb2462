#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Carries the update a view settings change asks of the Calendar (ViewSettings.DateStylesChanged).
    /// </summary>
    internal class ViewChangedEventArgs : EventArgs
    {
        internal ViewChangedEventArgs(ViewUpdate change)
        {
            Change = change;
        }

        internal ViewUpdate Change { get; }
    }
}
#endif
