/*
 * Event data that adds an IsDeleted flag, fixed at construction, to the item held by the
 * ItemEventArgs base.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	class ItemDeletedEventArgs : ItemEventArgs
	{
		public ItemDeletedEventArgs(Item item, bool isDeleted)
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
