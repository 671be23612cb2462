/*
 * Wraps removing one item from a schedule as an undoable command, keeping the item and its index
 * for Undo and Redo.
 */
namespace IxvoTran.Scheduling
{
    public class RemoveItemCommand : Command
    {
        public RemoveItemCommand(Schedule schedule, Item item, int index)
            : base(schedule)
        {
            _item = item;
            _index = index;
        }

        protected internal override bool Execute()
        {
            Schedule.RemoveItem(_item, _index);
            return true;
        }

        /// <summary>
        /// Reinserts the item at its saved index, so Redo can remove it again with the same
        /// arguments.
        /// </summary>
        protected internal override void Undo()
        {
            Schedule.InsertItem(_item, _index);
        }

        protected internal override void Redo()
        {
            Schedule.RemoveItem(_item, _index);
        }

        Item _item;
        int _index;
    }
}
