namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Anchoring.cs (other platform's copy),
	// with the None value the WinForms GridRouter compares with (end points taken from the
	// anchor points without keeping or reassigning the links' own anchors).
	/// <summary>
	/// Determines a <see cref="DiagramNode"/> behavior when a new linkpoint is introduced.
	/// </summary>
	public enum Anchoring
	{
		/// <summary>
		/// The node is not affected by the new linkpoint.
		/// </summary>
		Ignore = 0,

		/// <summary>
		/// Will protect the node from change - its linkpoint will
		/// is added without moving anything.
		/// </summary>
		Keep = 1,

		/// <summary>
		/// Indicates that node anchors will be reassigned.
		/// </summary>
		Reassign = 2,

		None = 3
	}
}
