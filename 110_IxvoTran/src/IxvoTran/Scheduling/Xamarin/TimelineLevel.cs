#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The three timelines of the resource view, from top to bottom.
    /// </summary>
    internal enum TimelineLevel
    {
        Top,
        Middle,
        Bottom
    }
}
#endif
