using System;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
	/// <summary>
    /// Defines the types of headers that the CalendarView can display.
	/// </summary>
    [Flags]
    public enum MonthHeaderStyles
    {
        /// <summary>
        /// No headers are displayed in the calendar.
        /// </summary>
        None = 0,
        /// <summary>
        /// Displays a Title element.
        /// </summary>
        Title = 0x00000001,
        /// <summary>
        /// Shows buttons for switching to the next and previous month.
        /// </summary>
        MonthButtons = 0x00000010,
        /// <summary>
        /// Shows buttons for switching to the next and previous year.
        /// </summary>
        YearButtons = 0x00000020,
        /// <summary>
        /// Displays individual subheaders on top of each month cell.
        /// </summary>
        SubheaderPerDay = 0x00000100
    }
}
