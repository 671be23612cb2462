namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the layout and dimensions of the bars.
	/// </summary>
	public enum BarType
	/// <exclude/>
	{
		/// <summary>
		/// Sets two-dimensional clustered bars.
		/// </summary>
		Clustered2D = 3,
		
		/// <summary>
		/// Sets three-dimensional clustered bars.
		/// </summary>
		Clustered3D = 4,
		
		/// <summary>
		/// Sets two dimensional bars.
		/// </summary>
		Groups2D = 5,
		
		/// <summary>
		/// Sets three-dimensional bars.
		/// </summary>
		Groups3D = 6,
		
		/// <summary>
		/// Sets two-dimensional bars.
		/// </summary>
		Single2D = 7,
		
		/// <summary>
		/// Sets three-dimensional bars.
		/// </summary>
		Single3D = 8
	}
}
