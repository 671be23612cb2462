namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines the types of reminders available in IxvoTran Scheduling for Silverlight.
    /// </summary>
    public enum ReminderType
    {
        /// <summary>
        /// The reminder is triggered exactly at its associated date and time.
        /// </summary>
        Exact,
        /// <summary>
        /// The reminder is triggered in advance, x minutes, hours or days, prior to the associated item's date and time.
        /// </summary>
        Leading
    }
}
