namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents a command for adding an item to an UndoableCollection.
	/// </summary>
	/// <typeparam name="T">Type of the items in the collection.</typeparam>
	public class AddItemCommand<T> : Command
	{
		private UndoableCollection<T> collection;
		private int index;
		private T item;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddItemCommand&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="workbook">The containing workbook.</param>
		/// <param name="collection">The collection to which the item is added.</param>
		/// <param name="index">Index of position within the collection where the item is added.</param>
		/// <param name="item">The added item.</param>
		public AddItemCommand(Workbook workbook, UndoableCollection<T> collection, int index, T item)
			: base(workbook)
		{
			if (collection == null)
				throw new System.ArgumentException("Parameter \"List\" cannot be null.");

			this.collection = collection;
			this.index = index;
			this.item = item;
		}

		/// <summary>
		/// Executes the command.
		/// </summary>
		/// <returns>
		/// true if the command is executed; otherwise, false.
		/// </returns>
		protected internal override bool Execute()
		{
			collection.DoAdd(index, item);
			return true;
		}

		/// <summary>
		/// Undoes the command.
		/// </summary>
		protected internal override void Undo()
		{
			collection.DoRemove(index, item);
		}

		/// <summary>
		/// Redoes the command.
		/// </summary>
		protected internal override void Redo()
		{
			collection.DoAdd(index, item);
		}
	}
}
