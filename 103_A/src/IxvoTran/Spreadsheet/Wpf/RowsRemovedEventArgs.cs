/*
 * Event data for row removal, built on RowsEventArgs for index, count, region sets and the
 * auto-filter object. It also holds the deleted cell and row storage, four lists pairing cells,
 * objects, merged ranges and named ranges with values or references, a list pairing integers with
 * merged ranges, and a list of annotations. All of it is stored by reference in the constructor
 * and exposed through read-only properties.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class RowsRemovedEventArgs : RowsEventArgs
    {
        public RowsRemovedEventArgs
        (
            int index,
            int count,
            IEnumerable<CellStorage> deletedCells,
            IEnumerable<RowStorage> deletedRows,
            List<Pair<CellStorage, object>> originalCellData, List<Pair<InteractiveObject, object>> originalObjectData,
            List<Pair<CellRange, CellRef>> originalMergedCellData, List<Pair<int, CellRange>> deletedMergedCellData,
            List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
            List<CellAnnotation> oldAnnotations,
            object originalAutoFilter
        )
            : base(index, count, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, originalAutoFilter)
        {
            this.DeletedCells = deletedCells;
            this.DeletedRows = deletedRows;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.DeletedMergedCellData = deletedMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
            this.OldAnnotations = oldAnnotations;
        }

        /// <summary>
        /// Kept as the given IEnumerable; if it is a lazy query, each enumeration by a handler runs
        /// it again.
        /// </summary>
        public IEnumerable<CellStorage> DeletedCells { get; private set; }

        public IEnumerable<RowStorage> DeletedRows { get; private set; }

        public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }

        public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }

        /// <summary>
        /// Unlike OriginalMergedCellData, this list pairs an int rather than a CellRef with each
        /// CellRange.
        /// </summary>
        public List<Pair<int, CellRange>> DeletedMergedCellData { get; private set; }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }

        public List<CellAnnotation> OldAnnotations { get; private set; }
    }
}
