namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the format for displaying minutes in the DetailedTimetable control.
    /// </summary>
    public enum MinuteFormat
    {
        /// <summary>
        /// Minute is specified by one digit-character, without leading zero.
        /// </summary>
        NoLeadingZero,
        /// <summary>
        /// Minute is specified by two digit-characters, including a leading zero.
        /// </summary>
        LeadingZero,
        /// <summary>
        /// Minute is specified by two digit-characters, representing a part of an hour-minute pair and are separated by a colon.
        /// </summary>
        Colons
    }
}
