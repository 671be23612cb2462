using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Moves an item to another position in an arbitrary undoable spreadsheet collection.
	/// </summary>
	public class MoveItemCommand<T> : Command
	{
		UndoableCollection<T> col;
		int fromIndex,
			toIndex;
		T item;


		/// <summary>
		/// Initializes a new instance of the MoveItemCommand class.
		/// </summary>
		/// <param name="workbook">The owning Workbook object</param>
		/// <param name="collection">An undoable collection</param>
		/// <param name="fromIndex">The item's initial position</param>
		/// <param name="toIndex">The item's destination position.</param>
		/// <param name="item">The item to be moved around.</param>
		public MoveItemCommand(Workbook workbook, UndoableCollection<T> collection, int fromIndex, int toIndex, T item)
			: base(workbook)
		{
			// Only the collection is checked; indices and item are stored as given.
			if (collection == null)
				throw new ArgumentException("Argument 'collection' cannot be null.");

			this.col = collection;
			this.fromIndex = fromIndex;
			this.toIndex = toIndex;
			this.item = item;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		protected internal override bool Execute()
		{
			col.DoMove(fromIndex, toIndex, item);
			// Execute always reports success.
			return true;
		}

		/// <summary>
		/// Undoes the command.
		/// </summary>
		protected internal override void Undo()
		{
			// Undo swaps the indices: a move from 2 to 5 is undone by moving from 5 back to 2.
			col.DoMove(toIndex, fromIndex, item);
		}

		/// <summary>
		/// Redoes the command.
		/// </summary>
		protected internal override void Redo()
		{
			// Redo repeats Execute's move.
			col.DoMove(fromIndex, toIndex, item);
		}
	}
}
