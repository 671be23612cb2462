namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies a type of day of week.
    /// </summary>
    public enum DayOfWeekType
    {
        /// <summary>
        /// Specifies any day.
        /// </summary>
        AnyDay = 0,

        /// <summary>
        /// Specifies a workday.
        /// </summary>
        Workday = 1,

        /// <summary>
        /// Specifies a weekend day.
        /// </summary>
        Weekend,

        /// <summary>
        /// Specifies the day Sunday.
        /// </summary>
        Sunday,

        /// <summary>
        /// Specifies the day Monday.
        /// </summary>
        Monday,

        /// <summary>
        /// Specifies the day Tuesday.
        /// </summary>
        Tuesday,

        /// <summary>
        /// Specifies the day Wednesday.
        /// </summary>
        Wednesday,

        /// <summary>
        /// Specifies the day Thursday.
        /// </summary>
        Thursday,

        /// <summary>
        /// Specifies the day Friday.
        /// </summary>
        Friday,

        /// <summary>
        /// Specifies the day Saturday.
        /// </summary>
        Saturday
    }

    /// <summary>
    /// Specifies the days of the week using a bit vector representation.
    /// </summary>
    [Serializable]
    [Flags]
    public enum DaysOfWeek
    {
        /// <summary>
        /// Specifies no days.
        /// </summary>
        None = 0,

        /// <summary>
        /// Specifies the day Sunday.
        /// </summary>
        Sunday = 1,

        /// <summary>
        /// Specifies the day Monday.
        /// </summary>
        Monday = 2,

        /// <summary>
        /// Specifies the day Tuesday.
        /// </summary>
        Tuesday = 4,

        /// <summary>
        /// Specifies the day Wednesday.
        /// </summary>
        Wednesday = 8,

        /// <summary>
        /// Specifies the day Thursday.
        /// </summary>
        Thursday = 16,

        /// <summary>
        /// Specifies the day Friday.
        /// </summary>
        Friday = 32,

        /// <summary>
        /// Specifies the day Saturday.
        /// </summary>
        Saturday = 64,

        /// <summary>
        /// Specifies all days.
        /// </summary>
        All = 127
    }
}
