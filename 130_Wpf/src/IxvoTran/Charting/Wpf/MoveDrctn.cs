namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The direction in which a pie label is moved to resolve an overlap.
	/// </summary>
	public enum MoveDrctn
	{
		X,
		Y
	}
}
