/*
 * Wraps a recurrence step on one item as an undoable command: Execute and Redo both call BF on the
 * item's Recurrence with the stored flag, and Undo calls AF.
 */
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	class ApplyRecurrenceCommand : Command
	{
		public ApplyRecurrenceCommand(Schedule schedule, Item item, bool occ)
			: base(schedule)
		{
			this.item = item;
			this.occ = occ;
		}

		protected internal override bool Execute()
		{
			item.Recurrence.BF(item, occ);
			return true;
		}

		protected internal override void Undo()
		{
			item.Recurrence.AF(item);
		}

		protected internal override void Redo()
		{
			item.Recurrence.BF(item, occ);
		}

		Item item;
		bool occ;
	}
}
