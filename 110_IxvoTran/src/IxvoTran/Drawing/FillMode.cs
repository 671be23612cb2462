namespace IxvoTran.Drawing
{
	/// <summary>
	/// Describes how to fill the areas contained in a graphics path.
	/// </summary>
	public enum FillMode
	{
		/// <summary>
		/// Alternate fills by even-odd crossings; Winding also fills overlapping inner areas.
		/// </summary>
		Alternate = 0,
		Winding = 1
	}
}
