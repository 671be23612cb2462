/*
 * Keeps an observable list of DateTime values sorted and free of duplicates. After any add, move
 * or replace, it rebuilds the inner list and raises a single Reset in place of the original event.
 * Setting Notify to false suppresses every change event.
 */
using System;
using System.Collections.ObjectModel;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Represents collections of unique dates.
	/// </summary>
	public sealed class DateCollection : System.Collections.ObjectModel.ObservableCollection<DateTime>
	{
		/// <summary>
		/// When false, OnCollectionChanged raises no event at all, including events for removals
		/// and clears.
		/// </summary>
		private bool notify;

		/// <summary>
		/// Initializes an instance of the DateCollection class.
		/// </summary>
		public DateCollection()
		{
			notify = true;
		}

		protected override void OnCollectionChanged(
			System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
				e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move ||
				e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
			{
				// sort the collection
				DateTime[] tmp = new DateTime[Items.Count];
				for (int i = 0; i < Items.Count; i++)
					tmp[i] = Items[i];

				Array.Sort( tmp );

				// The protected Items list is changed directly, so these edits do not call
				// OnCollectionChanged again.
				Items.Clear();
				DateTime lastAdded = DateTime.MinValue;
				// add items, ignoring duplicates
				for (int i = 0; i < tmp.Length; i++)
				{
					// Because tmp is sorted, equal dates sit next to each other. Comparing each
					// value with the last one kept removes every duplicate. For example, [3, 1, 3]
					// becomes [1, 3].
					if (tmp[i] != lastAdded)
					{
						Items.Add( tmp[i] );
						lastAdded = tmp[i];
					}
				}
				// Sorting can move every element, so the indexes in the original event would be
				// wrong. A Reset tells listeners to reread the whole list.
				e = new System.Collections.Specialized.NotifyCollectionChangedEventArgs(
					System.Collections.Specialized.NotifyCollectionChangedAction.Reset );
			}

			if (notify)
				base.OnCollectionChanged( e );
		}

		internal bool Notify
		{
			get { return notify; }
			set { notify = value; }
		}


	}

}
