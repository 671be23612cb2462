namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a strongly typed collection of DiagramNode objects, with add/remove/change events for each item.
	/// </summary>
	public class DiagramNodeCollection : ItemCollectionBase<DiagramNode>
	{
		public DiagramNodeCollection()
		{
		}

		/// <summary>
		/// When notifyParent is true, changes are raised as events for the owner instead of
		/// applied.
		/// </summary>
		internal DiagramNodeCollection(bool notifyParent)
			: base(notifyParent)
		{
		}
	}
}
