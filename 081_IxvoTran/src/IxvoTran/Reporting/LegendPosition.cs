namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies the side of a chart on which its legend is placed.
	/// </summary>
	public enum LegendPosition
	{
		Left,
		Top,
		Right,
		Bottom
	}
}
