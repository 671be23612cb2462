using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Used to specify a day or a series of days of the week.
    /// </summary>
    [Flags]
    public enum DaysOfWeek
    {
        /// <summary>
        /// No days.
        /// </summary>
        None = 0x0,
        /// <summary>
        /// Sunday.
        /// </summary>
        Sunday = 0x1,
        /// <summary>
        /// Monday.
        /// </summary>
        Monday = 0x2,
        /// <summary>
        /// Tuesday
        /// </summary>
        Tuesday = 0x4,
        /// <summary>
        /// Wednesday.
        /// </summary>
        Wednesday = 0x8,
        /// <summary>
        /// Thursday.
        /// </summary>
        Thursday = 0x10,
        /// <summary>
        /// Friday.
        /// </summary>
        Friday = 0x20,
        /// <summary>
        /// Saturday.
        /// </summary>
        Saturday = 0x40,
        /// <summary>
        /// All days (every day).
        /// </summary>
        All = 0x7f,
    }
}
