using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides data for the CollectionChanged event.
	/// </summary>
	/// <typeparam name="T">Type of the new and old items.</typeparam>
	public class NotifyCollectionChangedEventArgs<T> : EventArgs
	{
		/// <summary>
		/// Gets or sets the action that caused the event.
		/// </summary>
		public NotifyCollectionChangedAction Action
		{
			get { return action; }
			set { action = value; }
		}
		NotifyCollectionChangedAction action;

		/// <summary>
		/// Gets or sets the new items affected by the change.
		/// </summary>
		public T[] NewItems
		{
			get { return newItems; }
			set { newItems = value; }
		}
		T[] newItems;

		/// <summary>
		/// Gets or sets the old items affected by the change.
		/// </summary>
		public T[] OldItems
		{
			get { return oldItems; }
			set { oldItems = value; }
		}
		T[] oldItems;
	}

	/// <summary>
	/// Represents a dynamic data collection that provides notifications when items get added, 
	/// removed, or when the whole list is refreshed.
	/// </summary>
	/// <typeparam name="T">The item type in the collection.</typeparam>
	public class ObservableCollection<T> : Collection<T>
    {
		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;

        /// <summary>
        /// Initializes a new instance of the ObservableCollection class.
        /// </summary>
        public ObservableCollection()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the ObservableCollection class that contains elements copied from the specifed collection.
        /// </summary>
        /// <param name="items">The collection whose elements are copied to the new collection.</param>
        public ObservableCollection(ICollection<T> items)
        {
            // The constructor raises a single Add event, and any handler attached afterwards does
            // not see it.
            AddRange(items);
        }

        /// <summary>
        /// Adds the elements of the specified collection to the end of the collection.
        /// </summary>
        /// <param name="items">The collection to add to the collection.</param>
        public void AddRange(ICollection<T> items)
        {
            // The flag suppresses the per-item events so that listeners get one Add event for the
            // whole batch. If Add throws, the flag stays set and later changes raise no events.
            isInternalChange = true;
            foreach (T item in items)
            {
                // This calls InsertItem, which checks the flag and sends no event of its own.
                Add(item);
            }
            isInternalChange = false;

            NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
            args.Action = NotifyCollectionChangedAction.Add;
            // The items are enumerated a second time, so the event lists them in the order given.
            // An empty input still raises an Add event with an empty array.
            args.NewItems = new List<T>(items).ToArray();
            OnCollectionChanged(args);
        }

        /// <summary>
        /// Inserts an element into the Collection at the specified index.
        /// </summary>
        /// <param name="index">The index at which the item is inserted.</param>
        /// <param name="item">The object to be inserted.</param>
        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            // Single-item events are sent only outside a batch started by AddRange.
            if (!isInternalChange)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Add;
                args.NewItems = new T[] { item };
                OnCollectionChanged(args);
            }
        }

        /// <summary>
        /// Removes the element at the specified index of the Collection.
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove.</param>
        protected override void RemoveItem(int index)
        {
            // The old item is read before removal, because the index no longer points to it
            // afterwards.
            T oldItem = base[index];

            base.RemoveItem(index);

            if (!isInternalChange)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Remove;
                args.OldItems = new T[] { oldItem };
                OnCollectionChanged(args);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to replace.</param>
        /// <param name="item">The new value for the element at the specified index.</param>
        protected override void SetItem(int index, T item)
        {
            // The old item is saved first so the Replace event can report both the old and new
            // values.
            T oldItem = base[index];

            base.SetItem(index, item);

            if (!isInternalChange)
            {
                NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
                args.Action = NotifyCollectionChangedAction.Replace;
                args.NewItems = new T[] { item };
                args.OldItems = new T[] { oldItem };
                OnCollectionChanged(args);
            }
        }

        /// <summary>
        /// Removes all elements from the Collection.
        /// </summary>
        protected override void ClearItems()
        {
            // The items are copied before clearing so that the Reset event can still list what was
            // removed; an empty collection gives an empty array and the event is still raised.
            T[] oldItems = new T[Count];
            CopyTo(oldItems, 0);

            base.ClearItems();

			if (!isInternalChange)
			{
				NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
				args.Action = NotifyCollectionChangedAction.Reset;
				args.OldItems = oldItems;
				OnCollectionChanged(args);
			}
        }

        /// <summary>
        /// Provides a virtual method to raise a CollectionChanged event when the collection is modified.
        /// </summary>
        /// <param name="args">Provides data for the event.</param>
        internal virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<T> args)
        {
            // The event is raised only after the change is made, so handlers see the updated
            // collection.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }

		/// <summary>
		/// This flag is true only while AddRange is adding items.
		/// </summary>
		bool isInternalChange;
	}
}
