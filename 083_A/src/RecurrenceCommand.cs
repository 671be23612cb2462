/*
 * Undoable command that marks one item as an exception in its recurrence; Execute and Redo apply
 * the same mark, while Undo removes that item's exception again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IxvoTran.Scheduling;

class RecurrenceCommand : Command
{
	Item item;
	bool state;

	public RecurrenceCommand(Schedule schedule, Item item, bool state)
		: base(schedule) {
		this.item = item;
		this.state = state;
	}
	protected internal override bool Execute() {
		item.Recurrence.MarkOccurrenceException(item, state);
		return true;
	}

	protected internal override void Undo() {
		item.Recurrence.RemoveException(item);
	}

	protected internal override void Redo() {
		item.Recurrence.MarkOccurrenceException(item, state);
	}
}
