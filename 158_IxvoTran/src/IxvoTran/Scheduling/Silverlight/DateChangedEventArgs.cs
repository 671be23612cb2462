using System;

namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Provides data for a calendar control event.
    /// </summary>
    public class DateChangedEventArgs : EventArgs
    {
        private DateTime newDate, prevDate;

        /// <summary>
        /// Both dates are captured at construction and exposed read-only, so handlers cannot change
        /// what other handlers see.
        /// </summary>
        internal DateChangedEventArgs(DateTime newDate, DateTime prevDate)
        {
            this.newDate = newDate;
            this.prevDate = prevDate;
        }

        /// <summary>
        /// Gets the date.
        /// </summary>
        public DateTime NewDate
        {
            get { return newDate; }
        }

        /// <summary>
        /// Gets the previous selected date.
        /// </summary>
        public DateTime PreviousDate
        {
            get { return prevDate; }
        }
    }
}
