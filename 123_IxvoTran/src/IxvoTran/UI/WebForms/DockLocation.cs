using System;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the sides of a DockControl that a DockWindow may dock to.
    /// </summary>
    [Flags]
    public enum DockLocation
    {
        All = 15
    }
}
