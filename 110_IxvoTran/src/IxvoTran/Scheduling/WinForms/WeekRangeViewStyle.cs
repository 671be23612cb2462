namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Identifies how weeks are arranged in a week range view.
    /// </summary>
    public enum WeekRangeViewStyle
    {
        /// <summary>
        /// Use the setting specified in the calendar.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// Each week is displayed in its own row.
        /// </summary>
        WeekPerRow,

        /// <summary>
        /// A single week is displayed.
        /// </summary>
        SingleWeek
    }
}
