namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the index of the week month within a month.
    /// </summary>
    public enum Occurrence
    {
        /// <summary>
        /// The first week of the month with a particular day of the week.
        /// </summary>
        First,

        /// <summary>
        /// The second week of the month with a particular day of the week.
        /// </summary>
        Second,

        /// <summary>
        /// The third week of the month with a particular day of the week.
        /// </summary>
        Third,

        /// <summary>
        /// The fourth week of the month with a particular day of the week.
        /// </summary>
        Fourth,

        /// <summary>
        /// The last week of the month with a particular day of the week.
        /// </summary>
        Last
    };
}
