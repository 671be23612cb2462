// The collection of schedule items. Joined from the WebForms copy
// (116_IxvoTran/src/IxvoTran/Scheduling/ItemCollection.cs): the wiring of the item events, the
// "no wiring" constructor flag and the lookup by id are ported from there onto this part's
// ObservableCollection (Collections.cs); the view-state support is left out.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a collection of schedule items.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
	public class ItemCollection : ObservableCollection<Item>
	{
		bool fromClone;

		/// <summary>
		/// Initializes a new instance of the ItemCollection class.
		/// </summary>
		public ItemCollection()
			: this(false)
		{
		}

		/// <summary>
		/// A collection created with fromClone set is a plain list: it does not listen to the
		/// events of its items, so it forwards none of them.
		/// </summary>
		internal ItemCollection(bool fromClone)
		{
			this.fromClone = fromClone;
		}

		/// <summary>
		/// Initializes a new instance of the ItemCollection class that holds the specified items.
		/// </summary>
		public ItemCollection(IEnumerable<Item> items)
			: this(false)
		{
			foreach (Item item in items)
				Add(item);
		}

		protected override void InsertItem(int index, Item item)
		{
			base.InsertItem(index, item);
			Wire(item);
		}

		protected override void RemoveItem(int index)
		{
			Item item = this[index];
			base.RemoveItem(index);
			Unwire(item);
		}

		protected override void SetItem(int index, Item item)
		{
			Item old = this[index];
			base.SetItem(index, item);
			Unwire(old);
			Wire(item);
		}

		protected override void ClearItems()
		{
			// Unwiring happens after the items are dropped, from a copy taken before.
			Item[] old = new Item[Count];
			CopyTo(old, 0);
			base.ClearItems();
			foreach (Item item in old)
				Unwire(item);
		}

		private void Wire(Item item)
		{
			if (fromClone || item == null)
				return;

			item.ExceptionCreated += OnItemExceptionCreated;
			item.RecurrenceReset += OnItemRecurrenceReset;
			item.StartTimeChanged += OnItemStartTimeChanged;
			item.EndTimeChanged += OnItemEndTimeChanged;
			item.AppearanceChanged += OnItemVisualsChanged;
			item.ResourcesChanged += OnItemResourcesChanged;
		}

		private void Unwire(Item item)
		{
			if (fromClone || item == null)
				return;

			item.ExceptionCreated -= OnItemExceptionCreated;
			item.RecurrenceReset -= OnItemRecurrenceReset;
			item.StartTimeChanged -= OnItemStartTimeChanged;
			item.EndTimeChanged -= OnItemEndTimeChanged;
			item.AppearanceChanged -= OnItemVisualsChanged;
			item.ResourcesChanged -= OnItemResourcesChanged;
		}

		/// <summary>
		/// Determines whether this collection contains an item with the specified identifier.
		/// </summary>
		public bool Contains(string id)
		{
			return this[id] != null;
		}

		/// <summary>
		/// Gets the first item with the specified identifier, or null if there is none.
		/// </summary>
		public Item this[string id]
		{
			get
			{
				foreach (Item item in this)
					if (item.Id == id)
						return item;
				return null;
			}
		}

		internal event EventHandler<ItemEventArgs> ItemExceptionCreated;
		internal event EventHandler<ItemEventArgs> ItemRecurrenceReset;
		internal event EventHandler<ItemTimeEventArgs> ItemStartTimeChanged;
		internal event EventHandler<ItemTimeEventArgs> ItemEndTimeChanged;
		internal event EventHandler<ItemEventArgs> ItemVisualsChanged;
		internal event EventHandler<ItemEventArgs> ItemResourcesChanged;

		private void OnItemExceptionCreated(object sender, EventArgs e)
		{
			if (ItemExceptionCreated != null)
				ItemExceptionCreated(this, new ItemEventArgs(sender as Item));
		}

		private void OnItemRecurrenceReset(object sender, EventArgs e)
		{
			if (ItemRecurrenceReset != null)
				ItemRecurrenceReset(this, new ItemEventArgs(sender as Item));
		}

		private void OnItemStartTimeChanged(object sender, ItemTimeEventArgs e)
		{
			if (ItemStartTimeChanged != null)
				ItemStartTimeChanged(this, e);
		}

		private void OnItemEndTimeChanged(object sender, ItemTimeEventArgs e)
		{
			if (ItemEndTimeChanged != null)
				ItemEndTimeChanged(this, e);
		}

		private void OnItemVisualsChanged(object sender, EventArgs e)
		{
			if (ItemVisualsChanged != null)
				ItemVisualsChanged(this, new ItemEventArgs(sender as Item));
		}

		private void OnItemResourcesChanged(object sender, EventArgs e)
		{
			if (ItemResourcesChanged != null)
				ItemResourcesChanged(this, new ItemEventArgs(sender as Item));
		}
	}
}
