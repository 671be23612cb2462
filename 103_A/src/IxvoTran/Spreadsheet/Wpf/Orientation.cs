namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the dimension in which a control is oriented.
	/// </summary>
	internal enum Orientation
	{
		/// <summary>
		/// The horizontal dimension, or the x-axis.
		/// </summary>
		Horizontal = 0,

		/// <summary>
		/// The vertical dimension, or the y-axis.
		/// </summary>
		Vertical = 1
	}
}
