namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Identifies the visibility of week numbers in a single month view.
    /// </summary>
    public enum MonthWeekHeaderStyle
    {
        /// <summary>
        /// Use the setting specified in the MonthView class.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Week numbers are not displayed.
        /// </summary>
        None,

        /// <summary>
        /// Week numbers are displayed to the left of the calendar.
        /// </summary>
        Left,

        /// <summary>
        /// Week numbers are displayed to the right of the calendar.
        /// </summary>
        Right
    }
}
