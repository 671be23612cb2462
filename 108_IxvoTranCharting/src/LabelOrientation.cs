namespace IxvoTran.Charting
{
	/// <summary>
	/// Use this enum to describe the orientation of labels. 
	/// </summary>
	public enum LabelOrientation
	/// <exclude/>
	{
		/// <summary>
		/// Labels are stacked next to each other
		/// and are written next to each other.
		/// </summary>
		BottomToTop,
		
		/// <summary>
		/// Labels are stacked underneath each other
		/// and are written underneath each other.
		/// </summary>
		InColumn,
		
		/// <summary>
		/// Labels are stacked next to each other
		/// and are written underneath each other.
		/// </summary>
		InRow,
		
		/// <summary>
		/// Labels are stacked underneath each other, and
		/// are written next to each other.
		/// </summary>
		TopToBottom
	}
}
