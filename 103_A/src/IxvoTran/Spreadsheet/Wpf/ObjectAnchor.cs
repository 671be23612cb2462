namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies how a worksheet object changes when its position changes.
	/// </summary>
	public enum ObjectAnchor
	{
		/// <summary>
		/// The object stays constantly in the page.
		/// </summary>
		ToPage,

		/// <summary>
		/// The object is anchored to a particular cell.
		/// </summary>
		ToCell
	}

    /// <summary>
    /// Specifies the position of the anchor cell of a worksheet object.
    /// </summary>
    public enum ObjectAnchorPosition
    {
        /// <summary>
        /// The object is anchored to its top-left corner.
        /// </summary>
        TopLeft,

        /// <summary>
        /// The object is anchored to its top-right corner.
        /// </summary>
        TopRight,

        /// <summary>
        /// The object is anchored to its bottom-left corner.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// The object is anchored to its bottom-right corner.
        /// </summary>
        BottomRight
    }

}
