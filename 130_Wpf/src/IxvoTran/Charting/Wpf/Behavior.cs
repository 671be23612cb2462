namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// What the mouse does on an axes chart: drag data points along X, Y or both, or zoom into a
	/// rectangle drawn over the plot area.
	/// </summary>
	[System.Flags]
	public enum Behavior
	{
		None = 0,
		AllowXDrag = 1,
		AllowYDrag = 2,
		ZoomChart = 4
	}
}
