/*
 * Holds the style regions before and after a change for cells, columns and rows. Worksheet's
 * raisers fill only the pair that applies and pass null for the rest, so handlers must test each
 * pair for null.
 */
namespace IxvoTran.Spreadsheet
{
	using System.Collections.Generic;

	internal class StyleChangedEventArgs : System.EventArgs
	{
		public StyleChangedEventArgs(
			IEnumerable<PlainRegion> oldCellRegions,
			IEnumerable<PlainRegion> newCellRegions,
			IEnumerable<PlainRegion> oldColumnRegions,
			IEnumerable<PlainRegion> newColumnRegions,
			IEnumerable<PlainRegion> oldRowRegions,
			IEnumerable<PlainRegion> newRowRegions)
		{
			this.OldCellRegions = oldCellRegions;
			this.NewCellRegions = newCellRegions;
			this.OldColumnRegions = oldColumnRegions;
			this.NewColumnRegions = newColumnRegions;
			this.OldRowRegions = oldRowRegions;
			this.NewRowRegions = newRowRegions;
		}

		/// <summary>
		/// Set only by the constructor; the collections are kept as the references the raiser
		/// passed.
		/// </summary>
		public IEnumerable<PlainRegion> OldCellRegions { get; private set; }

		public IEnumerable<PlainRegion> NewCellRegions { get; private set; }

		public IEnumerable<PlainRegion> OldColumnRegions { get; private set; }

		public IEnumerable<PlainRegion> NewColumnRegions { get; private set; }

		public IEnumerable<PlainRegion> OldRowRegions { get; private set; }

		public IEnumerable<PlainRegion> NewRowRegions { get; private set; }
	}
}
