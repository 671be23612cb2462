using System.ComponentModel;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Represents the calendar cell that shows the ten decades of a century.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class CenturyCell : DecadeCell
{
    /// <summary>
    /// Constructs CenturyCell.
    /// </summary>
    public CenturyCell()
    {
    }

    internal override int YearsPerItem => 10;

    internal override CalendarView View => CalendarView.Century;
}
