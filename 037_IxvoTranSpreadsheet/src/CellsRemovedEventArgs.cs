/*
 * Bundles the data of a cell removal: the CellRef and ShiftDirection, the deleted cells, and lists
 * of earlier cell, object, merged-range, named-range and annotation data. All six old and new
 * region sequences go to the base constructor in cell, column, row order. It holds the same data
 * lists as CellsMovedEventArgs, but it forwards column and row regions instead of null.
 */
namespace IxvoTran.Spreadsheet
{
	using System.Collections.Generic;

	internal class CellsRemovedEventArgs : StyleChangedEventArgs
	{
		public CellsRemovedEventArgs(
			CellRef cellRef,
			ShiftDirection direction,
			IEnumerable<CellStorage> deletedCells,
			List<Pair<CellStorage, object>> originalCellData,
			List<Pair<InteractiveObject, object>> originalObjectData,
			List<Pair<CellRange, CellRef>> originalMergedCellData,
			List<Pair<int, CellRange>> deletedMergedCellData,
			List<Pair<NamedRange, CellRef>> originalNamedRangeData,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions,
			List<CellAnnotation> oldAnnotations)
			: base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
		{
			// Values are stored as given, with no null checks, so handlers must cope with null
			// lists.
			this.CellRef = cellRef;
			this.Direction = direction;
			this.DeletedCells = deletedCells;
			this.OriginalCellData = originalCellData;
			this.OriginalObjectData = originalObjectData;
			this.OriginalMergedCellData = originalMergedCellData;
			this.DeletedMergedCellData = deletedMergedCellData;
			this.OriginalNamedRangeData = originalNamedRangeData;
			this.OldAnnotations = oldAnnotations;
		}

		public CellRef CellRef { get; private set; }

		/// <summary>
		/// Removal events carry a ShiftDirection, while insertion events carry a PushDirection.
		/// </summary>
		public ShiftDirection Direction { get; private set; }

		public IEnumerable<CellStorage> DeletedCells { get; private set; }

		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }

		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }

		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }

		public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }

		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }

		public List<CellAnnotation> OldAnnotations { get; private set; }
	}
}
