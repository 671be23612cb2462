namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The order in which pie labels are visited.
	/// </summary>
	public enum Order
	{
		Right,
		Reverse
	}
}
