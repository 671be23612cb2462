namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Contains flags that modify the code behavior or appearance.
	/// </summary>
	public static class DevFlags
	{
		/// <summary>
		/// Indicates whether to allow spilling of arrays.
		/// </summary>
		public static bool EnableSpilledArrays = true;
	}
}
