namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a copy of diagram items and groups.
	/// </summary>
	public sealed class SelectionCopy
	{
		/// <summary>
		/// Copies in items are meant to pair with entries in originalItems, though nothing here
		/// checks counts or order.
		/// </summary>
		private DiagramItemCollection items;
		private DiagramItemCollection originalItems;
		private GroupCollection groups;

		/// <summary>
		/// Constructs the instance with the specified items, original items and groups collections.
		/// </summary>
		/// <param name="items">Contains copies of the original items.</param>
		/// <param name="originalItems">The original items, copy of which this instance stores.</param>
		/// <param name="groups">Groups in the copy.</param>
		public SelectionCopy(
			DiagramItemCollection items, DiagramItemCollection originalItems, GroupCollection groups)
		{
			// The collections are stored by reference, not copied, so later changes by the caller
			// show through Items, OriginalItems and Groups.
			this.items = items;
			this.groups = groups;
			this.originalItems = originalItems;
		}

		/// <summary>
		/// Gets the contained copy of items.
		/// </summary>
		public DiagramItemCollection Items
		{
			get{ return items; }
		}

		/// <summary>
		/// Gets the contained original items.
		/// </summary>
		public DiagramItemCollection OriginalItems
		{
			get{ return originalItems; }
		}

		/// <summary>
		/// Gets the groups in the copy.
		/// </summary>
		public GroupCollection Groups
		{
			get{ return groups; }
		}
	}
}
