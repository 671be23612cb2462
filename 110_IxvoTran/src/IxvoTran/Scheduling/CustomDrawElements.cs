using System;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Specifies the elements sent to the <see cref="Calendar.CustomDraw" /> event.
  /// </summary>
  [Flags]
  public enum CustomDrawElements : long
  {
    /// <summary>
    /// No custom draw elements are subscribed. The event is never raised.
    /// </summary>
    None = 0,
    /// <summary>
    /// Specifies the main header of calendar control in MonthView mode. The main header 
    /// is displayed over the calendar and usually contains colorful gradient.
    /// </summary>
    MonthMainHeader = 1,
    /// <summary>
    /// Specifies the contents of the calendar in MonthView mode.
    /// </summary>
    MonthContents = 2,
    MonthSubHeader = 4,
    MonthSubHeaderCell = 8,
    MonthWeekNumbersHeader = 16,
    MonthWeekNumbersHeaderCell = 32,
    /// <summary>
    /// Specifies the header of a cell area. The cell header is displayed within each calendar cell area as header area.
    /// </summary>
    CellHeader = 64,
    /// <summary>
    /// Specifies the cell contents of the calendar. The cell contents are displayed below the month cell header.
    /// </summary>
    CellContents = 128,
    /// <summary>
    /// Each member is its own power of two, so subscriptions combine with bitwise OR and are tested
    /// with a mask.
    /// </summary>
    ListViewHeader = 256,
    ListViewMainHeader = 512,
    ListViewFooter = 1024,
    ListViewHeaderCell = 2048,
    ListViewSubHeader = 4096,
    ListViewSubHeaderCell = 8192,
    TimetableGroupHeader = 16384,
    TimetableGroupHeaderCell = 32768,
    TimetableColumnHeader = 65536,
    TimetableWholeDayHeader = 131072,
    TimetableInfoHeader = 262144,
    TimetableTimeline = 524288,
    TimetableTimelineCell = 1048576,
    TimetableTimelineHourCell = 2097152,
    TimetableCell = 4194304,
    CalendarItem = 8388608,
    TimetableItem = 16777216,
    ItemMoveBand = 33554432,
    WeekRangeHeader = 67108864,
    WeekRangeResourceHeader = 134217728,
    WeekRangeSubHeader = 268435456,
    WeekRangeSubHeaderCell = 536870912,
    ResourceViewTimeline = 1073741824,

    /// <summary>
    /// From here on the values pass int.MaxValue, which is why the enum is based on long.
    /// </summary>
    ResourceViewTimelineCell = 2147483648,
    ResourceViewRowHeader = 4294967296,
    ResourceViewItem = 8589934592,
    ResourceViewCell = 17179869184,
    ResourceViewCellComplete = 34359738368,
    ResourceViewSelection = 68719476736,
    ResourceViewNowIndicator = 137438953472,
    /// <summary>
    /// CalendarComplete is bit 38, the highest in the enum; any new flag needs a bit not yet taken,
    /// below 64.
    /// </summary>
    CalendarComplete = 274877906944,
  }
}
