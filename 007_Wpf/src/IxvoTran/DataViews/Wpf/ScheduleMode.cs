namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// How an activity's dates are set: by the user (SemiAuto), or, for a summary activity, from
	/// the dates of its subactivities (Auto).
	/// </summary>
	public enum ScheduleMode
	{
		SemiAuto,
		Auto
	}
}
