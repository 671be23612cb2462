namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the visualization style of the MonthCalendar control.
    /// </summary>
	public enum CalendarView
	{
        /// <summary>
        /// Displays month-per-row.
        /// </summary>
        MonthRange,
        /// <summary>
        /// Displays week-per-row.
        /// </summary>
        SingleMonth,
        /// <summary>
        /// Displays week-per-row.
        /// </summary>
        WeekRange,
        /// <summary>
        /// Displays a list with the occurrences of a calendar item.
        /// </summary>
        List,
        /// <summary>
        /// Displays a timetable with the occurrences of a calendar item.
        /// </summary>
        Timetable,
        /// <summary>
        /// Displays a ResourceView type calendar with the occurrences of specific resources.
        /// </summary>
        ResourceView
	}
}
