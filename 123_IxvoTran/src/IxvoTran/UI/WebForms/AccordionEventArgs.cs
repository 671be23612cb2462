using System;

namespace IxvoTran.UI.WebForms
{
	//*** Accordion

	/// <summary>
	/// Provides data for the server-side Accordion events ItemAdding, ItemAdded, ItemRemoving and ItemRemoved.
	/// </summary>
	public class AccordionEventArgs : EventArgs
	{
		/// <summary>
		/// Reuses TabControlAction rather than a separate accordion-specific enum.
		/// </summary>
		private TabControlAction action;
		private AccordionItem item;
		private int itemIndex;

		/// <summary>
		/// Initializes a new instance of the AccordionEventArgs class.
		/// </summary>
		public AccordionEventArgs(TabControlAction action, AccordionItem item, int index)
		{
			// Values are assigned through the public setters, which stay writable for handlers.
			this.Action = action;
			this.Item = item;
			// The index is stored exactly as passed, with no range check.
			this.ItemIndex = index;
		}

		/// <summary>
		/// Specifies the action about to take place.
		/// </summary>
		public TabControlAction Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Returns the <see cref="AccordionItem" /> object that is being added, removed or has been added or removed.
		/// </summary>
		public AccordionItem Item
		{
			get { return item; }
			set { item = value; }
		}

		/// <summary>
		/// Returns the index of the <see cref="AccordionItem" /> object that is being added, removed or 
		/// has been added or removed.
		/// </summary>
		public int ItemIndex
		{
			get { return itemIndex; }
			set { itemIndex = value; }
		}

	}
}
