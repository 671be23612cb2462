/*
 * Defines three messages derived from HistoryMessage and event arguments that name a modified
 * cell. PushPullMessage and ShiftMessage pass all six formula-reference sequences to
 * HistoryMessage. BlockMoveMessage supplies only two of them and leaves the others null.
 * ShiftMessage and BlockMoveMessage also keep the deleted-cell, cell-data, object, merged-cell,
 * named-range and annotation data that DeleteMessage keeps, while PushPullMessage keeps only a
 * cell and a direction. Every property has a private setter, so all values are fixed once the
 * constructor returns.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	using System;
	using System.Collections.Generic;

	internal class PushPullMessage : HistoryMessage
	{
		/// <summary>
		/// Adds no data of its own beyond the cell and direction; all reference tracking goes to
		/// the base in the same order as the parameters.
		/// </summary>
		public PushPullMessage(CellRef cellRef, PushDirection direction,
			IEnumerable<FormulaReference> movedRefs,
			IEnumerable<FormulaReference> expandedRefs,
			IEnumerable<FormulaReference> shrunkRefs,
			IEnumerable<FormulaReference> contractedRefs,
			IEnumerable<FormulaReference> groupRefs,
			IEnumerable<FormulaReference> cleared)
			: base(movedRefs, expandedRefs, shrunkRefs, contractedRefs, groupRefs, cleared)
		{
			CellRef = cellRef;
			Direction = direction;
		}

		public CellRef CellRef { get; private set; }
		public PushDirection Direction { get; private set; }
	}

	internal class ShiftMessage : HistoryMessage
	{
		/// <summary>
		/// Combines the start cell and direction of PushPullMessage with the deleted and original
		/// data lists of DeleteMessage. DeletedCells may be a deferred sequence that is
		/// re-enumerated on each read.
		/// </summary>
		public ShiftMessage(
			CellRef cellRef,
			ShiftDirection direction,
			IEnumerable<CellStorage> deletedCells,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<FormulaReference> movedRefs,
			IEnumerable<FormulaReference> expandedRefs,
			IEnumerable<FormulaReference> shrunkRefs,
			IEnumerable<FormulaReference> contractedRefs,
			IEnumerable<FormulaReference> groupRefs,
			IEnumerable<FormulaReference> cleared,
			List<CellAnnotation> oldAnnotations)
			: base(movedRefs, expandedRefs, shrunkRefs, contractedRefs, groupRefs, cleared)
		{
			CellRef = cellRef;
			Direction = direction;
			DeletedCells = deletedCells;
			OriginalCellData = originalCellData;
			OriginalObjectData = originalObjectData;
			OriginalMergedCellData = originalMergedCellData;
			DeletedMergedCellData = deletedMergedCellData;
			OriginalNamedRangeData = originalNamedRangeData;
			OldAnnotations = oldAnnotations;
		}

		public CellRef CellRef { get; private set; }
		public ShiftDirection Direction { get; private set; }
		public IEnumerable<CellStorage> DeletedCells { get; private set; }
		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }
		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }
		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }
		public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }
		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
		public List<CellAnnotation> OldAnnotations { get; private set; }
	}

	internal class BlockMoveMessage : HistoryMessage
	{
		/// <summary>
		/// The two HashSet arguments become the first two base arguments and the remaining four
		/// base arguments are null. A HashSet is an IEnumerable, so the sets pass through
		/// unconverted and stay shared with the caller.
		/// </summary>
		public BlockMoveMessage(
			int sourceColumn,
			int sourceRow,
			int width,
			int height,
			int targetColumn,
			int targetRow,
			List<Pair<CellStorage, object>> originalCellData,
			IEnumerable<CellStorage> deletedCells,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			HashSet<FormulaReference> movedRefs,
			HashSet<FormulaReference> shrunkRefs,
			List<CellAnnotation> oldAnnotations)
			: base(movedRefs, shrunkRefs, null, null, null, null)
		{
			// The source corner, Width, Height and target corner are stored exactly as given.
			// Nothing checks that Width and Height are positive or that the rectangles fit the
			// sheet.
			SourceColumn = sourceColumn;
			SourceRow = sourceRow;
			Width = width;
			Height = height;
			TargetColumn = targetColumn;
			TargetRow = targetRow;
			OriginalCellData = originalCellData;
			DeletedCells = deletedCells;
			OriginalObjectData = originalObjectData;
			OriginalMergedCellData = originalMergedCellData;
			DeletedMergedCellData = deletedMergedCellData;
			OriginalNamedRangeData = originalNamedRangeData;
			OldAnnotations = oldAnnotations;
		}

		public int SourceColumn { get; private set; }
		public int SourceRow { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		public int TargetColumn { get; private set; }
		public int TargetRow { get; private set; }
		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }
		public IEnumerable<CellStorage> DeletedCells { get; private set; }
		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }
		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }
		public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }
		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
		public List<CellAnnotation> OldAnnotations { get; private set; }
	}

	internal class CellModifiedEventArgs : EventArgs
	{
		/// <summary>
		/// Only the cell reference is carried; handlers get no old or new value from these
		/// arguments.
		/// </summary>
		public CellModifiedEventArgs(CellRef cellRef)
		{
			CellRef = cellRef;
		}

		public CellRef CellRef { get; private set; }
	}


}
