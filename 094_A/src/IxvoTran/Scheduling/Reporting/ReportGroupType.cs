namespace IxvoTran.Scheduling.Reporting
{
	/// <summary>
	/// Specifies how the items of a report are grouped.
	/// </summary>
	public enum ReportGroupType
	{
		/// <summary>
		/// The items are not grouped.
		/// </summary>
		None,
		/// <summary>
		/// The items are grouped by their resources.
		/// </summary>
		ByResources,
		/// <summary>
		/// The items are grouped by their contacts.
		/// </summary>
		ByContacts,
		/// <summary>
		/// The items are grouped by their locations.
		/// </summary>
		ByLocations,
		/// <summary>
		/// The items are grouped by their tasks.
		/// </summary>
		ByTasks
	}
}
