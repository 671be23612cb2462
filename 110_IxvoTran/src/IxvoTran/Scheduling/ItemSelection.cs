/*
 * Tracks the selected items and raises a collection-changed notification after Add, Remove,
 * RemoveItemEntries and Clear. Add skips any item Contains already matches, so one item never gets
 * two entries; Remove drops only the first matching entry. Subscribers attach through
 * CollectionChanged, whose accessors update the shared delegate field with a compare-and-swap
 * retry loop. Concurrent subscribe and unsubscribe calls therefore do not overwrite each other.
 */
using System.Linq;

namespace IxvoTran.Scheduling
{
	public sealed class ItemSelection
	{
		/// <summary>
		/// This is the backing delegate for CollectionChanged; it stays null while nobody is
		/// subscribed.
		/// </summary>
		private global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> selectionChanged;

		/// <summary>
		/// Holds ItemSelectionEntry wrappers rather than items. Lookups therefore go through ItemSelectionEntry.Equals, and Items
		/// projects each wrapper back through ReportedItem.
		/// </summary>
		private readonly global::System.Collections.Generic.List<global::ItemSelectionEntry> entries;

		internal ItemSelection()
		{
			entries = new global::System.Collections.Generic.List<global::ItemSelectionEntry>();
		}

		public void Add(global::IxvoTran.Scheduling.Item item)
		{
			// Adding an item that is already matched changes nothing and raises no event.
			if (Contains(item))
			{
				return;
			}
			entries.Add(new global::ItemSelectionEntry(item));
			// The event carries the item passed in, not the wrapper.
			global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e = new global::System.Collections.Specialized.NotifyCollectionChangedEventArgs(global::System.Collections.Specialized.NotifyCollectionChangedAction.Add, new global::IxvoTran.Scheduling.Item[] { item });
			OnSelectionChanged(e);
		}

		public void Remove(global::IxvoTran.Scheduling.Item item)
		{
			foreach (global::ItemSelectionEntry entry in entries)
			{
				if (!entry.Equals(item))
				{
					continue;
				}
				// The list is changed during the foreach, but the immediate return means the
				// enumerator never advances afterwards, which would throw
				// InvalidOperationException.
				entries.Remove(entry);
				// The event reports the argument, which may be a different Item from the one the
				// matched entry wraps.
				global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e = new global::System.Collections.Specialized.NotifyCollectionChangedEventArgs(global::System.Collections.Specialized.NotifyCollectionChangedAction.Remove, new global::IxvoTran.Scheduling.Item[] { item });
				OnSelectionChanged(e);
				return;
			}
		}

		/// <summary>
		/// Removes every entry whose SelectedItem is the given item and reports the matching ReportedItem values
		/// together in one Remove event. No event is raised when nothing matches.
		/// </summary>
		internal void RemoveItemEntries(global::IxvoTran.Scheduling.Item item)
		{
			global::System.Collections.Generic.List<global::IxvoTran.Scheduling.Item> removed = new global::System.Collections.Generic.List<global::IxvoTran.Scheduling.Item>();
			int index = 0;
			// RemoveAt shifts the next entry into the same slot, so index advances only when
			// nothing is removed. For entries [A, A, B] with A matching, slot 0 is removed twice,
			// then B is skipped and the loop ends.
			while (index < entries.Count)
			{
				global::ItemSelectionEntry entry = entries[index];
				if (entry.SelectedItem != item)
				{
					index++;
					continue;
				}
				entries.RemoveAt(index);
				removed.Add(entry.ReportedItem);
			}
			if (removed.Count > 0)
			{
				global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e = new global::System.Collections.Specialized.NotifyCollectionChangedEventArgs(global::System.Collections.Specialized.NotifyCollectionChangedAction.Remove, removed);
				OnSelectionChanged(e);
			}
		}

		public bool Contains(global::IxvoTran.Scheduling.Item item)
		{
			foreach (global::ItemSelectionEntry entry in entries)
			{
				if (entry.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public void Clear()
		{
			global::System.Collections.Generic.List<global::IxvoTran.Scheduling.Item> removed = new global::System.Collections.Generic.List<global::IxvoTran.Scheduling.Item>();
			foreach (global::ItemSelectionEntry entry in entries)
			{
				removed.Add(entry.ReportedItem);
			}
			entries.Clear();
			// A Remove event is raised even when the selection was already empty, with an empty
			// item array.
			global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e = new global::System.Collections.Specialized.NotifyCollectionChangedEventArgs(global::System.Collections.Specialized.NotifyCollectionChangedAction.Remove, removed.ToArray());
			OnSelectionChanged(e);
		}

		private void OnSelectionChanged(global::System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (selectionChanged != null)
			{
				selectionChanged(this, e);
			}
		}

		public global::IxvoTran.Scheduling.Item[] Items
		{
			get
			{
				// Each call builds a new array, so changing it does not affect the selection.
				return entries.Select<global::ItemSelectionEntry, global::IxvoTran.Scheduling.Item>(entry => entry.ReportedItem).ToArray();
			}
		}

		public int Count
		{
			get
			{
				return entries.Count;
			}
		}

		internal event global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> CollectionChanged
		{
			add
			{
				// This loop combines the handler with a snapshot and swaps the result in only if
				// the field still holds that snapshot. If another thread changed the field first,
				// CompareExchange returns the newer value and the loop retries with it.
				global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> current = selectionChanged;
				global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> previous;
				do
				{
					previous = current;
					global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> combined = (global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs>)global::System.Delegate.Combine(previous, value);
					current = global::System.Threading.Interlocked.CompareExchange<global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs>>(ref selectionChanged, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> current = selectionChanged;
				global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> previous;
				do
				{
					previous = current;
					// This uses the same retry loop; removing a handler that is not subscribed
					// leaves the delegate as it was.
					global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs> reduced = (global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs>)global::System.Delegate.Remove(previous, value);
					current = global::System.Threading.Interlocked.CompareExchange<global::System.EventHandler<global::System.Collections.Specialized.NotifyCollectionChangedEventArgs>>(ref selectionChanged, reduced, previous);
				}
				while (current != previous);
			}
		}
	}
}
