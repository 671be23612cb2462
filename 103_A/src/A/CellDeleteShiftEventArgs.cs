namespace A
{
	using System.Collections.Generic;
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about a cell shift operation that removes cells.</summary>
	internal class CellDeleteShiftEventArgs : KSY
	{
		/// <summary>The reference of the first element that will be shifted.</summary>
		private IxvoTran.Spreadsheet.Wpf.CellRef cellRef;

		/// <summary>The direction in which the cells are shifted.</summary>
		private IxvoTran.Spreadsheet.Wpf.ShiftDirection direction;

		/// <summary>The cells that are removed during the operation.</summary>
		private IEnumerable<ZAC> deletedCells;

		/// <summary>The data for the cells before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData;

		/// <summary>The data for the objects before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;

		/// <summary>The data for the merged cells before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;

		/// <summary>The data for the merged cells after the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;

		/// <summary>The data for the named ranges before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;

		/// <summary>The annotations before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;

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
		public IxvoTran.Spreadsheet.Wpf.ShiftDirection Direction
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

		/// <summary>Gets the list of cells that were removed during the operation.</summary>
		public IEnumerable<ZAC> DeletedCells
		{
			get
			{
				return deletedCells;
			}
			private set
			{
				deletedCells = value;
			}
		}

		/// <summary>Gets the cell data before the operation.</summary>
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

		/// <summary>Gets the object data before the operation.</summary>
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

		/// <summary>Gets the merged cell data before the operation.</summary>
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

		/// <summary>Gets the merged cell data after the operation.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> DeletedMergedCellData
		{
			get
			{
				return deletedMergedCellData;
			}
			private set
			{
				deletedMergedCellData = value;
			}
		}

		/// <summary>Gets the named ranges data before the operation.</summary>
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

		/// <summary>Gets the annotations before the operation.</summary>
		public List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> OldAnnotations
		{
			get
			{
				return oldAnnotations;
			}
			private set
			{
				oldAnnotations = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellDeleteShiftEventArgs" /> class for this event raiser with the provided arguments.
		/// </summary>
		public CellDeleteShiftEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef, IxvoTran.Spreadsheet.Wpf.ShiftDirection direction, IEnumerable<ZAC> deletedCells, List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData, IEnumerable<SKY> oldCellRegions, IEnumerable<SKY> newCellRegions, IEnumerable<SKY> oldColumnRegions, IEnumerable<SKY> newColumnRegions, IEnumerable<SKY> oldRowRegions, IEnumerable<SKY> newRowRegions, List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations)
			: base(oldCellRegions, newCellRegions, oldColumnRegions, newColumnRegions, oldRowRegions, newRowRegions)
		{
			// This marks the first cell that moves. It is stored as given, with no bounds check.
			CellRef = cellRef;
			// This is a ShiftDirection. Cells are removed on the side the shift closes over, and
			// those cells are listed in DeletedCells.
			Direction = direction;
			// These are the cells removed by the shift, stored by reference. Undo needs them to
			// put the storage back.
			DeletedCells = deletedCells;
			// Each pair holds a cell and its value before the shift.
			OriginalCellData = originalCellData;
			// Each pair holds an object and its state before the shift.
			OriginalObjectData = originalObjectData;
			// Merged ranges paired with the references they had before the shift.
			OriginalMergedCellData = originalMergedCellData;
			// Each pair holds an int key and a merged range recorded after the operation. Keep the
			// pair order the same as in the delete event.
			DeletedMergedCellData = deletedMergedCellData;
			// Named ranges paired with their references before the shift.
			OriginalNamedRangeData = originalNamedRangeData;
			// The notes are captured before the shift, because the removed cells lose theirs.
			OldAnnotations = oldAnnotations;
		}
	}
}
