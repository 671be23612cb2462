namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Describes the cell text alignment style.
	/// </summary>
	public enum VerticalAlignment
	{
		/// <summary>
		/// Text alignemnt is determined by the value type. Numbers are aligned to the right, everything else is aligned to the left. 
		/// </summary>
		Default,

		/// <summary>
		/// Align to the top edge.
		/// </summary>
		Top, 

		/// <summary>
		/// Align to the middle.
		/// </summary>
		Middle,

		/// <summary>
		/// Align to the bottom edge.
		/// </summary>
		Bottom
	}
}
