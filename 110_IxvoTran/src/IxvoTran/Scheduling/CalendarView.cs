using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Enumerates the available calendar views.
  /// </summary>
  /// <remarks><para>You can use the <see cref="Calendar.ViewType" /> property to get the view type of the currently 
  /// displayed calendar or to switch its view.</para></remarks>
  public enum CalendarView : int
  {
    /// <summary>
    /// The values run from 0 in this order, so reordering them changes stored or compared integers.
    /// </summary>
    Month,
    List,
    Timetable,
    WeekRange,
    ResourceView,
  }
}
