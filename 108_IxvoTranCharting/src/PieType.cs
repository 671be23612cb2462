namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the layout and shape of the pie-type charts.
	/// </summary>
	public enum PieType
	/// <exclude/>
	{
		/// <summary>
		/// Displays a two-dimensional doughnut-type chart.
		/// </summary>
		Doughnut2D,
		
		/// <summary>
		/// Displays a three-dimensional doughnut-type chart.
		/// </summary>
		Doughnut3D,
		
		/// <summary>
		/// Displays a two-dimensional pie-type chart.
		/// </summary>
		Pie2D,
		
		/// <summary>
		/// Displays a three-dimensional pie-type chart.
		/// </summary>
		Pie3D
	}
}
