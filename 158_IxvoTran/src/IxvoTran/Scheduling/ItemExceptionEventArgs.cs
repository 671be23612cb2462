/*
 * Event data that adds a flag to ItemEventArgs telling whether the item was deleted.
 */
namespace IxvoTran.Scheduling
{
	internal class ItemExceptionEventArgs : ItemEventArgs
	{
		public ItemExceptionEventArgs(Item item, bool isDeleted)
			: base(item)
		{
			this.isDeleted = isDeleted;
		}

		public bool IsDeleted
		{
			get { return isDeleted; }
		}

		private bool isDeleted;
	}
}
