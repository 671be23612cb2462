using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries the item replaced in a <see cref="StateCollection{T}"/>, its successor and their index.
	/// </summary>
	public class CollectionItemSetEventArgs<T> : EventArgs
	{
		public CollectionItemSetEventArgs(int index, T oldItem, T newItem)
		{
			Index = index;
			OldItem = oldItem;
			NewItem = newItem;
		}

		public int Index { get; private set; }

		public T OldItem { get; private set; }

		public T NewItem { get; private set; }
	}
}
