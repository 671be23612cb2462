using System;
using System.Collections.Generic;
using App.MultiCalendarCells;

#if SILVERLIGHT
namespace IxvoTran.Scheduling.Silverlight
#else
namespace IxvoTran.Scheduling.Wpf
#endif
{
	/// <summary>
	/// Represents the collection of currently selected scheduler items.
	/// </summary>
	public sealed class ItemSelection
	{
		/// <summary>
		/// Backing delegate for the internal Changed event; stays null until a handler subscribes.
		/// </summary>
		private EventHandler selectionChanged;
		private List<UniqueItem> items;

        internal ItemSelection()
        {
            items = new List<UniqueItem>();
        }

		/// <summary>
		/// Adds the item to the selection.
		/// </summary>
		/// <param name="item">An item from item's hierarchy.</param>
		public void Add(Item item)
		{
			// Duplicates are skipped and raise no event, so Changed fires only when the list
			// actually grows.
			if (!Contains(item))
			{
				items.Add(new UniqueItem(item));

				OnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Removes the item from the selection.
		/// </summary>
		/// <param name="item">item to be removed.</param>
		public void Remove(Item item)
		{
			foreach (UniqueItem si in items)
			{
				if (si.Represents(item))
				{
					// Leaving the loop right after the removal keeps the enumerator from being
					// advanced over a modified list.
					items.Remove(si);
					OnSelectionChanged(EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// Removes every entry whose Item is this exact reference, unlike Remove, which drops only
		/// the first entry Represents matches.
		/// </summary>
		internal void RemoveItemEntries(Item item)
		{
			bool raiseEvent = false;

			int i = 0;
			while (i < items.Count)
			{
				UniqueItem si = items[i];
				// The index advances only when nothing was removed, because RemoveAt shifts the
				// next entry into slot i.
				if (si.Item == item)
				{
					items.RemoveAt(i);

					raiseEvent = true;
				}
				else i++;
			}

			// One notification for the whole pass, and none when nothing matched.
			if (raiseEvent)
				OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Determines whether a particular item is included in the selection.
		/// </summary>
		/// <param name="item">item to check for presence.</param>
		/// <returns>True for selected items, false otherwise.</returns>
		public bool Contains(Item item)
		{
			foreach (UniqueItem i in items)
			{
				if (i.Represents(item))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Clears the selection.
		/// </summary>
		public void Clear()
		{
			// Changed fires even when the selection was already empty.
			items.Clear();
			OnSelectionChanged(EventArgs.Empty);
		}

		private void OnSelectionChanged(EventArgs e)
		{
			if (selectionChanged != null)
				selectionChanged(this, e);
		}

		internal event EventHandler Changed
		{ 
			add { selectionChanged += value; }
			remove { selectionChanged -= value; }
		}

		/// <summary>
		/// Gets the array of currently selected items.
		/// </summary>
		public Item[] Items
		{
			get
			{
				// Each call builds a new array of TrueItem values, so changing it does not alter
				// the selection.
				Item[] items = new Item[this.items.Count];

				for (int i = 0; i < this.items.Count; i++)
					items[i] = this.items[i].TrueItem;

				return items;
			}
		}

		/// <summary>
		/// Gets the number of currently selected items.
		/// </summary>
		public int Count
		{
			get { return items.Count; }
		}
	}
}
