/*
 * Event data that pairs an item with an integer index, set once when constructed.
 */
using System;

namespace IxvoTran.Scheduling
{
	internal class ItemIndexEventArgs : ItemEventArgs
	{
		public ItemIndexEventArgs(Item item, int index)
			: base(item)
		{
			this.index = index;
		}

		public int Index
		{
			get { return index; }
		}

		private int index;
	}
}
