#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// How a pointer went down on the Calendar (Calendar.HandlePointerDown).
    /// </summary>
    [Flags]
    internal enum ItemClickedFlags
    {
        None = 0
    }
}
#endif
