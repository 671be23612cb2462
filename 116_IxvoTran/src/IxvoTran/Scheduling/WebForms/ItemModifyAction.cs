namespace IxvoTran.Scheduling.WebForms
{
	/// <summary>
	/// How a postback changed an item queued in the calendar's pending modifications.
	/// </summary>
	internal enum ItemModifyAction
	{
		Edit,
		Update,
		UpdateTimeline
	}
}
