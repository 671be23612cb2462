namespace IxvoTran.Scheduling.Silverlight
{
	/// <summary>
	/// Defines the week header styles.
	/// </summary>
	public enum MonthWeekHeaderStyle
    {
        /// <summary>
        /// No week headers are displayed.
        /// </summary>
        None = 0,
        /// <summary>
        /// Shows week headers left from the day headers cells.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Shows week headers right from the day headers cells.
        /// </summary>
        Right = 2
    }
}
