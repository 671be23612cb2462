namespace A
{
	using System.Collections.Generic;
	using IxvoTran.Spreadsheet.Wpf;

	/// <summary>Contains information about a copy operation.</summary>
	internal class CopyOperationEventArgs : KSY
	{
		/// <summary>The column of the first cell of the copied range.</summary>
		private int sourceColumn;

		/// <summary>The row of the first cell of the copied region.</summary>
		private int sourceRow;

		/// <summary>The width of the copied region.</summary>
		private int width;

		/// <summary>The height of the copied region.</summary>
		private int height;

		/// <summary>The column of the target location of the data.</summary>
		private int targetColumn;

		/// <summary>The row of the target location of the data.</summary>
		private int targetRow;

		/// <summary>The list containing the cell data before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData;

		/// <summary>The list of deleted cells after the operation.</summary>
		private IEnumerable<ZAC> deletedCells;

		/// <summary>The list containing the object data before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData;

		/// <summary>The list containing the merged cell data before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData;

		/// <summary>The list containing the merged cell data after the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData;

		/// <summary>The list containing the named range data before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData;

		/// <summary>The list containing the annotations before the operation.</summary>
		private List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations;

		/// <summary>Gets the index of the first column of the copied region.</summary>
		public int SourceColumn
		{
			get
			{
				return sourceColumn;
			}
			private set
			{
				sourceColumn = value;
			}
		}

		/// <summary>Gets the index of the first row of the copied region.</summary>
		public int SourceRow
		{
			get
			{
				return sourceRow;
			}
			private set
			{
				sourceRow = value;
			}
		}

		/// <summary>Gets the width of the copied region.</summary>
		public int Width
		{
			get
			{
				return width;
			}
			private set
			{
				width = value;
			}
		}

		/// <summary>Gets the height of the copied region.</summary>
		public int Height
		{
			get
			{
				return height;
			}
			private set
			{
				height = value;
			}
		}

		/// <summary>Gets the column of the target location of the data.</summary>
		public int TargetColumn
		{
			get
			{
				return targetColumn;
			}
			private set
			{
				targetColumn = value;
			}
		}

		/// <summary>Gets the row of the target location of the data.</summary>
		public int TargetRow
		{
			get
			{
				return targetRow;
			}
			private set
			{
				targetRow = value;
			}
		}

		/// <summary>Gets the list containing the cell data before the operation.</summary>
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

		/// <summary>Gets the list of deleted cells after the operation.</summary>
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

		/// <summary>Gets the list containing the object data before the operation.</summary>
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

		/// <summary>Gets the list containing the merged cell data before the operation.</summary>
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

		/// <summary>Gets the list containing merged cell data after the operation.</summary>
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

		/// <summary>Gets the list containing the named range data before the operation.</summary>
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

		/// <summary>Gets the list containing annotations before the operation.</summary>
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
		/// Initializes a new instance of the <see cref="T:A.CopyOperationEventArgs" /> class for this event raiser with the provided arguments.
		/// </summary>
		public CopyOperationEventArgs(int sourceColumn, int sourceRow, int width, int height, int targetColumn, int targetRow, List<IxvoTran.Spreadsheet.Wpf.Pair<ZAC, object>> originalCellData, IEnumerable<ZAC> deletedCells, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.InteractiveObject, object>> originalObjectData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.CellRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<int, IxvoTran.Spreadsheet.Wpf.CellRange>> deletedMergedCellData, List<IxvoTran.Spreadsheet.Wpf.Pair<IxvoTran.Spreadsheet.Wpf.NamedRange, IxvoTran.Spreadsheet.Wpf.CellRef>> originalNamedRangeData, HashSet<SKY> oldCellRegions, HashSet<SKY> newCellRegions, List<IxvoTran.Spreadsheet.Wpf.CellAnnotation> oldAnnotations)
			: base(oldCellRegions, newCellRegions, null, null, null, null)
		{
			// This is the top-left column of the copied block. The block spans SourceColumn to
			// SourceColumn + Width - 1; for example, column 2 with width 3 covers columns 2 to 4.
			SourceColumn = sourceColumn;
			// This is the top-left row of the source block. With Height it spans SourceRow to
			// SourceRow + Height - 1.
			SourceRow = sourceRow;
			// Width is stored as given. Zero or a negative value is not rejected here.
			Width = width;
			// Height is stored as given, with no validation.
			Height = height;
			// This is the top-left column of the destination. With the same Width, a target column
			// of 5 and width 3 covers columns 5 to 7.
			TargetColumn = targetColumn;
			// This is the top-left row of the destination. It reuses the source Height.
			TargetRow = targetRow;
			// These are the values at the destination before the copy overwrote them. Undo
			// restores them.
			OriginalCellData = originalCellData;
			// These are the cells removed by the copy, kept so undo can recreate them.
			DeletedCells = deletedCells;
			// Each pair holds an object and its state before the copy.
			OriginalObjectData = originalObjectData;
			// Merged ranges paired with the references they had before the copy.
			OriginalMergedCellData = originalMergedCellData;
			// Each pair holds an int key and a merged range recorded after the copy.
			DeletedMergedCellData = deletedMergedCellData;
			// Named ranges paired with their references before the copy.
			OriginalNamedRangeData = originalNamedRangeData;
			// These are the notes that existed before the copy. Only cell regions are passed to
			// the base, so the column and row region properties are always null for a copy.
			OldAnnotations = oldAnnotations;
		}
	}
}
