/*
 * Wraps marking an item as an exception to its recurrence in an undoable command. Execute and Redo
 * mark it, and Undo removes the exception.
 */
using IxvoTran.Scheduling;

internal class ItemRecurrenceCommand : Command 
{
	private Item item;
	/// <summary>
	/// Passed unchanged to every mark call.
	/// </summary>
	private bool redo;

	public ItemRecurrenceCommand(Schedule schedule, Item item, bool redo) : base(schedule)
	{
		this.item = item;
		this.redo = redo;
	}

	protected internal override bool Execute()
	{
		this.item.Recurrence.MarkOccurrenceException(this.item, this.redo);
		return true;
	}

	protected internal override void Undo()
	{
		this.item.Recurrence.RemoveException(this.item);
	}

	protected internal override void Redo()
	{
		this.item.Recurrence.MarkOccurrenceException(this.item, this.redo);
	}
}
