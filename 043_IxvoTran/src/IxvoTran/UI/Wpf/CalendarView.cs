namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// The levels a <see cref="Calendar"/> drills through. The numbering is the order of the
    /// calendar's views and cells, from the hours of a day out to a century.
    /// </summary>
    public enum CalendarView
    {
        Time = 0,
        Month = 1,
        Year = 2,
        Decade = 3,
        Century = 4,

        /// <summary>
        /// The day view, which shows the hours of one day: the same level as <see cref="Time"/>.
        /// </summary>
        Day = Time
    }
}
