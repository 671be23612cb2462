/*
 * Event data for a change to a collection. Each constructor accepts only the actions it can
 * describe and throws InvalidOperationException for any other, so Action, NewItem and OldItem are
 * set once at construction and are read-only afterwards.
 */
using System;
using System.Text;
using Converters;
using CollectionChangedAction = System.Collections.Specialized.NotifyCollectionChangedAction;

namespace IxvoTran.Scheduling
{
	public class CollectionChangedEventArgs : EventArgs
	{
		public CollectionChangedEventArgs(CollectionChangedAction action)
		{
			// Only Reset is accepted here, so NewItem and OldItem stay null.
			if (action != CollectionChangedAction.Reset)
				throw new InvalidOperationException(StringTable.GetString(11006));
			this.Action = action;
		}

		public CollectionChangedEventArgs(CollectionChangedAction action, object changedItem)
		{
			switch (action)
			{
				case CollectionChangedAction.Add:
				case CollectionChangedAction.Remove:
					this.Action = action;
					// Both Add and Remove store their item in NewItem, so a removed item is read
					// from NewItem, not OldItem.
					this.NewItem = changedItem;
					break;

				default:
					throw new InvalidOperationException(StringTable.GetString(11063));
			}
		}

		public CollectionChangedEventArgs(CollectionChangedAction action, object newItem, object oldItem)
		{
			if (action != CollectionChangedAction.Replace)
				throw new InvalidOperationException(StringTable.GetString(11136));
			this.Action = action;
			this.NewItem = newItem;
			this.OldItem = oldItem;
		}


		/// <summary>
		/// Gets the action that has triggered the event.
		/// </summary>
		public CollectionChangedAction Action
		{
			get;
			private set;
		}

		public object NewItem
		{
			get;
			private set;
		}

		public object OldItem
		{
			get;
			private set;
		}
	}
}
