namespace A
{
	using System.Collections.Generic;
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about a cell push operation.</summary>
	internal class CellPushEventArgs : KSY
	{
		/// <summary>The reference of the first element that will be shifted.</summary>
		private IxvoTran.Spreadsheet.Wpf.CellRef cellRef;

		/// <summary>The direction in which the elements are shifted.</summary>
		private IxvoTran.Spreadsheet.Wpf.PushDirection direction;

		/// <summary>Gets the reference of the first element that will be shifted.</summary>
		public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
		{
			get
			{
				return cellRef;
			}
			private set
			{
				cellRef = value;
			}
		}

		/// <summary>Gets the direction in which the cells will be shifted.</summary>
		public IxvoTran.Spreadsheet.Wpf.PushDirection Direction
		{
			get
			{
				return direction;
			}
			private set
			{
				direction = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellPushEventArgs" /> class for this event raiser with the provided arguments.
		/// </summary>
		public CellPushEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef, IxvoTran.Spreadsheet.Wpf.PushDirection direction, IEnumerable<SKY> oldCellRegions, IEnumerable<SKY> newCellRegions, IEnumerable<SKY> oldColumnRegions, IEnumerable<SKY> newColumnRegions, IEnumerable<SKY> oldRowRegions, IEnumerable<SKY> newRowRegions)
			: base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
		{
			// This marks the first element that moves. The regions passed to the base constructor
			// describe the layout before and after the push.
			CellRef = cellRef;
			// A push uses PushDirection, while a shift that removes cells uses ShiftDirection. The
			// two types are not interchangeable.
			Direction = direction;
		}
	}
}
