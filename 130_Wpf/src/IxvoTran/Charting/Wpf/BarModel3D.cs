namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// The model of which each bar of a 3D bar chart is built.
	/// </summary>
	public enum BarModel3D
	{
		Bar,
		Cylinder
	}
}
