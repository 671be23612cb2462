using System;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Abstract base class for all diagram collections.
	/// </summary>
	public abstract class ItemCollectionBase : PersistableCollection
	{
		#region Constructor
		
		/// <summary>
		/// Creates a new collection of items.
		/// </summary>
		/// <param name="parent">Is the collection a child one (e.g. nodes in a container).</param>
		internal ItemCollectionBase(bool parent)
		{
			NotifyParent = parent;
		}
		
		#endregion

		#region Methods

		/// <summary>
		/// Removes all items from the collection.
		/// </summary>
		public new void Clear()
		{
			ClearImpl(notifyParent);
		}

		internal void ClearImpl(bool deep)
		{
			// Deep clears let the owner handle removal through ClearEvent; the list is emptied
			// directly only when the owner is not notified.
			if (deep)
				ClearEvent(this, EventArgs.Empty);
			else
				List.Clear();
		}

		#endregion
		
		#region Protected methods

		/// <summary>
		/// Notifies the container that we're ready to add an item.
		/// </summary>
		protected void RaiseAdding(DiagramItem item)
		{
			// One shared args object is reused for every notification, so a handler must not keep
			// it after returning.
			itemEventArgs.Item = item;
			// An index of -1 means the item goes at the end rather than at a given position.
			itemEventArgs.Index = -1;
			AddingEvent(this, itemEventArgs);
			// The item is reset to null so the shared args do not keep the removed or added item
			// alive.
			itemEventArgs.Item = null;
		}

		/// <summary>
		/// Notifies the container that we've inserted an item.
		/// </summary>
		protected void RaiseInserting(DiagramItem item, int index)
		{
			itemEventArgs.Item = item;
			itemEventArgs.Index = index;
			InsertingEvent(this, itemEventArgs);
			itemEventArgs.Item = null;
		}

		/// <summary>
		/// Notifies the container that we're ready to remove an item.
		/// </summary>
		protected void RaiseRemoving(DiagramItem item)
		{
			itemEventArgs.Item = item;
			itemEventArgs.Index = -1;
			RemovingEvent(this, itemEventArgs);
			itemEventArgs.Item = null;
		}
		#endregion
		
		#region Internal events

		internal event ItemEventHandler AddingEvent;
		internal event ItemEventHandler InsertingEvent;
		internal event ItemEventHandler RemovingEvent;
		internal event EventHandler ClearEvent;

		#endregion

		#region Properties

		internal bool NotifyParent
		{
			get { return notifyParent; }
			set 
			{
				notifyParent = value;
				// The args object exists only while notifications are on; raising an event with
				// NotifyParent false would pass null args.
				itemEventArgs = notifyParent ? new ItemEventArgs(null) : null;
			}
		}

		protected bool notifyParent;

		protected ItemEventArgs itemEventArgs;

		#endregion

	}
}
