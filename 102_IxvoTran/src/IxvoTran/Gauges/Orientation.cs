namespace IxvoTran.Gauges
{
	/// <summary>
	/// Specifies the direction in which a linear gauge and its scales run.
	/// </summary>
	public enum Orientation
	{
		/// <summary>
		/// Values grow from left to right.
		/// </summary>
		Horizontal,

		/// <summary>
		/// Values grow from bottom to top.
		/// </summary>
		Vertical
	}
}
