using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.Diagramming.Components
{
	/// <summary>
	/// Represents a dynamic data collection that provides notifications when items 
	/// get added, removed, or when the whole list is refreshed.
	/// </summary>
	/// <typeparam name="T">The type of elements in the collection.</typeparam>
	/// <remarks>
	/// This class is an alternative to the <see cref="Collection&lt;T>"/> class, which
	/// does not provide any notifications when the collection gets modified.
	/// </remarks>
	public class ObservableCollection<T> : Collection<T>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableCollection&lt;T>"/> class.
		/// </summary>
		public ObservableCollection()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableCollection&lt;T>"/> class 
		/// that contains the specified items.
		/// </summary>
		/// <param name="items">The item collection.</param>
		/// <remarks>Changes to the supplied collection are not reflected in this object.</remarks>
		public ObservableCollection(ICollection<T> items)
		{
			// Items are copied one by one, so later changes to the source collection do not affect
			// this one.
			AddRange(items);
		}

		/// <summary>
		/// Appends the elements of the specified collection to the end of this collection.
		/// An event is raised for each appended element.
		/// </summary>
		/// <param name="items">The collection whose elements should be added.</param>
		public void AddRange(ICollection<T> items)
		{
			// Each element goes through Add and therefore InsertItem, so adding three items raises
			// three separate Add events rather than one batch event. A null collection throws
			// before anything is added.
			foreach(T item in items)
				Add(item);
		}

		/// <summary>
		/// Inserts an element into this collection at the specified index.
		/// <see cref="CollectionChanged"/> is also raised.
		/// </summary>
		/// <param name="index">The zero-based index at which item should be inserted.</param>
		/// <param name="item">The object to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index is less than zero or greater than the count of objects in the collection.</exception>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);

			// The event is raised only after the base call succeeds, so an out-of-range index
			// throws without notifying anyone.
			NotifyCollectionChangedEventArgs<T> args = 
				new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Add;
			args.NewItems = new T[] { item };
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Removes the element at the specified index of this collection.
		/// <see cref="CollectionChanged"/> is also raised.
		/// </summary>
		/// <param name="index">The zero-based index at which the item is located.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index is less than zero or greater than or equal to the count of objects in the collection.</exception>
		protected override void RemoveItem(int index)
		{
			// The item is captured before removal since the index no longer refers to it
			// afterwards; observers receive the removed object, not its position.
			T item = this[index];
			base.RemoveItem(index);

			NotifyCollectionChangedEventArgs<T> args =
				new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Remove;
			args.OldItems = new T[] { item };
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Replaces an element in the collection at a specified index and notifies all registered observers.
		/// <see cref="CollectionChanged"/> is also raised.
		/// </summary>
		/// <param name="index">The position of the element to be replaced.</param>
		/// <param name="item">The replacement element.</param>
		/// <exception cref="ArgumentOutOfRangeException">Index is less than zero or greater than or equal to the count of objects in the collection.</exception>
		protected override void SetItem(int index, T item)
		{
			// The item is read before the base call because afterwards the slot already holds the
			// replacement and the old value could not be reported.
			T old = this[index];
			base.SetItem(index, item);

			NotifyCollectionChangedEventArgs<T> args =
				new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Replace;
			args.NewItems = new T[] { item };
			args.OldItems = new T[] { old };
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Clears the collection and notifies all registered observers.
		/// <see cref="CollectionChanged"/> is also raised.
		/// </summary>
		protected override void ClearItems()
		{
			// The contents are copied out before clearing so observers still get every removed
			// item in OldItems. An empty collection yields a zero-length array, and the event is
			// still raised.
			T[] removedItems = new T[Count];
			CopyTo(removedItems, 0);
			base.ClearItems();

			NotifyCollectionChangedEventArgs<T> args = 
				new NotifyCollectionChangedEventArgs<T>();
			// Clearing reports Reset with OldItems filled and NewItems left null, unlike the
			// standard framework event, where a reset carries no items.
			args.Action = NotifyCollectionChangedAction.Reset;
			args.OldItems = removedItems;
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs&lt;T>"/> object.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<T> e)
		{
			// Handlers run synchronously on the modifying thread, after the collection has already
			// changed.
			if(CollectionChanged != null)
				CollectionChanged(this, e);
		}

		/// <summary>
		/// Occurs when the contents of the collection is modified.
		/// </summary>
		public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;
	};
}
