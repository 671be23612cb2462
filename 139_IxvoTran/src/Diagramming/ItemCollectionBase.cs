namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Implements a strongly typed collection of diagram items with item adding, removing and changing events.
	/// </summary>
	public class ItemCollectionBase<T> : CollectionBase<T, DiagramItem>
		where T : DiagramItem
	{
		/// <summary>
		/// Initializes a new instance of the ItemCollectionBase class.
		/// </summary>
		public ItemCollectionBase()
			: base(false)
		{
		}

		public ItemCollectionBase(ItemCollectionBase<T> prototype)
			: base(prototype)
		{
		}

		/// <summary>
		/// Only code in this assembly can create a collection that hands changes to its owner
		/// through events.
		/// </summary>
		internal ItemCollectionBase(bool notifyParent)
			: base(notifyParent)
		{
		}
	}
}
