namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries the item inserted into or removed from a <see cref="StateCollection{T}"/> and its index.
	/// </summary>
	public class CollectionItemInsertEventArgs<T> : CollectionItemEventArgs<T>
	{
		public CollectionItemInsertEventArgs(int index, T item)
			: base(item)
		{
			Index = index;
		}

		public int Index { get; private set; }
	}
}
