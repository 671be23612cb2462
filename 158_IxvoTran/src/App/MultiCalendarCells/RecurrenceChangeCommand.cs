/*
 * Marks an item as an exception of its recurrence as an undoable command: Execute and Redo both
 * call AddException with the stored isDeleted flag, and Undo calls RemoveException on the same
 * item.
 */
namespace App.MultiCalendarCells
{
	internal class RecurrenceChangeCommand : IxvoTran.Scheduling.Command
	{

		public RecurrenceChangeCommand(IxvoTran.Scheduling.Schedule schedule, IxvoTran.Scheduling.Item item, bool isDeleted): base(schedule)
		{
			this.item = item;
			this.isDeleted = isDeleted;
		}

		protected internal override bool Execute()
		{
			item.Recurrence.AddException(item, isDeleted);
			return true;
		}

		protected internal override void Undo()
		{
			item.Recurrence.RemoveException(item);
		}

		protected internal override void Redo()
		{
			item.Recurrence.AddException(item, isDeleted);
		}

		private IxvoTran.Scheduling.Item item;
		private bool isDeleted;
	}
}
