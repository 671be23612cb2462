namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// The text format used with day of week headers.
    /// </summary>
	public enum DayOfWeekFormat
	{
        /// <summary>
        /// The day of week is designated by one letter.
        /// </summary>
        SingleLetter,
        /// <summary>
        /// The day is abbreviated to three letters.
        /// </summary>
        Abbreviated,
        /// <summary>
        /// The full day name is used.
        /// </summary>
        Full
	}
}
