namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/TreeViewConnectionStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies how links connect to tree view nodes.
	/// </summary>
	public enum TreeViewConnectionStyle
	{
		/// <summary>
		/// Node is 0, so default(TreeViewConnectionStyle) equals Node.
		/// </summary>
		Node = 0,
		Items = 1
	}
}
