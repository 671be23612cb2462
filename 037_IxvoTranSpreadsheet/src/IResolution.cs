namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Supplies the resolution of the device that a worksheet is measured or drawn for.
	/// </summary>
	internal interface IResolution
	{
		/// <summary>
		/// Gets the horizontal resolution in dots per inch.
		/// </summary>
		double DpiX { get; }

		/// <summary>
		/// Gets the vertical resolution in dots per inch.
		/// </summary>
		double DpiY { get; }
	}
}
