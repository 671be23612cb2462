using System.Windows;
using System.Windows.Automation;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Holds the span of columns from FromColumn to ToColumn in a single row, with that row's
	/// height. The setters do no checks, so nothing here keeps FromColumn at or below ToColumn.
	/// </summary>
	internal class RowSegmentInfo : NJV
	{
		#region Fields

		private int row;
		private int fromColumn;
		private int toColumn;
		private int rowHeight;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the index of the row.
		/// </summary>
		public int Row
		{
			get { return this.row; }
			set { this.row = value; }
		}

		/// <summary>
		/// Gets an index of the first column.
		/// </summary>
		public int FromColumn
		{
			get { return this.fromColumn; }
			set { this.fromColumn = value; }
		}

		/// <summary>
		/// Gets an index of the last column.
		/// </summary>
		public int ToColumn
		{
			get { return this.toColumn; }
			set { this.toColumn = value; }
		}

		/// <summary>
		/// Gets or sets the row height.
		/// </summary>
		public int RowHeight
		{
			get { return this.rowHeight; }
			set { this.rowHeight = value; }
		}

		#endregion
	}
}
