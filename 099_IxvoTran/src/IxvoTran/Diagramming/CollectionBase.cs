using System;
using System.Collections.Generic;
using System.Collections;
using IxvoTran.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Base class for all collections.
	/// </summary>
	public class CollectionBase<T, E> : 
		System.Collections.Generic.IList<T>
		where T : E
		where E : class
	{
		private List<T> innerList = new List<T>();

		/// <summary>
		/// Constructs an empty collection.
		/// </summary>
		public CollectionBase() 
		{
			NotifyParent = false;
		}

		/// <summary>
		/// Constructs a collection containing the items of the specified collection.
		/// </summary>
        public CollectionBase(CollectionBase<T, E> prototype)
        {
			innerList = new List<T>(prototype.innerList);
			NotifyParent = false;
		}

		/// <summary>
		/// Internal use only.
		/// </summary>
		internal CollectionBase(bool notifyParent)
		{
			NotifyParent = notifyParent;
		}

		/// <summary>
		/// Enumerates all items in the collection.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		internal event ItemEventHandler<E> Adding;
		internal event ItemEventHandler<E> Inserting;
		internal event ItemEventHandler<E> Removing;
		internal event EventHandler Clearing;

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="item">Object to add to the collection.</param>
		public void Add(T item)
		{
			Add(item, notifyParent);
		}

		internal void Add(T item, bool raiseEvent)
		{
			if (raiseEvent)
				RaiseAdding(item);
			else
				innerList.Add(item);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
        public void Clear()
		{
			Clear(notifyParent);
		}

		internal void Clear(bool raiseEvent)
		{
			if (raiseEvent)
			{
#if !WINFX
#pragma warning disable 618
                if (Clearing != null)
#pragma warning restore 618
#endif
				Clearing(this, System.EventArgs.Empty);
			}
			else
				innerList.Clear();
		}

		/// <summary>
		/// Indicates whether the collection contains an item.
		/// </summary>
		public bool Contains(T item)
		{
			return innerList.Contains(item);
		}

		/// <summary>
		/// Copies the items in the collection into the specified array.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			innerList.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		public bool Remove(T item)
		{
			return Remove(item, notifyParent);
		}

		internal bool Remove(T item, bool raiseEvent)
		{
			if (raiseEvent)
				RaiseRemoving(item);
			else
				return innerList.Remove(item);
			return true;
		}

		internal void Sort(IComparer<T> comparer)
		{
			innerList.Sort(comparer);
		}

		/// <summary>
		/// Returns the number of items currently stored in the collection.
		/// </summary>
		public int Count
		{
			get { return innerList.Count; }
		}

		/// <summary>
		/// False for all collections.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the index of the specified object in the collection.
		/// </summary>
		/// <remarks>The index is zero based.</remarks>
		public int IndexOf(T item)
		{
			return innerList.IndexOf(item);
		}

		/// <summary>
		/// Inserts an item in the collection at the specified position.
		/// </summary>
		public void Insert(int index, T item)
		{
			Insert(index, item, notifyParent);
		}

		internal void Insert(int index, T item, bool raiseEvent)
		{
			if (raiseEvent)
				RaiseInserting(item, index);
			else
				innerList.Insert(index, item);
		}

		/// <summary>
		/// Removes an item located at the specified position from the collection.
		/// </summary>
		public void RemoveAt(int index)
		{
			RemoveAt(index, notifyParent);
		}

		internal void RemoveAt(int index, bool raiseEvent)
		{
			if (raiseEvent)
				RaiseRemoving(innerList[index]);
			else
				innerList.RemoveAt(index);
		}

		/// <summary>
		/// Retrieves the item located at the specified position in the collection.
		/// </summary>
		public T this[int index]
		{
			get
			{
				return innerList[index];
			}
			set
			{
				innerList[index] = value;
			}
		}

		/// <summary>
		/// Raises the Adding event with the specified item.
		/// </summary>
		protected void RaiseAdding(T item)
		{
			itemEventArgs.SetItem(item);
			itemEventArgs.SetIndex(-1);

#if !WINFX
#pragma warning disable 618
			if (Adding != null)
#pragma warning restore 618
#endif
				Adding(this, itemEventArgs);

			itemEventArgs.SetItem(default(E));
		}

		/// <summary>
		/// Raises the Inserting event with the specified item and index.
		/// </summary>
		protected void RaiseInserting(T item, int index)
		{
			itemEventArgs.SetItem(item);
			itemEventArgs.SetIndex(index);

#if !WINFX
#pragma warning disable 618
			if (Inserting != null)
#pragma warning restore 618
#endif
				Inserting(this, itemEventArgs);

			itemEventArgs.SetItem(default(E));
		}

		/// <summary>
		/// Raises the Removing event with the specified item.
		/// </summary>
		protected void RaiseRemoving(T item)
		{
			itemEventArgs.SetItem(item);
			itemEventArgs.SetIndex(-1);

#if !WINFX
#pragma warning disable 618
			if (Removing != null)
#pragma warning restore 618
#endif
				Removing(this, itemEventArgs);

			itemEventArgs.SetItem(default(E));
		}

		internal bool NotifyParent
		{
			get { return notifyParent; }
			set
			{
				notifyParent = value;
				itemEventArgs = notifyParent ? new ItemEventArgs<E>(default(E)) : null;
			}
		}

		/// <summary>
		/// If true, a notification is sent to the owner of collection for every operation.
		/// </summary>
		protected bool notifyParent;

		/// <summary>
		/// Contains information about item added/removed/inserted.
		/// </summary>
		protected ItemEventArgs<E> itemEventArgs;
	}

	/// <summary>
	/// Contains a reference to an object added, inserted or removed from a collection.
	/// </summary>
	public class ItemEventArgs<T> : System.EventArgs 
	{
		private T item;
		private int index;
		
		/// <summary>
		/// Constructs an ItemEventArgs object around the specified object.
		/// </summary>
		public ItemEventArgs(T item) 
		{
			this.item = item;
			this.index = -1;
		}
		
		/// <summary>
		/// Returns the object stored in this ItemEventArgs object.
		/// </summary>
		public T Item { get { return item; } }

		/// <summary>
		/// Returns the index of the item in the collection.
		/// </summary>
		public int Index { get { return index; } }

		internal void SetItem(T value) { item = value; }
		internal void SetIndex(int value) { index = value; }
	}
}
