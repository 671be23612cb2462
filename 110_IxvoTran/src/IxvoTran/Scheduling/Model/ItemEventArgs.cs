using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides data for the events that concern a single schedule item.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the ItemEventArgs class.
		/// </summary>
		/// <param name="item">The item the event concerns.</param>
		public ItemEventArgs(Item item)
		{
			this.item = item;
		}

		/// <summary>
		/// Gets the item the event concerns.
		/// </summary>
		public Item Item
		{
			get { return item; }
		}

		private Item item;
	}
}
