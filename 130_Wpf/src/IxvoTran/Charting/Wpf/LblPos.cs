namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The side of a pie slice on which its outer label is placed.
	/// </summary>
	public enum LblPos
	{
		Up,
		Down,
		Left,
		Right
	}
}
