namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The text shown on the bubbles of a bubble series.
	/// </summary>
	public enum BubbleLabelType
	{
		Empty,
		Size,
		Location,
		CustomText
	}
}
