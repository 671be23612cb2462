/*
 * Snapshots an item's state when built, so that later edits to the item can be undone and redone
 * by swapping states.
 */
using System;

namespace IxvoTran.Scheduling
{

	public class ChangeItemCommand : Command
	{

		private ItemState itemState;
		private Item theItem;

		public ChangeItemCommand(Schedule schedule, Item item)
			: base(schedule)
		{
			itemState = item.SaveState();
			theItem = item;
		}

		protected internal override bool Execute()
		{
			ItemState newState = theItem.SaveState();
			// Reports true only if the item's state now differs from the snapshot.
			return (!newState.Equals(itemState));
		}

		protected internal override void Undo()
		{
			exchangeStates();
		}

		protected internal override void Redo()
		{
			exchangeStates();
		}

		private void exchangeStates()
		{
			ItemState oldState = theItem.SaveState();
			theItem.RestoreState(itemState);
			// Keeps the replaced state, so the next Undo or Redo swaps back.
			itemState = oldState;
		}
	}
}
