namespace A
{
	using System.Collections.Generic;
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about a delete operation.</summary>
	internal class DeleteOperationEventArgs : EYY
	{
		/// <summary>The list of deleted cells.</summary>
		private IEnumerable<ZAC> deletedCells;

		/// <summary>The list of deleted rows.</summary>
		private IEnumerable<XKY> deletedRows;

		/// <summary>The cell data before deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData;

		/// <summary>The object data before deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;

		/// <summary>The merged cell data before deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;

		/// <summary>The merged cell data after deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;

		/// <summary>The named range data before deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;

		/// <summary>The annotations before deletion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;

		/// <summary>Gets the list of deleted cells.</summary>
		public IEnumerable<ZAC> DeletedCells
		{
			get
			{
				// This returns the same sequence that was passed in. If it is a deferred query,
				// reading it twice can give different results.
				return deletedCells;
			}
			private set
			{
				deletedCells = value;
			}
		}

		/// <summary>Gets the list of removed rows.</summary>
		public IEnumerable<XKY> DeletedRows
		{
			get
			{
				return deletedRows;
			}
			private set
			{
				deletedRows = value;
			}
		}

		/// <summary>Gets the cell data before deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> OriginalCellData
		{
			get
			{
				return originalCellData;
			}
			private set
			{
				originalCellData = value;
			}
		}

		/// <summary>Gets the object data before deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
		{
			get
			{
				return originalObjectData;
			}
			private set
			{
				originalObjectData = value;
			}
		}

		/// <summary>Gets the merged cell data before deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
		{
			get
			{
				return originalMergedCellData;
			}
			private set
			{
				originalMergedCellData = value;
			}
		}

		/// <summary>Gets the merged cell data after deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> DeletedMergedCellData
		{
			get
			{
				return deletedMergedCellData;
			}
			private set
			{
				deletedMergedCellData = value;
			}
		}

		/// <summary>Gets the named ranges data before deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
		{
			get
			{
				return originalNamedRangeData;
			}
			private set
			{
				originalNamedRangeData = value;
			}
		}

		/// <summary>Gets the annotations before deletion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> OldAnnotations
		{
			get
			{
				return oldAnnotations;
			}
			private set
			{
				oldAnnotations = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.DeleteOperationEventArgs" /> class for this event raiser.
		/// </summary>
		public DeleteOperationEventArgs(int sourceColumn, int sourceRow, IEnumerable<ZAC> deletedCells, IEnumerable<XKY> deletedRows, List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedCellRangeData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData, IEnumerable<SKY> oldCellRegions, IEnumerable<SKY> newCellRegions, IEnumerable<SKY> oldColumnRegions, IEnumerable<SKY> newColumnRegions, List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations, object source)
			: base(sourceColumn, sourceRow, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, source)
		{
			// The reference is stored as given, with no copy and no null check. Later changes to
			// the caller's collection show through this property. A lazy sequence is evaluated
			// each time it is read.
			DeletedCells = deletedCells;
			// Rows are kept apart from the cells so that undo can restore both. This may be null
			// or empty; nothing here checks either.
			DeletedRows = deletedRows;
			// Each pair holds a cell and the value it had before the deletion. Restoring these
			// values is what undo relies on.
			OriginalCellData = originalCellData;
			// Each pair holds an object and its prior state. The list is shared with the caller,
			// not copied.
			OriginalObjectData = originalObjectData;
			// Each pair holds a merged range and a cell reference taken before the deletion.
			OriginalMergedCellData = originalMergedCellData;
			// The constructor parameter is named deletedCellRangeData, but it feeds
			// DeletedMergedCellData. Keep the two matched if either one is renamed.
			DeletedMergedCellData = deletedCellRangeData;
			// Each pair holds a named range and the reference it had before the deletion, so undo
			// can move it back.
			OriginalNamedRangeData = originalNamedRangeData;
			// The notes are captured before the deletion because deleted cells lose them.
			OldAnnotations = oldAnnotations;
		}
	}
}
