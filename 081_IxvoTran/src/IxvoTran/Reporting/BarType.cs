namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies how the bars of a bar chart are drawn.
	/// </summary>
	public enum BarType
	{
		TwoD,
		ThreeD
	}
}
