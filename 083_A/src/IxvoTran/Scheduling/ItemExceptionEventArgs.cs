/*
 * Event data pairing an item with a deleted flag fixed by the constructor.
 */
namespace IxvoTran.Scheduling {
	internal class ItemExceptionEventArgs : ItemEventArgs {
		private bool isDeleted;

		public ItemExceptionEventArgs(Item item, bool isDeleted) : base(item) {
			this.isDeleted = isDeleted;
		}
		
		public bool IsDeleted {
			get {
				return isDeleted;
			}
		}
	}
}
