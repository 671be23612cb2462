using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries the item added to a <see cref="StateCollection{T}"/>.
	/// </summary>
	public class CollectionItemEventArgs<T> : EventArgs
	{
		public CollectionItemEventArgs(T item)
		{
			Item = item;
		}

		public T Item { get; private set; }
	}
}
