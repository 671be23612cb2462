namespace IxvoTran.Charting
{
	/// <summary>
	/// Determines the data format.
	/// </summary>
	public enum DataFormat
	/// <exclude/>
	{
		/// <summary>
		/// Use if the data format is unknown.
		/// </summary>
		Auto,
		
		/// <summary>
		/// Use if the data series stores <b>DateTime</b> values.
		/// </summary>
		DateTime,
		
		/// <summary>
		/// Use if the data format is numeric.
		/// </summary>
		Number
	}
}
