namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The axis along which series values are summed when bars or areas are stacked.
	/// </summary>
	public enum StackingMode
	{
		Horizontal,
		Vertical
	}
}
