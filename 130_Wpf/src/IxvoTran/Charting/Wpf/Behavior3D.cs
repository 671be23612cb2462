namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// What a mouse drag does in a 3D chart.
	/// </summary>
	public enum Behavior3D
	{
		ChangePerspective,
		ChangeValue
	}
}
