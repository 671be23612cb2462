namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a strongly typed collection of DiagramLink objects, with add/remove/change events for each item.
	/// </summary>
	public class DiagramLinkCollection : ItemCollectionBase<DiagramLink>
	{
		public DiagramLinkCollection()
		{
		}

		/// <summary>
		/// When notifyParent is true, changes are raised as events for the owner instead of
		/// applied.
		/// </summary>
		internal DiagramLinkCollection(bool notifyParent)
			: base(notifyParent)
		{
		}
	}
}
