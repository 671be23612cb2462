namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The layout of the bars of a 3D bar chart.
	/// </summary>
	public enum BarType3D
	{
		Vertical,
		VerticalInColumn,
		VerticalStack,
		Horizontal,
		HorizontalInColumn,
		HorizontalStack
	}
}
