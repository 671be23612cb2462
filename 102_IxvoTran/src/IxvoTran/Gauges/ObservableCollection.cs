using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace IxvoTran.Gauges
{   
	/// <summary>
	/// Represents a collection for notifying the framework when the contents
	/// of the collection change.
	/// </summary>
	/// <typeparam name="T">Type of the elements in the collection.</typeparam>
	public class ObservableCollection<T> : Collection<T>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableCollection&lt;T&gt;"/> class.
		/// </summary>
		public ObservableCollection()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ObservableCollection&lt;T&gt;"/> class 
		/// with the specified list of elements.
		/// </summary>
		/// <param name="items">List of elements.</param>
		public ObservableCollection(ICollection<T> items)
			: base()
		{
			// Each element passes through Add, so one Add notification is raised per element, not
			// a single batch event.
			AddRange(items);
		}

		/// <summary>
		/// Adds a list of elements to the collection.
		/// </summary>
		/// <param name="items">List of elements.</param>
		public void AddRange(ICollection<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		/// <summary>
		/// Inserts the specified item into the collection.
		/// </summary>
		/// <param name="index">Index at which to insert the item.</param>
		/// <param name="item">Item to be inserted.</param>
		protected override void InsertItem(int index, T item)
		{
			base.InsertItem(index, item);

			NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Add;
			args.NewItems = new T[] { item };

			OnCollectionChanged(args);
		}

		/// <summary>
		/// Removes the item at the specified index from the collection.
		/// </summary>
		/// <param name="index">Index of item to be removed.</param>
		protected override void RemoveItem(int index)
		{
			// The item is read before removal so the event can report it.
			T item = this[index];
			base.RemoveItem(index);

			NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Remove;
			args.OldItems = new T[] { item };

			OnCollectionChanged(args);
		}

		/// <summary>
		/// Replaces the item at the specified index, with another specified item.
		/// </summary>
		/// <param name="index">Index of item to be replaced.</param>
		/// <param name="item">Item to replace by.</param>
		protected override void SetItem(int index, T item)
		{
			T oldItem = this[index];
			base.SetItem(index, item);

			NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Replace;
			args.NewItems = new T[] { item };
			args.OldItems = new T[] { oldItem };

			OnCollectionChanged(args);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		protected override void ClearItems()
		{
			// Items are copied first because the Reset event reports them after the list is
			// cleared.
			T[] oldItems = new T[Count];
			CopyTo(oldItems, 0);

			base.ClearItems();

			NotifyCollectionChangedEventArgs<T> args = new NotifyCollectionChangedEventArgs<T>();
			args.Action = NotifyCollectionChangedAction.Reset;
			args.OldItems = oldItems;

			OnCollectionChanged(args);
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged" /> event.
		/// </summary>
		/// <param name="e">Arguments associated with the event.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<T> e)
		{
			// The event is raised only after the underlying list has changed, so handlers see the
			// new contents.
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}

		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event EventHandler<NotifyCollectionChangedEventArgs<T>> CollectionChanged;
	}
}
