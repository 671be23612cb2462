namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A data point of a series with its index in the series.
	/// </summary>
	internal class Vertex
	{
		public int Index;
		public double X;
		public double Y;
	}
}
