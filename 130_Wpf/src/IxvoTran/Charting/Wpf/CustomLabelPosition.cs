namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// Where the labels of an axis are placed.
	/// </summary>
	public enum CustomLabelPosition
	{
		Intervals,
		ChartDataPoints
	}
}
