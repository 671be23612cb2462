namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Enumerates calendar visual elements that display text.
    /// </summary>
    [Flags]
    public enum CalendarTextElements : long
    {
        /// <summary>
        /// No visual elements.
        /// </summary>
        None = 0,

        /// <summary>
        /// The month range header.
        /// </summary>
        MonthRangeHeader = 1,

        /// <summary>
        /// The main header of a single month calendar.
        /// </summary>
        MonthMainHeader = 2,

        /// <summary>
        /// The subheader of a single month calendar.
        /// </summary>
        MonthSubHeader = 4,

        /// <summary>
        /// The week header of a single month calendar.
        /// </summary>
        MonthWeekNumbersHeader = 8,

        /// <summary>
        /// The header of a week range calendar.
        /// </summary>
        WeekRangeHeader = 16,

        /// <summary>
        /// The header of a week range calendar with resources.
        /// </summary>
        WeekRangeResourceHeader = 32,

        /// <summary>
        /// The subheader of a week range calendar.
        /// </summary>
        WeekRangeSubHeader = 64,

        /// <summary>
        /// The header of a cell.
        /// </summary>
        CellHeader = 128,

        /// <summary>
        /// The header of a list calendar.
        /// </summary>
        ListViewHeader = 256,

        /// <summary>
        /// The main header of a list calendar.
        /// </summary>
        ListViewMainHeader = 65536,

        /// <summary>
        /// The footer of a list calendar.
        /// </summary>
        ListViewFooter = 131072,

        /// <summary>
        /// The subheader of a list calendar.
        /// </summary>
        ListViewSubHeader = 512,

        /// <summary>
        /// The group header of a timetable.
        /// </summary>
        TimetableGroupHeader = 1024,

        /// <summary>
        /// The header with day or resource names of a timetable.
        /// </summary>
        TimetableColumnHeader = 2048,

        /// <summary>
        /// The timeline at the left side of a timetable.
        /// </summary>
        TimetableTimeline = 4096,

        /// <summary>
        /// The hour cells in the timeline of a timetable.
        /// </summary>
        TimetableTimelineHour = 8192,

        /// <summary>
        /// The timeline of a resource view.
        /// </summary>
        ResourceViewTimeline = 16384,

        /// <summary>
        /// The resource header of a resource view.
        /// </summary>
        ResourceViewRowHeader = 32768,

        /// <summary>
        /// All visual elements.
        /// </summary>
        All = 262143
    }
}
