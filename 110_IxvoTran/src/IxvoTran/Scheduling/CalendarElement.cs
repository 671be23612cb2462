namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the identifier for supported element by the <see cref="CustomDraw" /> event.
  /// </summary>
  public enum CalendarElement : int
  {
    /// <summary>
    /// The column header that is drawn when the control is in Timetable view.
    /// </summary> 
    /// <remarks><para>The column header displays information about the day corresponding to the column, e.g. 
    /// the day name and number. Each column has its own column header.</para></remarks>
    TimetableColumnHeader,
    /// <summary>
    /// The group header that is displayed at left side of the timetable view when that is set.
    /// </summary>
    TimetableGroupHeader,
    /// <summary>
    /// The header showing day information (e.g. day of week) for the specific cell.
    /// </summary>
    TimetableDayHeader,
    /// <summary>
    /// The header showing additional information.
    /// </summary>
    TimetableInfoHeader,
    /// <summary>
    /// The timeline that displays time intervals in a timetable.
    /// </summary>
    TimetableTimeline,
    /// <summary>
    /// The timeline that displays the items' own timelines in resource view with multiple timelines enabled for 'Custom' daily time range type.
    /// </summary>
    ResourceViewTopTimeline,
    /// <summary>
    /// The timeline that displays the calendar timeline in resource view with multiple timelines enabled for 'Custom' daily time range type.
    /// </summary>
    ResourceViewMiddleTimeline,
    /// <summary>
    /// The timeline that displays the items' own timeline and the calendar timeline for grouping with resoures view with multiple timelines enabled for 'Custom' daily time range type.
    /// </summary>
    ResourceViewBottomTimeline,
    /// <summary>
    /// The time period header in a resource view.
    /// </summary>
    ResourceViewHeader,
    /// <summary>
    /// The week header in a monthly calendar.
    /// </summary>
    MonthWeek,
    /// <summary>
    /// The cell element in a timetable.
    /// </summary>
    TimetableCell,
    /// <summary>
    /// The cell element in a resource view calendar.
    /// </summary>
    ResourceViewCell,
    /// <summary>
    /// The cell bode element. Used as parameter when CustomDrawElements.CellContents or CustomDrawElements.CellHeader is specified in <see cref="Calendar.CustomDrawElements" />
    /// </summary>
    Cell,
    /// <summary>
    /// Navigation Button Left
    /// </summary>
    NavigationButtonLeft,
    /// <summary>
    /// Navigation Button Left Fast
    /// </summary>
    NavigationButtonLeftFast,
    /// <summary>
    /// Navigation Button Right
    /// </summary>
    NavigationButtonRight,
    /// <summary>
    /// Navigation Button Right Fast
    /// </summary>
    NavigationButtonRightFast,
  };
}
