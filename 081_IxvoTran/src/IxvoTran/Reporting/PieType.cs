namespace IxvoTran.Reporting
{
	/// <summary>
	/// Specifies whether a pie chart is drawn as a pie or as a doughnut.
	/// </summary>
	public enum PieType
	{
		Pie,
		Doughnut
	}
}
