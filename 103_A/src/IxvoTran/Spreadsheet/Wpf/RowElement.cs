/*
 * Stores a row index, the column span it covers (FromColumn to ToColumn) and a row height, as
 * plain settable values.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
	internal class RowElement : VisualElement
	{
		public RowElement()
		{
		}

		public int Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		/// <summary>
		/// The setters do not check their values, so nothing here keeps FromColumn at or below
		/// ToColumn.
		/// </summary>
		public int FromColumn
		{
			get { return this.fromColumn; }
			set { this.fromColumn = value; }
		}

		public int ToColumn
		{
			get { return this.toColumn; }
			set { this.toColumn = value; }
		}

		public int RowHeight
		{
			get { return this.rowHeight; }
			set { this.rowHeight = value; }
		}

		private int row;
		private int fromColumn;
		private int toColumn;

		private int rowHeight;
	}
}
