using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a command that clears an undoable collection.
	/// </summary>
	public class ResetCollectionCommand<T> : Command
	{
		/// <summary>
		/// Initializes a new instance of the ResetCollectionCommand class.
		/// </summary>
		public ResetCollectionCommand(Workbook workbook, UndoableCollection<T>
			collection)
			: base(workbook)
		{
			if (collection == null)
				throw new ArgumentException(CoreStrings.ArgumentNull_collection);
			targetCollection = collection;
			// Snapshot taken here, before Execute clears the collection; undo restores exactly
			// these items.
			savedItems = new System.Collections.Generic.List<T>(collection);
		}

		UndoableCollection<T> targetCollection;
		System.Collections.Generic.List<T> savedItems;

		protected internal override bool Execute()
		{
			targetCollection.DoClear();
			return true;
		}

		protected internal override void Undo()
		{
			// Inserting at index 0 into the emptied collection brings the items back in their
			// saved order.
			targetCollection.DoAddRange(0, savedItems);
		}

		protected internal override void Redo()
		{
			targetCollection.DoClear();
		}
	}
}
