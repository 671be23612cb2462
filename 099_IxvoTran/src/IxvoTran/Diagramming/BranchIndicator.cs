namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies the mark drawn where links branch off or merge into each other. Written from its
	/// callers (Diagram's LinkBranchIndicator and LinkMergeIndicator, with their own color and
	/// size settings, and DrawBranchIndicatorEventArgs for the custom mark).
	/// </summary>
	public enum BranchIndicator
	{
		/// <summary>
		/// No mark is drawn.
		/// </summary>
		None,

		/// <summary>
		/// A filled circle.
		/// </summary>
		Circle,

		/// <summary>
		/// A filled triangle pointing along the branch.
		/// </summary>
		Triangle,

		/// <summary>
		/// The DrawBranchIndicator event draws the mark.
		/// </summary>
		Custom
	}
}
