using System;

namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Contains event data for the TooltipInfo event.
    /// </summary>
    public class TooltipEventArgs : EventArgs
    {
        private CalendarElement element;
        private string tooltip;
        private Resource resource;
        private DateTime time;

        /// <summary>
        /// Only created within the library; handlers may change Tooltip but not the other fields.
        /// </summary>
        internal TooltipEventArgs(CalendarElement element, string tooltip, Resource resource, DateTime time)
        {
            this.element = element;
            this.tooltip = tooltip;
            this.resource = resource;
            this.time = time;
        }

        /// <summary>
        /// Gets the hit-tested calendar element.
        /// </summary>
        public CalendarElement Element
        {
            get { return element; }
        }

        /// <summary>
        /// Gets or sets the tooltip text.
        /// </summary>
        public string Tooltip
        {
            // Handlers may replace the text before it is shown.
            get { return tooltip; }
            set { tooltip = value; }
        }

        /// <summary>
        /// Gets the hit-tested resource, if any.
        /// </summary>
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets the hit-tested point in time.
        /// </summary>
        public DateTime Time
        {
            get { return time; }
        }
    }
}
