namespace IxvoTran.Charting
{
	/// <summary>
	/// Displays text labels along groups of chart elements.
	/// </summary>
	public enum Alignment
	/// <exclude/>
	{
		/// <summary>
		/// Use to align labels from left to right.
		/// </summary>
		Begin,
		
		/// <summary>
		/// Use to align labels from the center.
		/// </summary>
		Center,
		
		/// <summary>
		/// Use to align labels from right to left.
		/// </summary>
		End
	}
}
