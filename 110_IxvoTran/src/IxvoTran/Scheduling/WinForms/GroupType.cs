namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Identifies how calendar items are grouped in a transposed timetable.
    /// </summary>
    public enum GroupType
    {
        /// <summary>
        /// Calendar items are not grouped.
        /// </summary>
        None,

        /// <summary>
        /// Calendar items are grouped by the associated contacts.
        /// </summary>
        GroupByContacts,

        /// <summary>
        /// Calendar items are grouped by the associated resources.
        /// </summary>
        GroupByResources,

        /// <summary>
        /// Calendar items are grouped by the associated locations.
        /// </summary>
        GroupByLocations,

        /// <summary>
        /// Calendar items are grouped by the associated tasks.
        /// </summary>
        GroupByTasks,

        /// <summary>
        /// Filter calendar items by the associated contacts.
        /// </summary>
        FilterByContacts,

        /// <summary>
        /// Filter calendar items by the associated locations.
        /// </summary>
        FilterByLocations,

        /// <summary>
        /// Filter calendar items by the associated tasks.
        /// </summary>
        FilterByTasks,

        /// <summary>
        /// Filter calendar items by the associated resources.
        /// </summary>
        FilterByResources
    }
}
