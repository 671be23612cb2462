namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The merged cell ranges of a worksheet. Adding and removing ranges can be undone.
	/// </summary>
	/// <remarks>
	/// Use <see cref="Worksheet"/>'s merge methods to merge cells; they keep the ranges from
	/// overlapping.
	/// </remarks>
	public sealed class MergedCellsCollection : UndoableCollection<CellRange>
	{
		private readonly Worksheet worksheet;

		internal MergedCellsCollection(Worksheet worksheet)
			: base(worksheet.Workbook)
		{
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Adds a merged range at the end of the collection.
		/// </summary>
		internal void Add(CellRange range)
		{
			TrackAdd(Count, range);
		}

		/// <summary>
		/// Removes the merged range at the specified index.
		/// </summary>
		internal void RemoveAt(int index)
		{
			TrackRemove(index, this[index]);
		}
	}
}
