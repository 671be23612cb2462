namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	/// <summary>
	/// Specifies the position of a chart legend.
	/// </summary>
	public enum LegendPosition
	{
		/// <summary>
		/// The legend is positioned at the left of the element it describes.
		/// </summary>
		Left,

		/// <summary>
		/// The legend is positioned at the top of the element it describes.
		/// </summary>
		Top,

		/// <summary>
		/// The legend is positioned at the top-right of the element it describes.
		/// </summary>
		RightUp,

		/// <summary>
		/// The legend is positioned near to the middle-right of the element it describes.
		/// </summary>
		RightMiddle,

		/// <summary>
		/// The legend is positioned at the bottom-right of the element it describes.
		/// </summary>
		RightDown,

		/// <summary>
		/// The legend is positioned at the bottom of the element it describes.
		/// </summary>
		Bottom
	}
}
