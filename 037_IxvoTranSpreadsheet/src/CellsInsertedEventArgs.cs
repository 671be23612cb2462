/*
 * Adds the CellRef and PushDirection of an insertion to the style-change event data. The six old
 * and new region sequences go to the base constructor in cell, column, row order.
 */
namespace IxvoTran.Spreadsheet
{
	using System.Collections.Generic;

	internal class CellsInsertedEventArgs : StyleChangedEventArgs
	{
		public CellsInsertedEventArgs(
			CellRef cellRef,
			PushDirection direction,
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions)
			: base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
		{
			// Both values are set only here, and the private setters keep them fixed for every
			// handler.
			this.CellRef = cellRef;
			this.Direction = direction;
		}

		public CellRef CellRef { get; private set; }

		public PushDirection Direction { get; private set; }
	}
}
