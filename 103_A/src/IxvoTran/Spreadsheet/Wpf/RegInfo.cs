namespace IxvoTran.Spreadsheet.Wpf
{
	using System;

	/// <summary>
	/// Implements metadata of the RowInfo and ColInfo.
	/// </summary>
	internal class RegInfo
	{
		/// <summary>
		/// Initializes a new instance of RegInfo class.
		/// </summary>
		public RegInfo()
		{
		}

		/// <summary>
		/// Return a string representation of this metadata.
		/// </summary>
		public override string ToString()
		{
			// The format text comes from the SR resource table, so its wording and placeholder
			// order are set there; Min fills the first slot and Max the second.
			return String.Format(SR.Format(SR.StringID8182), Min, Max);
		}

		/// <summary>
		/// Plain fields with no checks: nothing here keeps Min at or below Max, or Repeat positive,
		/// so callers must keep those rules.
		/// </summary>
		int min, max;
		/// <summary>
		/// Style stays null until assigned.
		/// </summary>
		IStyle style;
		int repeat;
		bool isCollapsed;

		/// <summary>
		/// Gets or sets the minimum row or column index.
		/// </summary>
		public int Min
		{
			get { return min; }
			set { min = value; }
		}

		/// <summary>
		/// Gets or sets the maximum row or column index.
		/// </summary>
		public int Max
		{
			get { return max; }
			set { max = value; }
		}

		/// <summary>
		/// Gets the style associated with this metadata.
		/// </summary>
		public IStyle Style
		{
			get { return style; }
			set { style = value; }
		}

		/// <summary>
		/// Gets or sets the metadata repeat count.
		/// </summary>
		public int Repeat
		{
			get { return repeat; }
			set { repeat = value; }
		}

		/// <summary>
		/// Gets or sets whether the metadata is collapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set { isCollapsed = value; }
		}
	}
}
