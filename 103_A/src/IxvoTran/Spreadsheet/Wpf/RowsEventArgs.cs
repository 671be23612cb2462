/*
 * Shared event data for row operations. It stores the starting index, the count and an untyped
 * auto-filter object, and passes the cell and row region sets to StyleChangedEventArgs.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class RowsEventArgs : StyleChangedEventArgs
    {
        /// <summary>
        /// Passes null for both column region arguments of the base, as this constructor takes no
        /// column regions.
        /// </summary>
        public RowsEventArgs
        (
            int index,
            int count,
            IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions,
            object originalAutoFilter
        )
            : base(oldCellRegions, newCellRegions, null, null, oldRowRegions, newRowRegions)
        {
            this.Index = index;
            this.Count = count;
            this.OriginalAutoFilter = originalAutoFilter;
        }

        public int Index { get; private set; }

        public int Count { get; private set; }

        public object OriginalAutoFilter { get; private set; }
    }
}
