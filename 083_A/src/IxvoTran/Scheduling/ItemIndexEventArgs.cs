/*
 * Event data pairing an item with an integer index, both set at construction.
 */
namespace IxvoTran.Scheduling {
    internal class ItemIndexEventArgs : ItemEventArgs {
        private int index;

		public ItemIndexEventArgs(Item item, int index) : base (item) {
			this.index = index;
		}
		
		public int Index {
			get {
				return index;
			}
		}
    }
}
