namespace IxvoTran.Diagramming
{
	// 025's GroupRotation (WPF) names other values; the WinForms loader sets these two.
	/// <summary>
	/// Specifies whether the items attached to a group's master turn when the master rotates.
	/// Written from its callers (Group.FollowMasterRotation, DiagramLoader).
	/// </summary>
	public enum GroupRotation
	{
		/// <summary>
		/// Attached items keep their orientation.
		/// </summary>
		Never,

		/// <summary>
		/// Attached items turn about the master's center with it.
		/// </summary>
		WhenMasterMoves
	}
}
