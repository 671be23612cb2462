using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics;
using System.Web.UI;
using CollectionChangedAction = System.Collections.Specialized.NotifyCollectionChangedAction;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Generic implementation of the <b>IList</b> interface wich implements <b>IStateManager</b> interface in order to preserve
	/// state across post-backs.
	/// </summary>
	/// <typeparam name="T">The type of elements in the collection. This type can be any reference type.</typeparam>
	[DebuggerDisplay("Count = {Count}")]
	public class StateCollection<T> : IList<T>, IStateManager
	{
		/// <summary>
		/// Changes made directly to this list bypass the duplicate check, the events and view-state
		/// tracking.
		/// </summary>
		internal List<T> items;
		bool trackViewState;

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the StateCollection class.
		/// </summary>
		public StateCollection() 
		{
			items = new List<T>();
		}

		/// <summary>
		/// Initializes a new instance of the StateCollection class that is empty
		/// and has the specified initial capacity.
		/// </summary>
		/// <param name="capacity">The number of elements that the new collection can initially
		/// store.</param>
		public StateCollection(int capacity) 
		{
			items = new List<T>(capacity);
		}

		/// <summary>
		/// Initializes a new instance of the StateCollection class that contains
		/// elements copied from the specified collection and has sufficient capacity to
		/// accommodate the number of elements copied.
		/// </summary>
		/// <param name="collection">The System.Collections.Generic.IEnumerable[T] whose elements are copied
		/// to the new collection.</param>
		public StateCollection(IEnumerable<T> collection) 
		{
			items = new List<T>(collection);
		}

		#endregion

		#region IStateManager methods
		/// <summary>
		/// Applies state management for the specified item.
		/// </summary>
		/// <param name="item">The item to track.</param>
		protected virtual void TrackItemViewState(T item)
		{
			// Items added before tracking begins are picked up later by TrackViewState.
			if(trackViewState)
			{
				IStateManager stateManager = item as IStateManager;

				if(stateManager != null)
					stateManager.TrackViewState();
			}
		}

		/// <summary>
		/// Returns the saved state of the specified item.
		/// </summary>
		/// <param name="item">The item whose state should be saved.</param>
		/// <returns>The saved item state.</returns>
		protected virtual object SaveItemViewState(T item)
		{
			// Items that do not implement IStateManager contribute no state.
			IStateManager stateManager = item as IStateManager;

			if(stateManager != null)
				return stateManager.SaveViewState();

			return null;
		}

		/// <summary>
		/// Loads an item and sets it state.
		/// </summary>
		/// <param name="state">The state to set.</param>
		protected virtual void LoadItemViewState(object state)
		{
			if(state != null)
			{
				// Activator.CreateInstance<T> needs T to have a public parameterless constructor.
				// Each saved state becomes a freshly built item, not a reused existing one.
				T item = Activator.CreateInstance<T>();

				// Tracking starts before the state is loaded, so the item is in the same tracking
				// mode as items added while the collection tracks.
				if(trackViewState)
					IxvoTran.Scheduling.WebForms.Calendar.TrackState(item as IStateManager);

				IxvoTran.Scheduling.WebForms.Calendar.LoadState(item as IStateManager, state);
				// Loaded items are appended to whatever the list already holds. Nothing is cleared
				// first and no add events are raised.
				items.Add(item);
			}
		}
		#endregion

		#region Collection implementation

		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="item">The item to locate in the collection.</param>
		/// <returns>The index of the item if found in the collection; otherwise, -1</returns>
		public virtual int IndexOf(T item)
		{
			return items.IndexOf(item);
		}

		/// <summary>
		/// Inserts an item to the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="item">The item to insert in the collection.</param>
		public virtual void Insert(int index, T item)
		{
			// The cast to object lets the null test compile for an unconstrained T. A null or
			// already present item is dropped silently, with no event and no exception.
			if((object)item == null || Contains(item))
				return;

			// The "before" event fires while the list is still unchanged, so handlers see the old
			// contents and the intended index.
			OnInsert(index, item);
			items.Insert(index, item);
			// Tracking is applied only once the item is in the list, and only if the collection
			// itself is already tracking.
			TrackItemViewState(item);
			OnChanged(EventArgs.Empty);
			OnInsertComplete(index, item);
			OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Add, item));
		}

		/// <summary>
		/// Removes the collection item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public virtual void RemoveAt(int index)
		{
			// An out-of-range index throws here, before any event is raised or anything is
			// removed.
			T item = items[index];

			OnRemove(index, item);
			items.RemoveAt(index);
			OnChanged(EventArgs.Empty);
			OnRemoveComplete(index, item);
			OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Remove, item));
		}

		/// <summary>
		/// Gets or sets the item at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the item.</param>
		/// <returns>The item at the specified index.</returns>
		public virtual T this[int index]
		{
			get
			{
				return items[index];
			}
			set
			{
				// A null or duplicate value is ignored. Because Contains checks the whole list,
				// assigning an item to the slot it already occupies also does nothing.
				if((object)value == null || Contains(value))
					return;

				// The old item is captured first so both the before and after events can report it
				// alongside the new one.
				T oldItem = items[index];

				// Event order for every mutation is: before event, list change, Changed, complete
				// event, then CollectionChanged.
				OnSet(index, oldItem, value);
				items[index] = value;
				TrackItemViewState(value);
				OnChanged(EventArgs.Empty);
				OnSetComplete(index, oldItem, value);
				OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Replace, value, oldItem));
			}
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public virtual void Add(T item)
		{
			// Same rule as Insert: null and duplicates are skipped without raising any event.
			if((object)item == null || Contains(item))
				return;

			OnAdd(item);
			items.Add(item);
			TrackItemViewState(item);
			OnChanged(EventArgs.Empty);
			OnAddComplete(item);
			OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Add, item));
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public virtual void Clear()
		{
			// All the clear events are raised even when the list is already empty.
			OnClear();
			items.Clear();
			OnChanged(EventArgs.Empty);
			OnClearComplete();
			OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Reset));
		}

		/// <summary>
		/// Determines if the collection contains a specific item.
		/// </summary>
		/// <param name="item">The item to locate.</param>
		/// <returns><b>true</b> if the collection contains the specified item; otherwise <b>false</b>.</returns>
		public virtual bool Contains(T item)
		{
			return items.Contains(item);
		}

		/// <summary>
		/// Copies the items of the collection to an array beginning at a specified index.
		/// </summary>
		/// <param name="array">The destination array.</param>
		/// <param name="arrayIndex">The zero-based index in the destination array at which copying begins.</param>
		public virtual void CopyTo(T[] array, int arrayIndex)
		{
			items.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public virtual int Count
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the collection is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes the specified item from the collection.
		/// </summary>
		/// <param name="item">The item to remove from the collection.</param>
		/// <returns><b>true</b> if the item is successfully removed; otherwise <b>false.</b></returns>
		public virtual bool Remove(T item)
		{
			// The position is taken before removal so the events report where the item was. With
			// three items, removing the second reports index 1.
			int index = IndexOf(item);
			OnRemove(index, item);

			// The post-removal events fire only when the item was actually present and removed.
			if (items.Remove(item))
			{
				OnChanged(EventArgs.Empty);
				OnRemoveComplete(index, item);
				OnCollectionChanged(new CollectionChangedEventArgs(CollectionChangedAction.Remove, item));
				return true;
			}

			return false;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>A System.Collections.Generic.IEnumerator[T]that can be used to iterate through
		/// the collection.</returns>
		public virtual IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		/// <returns>An System.Collections.IEnumerator object that can be used to iterate
		/// through the collection.</returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion

		#region IStateManager implementation
		/// <summary>
		/// Gets a value indicating whether a server control is tracking its view state changes.
		/// </summary>
		public virtual bool IsTrackingViewState
		{
			get { return trackViewState; }
		}

		/// <summary>
		/// Restores view-state information from a previous page request that 
		/// was saved by the SaveViewState method.
		/// </summary>
		/// <param name="state">An object that represents the control state to be restored.</param>
		public virtual void LoadViewState(object state)
		{
			if(state != null)
			{
				// State that is not an ArrayList is ignored, leaving the collection unchanged.
				ArrayList itemsState = state as ArrayList;

				if(itemsState != null)
				{
					foreach(object itemState in itemsState)
						LoadItemViewState(itemState);
				}
			}
		}

		/// <summary>
		/// Saves the changes to a server control's view state to an System.Object.
		/// </summary>
		public virtual object SaveViewState()
		{
			// Capacity is sized to the item count, which is the largest number of states that can
			// be stored.
			ArrayList itemsState = new ArrayList(items.Count);

			foreach(T item in items)
			{
				object state = SaveItemViewState(item);

				// Items that return no state are left out of the saved list. They will not be
				// recreated by LoadViewState.
				if(state != null)
					itemsState.Add(state);
			}

			// Null is returned when nothing has state, so an empty or stateless collection adds
			// nothing to view state.
			return itemsState.Count > 0 ? itemsState : null;
		}

		/// <summary>
		/// Instructs the control to track changes made to its view state.
		/// </summary>
		public virtual void TrackViewState()
		{
			// The flag has to be set before the loop, because TrackItemViewState does nothing
			// while it is false.
			trackViewState = true;

			foreach(T item in items)
				TrackItemViewState(item);
		}
		#endregion

		#region Events
		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Raises the Changed event.
		/// </summary>
		/// <param name="e">An System.EventArgs that contains the event data.</param>
		public virtual void OnChanged(EventArgs e)
		{
			// Raised after every successful add, insert, set, remove and clear, before the
			// matching complete event.
			if(Changed != null)
				Changed(this, e);
		}

		/// <summary>
		/// Occurs when items are about to be cleared.
		/// </summary>
		public event EventHandler ClearEvent;

		/// <summary>
		/// Raises the ClearEvent event.
		/// </summary>
		protected virtual void OnClear()
		{
			if(ClearEvent != null)
				ClearEvent(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs after all items have been cleared.
		/// </summary>
		public event EventHandler ClearComplete;

		/// <summary>
		/// Raises the ClearComplete event.
		/// </summary>
		protected virtual void OnClearComplete()
		{
			if(ClearComplete != null)
				ClearComplete(this, EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when an item is about to be inserted.
		/// </summary>
		public event EventHandler<CollectionItemInsertEventArgs<T>> InsertEvent;

		/// <summary>
		/// Raises the InsertEvent event.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="item">The item to insert into the collection.</param>
		protected virtual void OnInsert(int index, T item)
		{
			if(InsertEvent != null)
				InsertEvent(this, new CollectionItemInsertEventArgs<T>(index, item));
		}

		/// <summary>
		/// Occurs after an item has been inserted.
		/// </summary>
		public event EventHandler<CollectionItemInsertEventArgs<T>> InsertComplete;

		/// <summary>
		/// Raises the InsertComplete event.
		/// </summary>
		/// <param name="index">The zero-based index where the item should be inserted.</param>
		/// <param name="item">The item that has been inserted into the collection.</param>
		protected virtual void OnInsertComplete(int index, T item)
		{
			if(InsertComplete != null)
				InsertComplete(this, new CollectionItemInsertEventArgs<T>(index, item));
		}

		/// <summary>
		/// Occurs when an item is about to be removed.
		/// </summary>
		public event EventHandler<CollectionItemInsertEventArgs<T>> RemoveEvent;

		/// <summary>
		/// Raises the RemoveEvent event.
		/// </summary>
		/// <param name="index">The zero-based index at which the item has been removed.</param>
		/// <param name="item">The removed item.</param>
		protected virtual void OnRemove(int index, T item)
		{
			if(RemoveEvent != null)
				RemoveEvent(this, new CollectionItemInsertEventArgs<T>(index, item));
		}

		/// <summary>
		/// Occurs after an item has been removed.
		/// </summary>
		public event EventHandler<CollectionItemInsertEventArgs<T>> RemoveComplete;

		/// <summary>
		/// Raises the RemoveComplete event.
		/// </summary>
		/// <param name="index">The zero-based index value at which the item has been removed.</param>
		/// <param name="item">The removed item.</param>
		protected virtual void OnRemoveComplete(int index, T item)
		{
			if(RemoveComplete != null)
				RemoveComplete(this, new CollectionItemInsertEventArgs<T>(index, item));
		}

		/// <summary>
		/// Occurs when an item is about to be set.
		/// </summary>
		public event EventHandler<CollectionItemSetEventArgs<T>> SetEvent;

		/// <summary>
		/// Raises the SetEvent event.
		/// </summary>
		/// <param name="index">The zero-based index value of the item.</param>
		/// <param name="oldItem">The previous item at the specified index.</param>
		/// <param name="newItem">The new item at the specified index.</param>
		protected virtual void OnSet(int index, T oldItem, T newItem)
		{
			if (SetEvent != null)
				SetEvent(this, new CollectionItemSetEventArgs<T>(index, oldItem, newItem));
		}

		/// <summary>
		/// Occurs after an item has been set.
		/// </summary>
		public event EventHandler<CollectionItemSetEventArgs<T>> SetComplete;

		/// <summary>
		/// Raises the SetComplete event.
		/// </summary>
		/// <param name="index">The zero-based index value of the item.</param>
		/// <param name="oldItem">The previous item at the specified index/</param>
		/// <param name="newItem">The new item at the specified index.</param>
		protected virtual void OnSetComplete(int index, T oldItem, T newItem)
		{
			if (SetComplete != null)
				SetComplete(this, new CollectionItemSetEventArgs<T>(index, oldItem, newItem));
		}

		/// <summary>
		/// Occurs when an item is about to be added.
		/// </summary>
		public event EventHandler<CollectionItemEventArgs<T>> AddEvent;

		/// <summary>
		/// Raises the AddEvent event.
		/// </summary>
		/// <param name="item">The item to be added.</param>
		protected virtual void OnAdd(T item)
		{
			if(AddEvent != null)
				AddEvent(this, new CollectionItemEventArgs<T>(item));
		}

		/// <summary>
		/// Occurs after an item has been added.
		/// </summary>
		public event EventHandler<CollectionItemEventArgs<T>> AddComplete;

		/// <summary>
		/// Raises the AddComplete event.
		/// </summary>
		/// <param name="item">The item that has been added.</param>
		protected virtual void OnAddComplete(T item)
		{
			if(AddComplete != null)
				AddComplete(this, new CollectionItemEventArgs<T>(item));
		}

		/// <summary>
		/// Occurs when the collection changes.
		/// </summary>
		public event EventHandler<CollectionChangedEventArgs> CollectionChanged;

		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		protected virtual void OnCollectionChanged(CollectionChangedEventArgs e)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}
		#endregion
	}
}
