/*
 * Bundles the data of a cell move: a source block given by column, row, width and height, a target
 * corner, the deleted cells, and lists of earlier cell, object, merged-range, named-range and
 * annotation data. Only the old and new cell regions reach the base constructor, and its column
 * and row region slots get null. Every argument is stored by reference.
 */
namespace IxvoTran.Spreadsheet
{
	using System.Collections.Generic;

	internal class CellsMovedEventArgs : StyleChangedEventArgs
	{
		public CellsMovedEventArgs(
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
			HashSet<PlainRegion> oldCellRegions,
			HashSet<PlainRegion> newCellRegions,
			List<CellAnnotation> oldAnnotations)
			: base(oldCellRegions, newCellRegions, null, null, null, null)
		{
			// No argument is checked, so null lists or negative sizes reach handlers unchanged.
			this.SourceColumn = sourceColumn;
			this.SourceRow = sourceRow;
			this.Width = width;
			this.Height = height;
			this.TargetColumn = targetColumn;
			this.TargetRow = targetRow;
			this.OriginalCellData = originalCellData;
			this.DeletedCells = deletedCells;
			this.OriginalObjectData = originalObjectData;
			this.OriginalMergedCellData = originalMergedCellData;
			this.DeletedMergedCellData = deletedMergedCellData;
			this.OriginalNamedRangeData = originalNamedRangeData;
			this.OldAnnotations = oldAnnotations;
		}

		public int SourceColumn { get; private set; }

		public int SourceRow { get; private set; }

		public int Width { get; private set; }

		public int Height { get; private set; }

		/// <summary>
		/// No target size is stored, so a handler that needs the target's extent must reuse Width
		/// and Height.
		/// </summary>
		public int TargetColumn { get; private set; }

		public int TargetRow { get; private set; }

		public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }

		public IEnumerable<CellStorage> DeletedCells { get; private set; }

		public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }

		public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }

		/// <summary>
		/// Each deleted merged range is paired with an int, while OriginalMergedCellData pairs
		/// ranges with a CellRef.
		/// </summary>
		public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }

		public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }

		public List<CellAnnotation> OldAnnotations { get; private set; }
	}
}
