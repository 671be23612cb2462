namespace A
{
	using System.Collections.Generic;
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about the column and row insert operations.</summary>
	internal class TYY : EYY
	{
		/// <summary>The index of the inserted column or row.</summary>
		private int target;

		/// <summary>The cell data before insertion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData;

		/// <summary>The object data before insertion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;

		/// <summary>The merged cell data before insertion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;

		/// <summary>The named range data before insertion.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;

		/// <summary>Gets the index of the inserted column or row.</summary>
		public int Target
		{
			get
			{
				return target;
			}
			private set
			{
				target = value;
			}
		}

		/// <summary>Gets the cell data before insertion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> OriginalCellData
		{
			get
			{
				return originalCellData;
			}
			private set
			{
				originalCellData = value;
			}
		}

		/// <summary>Gets the object data before insertion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> OriginalObjectData
		{
			get
			{
				return originalObjectData;
			}
			private set
			{
				originalObjectData = value;
			}
		}

		/// <summary>Gets the merged cell data before insertion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalMergedCellData
		{
			get
			{
				return originalMergedCellData;
			}
			private set
			{
				originalMergedCellData = value;
			}
		}

		/// <summary>Gets the named ranges data before insertion.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> OriginalNamedRangeData
		{
			get
			{
				return originalNamedRangeData;
			}
			private set
			{
				originalNamedRangeData = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.TYY" /> class for this event raiser.
		/// </summary>
		public TYY(int sourceColumn, int sourceRow, int target, List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData, IEnumerable<SKY> oldCellRegions, IEnumerable<SKY> newCellRegions, IEnumerable<SKY> oldColumnRegions, IEnumerable<SKY> newColumnRegions, object source)
			: base(sourceColumn, sourceRow, oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, source)
		{
			// This is a single index with no range check. Whether it means a column or a row
			// depends on the operation that raised the event.
			Target = target;
			// The prior cell values that undo restores. The list is stored by reference.
			OriginalCellData = originalCellData;
			// The prior object states. This list is shared with the caller.
			OriginalObjectData = originalObjectData;
			// Merged ranges paired with their references before the insertion shifted them.
			OriginalMergedCellData = originalMergedCellData;
			// Named ranges paired with their references before the insertion. Unlike a deletion,
			// an insertion records no notes or removed cells.
			OriginalNamedRangeData = originalNamedRangeData;
		}
	}
}
