namespace IxvoTran.Diagramming
{
    public class TreeItemCollection : CollectionBase<TreeViewItem, TreeViewItem>
    {
		/// <summary>
		/// Internal use only.
		/// </summary>
		public TreeItemCollection()
		{
		}

		/// <summary>
		/// Internal use only.
		/// </summary>
		public TreeItemCollection(TreeItemCollection prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// When notifyParent is true, Add, Insert, Remove and Clear only raise events and leave the
		/// list unchanged.
		/// </summary>
		public TreeItemCollection(bool notifyParent)
			: base(notifyParent)
		{
		}
    }
}
