/*
 * Holds the data for deleting from and inserting into a sheet, plus event arguments for removed
 * cells and rows. DeleteMessage and InsertMessage both hand the workbook and sheet numbers, the
 * four formula-reference sequences and the resources object to WorkbookMessage, and keep the rest
 * in properties with private setters, so nothing outside the class can replace them after
 * construction. The collection properties hold the very collections passed in, not copies, so
 * later changes made through the caller's references show through the message.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class DeleteMessage : WorkbookMessage
	{
		/// <summary>
		/// DeletedCells and DeletedRows are typed as IEnumerable, so a deferred query passed here
		/// is not run now; it runs again each time the property is enumerated. The lists, by
		/// contrast, are concrete and shared with the caller.
		/// </summary>
		public DeleteMessage(
			int workbook,
			int sheet,
			IEnumerable<CellStorage> deletedCells,
			IEnumerable<RowStorage> deletedRows,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<FormulaReference> movedRefs,
			IEnumerable<FormulaReference> expandedRefs,
			IEnumerable<FormulaReference> shrunkRefs,
			IEnumerable<FormulaReference> contractedRefs,
			List<CellAnnotation> oldAnnotations,
			object resources)
			: base(workbook, sheet, movedRefs, expandedRefs, shrunkRefs, contractedRefs, resources)
		{
			DeletedCells = deletedCells;
			DeletedRows = deletedRows;
			OriginalCellData = originalCellData;
			OriginalObjectData = originalObjectData;
			OriginalMergedCellData = originalMergedCellData;
			DeletedMergedCellData = deletedMergedCellData;
			OriginalNamedRangeData = originalNamedRangeData;
			OldAnnotations = oldAnnotations;
		}

		public IEnumerable<CellStorage> DeletedCells { get; private set; }
		public IEnumerable<RowStorage> DeletedRows { get; private set; }
		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }
		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }
		/// <summary>
		/// Each merged range is paired with a CellRef, while DeletedMergedCellData below pairs an
		/// int with a range; the two lists use different keys and are not interchangeable.
		/// </summary>
		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }
		public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }
		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
		public List<CellAnnotation> OldAnnotations { get; private set; }
	}

	/// <summary>
	/// Compared with DeleteMessage, this carries one Target index and no deleted cells, deleted
	/// rows, deleted merges or annotations. Target is stored as given, with no range check.
	/// </summary>
	internal class InsertMessage : WorkbookMessage
	{
		public InsertMessage(
			int workbook,
			int sheet,
			int target,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<FormulaReference> movedRefs,
			IEnumerable<FormulaReference> expandedRefs,
			IEnumerable<FormulaReference> shrunkRefs,
			IEnumerable<FormulaReference> contractedRefs,
			object resources
			)
			: base(workbook, sheet, movedRefs, expandedRefs, shrunkRefs, contractedRefs, resources)
		{
			Target = target;
			OriginalCellData = originalCellData;
			OriginalObjectData = originalObjectData;
			OriginalMergedCellData = originalMergedCellData;
			OriginalNamedRangeData = originalNamedRangeData;
		}

		public int Target { get; private set; }
		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }
		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }
		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }
		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
	}

	/// <summary>
	/// Carries one cell's storage; RowRemovedEventArgs below carries a whole row's cells as a
	/// sequence.
	/// </summary>
	internal class CellRemovedEventArgs : EventArgs
	{
		public CellRemovedEventArgs(CellStorage cellStorage)
		{
			CellStorage = cellStorage;
		}

		public CellStorage CellStorage { get; private set; }
	}

	internal class RowRemovedEventArgs : EventArgs
	{
		/// <summary>
		/// The sequence is stored unevaluated, so a deferred query is enumerated only when a
		/// handler reads Cells.
		/// </summary>
		public RowRemovedEventArgs(IEnumerable<CellStorage> cells)
		{
			Cells = cells;
		}

		public IEnumerable<CellStorage> Cells { get; private set; }
	}
}
