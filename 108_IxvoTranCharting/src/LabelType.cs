namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the data type of data labels.
	/// </summary>
	public enum LabelType
	/// <exclude/>
	{
		/// <summary>
		/// Use to set custom text for data labels.
		/// </summary>
		CustomText,
		
		/// <summary>
		/// Use to disable displaying data values as text.
		/// </summary>
		Empty,
		
		/// <summary>
		/// Use to allow displaying data values as text.
		/// </summary>
		Data,
		
		/// <summary>
		/// Use to display data values, that are
		/// part of the overall data stored in the
		/// displayed series, as text.
		/// </summary>
		Percents
	}
}
