namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies where a chart's legend is placed along its side: at the beginning, in the middle or
	/// at the end.
	/// </summary>
	public enum LegendAlignment
	{
		Begin,
		Center,
		End
	}
}
