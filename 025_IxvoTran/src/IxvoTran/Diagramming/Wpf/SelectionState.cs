namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents the current diagram selection.
	/// </summary>
	class SelectionState
	{
		/// <summary>
		/// A plain holder; the setters store the given collections as they are, with no copying or
		/// syncing between the item, node and link sets.
		/// </summary>
		private DiagramItemCollection selectedItems;
		private DiagramNodeCollection selectedNodes;
		private DiagramLinkCollection selectedLinks;
		/// <summary>
		/// ActiveItem is stored independently of the collections and is not checked to be among
		/// them.
		/// </summary>
		private DiagramItem activeItem;

		/// <summary>
		/// Gets or sets the current selection items.
		/// </summary>
		public DiagramItemCollection SelectedItems
		{
			get { return selectedItems; }
			set { selectedItems = value; }
		}

		/// <summary>
		/// Gets the current node selection.
		/// </summary>
		public DiagramNodeCollection SelectedNodes
		{
			get { return selectedNodes; }
			set { selectedNodes = value; }
		}

		/// <summary>
		/// Gets the current link selection.
		/// </summary>
		public DiagramLinkCollection SelectedLinks
		{
			get { return selectedLinks; }
			set { selectedLinks = value; }
		}

		/// <summary>
		/// Gets the currently active item.
		/// </summary>
		public DiagramItem ActiveItem
		{
			get { return activeItem; }
			set { activeItem = value; }
		}
	}
}
