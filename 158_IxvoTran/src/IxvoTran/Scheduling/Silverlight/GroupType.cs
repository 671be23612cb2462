namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines the types of grouping supported in IxvoTran Scheduling for Silverlight.
    /// </summary>
	public enum GroupType
	{
        /// <summary>
        /// No grouping is performed, and the time units are sorted solely on the basis of the currently selected SortPredicate.
        /// </summary>
        None,
        /// <summary>
        /// Time units are grouped by the contacts of their calendar items.
        /// </summary>
        GroupByContacts,
        /// <summary>
        /// Time units are grouped by calendar items that have one or more resources in their Resources collection.
        /// </summary>
        GroupByResources,
        /// <summary>
        /// Time units are grouped by the locations of the calendar items they hold.
        /// </summary>
        GroupByLocations,
        /// <summary>
        /// Time units are grouped by the tasks of their calendar items.
        /// </summary>
        GroupByTasks,
        /// <summary>
        /// Time units are filtered by the contacts of their calendar items.
        /// </summary>
        FilterByContacts,
        /// <summary>
        /// Time units are filtered by the locations of their calendar items.
        /// </summary>
        FilterByLocations,
        /// <summary>
        /// Time units are filtered by the tasks of their calendar items.
        /// </summary>
        FilterByTasks,
        /// <summary>
        /// Time units are filtered by the resources of their calendar items.
        /// </summary>
        FilterByResources,
    }
}
