namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The effect applied to the models of a 3D chart.
	/// </summary>
	public enum ChartEffect3D
	{
		None,
		ShaderEffect
	}
}
