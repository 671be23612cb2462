namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Identifies the view whose cells a CellSettings object describes; the theme returns the
	/// matching settings for each.
	/// </summary>
	internal enum CellKind
	{
		MonthView,
		ListView,
		WeekRange,
		/// <summary>The week range cells, which take no clicks of their own.</summary>
		Unclickable = WeekRange
	}
}
