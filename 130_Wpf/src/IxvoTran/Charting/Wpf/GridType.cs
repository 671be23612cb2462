namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The grid lines drawn in the plot area.
	/// </summary>
	public enum GridType
	{
		None,
		Horizontal,
		Vertical,
		Both
	}
}
