/*
 * Records the removal or replacement of an item in an UndoableCollection as commands: each
 * constructor stores the collection, index and items, Execute and Redo make the same Do* call, and
 * Undo makes the inverse call. Execute always reports true.
 */
using System;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Removes an item from an undoable collection.
	/// </summary>
	public class RemoveItemCommand<T> : Command
	{
		private UndoableCollection<T> collection;
		private int index;
		private T item;

		public RemoveItemCommand(Workbook workbook, UndoableCollection<T> collection, int index, T item)
			: base(workbook)
		{
			// A null collection throws ArgumentException, while index and item are stored without
			// any check.
			if (collection == null)
				throw new ArgumentException(Res.ArgumentNull_UndoableCollection);

			this.collection = collection;
			this.index = index;
			this.item = item;
		}

		protected internal override bool Execute()
		{
			collection.DoRemove(index, item);
			return true;
		}

		protected internal override void Undo()
		{
			// Puts the stored item back at its old index, undoing the removal made by Execute or
			// Redo.
			collection.DoAdd(index, item);
		}

		protected internal override void Redo()
		{
			collection.DoRemove(index, item);
		}
	}

	/// <summary>
	/// Replaces an item in an undoable collection.
	/// </summary>
	public class ReplaceItemCommand<T> : Command
	{
		private UndoableCollection<T> collection;
		private int index;
		private T item;
		private T newItem;

		public ReplaceItemCommand(Workbook workbook, UndoableCollection<T> collection, int index, T item, T newItem)
			: base(workbook)
		{
			if (collection == null)
				throw new ArgumentException(Res.ArgumentNull_UndoableCollection);

			this.collection = collection;
			this.index = index;
			this.item = item;
			this.newItem = newItem;
		}

		protected internal override bool Execute()
		{
			collection.DoReplace(index, item, newItem);
			return true;
		}

		protected internal override void Undo()
		{
			// The arguments are swapped, so newItem is replaced back by item.
			collection.DoReplace(index, newItem, item);
		}

		protected internal override void Redo()
		{
			collection.DoReplace(index, item, newItem);
		}
	}
}
