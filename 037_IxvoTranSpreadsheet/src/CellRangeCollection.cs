namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Provides read-access to the set of cell 
	/// ranges defined into worksheet.
	/// </summary>
	public class CellRangeCollection
	{
		#region Fields
		private Worksheet worksheet;
		#endregion

		/// <summary>
		/// The worksheet is set only here, because the setter is private and no other member of
		/// this class calls it.
		/// </summary>
		internal CellRangeCollection(Worksheet worksheet)
		{
			Worksheet = worksheet;
		}

		/// <summary>
		/// Gets a cell range from this collection.
		/// </summary>
		/// <param name="topLeftColumn">A value of type Column, that specifies the left column of the range.</param>
		/// <param name="topLeftRow">A value of type Row, that specifies the top row of the range.</param>
		/// <param name="bottomRightColumn">A value of type Column, that specifies the right column of the range.</param>
		/// <param name="bottomRightRow">A value of type Row, that specifies the bottom row of the range.</param>
		/// <returns>A value of type <see cref="CellRange"/>, that specifies a cell range.</returns>
		/// <remarks><para>This indexer provides read-access to the corresponding 
		/// range from this collection. </para>
		/// </remarks>
		public CellRange this[int topLeftColumn, int topLeftRow, int bottomRightColumn, int bottomRightRow]
		{
			get
			{
				// Each read builds a new CellRange, and the collection stores none, so two reads
				// with the same bounds give distinct objects.
				CellRange range = new CellRange(Worksheet, topLeftColumn, topLeftRow,
					bottomRightColumn, bottomRightRow);

				return range;
			}
		}

		/// <summary>
		/// Gets a cell range from this collection.
		/// </summary>
		/// <param name="range">A string value, that specifies a cell range.</param>
		/// <returns>A value of type <see cref="CellRange"/>, that specifies a cell range.</returns>
		/// <remarks><para>This indexer provides read-access to the corresponding 
		/// range from this collection. The <paramref name="range"/> 
		/// must be a string like <b>"A1:E5"</b>.</para>
		/// </remarks>
		public CellRange this[string range]
		{
			get
			{
				// The text is handed to CellRange as it is; this indexer neither parses nor checks
				// it.
				CellRange cr = new CellRange(Worksheet, range);

				return cr;
			}
		}

		internal CellRange this[CellRef range]
		{
			get
			{
				CellRange cr = new CellRange(Worksheet, range);

				return cr;
			}
		}

		internal Worksheet Worksheet
		{
			get { return worksheet; }
			private set { worksheet = value; }
		}
	}
}
