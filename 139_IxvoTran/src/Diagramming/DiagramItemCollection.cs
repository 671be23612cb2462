namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a strongly typed collection of DiagramItem objects, with add/remove/change events for each item.
	/// </summary>
	public class DiagramItemCollection : ItemCollectionBase<DiagramItem>
	{
		public DiagramItemCollection()
		{
		}

		/// <summary>
		/// The copy shares the prototype's items and does not notify its owner.
		/// </summary>
		public DiagramItemCollection(DiagramItemCollection prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// When notifyParent is true, changes are raised as events for the owner instead of
		/// applied.
		/// </summary>
		internal DiagramItemCollection(bool notifyParent)
			: base(notifyParent)
		{
		}
	}
}
