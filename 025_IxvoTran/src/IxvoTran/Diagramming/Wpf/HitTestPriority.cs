namespace IxvoTran.Diagramming.Wpf
{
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
