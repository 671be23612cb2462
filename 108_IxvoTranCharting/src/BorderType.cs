namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the shape of the border for the legend.
	/// </summary>
	public enum BorderType {
		/// <summary>
		/// No border is drawn.
		/// </summary>
		None = 3,

		/// <summary>
		/// Rectangular border is drawn.
		/// </summary>
		Rect = 4,
		
		/// <summary>
		/// Border with rounded corners is drawn.
		/// </summary>
		RoundedRect = 5
	}
}
