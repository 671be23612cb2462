namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Which neighbours of a pie label its box overlaps.
	/// </summary>
	public enum InfoCrossed
	{
		NON,
		PrevOnly,
		NextOnly,
		Both
	}
}
