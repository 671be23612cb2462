namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ExpandButtonAction.cs (other platform's copy).
	/// <summary>
	/// Specifies what happens when an expand button is clicked.
	/// </summary>
	public enum ExpandButtonAction
	{
		/// <summary>
		/// ExpandTreeBranch is 0, so it is the default value.
		/// </summary>
		ExpandTreeBranch = 0,
		RaiseEvents = 1
	}
}
