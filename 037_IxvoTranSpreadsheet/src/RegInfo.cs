using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents information about an individual row or column.
	/// </summary>
	class RegInfo
	{
		/// <summary>
		/// Gets or sets the index of the first element.
		/// </summary>
		public int Min
		{
			get { return min; }
			set { min = value; }
		}
		private int min;

		/// <summary>
		/// Gets or sets the index of the last element.
		/// </summary>
		public int Max
		{
			get { return max; }
			set { max = value; }
		}
		/// <summary>
		/// Nothing keeps Max at or above Min, and both start at 0 on a new instance.
		/// </summary>
		private int max;

		/// <summary>
		/// Gets or sets the style applied to the row or column.
		/// </summary>
		public IStyle Style
		{
			get { return style; }
			set { style = value; }
		}
		/// <summary>
		/// Stays null until set, since the constructor assigns nothing.
		/// </summary>
		private IStyle style;

		/// <summary>
		/// Gets or sets the number of times the row or column is replicated.
		/// </summary>
		public int Repeat
		{
			get { return repeat; }
			set { repeat = value; }
		}
		/// <summary>
		/// Starts at 0, and the setter accepts any value, including negative ones.
		/// </summary>
		private int repeat;

		/// <summary>
		/// Gets or sets a value indicating if the row or column is collapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}
		private bool isCollapsed;

		/// <summary>
		/// Initializes a new instance of the RegInfo class.
		/// </summary>
		public RegInfo()
		{
		}

		/// <summary>
		/// Returns a string representation of this object instance.
		/// </summary>
		public override string ToString()
		{
			// Only the index range is shown, so entries that differ in Style, Repeat or
			// IsCollapsed print alike; Min 3 and Max 7 give "Range 3 to 7".
			return string.Format("Range {0} to {1}", Min, Max);
		}
	}
}
