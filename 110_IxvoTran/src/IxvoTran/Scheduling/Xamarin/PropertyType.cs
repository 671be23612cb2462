#if XAMARIN
using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// The kind of a resource view (or timeline) setting that changed.
    /// </summary>
    internal enum PropertyType
    {
        Appearance,
        Layout,
        Settings,
        Behavior
    }
}
#endif
