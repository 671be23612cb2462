using System;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the interactions that a Window or DockWindow allows.
    /// </summary>
    [Flags]
    public enum EnabledInteraction
    {
        Drag = 1,
        Resize = 2,
        Minimize = 4,
        Maximize = 8,
        Close = 16,
        Pin = 32,
        Refresh = 64,
        All = Drag | Resize | Minimize | Maximize | Close | Pin | Refresh
    }
}
