using System;

namespace IxvoTran.Scheduling
{
  /// <summary>
  /// Enumerates the text elements supported by the <see cref="Calendar.CustomDrawTextElements" /> property.
  /// </summary>
  [Flags]
  public enum CalendarTextElements : int
  {
    /// <summary>
    /// No text element is drawn optional.
    /// </summary>
    None = 0,
    /// <summary>
    /// Each value is a single bit, so several elements can be combined with bitwise OR.
    /// </summary>
    MonthMainHeader = 1,
    MonthSubHeader = 2,
    MonthWeekNumbersHeader = 4,
    CellHeader = 8,
    ListViewHeader = 16,
    ListViewMainHeader = 32,
    ListViewFooter = 64,
    ListViewSubHeader = 128,
    TimetableGroupHeader = 256,
    /// <summary>
    /// Should draw left and right headers.
    /// </summary>
    TimetableColumnHeader = 512,
    TimetableTimeline = 1024,
    /// <summary>
    /// Draws band for each cell - chosen for minutes timeline.
    /// </summary>
    TimetableTimelineHour = 2048,
    WeekRangeHeader = 4096,
    WeekRangeResourceHeader = 8192,
    WeekRangeSubHeader = 16384,
    /// <summary>
    /// Shares bit 16384 with WeekRangeSubHeader, so testing either flag also matches the other.
    /// </summary>
    ResourceViewTimeline = 16384,
    ResourceViewRowHeader = 32768,
    /// <summary>
    /// All text elements are drawn optional.
    /// </summary>
    All = 65535,
  }
}
