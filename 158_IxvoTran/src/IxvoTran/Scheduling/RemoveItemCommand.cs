using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	///	Removes an item from the schedule.
	/// </summary>
	public class RemoveItemCommand : Command
	{
        /// <summary>
        /// Initializes RemoveItemCommand.
        /// </summary>
        /// <param name="schedule">Schedule instance.</param>
        /// <param name="item">Removed item.</param>
        /// <param name="index">Index of removed element.</param>
        public RemoveItemCommand(Schedule schedule, Item item, int index)
            : base(schedule)
        {
            item_ = item;
            // The index is kept rather than recomputed, so Undo restores the original position
            // even after the item has left the collection.
            index_ = index;
        }

        /// <summary>
        /// Redoes last command operation.
        /// </summary>
        protected internal override void Redo()
        {
            Schedule.RemoveItem(item_, index_);
        }

        /// <summary>
        /// Undoes command operation.
        /// </summary>
        protected internal override void Undo()
        {
            // Reinserting at the stored index puts the item back at its original position,
            // provided the items before it are unchanged since removal.
            Schedule.AddItem(item_, index_);
        }

        /// <summary>
        /// Executes command operation.
        /// </summary>
        /// <returns>True if succesful.</returns>
        protected internal override bool Execute()
        {
            // Always reports success; Redo repeats this same removal.
            Schedule.RemoveItem(item_, index_);
            return true;
        }

        Item item_;
        int index_;
	}
}
