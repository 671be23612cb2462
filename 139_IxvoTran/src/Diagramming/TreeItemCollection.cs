namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a strongly typed collection of tree view items.
	/// </summary>
	public class TreeItemCollection : CollectionBase<TreeViewItem, TreeViewItem>
	{
		public TreeItemCollection()
		{
		}

		public TreeItemCollection(TreeItemCollection prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// Unlike the item collections, this constructor is public, so outside code can enable
		/// notification.
		/// </summary>
		public TreeItemCollection(bool notifyParent)
			: base(notifyParent)
		{
		}
	}
}
