using System.Collections.Generic;

using IxvoTran.Scheduling;

namespace A
{
    /// <summary>
    /// An object that represents a <see cref="Item"/> in a resource
    /// schedule report. Each <see cref="Item"/> (appointment) may or
    /// may not be paired with a <see cref="Resource"/> that is the 
    /// schedule row this appointment is displayed in.
    /// </summary>
    internal class ReportItem
    {
        #region Fields

        Item item;
        Resource resource;
        List<RVY<object, string>> values;

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportItem"/> class.
        /// </summary>
        /// <param name="item">The <see cref="Item"/> object this object
        /// will represent in a schedule report.</param>
        public ReportItem(Item item) : this(item, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportItem"/> class.
        /// </summary>
        /// <param name="item">The <see cref="Item"/> object this object
        /// will represent in a schedule report.</param>
        /// <param name="resource">The <see cref="Resource"/> object this 
        /// object will represent, when paired with an <see cref="Item"/>.</param>
        public ReportItem(Item item, Resource resource)
        {
            this.item = item;
            // This is null when the object is built through the single-argument constructor,
            // meaning the appointment has no resource row, so readers of Resource must allow for
            // null.
            this.resource = resource;
            // The list is created once here and never replaced, so Values always returns this same
            // instance. Callers fill the cell values in place, and a new ReportItem starts with an
            // empty list rather than null.
            this.values = new List<RVY<object, string>>();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gets the schedule <see cref="Item"/> this object represents in a report.
        /// </summary>
        public Item Item { get { return item; } }

        /// <summary>
        /// Gets the schedule row this object represents in a report - optional
        /// property, set only if this appointment is displayed in a resource calendar.
        /// </summary>
        public Resource Resource { get { return resource; } }

        /// <summary>
        /// Gets the values from the reported table, that are
        /// going to be displayed in the individual cell of the
        /// schedule report.
        /// </summary>
        public List<RVY<object, string>> Values { get { return values; } }

        #endregion
    }
}
