namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies when a reminder should fire.
    /// </summary>
    public enum ReminderType
    {
        /// <summary>
        /// The reminder fires exactly when an item starts.
        /// </summary>
        Exact,

        /// <summary>
        /// The reminder fires before an item starts.
        /// </summary>
        Leading
    };
}
