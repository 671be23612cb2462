using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
	// ItemCollectionBase and CollectionBase stand in no WPF copy; ported from 139's Silverlight
	// CollectionBase<T, E>, in the form the WPF collections (Diagram_misc_classes.cs) derive
	// from: with notification on, Add/Insert/Remove only raise Adding/Inserting/Removing and the
	// diagram that handles them changes the list through the non-raising overloads.

	/// <summary>
	/// A strongly typed list of diagram items that lets its owner diagram handle additions and
	/// removals.
	/// </summary>
	public class ItemCollectionBase<T> : IList<T> where T : DiagramItem
	{
		/// <summary>
		/// Initializes a new instance of the ItemCollectionBase class.
		/// </summary>
		internal ItemCollectionBase(bool notifyParent)
		{
			innerList = new List<T>();
			NotifyParent = notifyParent;
		}

		/// <summary>Gets the underlying list.</summary>
		protected List<T> InnerList
		{
			get { return innerList; }
		}

		/// <inheritdoc/>
		public IEnumerator<T> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		/// <summary>Adds an item.</summary>
		public void Add(T item)
		{
			Add(item, notifyParent);
		}

		internal void Add(T item, bool raiseEvents)
		{
			if (raiseEvents)
				RaiseAdding(item);
			else
				innerList.Add(item);
		}

		/// <summary>Removes all items; with raiseEvents, through the Clearing event.</summary>
		internal void ClearItems(bool raiseEvents)
		{
			Clear(raiseEvents);
		}

		/// <summary>Removes all items.</summary>
		public void Clear()
		{
			Clear(notifyParent);
		}

		internal void Clear(bool raiseEvents)
		{
			if (raiseEvents)
				Clearing?.Invoke(this, EventArgs.Empty);
			else
				innerList.Clear();
		}

		/// <inheritdoc/>
		public bool Contains(T item)
		{
			return innerList.Contains(item);
		}

		/// <inheritdoc/>
		public void CopyTo(T[] array, int arrayIndex)
		{
			innerList.CopyTo(array, arrayIndex);
		}

		/// <summary>Removes an item.</summary>
		public bool Remove(T item)
		{
			return Remove(item, notifyParent);
		}

		internal bool Remove(T item, bool raiseEvents)
		{
			if (raiseEvents)
			{
				RaiseRemoving(item);
				return true;
			}
			return innerList.Remove(item);
		}

		internal void Sort(IComparer<T> comparer)
		{
			innerList.Sort(comparer);
		}

		/// <inheritdoc/>
		public int Count
		{
			get { return innerList.Count; }
		}

		/// <inheritdoc/>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <inheritdoc/>
		public int IndexOf(T item)
		{
			return innerList.IndexOf(item);
		}

		/// <summary>Inserts an item at the specified index.</summary>
		public void Insert(int index, T item)
		{
			Insert(index, item, notifyParent);
		}

		internal void Insert(int index, T item, bool raiseEvents)
		{
			if (raiseEvents)
				RaiseInserting(item, index);
			else
				innerList.Insert(index, item);
		}

		/// <summary>Removes the item at the specified index.</summary>
		public void RemoveAt(int index)
		{
			RemoveAt(index, notifyParent);
		}

		internal void RemoveAt(int index, bool raiseEvents)
		{
			if (raiseEvents)
				RaiseRemoving(innerList[index]);
			else
				innerList.RemoveAt(index);
		}

		/// <summary>Gets or sets the item at the specified index; setting raises no event.</summary>
		public T this[int index]
		{
			get { return innerList[index]; }
			set { innerList[index] = value; }
		}

		/// <summary>Returns the item at the specified index (as the other collections' GetAt).</summary>
		public T GetAt(int index)
		{
			return innerList[index];
		}

		/// <summary>Returns the items as an array.</summary>
		public T[] ToArray()
		{
			return innerList.ToArray();
		}

		#region Events

		/// <summary>Raises Adding for an item or an element to be hosted as an item.</summary>
		protected void RaiseAdding(UIElement item)
		{
			Raise(Adding, item, -1);
		}

		/// <summary>Raises Inserting.</summary>
		protected void RaiseInserting(UIElement item, int index)
		{
			Raise(Inserting, item, index);
		}

		/// <summary>Raises Removing.</summary>
		protected void RaiseRemoving(UIElement item)
		{
			Raise(Removing, item, -1);
		}

		private void Raise(EventHandler<ItemEventArgs> handler, UIElement item, int index)
		{
			if (handler == null)
				return;
			itemEventArgs.ChangeItem(item);
			itemEventArgs.Index = index;
			handler(this, itemEventArgs);
			itemEventArgs.ChangeItem(null);
		}

		internal event EventHandler<ItemEventArgs> Adding;
		internal event EventHandler<ItemEventArgs> Inserting;
		internal event EventHandler<ItemEventArgs> Removing;
		internal event EventHandler Clearing;

		internal bool NotifyParent
		{
			get { return notifyParent; }
			set
			{
				notifyParent = value;
				itemEventArgs = notifyParent ? new ItemEventArgs(null) : null;
			}
		}

		/// <summary>Whether Add, Insert and Remove only raise events for the owner to handle.</summary>
		protected bool notifyParent;

		private ItemEventArgs itemEventArgs;
		private List<T> innerList;

		#endregion
	}

	/// <summary>
	/// A strongly typed list whose derived collections (groups, anchor points) override the
	/// changing operations to notify their owner.
	/// </summary>
	public class CollectionBase<T> : IEnumerable<T> where T : class
	{
		/// <summary>Gets the underlying list.</summary>
		protected List<T> InnerList
		{
			get { return innerList; }
		}

		/// <inheritdoc/>
		public IEnumerator<T> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return innerList.GetEnumerator();
		}

		/// <summary>Adds an item.</summary>
		public virtual void Add(T item)
		{
			innerList.Add(item);
		}

		/// <summary>Inserts an item at the specified index.</summary>
		public virtual void Insert(int index, T item)
		{
			innerList.Insert(index, item);
		}

		/// <summary>Removes an item.</summary>
		public virtual bool Remove(T item)
		{
			return innerList.Remove(item);
		}

		/// <summary>Removes the item at the specified index.</summary>
		public virtual void RemoveAt(int index)
		{
			innerList.RemoveAt(index);
		}

		/// <summary>Removes all items.</summary>
		public virtual void Clear()
		{
			innerList.Clear();
		}

		/// <summary>Returns whether the collection holds the item.</summary>
		public bool Contains(T item)
		{
			return innerList.Contains(item);
		}

		/// <summary>Returns the index of the item, or -1.</summary>
		public int IndexOf(T item)
		{
			return innerList.IndexOf(item);
		}

		/// <summary>Gets the number of items.</summary>
		public int Count
		{
			get { return innerList.Count; }
		}

		/// <summary>Gets or sets the item at the specified index.</summary>
		public T this[int index]
		{
			get { return innerList[index]; }
			set { innerList[index] = value; }
		}

		private readonly List<T> innerList = new List<T>();
	}
}
