namespace IxvoTran.Diagramming.Wpf
{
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
