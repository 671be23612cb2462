using System.Linq;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents a command that adds an <see cref="Item"/> to the calendar.
	/// </summary>
	/// <seealso cref="RemoveItemCommand"/>
	public class AddItemCommand : Command
	{
		/// <summary>
		/// Initializes a new instance with specified schedule add item index.
		/// </summary>
		/// <param name="schedule">The <see cref="Schedule"/> whose Undo/Redo list will own this command.</param>
		/// <param name="item">The <see cref="Item" /> which this command will add to the list of appointments with specified index.</param>
		/// <param name="index">The index of the appointment list where to be added.</param>
		/// <seealso cref="RemoveItemCommand"/>
		public AddItemCommand(Schedule schedule, Item item, int index)
			: base(schedule)
		{
			// Item and index are kept so Undo and Redo act on the same position as Execute.
			_item = item;
			_index = index;
		}

		/// <summary>
		/// Adds the <see cref="Item"/> to the Schedule.
		/// </summary>
		/// <returns>A boolean value indicating whether the command was processed.</returns>
		protected internal override bool Execute()
		{
			// Always reports success, so the command is recorded whatever InsertItem does.
			Schedule.InsertItem(_item, _index);
			return true;
		}

		/// <summary>
		/// Reverses the effect from the Execute command.
		/// Removes the Item from the Schedule.
		/// </summary>
		protected internal override void Undo()
		{
			// Passes the same item and index given at construction.
			Schedule.RemoveItem(_item, _index);
		}

		/// <summary>
		/// Redoes the command by adding the Item to the Schedule.
		/// </summary>
		protected internal override void Redo()
		{
			// Redo repeats the same call as Execute.
			Schedule.InsertItem(_item, _index);
		}

		private Item _item;
		private int _index;
	}
}
