using System;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a collection of workbook elements, where changes can be undone.
	/// </summary>
	public class UndoableCollection<T> : IEnumerable<T>, ICollection, INotifyCollectionChanged
	{
		private NotifyCollectionChangedEventHandler collectionChanged;
		private Workbook workbook;
		/// <summary>
		/// Backing list. It is changed only by the Do* methods, and each of them raises
		/// CollectionChanged after the list has been updated.
		/// </summary>
		private List<T> collection;

		internal UndoableCollection(Workbook workbook)
		{
			this.workbook = workbook;
			this.collection = new List<T>();
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// An enumerator that iterates through the collection.
		/// </returns>
		public IEnumerator<T> GetEnumerator()
		{
			return collection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return collection.GetEnumerator();
		}

		/// <summary>
		/// Copies the elements of the collection to an Array, starting at a particular Array index.
		/// </summary>
		/// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo(Array array, int index)
		{
			(collection as ICollection).CopyTo(array, index);
		}

		/// <summary>
		/// Raises the <see cref="CollectionChanged"/> event.
		/// </summary>
		/// <param name="e">Provides data for <see cref="INotifyCollectionChanged.CollectionChanged"/> events.</param>
		protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
		{
			if (collectionChanged != null)
			{
				collectionChanged(this, e);
			}
		}

		/// <summary>
		/// Notifies the collection that an item was added. The action is reversible.
		/// </summary>
		/// <param name="index">Index of the added item.</param>
		/// <param name="item">Item being added.</param>
		protected void TrackAdd(int index, T item)
		{
			// With undo enabled, the change runs as a command inside a composite, and the using
			// block closes the composite even if the command throws. Otherwise the change is
			// applied directly and nothing is recorded for undo.
			if (workbook.UndoEnabled)
			{
				UndoManager manager = workbook.UndoManager;
				using (manager.StartComposite())
				{
					manager.ExecuteCommand(new AddItemCommand<T>(workbook, this, index, item));
				}
			}
			else
				this.DoAdd(index, item);
		}

		internal virtual void DoAdd(int index, T item)
		{
			this.collection.Insert(index, item);
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, item, index
				)
			);
		}

		internal virtual void DoAddRange(int index, IEnumerable<T> items)
		{
			List<T> added = new List<T>(items);
			this.collection.InsertRange(index, added);
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Add, added, index
				)
			);
		}

		/// <summary>
		/// Notifies the collection that an item is removed. The action is reversible.
		/// </summary>
		/// <param name="index">Index of the removed item.</param>
		/// <param name="item">Item being removed.</param>
		protected void TrackRemove(int index, T item)
		{
			// The same pattern as TrackAdd applies: a recorded command when undo is enabled, a
			// direct change otherwise.
			if (workbook.UndoEnabled)
			{
				UndoManager manager = workbook.UndoManager;
				using (manager.StartComposite())
				{
					manager.ExecuteCommand(new RemoveItemCommand<T>(workbook, this, index, item));
				}
			}
			else
				this.DoRemove(index, item);
		}

		internal virtual void DoRemove(int index, T item)
		{
			this.collection.RemoveAt(index);
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove, item, index
				)
			);
		}

		/// <summary>
		/// Notifies the collection that an item is replaced. The action is reversible.
		/// </summary>
		/// <param name="index">Index of the replaced item.</param>
		/// <param name="item">Item being removed.</param>
		/// <param name="newItem">Item to be inserted.</param>
		protected void TrackReplace(int index, T item, T newItem)
		{
			if (workbook.UndoEnabled)
			{
				UndoManager manager = workbook.UndoManager;
				using (manager.StartComposite())
				{
					manager.ExecuteCommand(new ReplaceItemCommand<T>(workbook, this, index, item, newItem));
				}
			}
			else
				this.DoReplace(index, item, newItem);
		}

		/// <summary>
		/// Only the slot changes. The event reports newItem as new and item as old at the same
		/// index.
		/// </summary>
		internal virtual void DoReplace(int index, T item, T newItem)
		{
			this.collection[index] = newItem;
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Replace, newItem, item, index
				)
			);
		}

		/// <summary>
		/// Notifies the collection that an item was moved. The action is reversible.
		/// </summary>
		/// <param name="fromIndex">The index from which the item is moved.</param>
		/// <param name="toIndex">The index where the item is moved.</param>
		/// <param name="item">The moved item.</param>
		protected void TrackMove(int fromIndex, int toIndex, T item)
		{
			if (workbook.UndoEnabled)
			{
				UndoManager manager = workbook.UndoManager;
				using (manager.StartComposite())
				{
					manager.ExecuteCommand(new MoveItemCommand<T>(
						workbook, this, fromIndex, toIndex, item));
				}
			}
			else
				this.DoMove(fromIndex, toIndex, item);
		}

		/// <summary>
		/// toIndex is taken against the list after the removal. For example, moving index 0 to 2 in
		/// [A,B,C] removes A to give [B,C], then inserts at 2 to give [B,C,A]. The valid range for
		/// both indexes is therefore 0 to Count-1.
		/// </summary>
		internal void DoMove(int fromIndex, int toIndex, T item)
		{
			this.collection.RemoveAt(fromIndex);
			this.collection.Insert(toIndex, item);
			// A Move event lists the item in both OldItems and NewItems, so handlers that react to
			// both lists see it twice.
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Move, item, toIndex, fromIndex
				)
			);
		}


		/// <summary>
		/// Notifies the collection that all items were cleared. The action is reversible.
		/// </summary>
		protected void TrackClear()
		{
			if (workbook.UndoEnabled)
			{
				UndoManager manager = workbook.UndoManager;
				using (manager.StartComposite())
				{
					manager.ExecuteCommand(new ResetCollectionCommand<T>(workbook, this));
				}
			}
			else
				this.DoClear();
		}

		internal virtual void DoClear()
		{
			// Snapshot taken before clearing so the event can still report the removed items.
			List<T> oldItems = new List<T>(this.collection);
			this.collection.Clear();
			// Reported as a Remove of every old item from index 0 instead of a Reset, so handlers
			// receive OldItems and can detach from each element.
			this.OnCollectionChanged(
				new NotifyCollectionChangedEventArgs(
					NotifyCollectionChangedAction.Remove, oldItems, 0
				)
			);
		}

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>The index of <paramref name="item"/> if found in the collection; otherwise, -1.</returns>
		public int IndexOf(T item)
		{
			return this.collection.IndexOf(item);
		}

		/// <summary>
		/// Determines whether an element is in the collection.
		/// </summary>
		/// <param name="item">The object to locate in the collection.</param>
		/// <returns>true if item is found in the collection; otherwise, false.</returns>
		public bool Contains(T item)
		{
			return this.collection.Contains(item);
		}

		/// <summary>
		/// Gets the number of elements contained in the collection.
		/// </summary>
		public int Count
		{
			get { return this.collection.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether access to the collection is synchronized (thread safe).
		/// </summary>
		public bool IsSynchronized
		{
			get { return (this.collection as ICollection).IsSynchronized; }
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the collection.
		/// </summary>
		public object SyncRoot
		{
			get { return (this.collection as ICollection).SyncRoot; }
		}

		/// <summary>
		/// Gets the item of the collection at the specified index.
		/// </summary>
		/// <param name="index">Zero-based item index.</param>
		/// <returns>Item at the specified position.</returns>
		public T this[int index]
		{
			get { return this.collection[index]; }
		}

		/// <summary>
		/// Gets the <see cref="Workbook"/> to which the collection belongs.
		/// </summary>
		protected Workbook Workbook
		{
			get { return this.workbook; }
		}

		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add { collectionChanged += value; }
			remove { collectionChanged -= value; }
		}
	}
}
