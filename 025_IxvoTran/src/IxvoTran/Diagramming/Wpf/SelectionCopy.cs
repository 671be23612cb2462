namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The items Diagram.CopySelection copied (nodes first, links reconnected among them) with
	/// the originals they were copied from and the copied groups, which PasteSelection puts in a
	/// diagram. Written from its callers (CopySelection, PasteSelection).
	/// </summary>
	public class SelectionCopy
	{
		/// <summary>
		/// Creates a copy of items, with the originals index for index and the copied groups.
		/// </summary>
		public SelectionCopy(DiagramItemCollection items, DiagramItemCollection originals, GroupCollection groups)
		{
			Items = items;
			Originals = originals;
			Groups = groups;
		}

		/// <summary>Gets the copied items.</summary>
		public DiagramItemCollection Items { get; private set; }

		/// <summary>Gets the items the copies were made from, in the same order.</summary>
		public DiagramItemCollection Originals { get; private set; }

		/// <summary>Gets the copied groups.</summary>
		public GroupCollection Groups { get; private set; }
	}
}
