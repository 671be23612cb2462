using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for events titled TextProcessing.
    /// </summary>
    public sealed class CalendarTextEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the CalendarTextEventArgs class
        /// </summary>
        internal CalendarTextEventArgs(
            CalendarTextElements element, 
            string text,
            int arrayPosition,
            DateTime date,
            TimeSpan startTime,
            TimeSpan endTime,
            Resource resource)
        {
            // Element, Index, Date, times and Resource are fixed at construction; only Text can be
            // changed by handlers.
            Element = element;
            Text    = text;
            Index   = arrayPosition;
            Date    = date;
            StartTime = startTime;
            EndTime = endTime;
            Resource = resource;
        }

        /// <summary>
        /// Gets the calendar element determining the type of the event for which the cell visual object
        /// is to be created.
        /// </summary>
        public CalendarTextElements Element
        {
            get
            {
                return element;
            }
            private set
            {
                element = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of a calendar cell.
        /// </summary>
        public String Text
        {
            get
            {
                return text;
            }
            // Handlers replace the text to be displayed for the cell; null is not rejected here.
            set
            {
                text = value;
            }
        }

        /// <summary>
        /// Gets the position of the calendar cell in the calendar visual objects array, 
        /// including unvisible ones like frames.
        /// </summary>
        public int Index
        {
            get
            {
                return index;
            }
            private set
            {
                index = value;
            }
        }

        /// <summary>
        /// Gets the start date and time of the calendar element to which the cell
        /// whose visualization is to be processed corresponds.
        /// </summary>
        public DateTime Date
        {
            private set
            {
                date = value;
            }
            get
            {
                return date;
            }
        }

        /// <summary>
        /// Gets the start time of the calendar element to which the cell
        /// whose visualization is to be processed corresponds.
        /// </summary>
        public TimeSpan StartTime
        {
            private set
            {
                startTime = value;
            }
            get
            {
                return startTime;
            }
        }

        /// <summary>
        /// Gets the end time of the calendar element to which the cell
        /// whose visualization is to be processed corresponds.
        /// </summary>
        public TimeSpan EndTime
        {
            private set
            {
                endTime = value;
            }
            get
            {
                return endTime;
            }
        }

        /// <summary>
        /// Gets a reference to the resource object to which the cell to be processed corresponds.
        /// </summary>
        public Resource Resource
        {
            get
            {
                return resource;
            }
            private set
            {
                resource = value;
            }
        }

        CalendarTextElements element;
        string text;
        int index;
        DateTime date;
        TimeSpan startTime;
        TimeSpan endTime;
        Resource resource;
    }
}
