using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using App.MultiCalendarCells;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a collection of schedule or user item objects.
	/// </summary>
	public sealed class ItemCollection :
		IList<Item>,
		IList,
		INotifyCollectionChanged
	{
		#region Fields

		/// <summary>
		/// A list of all items in the collection.
		/// </summary>
		private List<Item> items;

		/// <summary>
		/// No other storages are linked with the ones
		/// aggregated with this collection.
		/// </summary>
		private bool isRoot = false;

		/// <summary>
		/// Flags whether an event which contains 
		/// additional information should be raised.
		/// </summary>
		private bool isExtended = false;

		#endregion

		#region ctor

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ItemCollection"/> class.
		/// </summary>
		public ItemCollection()
			: this(true, false)
		{ }

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ItemCollection"/> class.
		/// </summary>
		/// <param name="isRoot">
		/// Determines how items should be linked with the collection.
		/// </param>
		internal ItemCollection(bool isRoot)
			: this(isRoot, false)
		{ }

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="ItemCollection"/> class.
		/// </summary>
		/// <param name="isRoot">
		/// Determines how items should be linked with the collection.
		/// </param>
		/// <param name="isExtended">
		/// Determines which version of collection changed events should be fired.
		/// </param>
		internal ItemCollection(bool isRoot, bool isExtended)
			: base()
		{
			items = new List<Item>();
			this.isRoot = isRoot;
			this.isExtended = isExtended;
		}

		#endregion

		#region Collection Changed Events

		internal event EventHandler<ItemIndexEventArgs> ItemAdding;
		internal event EventHandler<ItemIndexEventArgs> ItemRemoving;
		internal event EventHandler Cleared;
		internal event EventHandler<ItemDeletedEventArgs> ItemUpdated;
		internal event EventHandler<ItemEventArgs> ItemModified;
		internal event EventHandler<ItemTimeEventArgs> ItemStartTimeChanged;
		internal event EventHandler<ItemTimeEventArgs> ItemEndTimeChanged;

		#endregion

		#region Subscribe Events

		/// <summary>
		/// Relays each item's Updated, Modified and time-change events through this collection.
		/// Only non-root collections call this, so a root collection never re-raises item events.
		/// </summary>
		private void SubscribeToEvents(Item item)
		{
			item.Updated += new EventHandler<ItemDeletedEventArgs>(OnItemUpdated);
			item.Modified += new EventHandler(OnItemModified);
			item.StartTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemStartTimeChanged);
			item.EndTimeChanged += new EventHandler<ItemTimeEventArgs>(OnItemEndTimeChanged);
		}

		/// <summary>
		/// Removing a handler takes out one matching registration per call. It must name the same
		/// methods that SubscribeToEvents attached, or removed items would keep raising this
		/// collection's events.
		/// </summary>
		private void UnsubscribeToEvents(Item item)
		{
			item.Updated -= new EventHandler<ItemDeletedEventArgs>(OnItemUpdated);
			item.Modified -= new EventHandler(OnItemModified);
			item.StartTimeChanged -= new EventHandler<ItemTimeEventArgs>(OnItemStartTimeChanged);
			item.EndTimeChanged -= new EventHandler<ItemTimeEventArgs>(OnItemEndTimeChanged);
		}

		#endregion

		#region Actions

		/// <summary>
		/// In extended mode the item is not stored here: ItemAdding passes the item and index to a
		/// listener, which is expected to call InsertItemCore. With no listener attached, nothing
		/// is added, yet Add still raises ItemChanged and CollectionChanged.
		/// </summary>
		private void DoAdd(Item item, int index)
		{
			if (isExtended)
			{
				OnItemAdding(new ItemIndexEventArgs(
									item, index));
			}
			else
			{
				InsertItemCore(item, index);
			}
		}

		/// <summary>
		/// In extended mode removal is handed to ItemRemoving in the same way. The index may be -1
		/// when the item was not found by Remove.
		/// </summary>
		private void DoRemove(Item item, int index)
		{
			if (isExtended)
			{
				OnItemRemoving(new ItemIndexEventArgs(
									item, index));
			}
			else
			{
				RemoveItemCore(item, index);
			}
		}

		/// <summary>
		/// In extended mode only Cleared is raised; the list keeps its items until a listener calls
		/// ClearItemCore.
		/// </summary>
		private void DoClear()
		{
			if (isExtended)
			{
				OnCleared(EventArgs.Empty);
			}
			else
			{
				ClearItemCore();
			}
		}

		// Add/Remove actions
		internal void InsertItemCore(Item item, int index)
		{
			// ItemCollection
			if (index == -1)
				items.Add(item);
			else
				items.Insert(index, item);

			//Subscribe to appropriate events 
			if (!isRoot)
			{
				SubscribeToEvents(item);
			}
		}

		/// <summary>
		/// An index of -1 removes the first equal item, or does nothing if there is none. Any other
		/// index is used as it stands and is not checked against the item.
		/// </summary>
		internal void RemoveItemCore(Item item, int index)
		{
			if (!isRoot)
			{
				UnsubscribeToEvents(item);
			}

			// ItemCollection
			if (index == -1)
			{
				items.Remove(item);
			}
			else
			{
				items.RemoveAt(index);
			}
		}

		/// <summary>
		/// Handlers are detached before the list is emptied, because the list is needed to reach
		/// every item.
		/// </summary>
		internal void ClearItemCore()
		{
			if (!isRoot)
			{
				foreach (Item item in items)
				{
					UnsubscribeToEvents(item);
				}
			}

			//ItemCollection
			items.Clear();
		}

		#endregion

		#region IList<T,I> Members


		/// <summary>
		/// Adds item in the collection.
		/// </summary>
		/// <param name="item">The item to be added.</param>
		public void Add(Item item)
		{
			// The count is taken before the add so that the Add notification reports the new
			// item's position, which is the old count. For example, with 3 items the new item is
			// reported at index 3.
			int count = Count;

			// Perform task
			DoAdd(item, -1);
			// ItemChanged is raised before CollectionChanged on every change made through the
			// public members. Its args carry no item.
			OnItemChanged(new ItemEventArgs(null));

			// Fire collection event
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(
				NotifyCollectionChangedAction.Add, item, count));
		}

		/// <summary>
		/// Adds a range of items to the collection.
		/// </summary>
		/// <param name="items">Ranges to be added.</param>
		public void AddRange(IList<Item> items)
		{
			// Perform task
			foreach (Item item in items)
			{
				DoAdd(item, -1);
			}
			OnItemChanged(new ItemEventArgs(null));

			// This assumes that every item in the range was appended at the end. For example, with
			// 5 items after adding 2, the first notification reports index 3 and the second index
			// 4. In extended mode, if listeners did not store the items, these positions can be
			// wrong.
			int index = Count - items.Count;

			// Fire collection event
			foreach (Item item in items)
			{
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, item, index++));
			}
		}

		/// <summary>
		/// Inserts an element into the ItemCollection at the specified index.
		/// </summary>
		/// <param name="index">
		/// The zero-based index at which item should be inserted.
		/// </param>
		/// <param name="item">
		/// The object to insert into the List{Item}. 
		/// The value can be null for reference types. 
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// index is less than zero.
		/// -or-
		/// index is greater than the length of list.
		/// </exception>
		public void Insert(int index, Item item)
		{
			// Perform task
			DoAdd(item, index);
			OnItemChanged(new ItemEventArgs(null));

			// Fire collection event
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(
				NotifyCollectionChangedAction.Add, item, index));
		}

		/// <summary>
		/// Removes the first occurrence of a specified item
		/// from the ItemCollection.
		/// </summary>
		/// <param name="item">The object to remove from the list.</param>
		public void Remove(Item item)
		{
			// If the item is absent, the index is -1. Removal then falls back to Remove by value,
			// and CollectionChanged is still raised with index -1.
			int index = items.IndexOf(item);

			// Perform task 
			DoRemove(item, index);
			OnItemChanged(new ItemEventArgs(null));

			// Fire collection event
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(
				NotifyCollectionChangedAction.Remove, item, index));
		}

		/// <summary>
		/// Contains is checked first so that nothing is raised for an absent item and false can be
		/// returned.
		/// </summary>
		bool ICollection<Item>.Remove(Item item)
		{
			if (Contains(item))
			{
				Remove(item);
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Removes the element at the specified index of the ItemCollection.
		/// </summary>
		/// <param name="index">
		/// The zero-based index of the element to remove.
		/// </param>
		/// <exception cref="ArgumentOutOfRangeException">
		/// index is less than zero. 
		/// -or-
		/// index is equal to or greater than length.
		/// </exception>
		public void RemoveAt(int index)
		{
			Item item = items[index];

			// Perform task
			DoRemove(item, index);
			OnItemChanged(new ItemEventArgs(null));

			// Fire collection event
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(
				NotifyCollectionChangedAction.Remove, item, index));
		}

		/// <summary>
		/// Removes all elements from the ItemCollection. 
		/// </summary>
		public void Clear()
		{
			// Perform task 
			DoClear();
			OnItemChanged(new ItemEventArgs(null));

			// Fire collection event
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(
				NotifyCollectionChangedAction.Reset));
		}

		/// <summary>
		/// Gets the list position of the specified item.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>The zero-based index of the item, or -1 if it is not found.</returns>
		public int IndexOf(Item item)
		{
			return items.IndexOf(item);
		}

		/// <summary>
		/// Checks whether the collection contains an item.
		/// </summary>
		/// <param name="item">The item to search for.</param>
		/// <returns>True if the list contains the specified item.</returns>
		public bool Contains(Item item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// Checks whether the collection contains an item with the specified id.
		/// </summary>
		/// <param name="id">The id of the item.</param>
		/// <returns>True if such an item is present in the list.</returns>
		public bool Contains(string id)
		{
			// Matches the first item whose Id equals the string under ordinal equality. A null id
			// matches an item whose Id is null.
			return this[id] != null;
		}

		IEnumerator<Item> IEnumerable<Item>.GetEnumerator()
		{
			// Enumerates over a snapshot copy, so that handlers which change the collection during
			// a foreach do not break the enumerator. The non-generic enumerator below does not
			// take this copy.
			List<Item> iterateList = new List<Item>();

			foreach (Item item in this.items)
			{
				iterateList.Add(item);
			}

			return iterateList.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		void ICollection<Item>.CopyTo(Item[] array, int arrayIndex)
		{
			// The target array must have room for Count elements starting at arrayIndex; otherwise
			// an IndexOutOfRangeException is thrown.
			for (int i = 0; i < items.Count; i++)
			{
				array[arrayIndex + i] = this[i];
			}
		}

		/// <summary>
		/// Gets the count of the items in the collection.
		/// </summary>
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// Gets the item at the given list position.
		/// </summary>
		/// <param name="index">The list position of the item.</param>
		/// <returns>The item at the specified position.</returns>
		public Item this[int index]
		{
			get
			{
				return items[index];
			}
			set
			{
				// Perform task 
				Item oldItem = items[index];
				// A replace is a remove followed by an insert at the same index, so in extended
				// mode listeners see ItemRemoving and then ItemAdding, and afterwards a single
				// Replace notification.
				DoRemove(oldItem, index);
				DoAdd(value, index);
				OnItemChanged(new ItemEventArgs(null));

				// Fire collection event
				OnCollectionChanged(new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Replace, oldItem, value, index));
			}
		}

		/// <summary>
		/// Gets the first item that has the specified id.
		/// </summary>
		/// <param name="id">The id of the item to search for.</param>
		/// <returns>The first item that has the specified id.</returns>
		public Item this[string id]
		{
			get
			{
				foreach (Item item in items)
				{
					if (item.Id == id)
						return item;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets whether the IList{Item} is a read-only element.
		/// </summary>
		bool ICollection<Item>.IsReadOnly
		{
			get { return false; }
		}

		#endregion

		#region IList Members

		// Differ from IList<Item> implementations,
		// because of object parameter types

		int IList.Add(object value)
		{
			// This check also rejects null, so a null value cannot be added through this
			// interface.
			if (!(value is Item))
				throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

			InsertItemCore(value as Item, -1);

			// The index is valid because InsertItemCore with -1 always appends.
			return Count - 1;
		}

		void IList.Insert(int index, object value)
		{
			if (!(value is Item))
				throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

			InsertItemCore(value as Item, index);
		}

		void IList.Remove(object value)
		{
			if (!(value is Item))
				throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

			int index = items.IndexOf(value as Item);

			RemoveItemCore(value as Item, index);
		}

		void IList.RemoveAt(int index)
		{
			Item value = this[index];

			RemoveItemCore(value, index);
		}

		void IList.Clear()
		{
			ClearItemCore();
		}

		bool IList.Contains(object value)
		{
			if (!(value is Item))
				throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

			return Contains(value as Item);
		}

		int IList.IndexOf(object value)
		{
			if (!(value is Item))
				throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

			return IndexOf(value as Item);
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)items).CopyTo(array, index);
		}

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				if (!(value is Item))
					throw new ArgumentException(Strings.SupportsSchedulerItemsOnly);

				// Goes straight to the Core methods: it is not routed through extended mode, and
				// no notification is raised.
				RemoveItemCore(this[index], index);
				InsertItemCore(value as Item, index);
			}
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		int ICollection.Count
		{
			get { return Count; }
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returning null gives callers no object to lock on.
		/// </summary>
		object ICollection.SyncRoot
		{
			get
			{
				return null;
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the collection is modified and items should be 
		/// marked as changed.
		/// </summary>
		public event EventHandler ItemChanged;

		/// <summary>
		/// Occurs when the collection is modified.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		#endregion

		#region Events Invokers

		private void OnItemChanged(ItemEventArgs e)
		{
			if (ItemChanged != null)
			{
				ItemChanged(this, e);
			}
		}

		private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
			{
				CollectionChanged(this, e);
			}
		}

		private void OnItemUpdated(object sender, ItemDeletedEventArgs e)
		{
			OnItemUpdated(e);
		}

		/// <summary>
		/// The sender is passed on as the item; if the sender is not an Item, the event args carry
		/// null.
		/// </summary>
		private void OnItemModified(object sender, EventArgs e)
		{
			OnItemModified(new ItemEventArgs(sender as Item));
		}

		private void OnItemStartTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnItemStartTimeChanged(e);
		}

		private void OnItemEndTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnItemEndTimeChanged(e);
		}

		private void OnItemUpdated(ItemDeletedEventArgs e)
		{
			if (ItemUpdated != null)
			{
				ItemUpdated(this, e);
			}
		}

		private void OnItemModified(ItemEventArgs e)
		{
			if (ItemModified != null)
			{
				ItemModified(this, e);
			}
		}

		private void OnItemStartTimeChanged(ItemTimeEventArgs e)
		{
			if (ItemStartTimeChanged != null)
			{
				ItemStartTimeChanged(this, e);
			}
		}

		private void OnItemEndTimeChanged(ItemTimeEventArgs e)
		{
			if (ItemEndTimeChanged != null)
			{
				ItemEndTimeChanged(this, e);
			}
		}

		private void OnItemAdding(ItemIndexEventArgs e)
		{
			if (ItemAdding != null)
			{
				ItemAdding(this, e);
			}
		}

		private void OnItemRemoving(ItemIndexEventArgs e)
		{
			if (ItemRemoving != null)
			{
				ItemRemoving(this, e);
			}
		}

		private void OnCleared(EventArgs e)
		{
			if (Cleared != null)
			{
				Cleared(this, e);
			}
		}

		#endregion
	}
}
