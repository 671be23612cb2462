using System;

namespace IxvoTran.UI.WebForms
{
    /// <summary>
    /// Specifies the parts of a Calendar that are shown.
    /// </summary>
    [Flags]
    public enum CalendarStyle
    {
        Header = 1,
        Footer = 2,
        MonthButtons = 4,
        YearButtons = 8,
        All = Header | Footer | MonthButtons | YearButtons
    }
}
