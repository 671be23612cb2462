namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The scale of an axis.
	/// </summary>
	public enum ScaleType
	{
		Linear
	}
}
