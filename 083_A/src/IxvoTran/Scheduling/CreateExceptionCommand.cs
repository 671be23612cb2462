/*
 * Undoable command that marks its item as an exception with a fixed deleted flag. Undo removes the
 * exception and redo marks it again.
 */
namespace IxvoTran.Scheduling {
	internal class CreateExceptionCommand : Command {
		private Item item;
		private bool isDeleted;

		public CreateExceptionCommand (
			Schedule schedule,
			Item item,
			bool isDeleted) : 
			base (schedule)
		{
			this.item = item;
			this.isDeleted = isDeleted;
		}

		/// <summary>
		/// Always returns true, so UndoManager always records it.
		/// </summary>
		protected internal override bool Execute ()
		{
			item.Recurrence.MarkException (item, isDeleted);

			return true;
		}

		protected internal override void Undo ()
		{
			item.Recurrence.RemoveException (item);
		}

		protected internal override void Redo ()
		{
			item.Recurrence.MarkException (item, isDeleted);
		}
	}
}
