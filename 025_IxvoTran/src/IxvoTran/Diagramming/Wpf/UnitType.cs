namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies unit types.
	/// </summary>
	public enum UnitType
	{
		/// <summary>
		/// Percentage is 0, so default(UnitType) equals Percentage.
		/// </summary>
		Percentage = 0,
		Fixed = 1
	}
}
