/*
 * Event data pairing an item with a deleted flag fixed by the constructor.
 */
namespace IxvoTran.Scheduling
{
	internal class ExceptionCreatedEventArgs : ItemEventArgs
	{
		private bool _isDeleted;

		public ExceptionCreatedEventArgs(Item item, bool isDeleted)
			: base(item)
		{
			_isDeleted = isDeleted;
		}

		public bool IsDeleted
		{
			get { return _isDeleted; }
		}
	}
}
