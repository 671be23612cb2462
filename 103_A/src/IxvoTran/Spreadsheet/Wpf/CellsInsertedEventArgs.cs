/*
 * Event data for an insertion at one cell reference. The cell reference and push direction are
 * stored here, while the before and after cell, column and row region sets go unchanged to the
 * StyleChangedEventArgs constructor.
 */
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CellsInsertedEventArgs : StyleChangedEventArgs
    {
        public CellsInsertedEventArgs
        (
            CellRef cellRef, PushDirection direction,
            IEnumerable<PlainRegion> oldCellRegions, IEnumerable<PlainRegion> newCellRegions,
            IEnumerable<PlainRegion> oldColumnRegions, IEnumerable<PlainRegion> newColumnRegions,
            IEnumerable<PlainRegion> oldRowRegions, IEnumerable<PlainRegion> newRowRegions
        )
            : base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
        {
            this.CellRef = cellRef;
            this.Direction = direction;
        }

        public CellRef CellRef { get; private set; }

        public PushDirection Direction { get; private set; }
    }
}
