namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// One slice of a <see cref="PieChart3D"/>.
	/// </summary>
	public class PieSlice : ChartElement
	{
		public int SeriesIndex { get; set; }
		public int SliceIndex { get; set; }
		public double Value { get; set; }
		public double Percentage { get; set; }
		public double StartAngle { get; set; }
		public double Detachment { get; set; }
	}
}
