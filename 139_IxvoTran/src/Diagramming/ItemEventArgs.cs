namespace IxvoTran.Diagramming
{
	using System;

	/// <summary>
	/// Represents event arguments that are used by collections.
	/// </summary>
	public class ItemEventArgs<T> : EventArgs
	{
		private T item;
		private int index;

		public ItemEventArgs(T item)
		{
			this.item = item;
			// Starts at -1, meaning no position; only inserting events set a real index.
			this.index = -1;
		}

		/// <summary>
		/// Gets the item that raised the event.
		/// </summary>
		public T Item
		{
			get { return this.item; }
		}

		/// <summary>
		/// Gets the index of the item that raised the event.
		/// </summary>
		public int Index
		{
			get { return this.index; }
		}

		internal void SetItem(T newItem)
		{
			// Collections call this to reuse one instance across events, so Item changes after
			// each event.
			this.item = newItem;
		}

		internal void SetIndex(int newIndex)
		{
			this.index = newIndex;
		}
	}
}
