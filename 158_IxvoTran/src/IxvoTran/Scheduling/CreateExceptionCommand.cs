/*
 * Undoable command that marks an item as an exception in its recurrence, passing along the
 * isDeleted flag; Undo removes that exception again and Redo repeats the same mark.
 */
namespace IxvoTran.Scheduling
{
	internal class CreateExceptionCommand : Command
	{
		Item item;
		bool isDeleted;

		public CreateExceptionCommand(Schedule schedule, Item item, bool isDeleted)
			: base(schedule)
		{
			this.item = item;
			this.isDeleted = isDeleted;
		}

		protected internal override bool Execute()
		{
			item.Recurrence.DoMarkException(item, isDeleted);
			// Execute always reports true.
			return true;
		}

		protected internal override void Undo()
		{
			item.Recurrence.RemoveException(item);
		}

		protected internal override void Redo()
		{
			item.Recurrence.DoMarkException(item, isDeleted);
		}
	}
}
