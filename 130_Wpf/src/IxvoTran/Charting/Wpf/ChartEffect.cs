namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The effect applied to the series elements of a chart.
	/// </summary>
	public enum ChartEffect
	{
		None,
		Glass
	}
}
