namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/DirectionConstraint.cs (other platform's copy).
	/// <summary>
	/// Specifies direction constraints.
	/// </summary>
	public enum DirectionConstraint
	{
		None = 0,
		/// <summary>
		/// Horizontal and Vertical are exclusive values, not flags; 3 names no member.
		/// </summary>
		Horizontal = 1,
		Vertical = 2
	}
}
