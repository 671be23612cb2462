using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a week day that requires specific style.
    /// </summary>
    public class DayOfWeekStyle
    {
        /// <summary>
        /// Initializes a new instance of the DayOfWeekStyle class.
        /// </summary>
        public DayOfWeekStyle()
        {
            // Defaults to Sunday, with selection and item creation allowed.
            DayOfWeek = DayOfWeek.Sunday;
            style = new Style();
            AllowSelect = true;
            AllowItems = true;
        }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            get 
            { 
                return dayOfWeek; 
            }
            set
            {
                dayOfWeek = value;
            }
        }

        /// <summary>
        /// Gets or sets the style that defines how the cells corresponding to the day of week
        /// look like.
        /// </summary>
        public Style Style
        {
            get
            {
                return style;
            }
            set 
            {
                // Null is rejected so that Style is never null after construction.
                if (value == null)
                    throw new ArgumentNullException(
                        "style",
                        string.Format(Resources.ta(Resources.sv), "Style"));

                style = value;
            }
        }

        /// <summary>
        /// Gets or sets a value determining the precedence of the current DayOfWeekStyle object 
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
        /// Gets or sets a value indicating whether the day of this DayOfWeekStyle instance allows 
        /// cells selection.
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
        /// Gets or sets a value indicating whether the day of this DayOfWeekStyle instance allows 
        /// new item creation.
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
        DayOfWeek dayOfWeek;
        Style style;
    }
}
