namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/HitTestPriority.cs (other platform's copy).
	/// <summary>
	/// Specifies the order in which items are hit-tested.
	/// </summary>
	public enum HitTestPriority
	{
		/// <summary>
		/// ZOrder is 0, so default(HitTestPriority) equals ZOrder.
		/// </summary>
		ZOrder = 0,
		NodesBeforeLinks = 1
	}
}
