namespace IxvoTran.Scheduling.Outlook.Support {
	/// <summary>
	/// Marks the converters between Outlook items and schedule items (appointments, contacts,
	/// tasks). Each converter has its own conversion methods, which its callers use directly.
	/// </summary>
	internal interface ItemMapper {
	}
}
