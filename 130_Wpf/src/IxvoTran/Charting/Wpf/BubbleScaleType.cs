namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// How the bubble size values map to bubble diameters.
	/// </summary>
	public enum BubbleScaleType
	{
		Linear,
		Area
	}
}
