namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The label state of a series between two layouts.
	/// </summary>
	public enum BubbleState
	{
		NoLabels,
		Labels
	}
}
