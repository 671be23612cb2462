using IxvoTran.Licensing;

namespace IxvoTran.DataViews.Wpf
{
    /// <summary>
    /// Determines how date-time values are displayed.
    /// </summary>
    public enum TimeUnit
    {
        /// <summary>
        /// Displays the date and time with minute-scale precision.
        /// </summary>
        Minute,

        /// <summary>
        /// Displays the date and time with hour-scale precision.
        /// </summary>
        Hour,

        /// <summary>
        /// Displays the date with day-scale precision.
        /// </summary>
        Day,

        /// <summary>
        /// Displays the date with week-scale precision.
        /// </summary>
        Week,

        /// <summary>
        /// Displays the date with month-scale precision.
        /// </summary>
        Month,

        /// <summary>
        /// Displays the date with year-scale precision.
        /// </summary>
        Year,
    }

    /// <summary>
    /// Defines the layers of a tiered timeline.
    /// </summary>
    public enum TimelineLevel
    {
        /// <summary>
        /// The bottom layer of the timeline
        /// </summary>
        Bottom,
        /// <summary>
        /// The middle layer of the timeline
        /// </summary>
        Middle,
        /// <summary>
        /// The top layer of the timeline
        /// </summary>
        Top,
    }
}
