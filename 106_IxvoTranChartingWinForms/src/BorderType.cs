namespace IxvoTran.Charting.WinForms
{
	/// <summary>
	/// Specifies the chart border appearance.
	/// </summary>
	public enum BorderType 
	{
		/// <summary>
		/// Border is outside the plot area, at its bounds.
		/// </summary>
		None = 3,

		/// <summary>
		/// Border is a rectangle inside the plot area.
		/// </summary>
		Rect = 4,

		/// <summary>
		/// Border is a rounded rectangle inside the plot area.
		/// </summary>
		RoundedRect = 5,
	}
}
