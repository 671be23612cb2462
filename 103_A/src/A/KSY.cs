namespace A
{
	using System;
	using System.Collections.Generic;

	/// <summary>Contains information about operations that change the cell, column and row regions.</summary>
	internal class KSY : EventArgs
	{
		/// <summary>The list of cell regions before the operation.</summary>
		private IEnumerable<SKY> oldCellRegions;

		/// <summary>The list of cell regions after the operation.</summary>
		private IEnumerable<SKY> newCellRegions;

		/// <summary>The list of column regions before the operation.</summary>
		private IEnumerable<SKY> oldColumnRegions;

		/// <summary>The list of column regions after the operation.</summary>
		private IEnumerable<SKY> newColumnRegions;

		/// <summary>The list of row regions before the operation.</summary>
		private IEnumerable<SKY> oldRowRegions;

		/// <summary>The list of row regions after the operation.</summary>
		private IEnumerable<SKY> newRowRegions;

		/// <summary>Gets the list of cell regions before the operation.</summary>
		public IEnumerable<SKY> OldCellRegions
		{
			get
			{
				return oldCellRegions;
			}
			private set
			{
				oldCellRegions = value;
			}
		}

		/// <summary>Gets the list of cell regions after the operation.</summary>
		public IEnumerable<SKY> NewCellRegions
		{
			get
			{
				return newCellRegions;
			}
			private set
			{
				newCellRegions = value;
			}
		}

		/// <summary>Gets the list of column regions before the operation.</summary>
		public IEnumerable<SKY> OldColumnRegions
		{
			get
			{
				return oldColumnRegions;
			}
			private set
			{
				oldColumnRegions = value;
			}
		}

		/// <summary>Gets the list of column regions after the operation.</summary>
		public IEnumerable<SKY> NewColumnRegions
		{
			get
			{
				return newColumnRegions;
			}
			private set
			{
				newColumnRegions = value;
			}
		}

		/// <summary>Gets the list of row regions before the operation.</summary>
		public IEnumerable<SKY> OldRowRegions
		{
			get
			{
				return oldRowRegions;
			}
			private set
			{
				oldRowRegions = value;
			}
		}

		/// <summary>Gets the list of row regions after the operation.</summary>
		public IEnumerable<SKY> NewRowRegions
		{
			get
			{
				return newRowRegions;
			}
			private set
			{
				newRowRegions = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.KSY" /> class for this event raiser with the provided arguments.
		/// </summary>
		public KSY(IEnumerable<SKY> oldCellRegions, IEnumerable<SKY> newCellRegions, IEnumerable<SKY> oldColumnRegions, IEnumerable<SKY> newColumnRegions, IEnumerable<SKY> oldRowRegions, IEnumerable<SKY> newRowRegions)
		{
			// The regions before the operation are kept so undo can restore the layout. Any pair
			// may be null; for example, copy events always pass null for the column and row
			// regions.
			OldCellRegions = oldCellRegions;
			// The regions after the operation, stored by reference.
			NewCellRegions = newCellRegions;
			// Column regions before the operation. Delete and insert events set this through their
			// own base class.
			OldColumnRegions = oldColumnRegions;
			// Column regions after the operation.
			NewColumnRegions = newColumnRegions;
			// Row regions before the operation. These are null for copy events.
			OldRowRegions = oldRowRegions;
			// Row regions after the operation. Nothing here checks that they match the old regions
			// in count or shape.
			NewRowRegions = newRowRegions;
		}
	}
}
