/*
 * Keeps a set of selected schedule items, each wrapped in a Converters.SelectionEntry, and raises
 * a change event when an add, remove or clear alters it. The selection is saved to ASP.NET view
 * state as pairs of item id and occurrence index. RestoreViewState rebuilds it by looking those
 * ids up in the calendar's schedule and recreating occurrences through the item's recurrence. The
 * state bag is created only when first needed, and the tracking flag is passed on to it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace IxvoTran.Scheduling.WebForms {
	/// <summary>
	/// Implements IStateManager so an owning control can include the selection in its own view
	/// state.
	/// </summary>
	public sealed class ItemSelection : IStateManager {
		
		private EventHandler selectionChanged;

		/// <summary>
		/// Holds SelectionEntry objects, not Item instances, so every lookup goes through the
		/// entry.
		/// </summary>
		private ArrayList items;
		private StateBag viewState;
		private bool isTracking;

		internal ItemSelection() {
			this.items = new ArrayList();
		}

		public void Add(Item item) {
			// Duplicate adds, as judged by IsEntryFor, are ignored and raise no event.
			if (this.Contains(item))
				return;

			this.items.Add(new Converters.SelectionEntry(item));
			this.OnSelectionChanged(EventArgs.Empty);
		}

		public void Remove(Item item) {
			// Removes only the first matching entry; breaking right after Remove also stops
			// enumeration of the ArrayList it just modified, which would otherwise throw.
			foreach (Converters.SelectionEntry entry in this.items) {
				if (entry.IsEntryFor(item)) {
					this.items.Remove((object)entry);
					this.OnSelectionChanged(EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// Unlike Remove, this compares entry.Item by reference, drops every match, and raises the
		/// event once at most.
		/// </summary>
		internal void RemoveByItem(Item item) {
			int i = 0;
			bool removed = false;
			while (i < this.items.Count) {
				if ((this.items[i] as Converters.SelectionEntry).Item == item) {
					// The index is not advanced because the next entry shifts into slot i.
					this.items.RemoveAt(i);
					removed = true;
				}
				else
					i++;
			}
			if (removed)
				OnSelectionChanged(EventArgs.Empty);
		}

		public bool Contains(Item item) {
			foreach (Converters.SelectionEntry entry in this.items) {
				if (entry.IsEntryFor(item))
					return true;
			}
			return false;
		}

		public void Clear() {
			this.items.Clear();
			// Fires even if the list was already empty.
			this.OnSelectionChanged(EventArgs.Empty);
		}

		private void OnSelectionChanged(EventArgs e) {
			if (selectionChanged != null)
				selectionChanged(this, e);
		}

	    public Item[] Items
	    {
	      get 
		    {
			    // Builds a new array from each entry's TrueItem on every call.
			    Item[] trueItems = new Item[this.items.Count];
			    for (int i = 0; i < this.items.Count; i++)
				    trueItems[i] = (this.items[i] as Converters.SelectionEntry).TrueItem;
			    return trueItems;
		    }
	    }

        public int Count {
            get {
                return this.items.Count;
            }
        }

        internal event EventHandler Changed {
            add{EventHandler handler;
            EventHandler comparand;
            handler = this.selectionChanged;
            // Compare-and-swap loop: if another thread replaced the delegate between the read and
            // the exchange, it retries, so concurrent subscriptions are not lost.
            do {
                comparand = handler;
                EventHandler combined = (EventHandler) Delegate.Combine(comparand, value);
                handler = Interlocked.CompareExchange<EventHandler>(ref this.selectionChanged, combined, comparand);
            }
            while (handler != comparand);
            }
            remove {EventHandler handler;
            EventHandler comparand;
            handler = this.selectionChanged;
            do {
                comparand = handler;
                EventHandler remaining = (EventHandler) Delegate.Remove(comparand, value);
                handler = Interlocked.CompareExchange(ref this.selectionChanged, remaining, comparand);
            }
            while (handler != comparand);
            }
        }

#region IStateManager
		[Browsable(false)]
		[DesignerSerializationVisibility(
		  DesignerSerializationVisibility.Hidden)]
		private StateBag State {
		  get {
			// If tracking has already begun, the new bag starts tracking at once so later writes
			// are marked dirty and get saved.
			if(this.viewState == null) {
			  this.viewState = new StateBag(false);
			  if(this.isTracking) {
				((IStateManager) this.viewState).TrackViewState();
			  }
			}
			return this.viewState;
		  }
		}

		// Summary:
		//     Gets a value indicating whether a server control is tracking its view
		//     state changes.
		//
		// Returns:
		//     true if the server control is tracking its view state changes; otherwise,
		//     false.
		[DesignerSerializationVisibility(
		  DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsTrackingViewState {
		  get {
			return this.isTracking;
		  }
		}

		/// <summary>
		/// Load the state of the items
		/// </summary>
		/// <param name="state">Previously saved state</param>
		public void LoadViewState(object state) {
			// A null state leaves the bag uncreated.
			if (state != null) {
				((IStateManager)this.State).LoadViewState(state);
			}
		}

		internal void RestoreViewState(object
		  state, Calendar schedule) {

		  if(state != null) {
			LoadViewState(state);
			
			// Each element is an object[] of {item id, occurrence index}, as written by
			// SaveViewState.
			object [] items = this.State[Converters.StringTable.GetString(31594)] as object[];
			if (items != null) {
				object[] sel = null;
				Item item = null;
				int i;
				for (int j = 0; j < items.Length; j++) {
					sel = items[j] as object[];
					if (sel != null) {
						// Example: {"42", 3} looks up item "42" and, if it has a Recurrence, adds
						// its occurrence 3. An index of -1 or a non-recurring item adds the item
						// itself. Ids missing from the schedule are skipped, and each Add may
						// raise the change event.
						i = (int)sel[1];
						item = schedule.Schedule.Items[sel[0].ToString()];
						if (item != null) {
							if (i > -1 && item.Recurrence != null)
								Add(item.Recurrence.GetOccurrence(i));
							else
								Add(item);
						}
					}
				}
			}
		  }
		}

		/// <summary>
		/// Save the state of the items
		/// </summary>
		/// <returns>State to be saved in the viewstate</returns>
		public object SaveViewState() {
			// With an empty selection the key is not written at all.
			if (this.Items.Length > 0) {
			    object[] values = new object[this.Items.Length];
			    for (int i = 0; i < this.Items.Length; i++) {
			        values[i] = new object[] { this.Items[i].Id,
			            this.Items[i].OccurrenceIndex
			        };
			    }

                if (values.Length > 0)
                    this.State[Converters.StringTable.GetString(31594)] = values;
            }

            // Returns null when no bag was ever created, so nothing is stored for this selection.
            if (this.viewState != null)
                return ((IStateManager)this.viewState).SaveViewState();
            else
                return null;
		}

		/// <summary>
		/// Enable server saving of the item states
		/// </summary>
		public void TrackViewState() {
			// Tracking starts now on an existing bag, or later when State creates one.
			this.isTracking = true;
			if (this.viewState != null) {
			  ((IStateManager) this.viewState).TrackViewState();
			}
		}
#endregion
	}
}
