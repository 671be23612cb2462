#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// What a view settings change touches (ViewSettings.RaiseChanged): Visual only repaints, Base
    /// changes the layout, DateRange the dates shown.
    /// </summary>
    internal enum ChangeType
    {
        Visual,
        Base,
        DateRange
    }
}
#endif
