namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// The names that the presenters give their dependency properties and look up their template
	/// parts by.
	/// </summary>
	internal static class Strings
	{
		internal static class Control
		{
			public const string Element_ChildrenGrid = "PART_ChildrenGrid";
			public const string Element_TopTimeline = "PART_TopTimeline";
			public const string Element_MiddleTimeline = "PART_MiddleTimeline";
			public const string Element_BottomTimeline = "PART_BottomTimeline";
		}

		internal static class ResourceViewCellPresenter
		{
			public const string Property_Calendar = "Calendar";
			public const string Property_TopTimelineVisibility = "TopTimelineVisibility";
			public const string Property_MiddleTimelineVisibility = "MiddleTimelineVisibility";
			public const string Property_BottomTimelineVisibility = "BottomTimelineVisibility";
		}
	}
}
