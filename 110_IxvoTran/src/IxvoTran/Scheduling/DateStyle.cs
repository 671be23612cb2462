using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a range of dates that require specific style.
    /// </summary>
    public class DateStyle
    {
        /// <summary>
        /// Initializes a new instance of the DateStyle class.
        /// </summary>
        public DateStyle()
        {
            // A new range covers just today, with the time part dropped.
            DateTime day = DateTime.Now.Date;
            from = day;
            to = day;
            style = new Style();
            AllowSelect = true;
            AllowItems = true;
        }

        /// <summary>
        /// Gets or sets the inclusive date range minimum.
        /// </summary>
        public DateTime From
        {
            get
            {
                return from;
            }
            set
            {
                // The time part is dropped, so the inclusive range compares whole days. From is
                // not checked against To.
                from = value.Date;
            }
        }

        /// <summary>
        /// Gets or sets the inclusive date range maximum.
        /// </summary>
        public DateTime To
        {
            get
            {
                return to;
            }
            set
            {
                to = value.Date;
            }
        }

        /// <summary>
        /// Gets or sets the style that defines how the cells corresponding to the dates 
        /// between From and To look like.
        /// </summary>
        public Style Style
        {
            get
            {
                return style;
            }
            set 
            {
                // Null is rejected so that consumers can always read Style without a null check.
                if (value == null)
                    throw new ArgumentNullException(
                        "style", 
                        string.Format(Resources.ta(Resources.sv), "Style"));

                style = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining the precedence of the current DateStyle object 
        /// when more than one style of the same type can be applied to a cell.
        /// </summary>
        public int Priority
        {
            get 
            { 
                return priority; 
            }
            set
            {
                priority = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the range of dates of this DateStyle instance 
        /// allows cells selection.
        /// </summary>
        public bool AllowSelect
        {
            get 
            { 
                return allowSelect; 
            }
            set
            {
                allowSelect = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the range of dates of this DateStyle instance 
        /// allows new item creation.
        /// </summary>
        public bool AllowItems
        {
            get 
            { 
                return allowItem;
            }
            set
            {
                allowItem = value;
            }
        }

        int priority;
        bool allowSelect;
        bool allowItem;
        DateTime from;
        DateTime to;
        Style style;
    }
}
