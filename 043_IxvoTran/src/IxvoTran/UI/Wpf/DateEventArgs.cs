using System;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Provides data for the calendar events that concern one date.
    /// </summary>
    public class DateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the DateEventArgs class.
        /// </summary>
        /// <param name="date">The date the event concerns.</param>
        public DateEventArgs(DateTime date)
        {
            Date = date;
        }

        /// <summary>
        /// Gets the date the event concerns.
        /// </summary>
        public DateTime Date { get; private set; }
    }
}
