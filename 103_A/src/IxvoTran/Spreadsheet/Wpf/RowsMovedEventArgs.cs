/*
 * Row counterpart of ColumnsMovedEventArgs. Index, count, the cell and row region sets and the
 * auto-filter object go through RowsEventArgs, so the column region sets of StyleChangedEventArgs
 * stay null. The target index and four lists pairing cells, objects, merged ranges and named
 * ranges with values or references are kept as given, without copying.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class RowsMovedEventArgs : RowsEventArgs
    {
        public RowsMovedEventArgs
        (
            int index,
            int count,
            int target,
            List<Pair<CellStorage, object>> originalCellData, List<Pair<InteractiveObject, object>> originalObjectData,
            List<Pair<CellRange, CellRef>> originalMergedCellData, List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
            object originalAutoFilter
        )
            : base(index, count, oldCellRegions, newCellRegions, oldRowRegions, newRowRegions, originalAutoFilter)
        {
            // Target is kept separately from Index; together with Count the two describe the move.
            this.Target = target;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
        }

        public int Target { get; private set; }

        public List<Pair<CellStorage, object>> OriginalCellData { get; private set; }

        public List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }

        public List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }

        public List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
    }
}
