/*
 * Event data for moving a block of columns. Index, count, the cell and column region sets and the
 * auto-filter object go to the ColumnsEventArgs constructor, and this class adds the target plus
 * four lists of paired data. The lists are kept by reference, so a caller that changes a list
 * after raising the event also changes what handlers see. All properties added here have private
 * setters and are assigned only in the constructor.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    internal class ColumnsMovedEventArgs : ColumnsEventArgs
    {
        public ColumnsMovedEventArgs
        (
            int index,
            int count,
            int target,
            System.Collections.Generic.List<Pair<CellStorage, object>> originalCellData,
            System.Collections.Generic.List<Pair<InteractiveObject, object>> originalObjectData,
            System.Collections.Generic.List<Pair<CellRange, CellRef>> originalMergedCellData,
            System.Collections.Generic.List<Pair<NamedRange, CellRef>> originalNamedRangeData,
            System.Collections.Generic.IEnumerable<PlainRegion> oldCellRegions, System.Collections.Generic.IEnumerable<PlainRegion> newCellRegions,
            System.Collections.Generic.IEnumerable<PlainRegion> oldColumnRegions, System.Collections.Generic.IEnumerable<PlainRegion> newColumnRegions,
            object originalAutoFilter
        )
            : base(index, count, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, originalAutoFilter)
        {
            // Target is stored here alone, because the base constructor receives only index and
            // count.
            this.Target = target;
            this.OriginalCellData = originalCellData;
            this.OriginalObjectData = originalObjectData;
            this.OriginalMergedCellData = originalMergedCellData;
            this.OriginalNamedRangeData = originalNamedRangeData;
        }

        public int Target { get; private set; }

        public System.Collections.Generic.List<Pair<CellStorage, object>> OriginalCellData { get; private set; }

        public System.Collections.Generic.List<Pair<InteractiveObject, object>> OriginalObjectData { get; private set; }

        public System.Collections.Generic.List<Pair<CellRange, CellRef>> OriginalMergedCellData { get; private set; }

        public System.Collections.Generic.List<Pair<NamedRange, CellRef>> OriginalNamedRangeData { get; private set; }
    }
}
