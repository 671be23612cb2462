/*
 * Event data for a removed item, adding an IsDeleted flag fixed at construction to the item the
 * base holds.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	class ItemRemovedEventArgs : ItemEventArgs
	{
		public ItemRemovedEventArgs(Item item, bool isDeleted)
			: base(item)
		{
			this.isDeleted = isDeleted;
		}

		public bool IsDeleted
		{
			get { return this.isDeleted; }
		}

		bool isDeleted;
	}
}
