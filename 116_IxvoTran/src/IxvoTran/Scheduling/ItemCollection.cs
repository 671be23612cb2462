using System;
using System.Collections.Generic;
using System.Web.UI;
using IxvoTran.Scheduling.WebForms;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// A collection of Item objects.
	/// </summary>
	public class ItemCollection<T> : StateCollection<T> where T : Item
	{
		/// <summary>
		/// When true, entries are stored without subscribing to their change events, so this
		/// collection raises none of the Item... notices.
		/// </summary>
		bool fromClone;
		
		/// <summary>
		/// Creates a new instance of the <b>ItemCollection</b> class.
		/// </summary>
		public ItemCollection()
			: this(false)
		{
		}

		internal ItemCollection(bool fromClone)
		{
			this.fromClone = fromClone;
		}

		/// <summary>
		/// Creates a new instance of the <b>ItemCollection</b> class.
		/// </summary>
		public ItemCollection(int capacity)
			: base(capacity)
		{
			fromClone = false;
		}

		/// <summary>
		/// Creates a new instance of the <b>ItemCollection</b> class.
		/// </summary>
		public ItemCollection(IEnumerable<T> collection)
			: base(collection)
		{
			fromClone = false;
		}

		/// <summary>
		/// The copy never listens to entry events, and this collection stops listening too, so
		/// after cloning neither one raises the Item... notices for these entries.
		/// </summary>
		internal ItemCollection<T> CloneWithoutEventWiring()
		{
			ItemCollection<T> result = new ItemCollection<T>(true);

			foreach (T item in items)
			{
				if (!fromClone)
				{
					item.ExceptionCreatedEvent -= OnItemExceptionCreated;
					item.RecurrenceResetEvent -= OnItemRecurrenceReset;
					item.StartTimeChangedEvent -= OnItemStartTimeChanged;
					item.EndTimeChangedEvent -= OnItemEndTimeChanged;
					item.VisualsChangedEvent -= OnItemVisualsChanged;
				}

				result.Add(item);
			}

			return result;
		}

		/// <summary>
		/// Adds a new item to the collection.
		/// </summary>
		/// <param name="item">The item to add.</param>
		public override void Add(T item)
		{
			// Null and an entry already present are ignored silently, so each entry is wired at
			// most once and its notices are not doubled.
			if (item == null || Contains(item))
				return;

			OnAdd(item);
			items.Add(item);
			TrackItemViewState(item);

			if (!fromClone)
			{
				item.ExceptionCreatedEvent += OnItemExceptionCreated;
				item.RecurrenceResetEvent += OnItemRecurrenceReset;
				item.StartTimeChangedEvent += OnItemStartTimeChanged;
				item.EndTimeChangedEvent += OnItemEndTimeChanged;
				item.VisualsChangedEvent += OnItemVisualsChanged;
			}
			// OnChanged fires after the entry is stored and wired, so listeners see the new count.
			OnChanged(EventArgs.Empty);
			OnAddComplete(item);
		}

		/// <summary>
		/// Adds all items of another collection to this collection.
		/// </summary>
		public void AddRange(ItemCollection<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		internal void AddAllFromList(List<T> items)
		{
			foreach (T item in items)
				Add(item);
		}

		/// <summary>
		/// Inserts an item into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index of the inserted item.</param>
		/// <param name="item">The inserted item.</param>
		public override void Insert(int index, T item)
		{
			OnInsert(index, item);
			items.Insert(index, item);
			TrackItemViewState(item);

			if (!fromClone)
			{
				item.ExceptionCreatedEvent += OnItemExceptionCreated;
				item.RecurrenceResetEvent += OnItemRecurrenceReset;
				item.StartTimeChangedEvent += OnItemStartTimeChanged;
				item.EndTimeChangedEvent += OnItemEndTimeChanged;
				item.VisualsChangedEvent += OnItemVisualsChanged;
			}
			OnChanged(EventArgs.Empty);
			OnInsertComplete(index, item);
		}
		
		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="item">The item to remove.</param>
		/// <returns>True if the item was removed, false otherwise.</returns>
		public override bool Remove(T item)
		{
			// IndexOf gives -1 when the entry is absent, yet OnRemove is still called with that
			// index before the removal is known to fail.
			int index = IndexOf(item);
			OnRemove(index, item);
			if (items.Remove(item))
			{
				if (!fromClone)
				{
					item.ExceptionCreatedEvent -= OnItemExceptionCreated;
					item.RecurrenceResetEvent -= OnItemRecurrenceReset;
					item.StartTimeChangedEvent -= OnItemStartTimeChanged;
					item.EndTimeChangedEvent -= OnItemEndTimeChanged;
					item.VisualsChangedEvent -= OnItemVisualsChanged;
				}
				OnChanged(EventArgs.Empty);
				OnRemoveComplete(index, item);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Removes an item from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the item to remove.</param>
		public override void RemoveAt(int index)
		{
			// Reading the entry first throws on a bad index before any hook runs, and keeps the
			// reference needed for unwiring after removal.
			T item = items[index];
			OnRemove(index, item);
			items.RemoveAt(index);

			if (!fromClone)
			{
				item.ExceptionCreatedEvent -= OnItemExceptionCreated;
				item.RecurrenceResetEvent -= OnItemRecurrenceReset;
				item.StartTimeChangedEvent -= OnItemStartTimeChanged;
				item.EndTimeChangedEvent -= OnItemEndTimeChanged;
				item.VisualsChangedEvent -= OnItemVisualsChanged;
			}
			OnChanged(EventArgs.Empty);
			OnRemoveComplete(index, item);
		}

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public override void Clear()
		{
			OnClear();

			// Unwiring happens before items.Clear, while the entries are still reachable to
			// enumerate.
			if (!fromClone)
			{
				foreach (T item in items)
				{
					item.ExceptionCreatedEvent -= OnItemExceptionCreated;
					item.RecurrenceResetEvent -= OnItemRecurrenceReset;
					item.StartTimeChangedEvent -= OnItemStartTimeChanged;
					item.EndTimeChangedEvent -= OnItemEndTimeChanged;
					item.VisualsChangedEvent -= OnItemVisualsChanged;
				}
			}

			items.Clear();
			OnChanged(EventArgs.Empty);
			OnClearComplete();
		}

		/// <summary>
		/// Determines whether the collection contains an item with the specified id.
		/// </summary>
		/// <param name="id">The id of the item to locate.</param>
		/// <returns>True if the collection contains an item with the specified id,
		/// false otherwise.</returns>
		public bool Contains(string id)
		{
			return this[id] != null;
		}

		/// <summary>
		/// Linear search returning the first entry whose Id matches with ordinal string equality;
		/// null is returned when none matches, which is what Contains(string) relies on.
		/// </summary>
		private T ItemById(string id)
		{
			foreach (T item in this)
			{
				if (item.Id == id)
					return item;
			}
			return null;
		}

		/// <summary>
		/// An event that notifies clients when a recurring item's
		/// exception is created.
		/// </summary>
		internal event EventHandler<ItemEventArgs> ItemExceptionCreated;

		/// <summary>
		/// sender as T gives null when the event comes from an object not of type T.
		/// </summary>
		private void OnItemExceptionCreated(object sender, EventArgs e)
		{
			OnExceptionCreated(new ItemEventArgs(sender as T));
		}

		/// <summary>
		/// An event that notifies clients when a recurring item's
		/// exceptions are reset.
		/// </summary>
		internal event EventHandler<ItemEventArgs> ItemRecurrenceReset;

		private void OnItemRecurrenceReset(object sender, EventArgs e)
		{
			OnRecurrenceReset(new ItemEventArgs(sender as T));
		}

		/// <summary>
		/// An event that notifies clients when an item's
		/// start time changes.
		/// </summary>
		internal event EventHandler<ItemTimeEventArgs> ItemStartTimeChanged;

		private void OnItemStartTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnStartTimeChanged(e);
		}

		/// <summary>
		/// An event that notifies clients when an item's
		/// end time changes.
		/// </summary>
		internal event EventHandler<ItemTimeEventArgs> ItemEndTimeChanged;

		private void OnItemEndTimeChanged(object sender, ItemTimeEventArgs e)
		{
			OnEndTimeChanged(e);
		}

		/// <summary>
		/// An event that notifies clients when an item's
		/// visuals change.
		/// </summary>
		internal event EventHandler<ItemEventArgs> ItemVisualsChanged;

		private void OnItemVisualsChanged(object sender, EventArgs e)
		{
			OnVisualsChanged(new ItemEventArgs(sender as T));
		}

		private void OnExceptionCreated(ItemEventArgs args)
		{
			if (ItemExceptionCreated != null)
				ItemExceptionCreated(this, args);
		}

		private void OnRecurrenceReset(ItemEventArgs args)
		{
			if (ItemRecurrenceReset != null)
				ItemRecurrenceReset(this, args);
		}

		private void OnStartTimeChanged(ItemTimeEventArgs args)
		{
			if (ItemStartTimeChanged != null)
				ItemStartTimeChanged(this, args);
		}

		private void OnEndTimeChanged(ItemTimeEventArgs args)
		{
			if (ItemEndTimeChanged != null)
				ItemEndTimeChanged(this, args);
		}

		private void OnVisualsChanged(ItemEventArgs args)
		{
			if (ItemVisualsChanged != null)
				ItemVisualsChanged(this, args);
		}

		/// <summary>
		/// Falls back in order: a registered class with a public parameterless constructor, then
		/// T's own parameterless constructor; an unknown id or a registered class that does not
		/// derive from T both end in the fallback.
		/// </summary>
		internal T CreateItemOfClass(string type)
		{
			T item = default(T);

			if (Schedule.classesById.ContainsKey(type))
			{
				System.Reflection.ConstructorInfo ci =
					Schedule.classesById[type].ClassType.GetConstructor(Type.EmptyTypes);

				if (ci != null)
					item = ci.Invoke(new object[0]) as T;
			}

			if (item == null)
				item = Activator.CreateInstance<T>();

			return item;
		}
		
		/// <summary>
		/// This path builds the entry from bare state and stores it through Add, so it gets the
		/// duplicate check, view-state tracking, event wiring and change notice; if T is not
		/// Appointment or a base of it, the cast yields null.
		/// </summary>
		void AppendNewItem(object state)
		{
			T item = new Appointment() as T;
			((IStateManager) item).LoadViewState(state);
			Add(item);
		}

		/// <summary>
		/// Gets or sets the item at the specified zero-based index.
		/// </summary>
		/// <param name="index">The zero-based index of the element.</param>
		/// <returns>Thre element at the specified index.</returns>
		public override T this[int index]
		{
			get
			{
				return items[index];
			}
			// The new value is not checked for null or duplicates; a null value would throw during
			// tracking or wiring after the slot has already been replaced.
			set
			{
				T oldValue = items[index];
				OnSet(index, oldValue, value);

				items[index] = value;
				if(IsTrackingViewState)
					((IStateManager) value).TrackViewState();
				
				if (!fromClone)
				{
					oldValue.ExceptionCreatedEvent -= OnItemExceptionCreated;
					oldValue.RecurrenceResetEvent -= OnItemRecurrenceReset;
					oldValue.StartTimeChangedEvent -= OnItemStartTimeChanged;
					oldValue.EndTimeChangedEvent -= OnItemEndTimeChanged;
					oldValue.VisualsChangedEvent -= OnItemVisualsChanged;

					value.ExceptionCreatedEvent += OnItemExceptionCreated;
					value.RecurrenceResetEvent += OnItemRecurrenceReset;
					value.StartTimeChangedEvent += OnItemStartTimeChanged;
					value.EndTimeChangedEvent += OnItemEndTimeChanged;
					value.VisualsChangedEvent += OnItemVisualsChanged;
				}
				OnChanged(EventArgs.Empty);
				OnSetComplete(index, oldValue, value);
			}
		}

		/// <summary>
		/// Gets the item with the specified Id.
		/// </summary>
		/// <param name="id">The Id of the item to locate.</param>
		/// <returns>The item with specified Id.</returns>
		public T this[string id]
		{
			get
			{
				return ItemById(id);
			}
		}

		/// <summary>
		/// Each saved entry is a Pair of class id and the entry's own state when its runtime type
		/// is registered in Schedule.classesByType, so the load step can rebuild the same kind; an
		/// unregistered type saves only its bare state, and an entry without IStateManager saves
		/// null.
		/// </summary>
		protected override object SaveItemViewState(T item)
		{
			IStateManager si = item as IStateManager;
			if (si != null)
			{
				Type itemType = item.GetType();
				if (Schedule.classesByType.ContainsKey(itemType))
					return new Pair(Schedule.classesByType[itemType].ClassId, si.SaveViewState());
				else
					return si.SaveViewState();
			}

			return null;
		}

		/// <summary>
		/// Only a Pair carries a class id; any other non-null state is treated as an Appointment's
		/// state, and null state adds nothing.
		/// </summary>
		protected override void LoadItemViewState(object state)
		{
			if (state != null)
			{
				Pair itemState = state as Pair;
				if (itemState != null)
				{
					// CreateItemOfClass never returns null unless T itself cannot be created, so
					// the AppendNewItem branch below is reached only in that case.
					T newItem = CreateItemOfClass(itemState.First.ToString());
					if(IsTrackingViewState)
						((IStateManager) newItem).TrackViewState();

					if (newItem != null)
					{
						IStateManager si = newItem as IStateManager;
						if (si != null)
						{
							si.LoadViewState(itemState.Second);
							// Add runs after the state is loaded, so the duplicate check and event
							// wiring see the restored entry.
							Add(newItem);
						}
					}
					else
						AppendNewItem(state);
				}
				else
					AppendNewItem(state);
			}
		}
	}
}
