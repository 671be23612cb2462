namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The layout of the bars of a bar chart.
	/// </summary>
	public enum BarType
	{
		Vertical,
		VerticalOverlay,
		VerticalStack,
		Horizontal,
		HorizontalOverlay,
		HorizontalStack
	}
}
