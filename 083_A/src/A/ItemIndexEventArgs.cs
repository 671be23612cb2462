/*
 * Event data that adds an integer index, fixed at construction, to the item held by the
 * ItemEventArgs base.
 */
using System;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	class ItemIndexEventArgs : ItemEventArgs
	{
		public ItemIndexEventArgs(Item item, int index)
			: base(item)
		{
			this.index = index;
		}

		public int Index
		{
			get { return this.index; }
		}

		int index;
	}
}
