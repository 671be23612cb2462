using System;
using System.Timers;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace IxvoTran.Scheduling
{
	namespace WinForms
	{
		#region Selection

		/// <summary>
		/// Provides access to the collection of items that are selected.
		/// </summary>
		public sealed class ItemSelection
		{
			#region Public methods

			/// <summary>
			/// Adds an item to the selection.
			/// </summary>
			public void Add(Item item)
			{
				// Items are matched through RecurrenceKey equality, not by reference. A duplicate
				// add is ignored and raises no event.
				if (this.Contains(item))
					return;

				this.items.Add(new RecurrenceKey(item));

				this.NotifyItemsChanged(new NotifyCollectionChangedEventArgs<Item>()
				{
					Action = NotifyCollectionChangedAction.Add,
					NewItems = new Item[] { item }
				});
			}

			/// <summary>
			/// Removes the specified item from the calendar selection.
			/// </summary>
			public void Remove(Item item)
			{
				// Removes only the first matching entry and raises one event. The loop stops right
				// after the removal, so enumerating the modified list does not throw.
				foreach (var wrapper in this.items)
				{
					if (wrapper.Equals(item))
					{
						this.items.Remove(wrapper);

						this.NotifyItemsChanged(new NotifyCollectionChangedEventArgs<Item>()
						{
							Action = NotifyCollectionChangedAction.Remove,
							OldItems = new Item[] { item }
						});

						break;
					}
				}
			}

			/// <summary>
			/// Removes every entry whose Item is the given item, which can cover several
			/// occurrences. The event reports the TrueItem of each entry and is raised only if
			/// something was removed.
			/// </summary>
			internal void RemoveItemEntries(Item item)
			{
				var removedItems = new List<Item>();

				int i = 0;

				// The index advances only when nothing was removed, because RemoveAt shifts the
				// next entry into slot i.
				while (i < this.items.Count)
				{
					var wrapper = this.items[i];

					if (wrapper.Item == item)
					{
						this.items.RemoveAt(i);
						removedItems.Add(wrapper.TrueItem);
					}
					else
					{
						++i;
					}
				}

				if (removedItems.Count > 0)
				{
					this.NotifyItemsChanged(new NotifyCollectionChangedEventArgs<Item>()
					{
						Action = NotifyCollectionChangedAction.Remove,
						OldItems = removedItems.ToArray()
					});
				}
			}

			/// <summary>
			/// Checks whether the specified item is contained in the selection.
			/// </summary>
			public bool Contains(Item item)
			{
				foreach (var wrapper in this.items)
				{
					if (wrapper.Equals(item))
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Clears the selection.
			/// </summary>
			public void Clear()
			{
				// Raises a Remove event even when the selection is already empty, in that case
				// with an empty OldItems array.
				var removedItems = new List<Item>();

				foreach (var wrapper in this.items)
				{
					removedItems.Add(wrapper.TrueItem);
				}

				this.items.Clear();

				this.NotifyItemsChanged(new NotifyCollectionChangedEventArgs<Item>()
				{
					Action = NotifyCollectionChangedAction.Remove,
					OldItems = removedItems.ToArray()
				});
			}

			#endregion

			#region Internal operation

			internal ItemSelection()
			{
				this.items = new List<RecurrenceKey>();
			}

			private void NotifyItemsChanged(NotifyCollectionChangedEventArgs<Item> args)
			{
				if (this.Changed != null)
					this.Changed(this, args);
			}

			#endregion

			#region Collection members

			/// <summary>
			/// Returns the items from the selection.
			/// </summary>
			public Item[] Items
			{
				get
				{
					// Returns a new array of TrueItem values, so changing it leaves the selection
					// unchanged.
					Item[] items = new Item[this.items.Count];

					for (int i = 0; i < items.Length; ++i)
						items[i] = this.items[i].TrueItem;

					return items;
				}
			}

			/// <summary>
			/// Returns the number of items in the selection.
			/// </summary>
			public int Count
			{
				get { return this.items.Count; }
			}

			#endregion

			#region Internal members

			/// <summary>
			/// Raised after the list has already been changed.
			/// </summary>
			internal event EventHandler<NotifyCollectionChangedEventArgs<Item>> Changed;

			#endregion

			#region Fields

			private List<RecurrenceKey> items;

			#endregion
		}

		#endregion
	}
}
