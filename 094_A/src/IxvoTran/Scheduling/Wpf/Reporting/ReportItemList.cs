namespace IxvoTran.Scheduling.Wpf.Reporting
{
    using System.Collections.Generic;
    using IxvoTran.Scheduling;

    /// <summary>
    ///     Contains data about scheduled item and allocated resources.
    /// </summary>
    internal class ReportItemList
    {
        #region Private Fields

        private Item item;

        private Resource resource;

        private List<Pair<object, string>> values;

        #endregion

        /// <summary>
        ///     Initializes new instance of the <see cref="ReportItemList"/> class.
        /// </summary>
        /// <param name="item">Scheduled item.</param>
        public ReportItemList(Item item)
            : this(item, null)
        {
        }

        /// <summary>
        ///     Initializes new instance of the <see cref="ReportItemList"/> class.
        /// </summary>
        /// <param name="item">Scheduled item.</param>
        /// <param name="resource">Allocated resource.</param>
        public ReportItemList(Item item, Resource resource)
        {
            this.item = item;
            // Null when the single-argument constructor is used, so Resource may return null.
            this.resource = resource;
            // The list starts empty and is never replaced, so Values is never null and always
            // returns this same instance.
            this.values = new List<Pair<object, string>>();
        }

        /// <summary>
        ///     Gets the scheduled item.
        /// </summary>
        public Item Item
        {
            get
            {
                return this.item;
            }
        }

        /// <summary>
        ///     Gets the allocated resource.
        /// </summary>
        public Resource Resource
        {
            get
            {
                return this.resource;
            }
        }

        /// <summary>
        ///     Gets the collection of item values.
        /// </summary>
        public List<Pair<object, string>> Values
        {
            get
            {
                // Callers get the live list rather than a copy, so pairs they add or remove change
                // this report item directly.
                return this.values;
            }
        }
    }
}
