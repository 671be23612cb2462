namespace IxvoTran.Charting
{
	/// <summary>
	/// Use these constants to set the number format of 
	/// data labels and axis labels in a chart.
	/// </summary>
	public enum NumberFormat
	/// <exclude/>
	{
		/// <summary>
		/// Currency format, e.g. $4.50.
		/// </summary>
		Currency,
		
		/// <summary>
		/// Fixed point format, e.g. 2.375.
		/// </summary>
		Fixed_point,

		/// <summary>
		/// Fixed point format with 0 decimal digits, e.g. 3453.
		/// </summary>
		Fixed_point_0Digits,
		
		/// <summary>
		/// Fixed point format with 6 decimal digits, e.g. 3.456342.
		/// </summary>
		Fixed_point_6Digits,
		
		/// <summary>
		/// General format.
		/// </summary>
		General,
		
		/// <summary>
		/// General format with two decimal digits, e.g. 35.58.
		/// </summary>
		General_2Digits,
		
		/// <summary>
		/// General format with 7 decimal digits, e.g. 2.8654321.
		/// </summary>
		General_7Digits,

		/// <summary>
		/// No format is applied to the label text.
		/// </summary>
		None,
		
		/// <summary>
		/// Number format, e.g. 35.67.
		/// </summary>
		Number,
		
		/// <summary>
		/// Number format with 4 decimal digits, e.g. 22.3422.
		/// </summary>
		Number_4Digits,
		
		/// <summary>
		/// Percentage format, e.g. 50.00%.
		/// </summary>
		Percent,
		
		/// <summary>
		/// Scientific format, e.g. 4.20E-001.
		/// </summary>
		Scientific,
		
		/// <summary>
		/// Scientific format with four decimal digits, e.g. 0.6774E-001.
		/// </summary>
		Scientific_4Digits,
		
		/// <summary>
		/// Scientific format with 10 four decimal digits,
		/// e.g. 0.1234567845E-0001.
		/// </summary>
		Scientific_10Digits,
	
		/// <summary>
		/// use guser defined format (IxvoTran Charting formatting rules apply here (see Format)).
		/// </summary>
		Custom

	}
}
