using System;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the parts of a Window that are shown.
    /// </summary>
    [Flags]
    public enum WindowStyle
    {
        All = 15
    }
}
