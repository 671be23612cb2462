using System.Windows.Media;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A series of a surface: the X and Y values of an axes series with a Z value (and a
	/// secondary Z value) at each point.
	/// Written for the designer metadata (IxvoTran.Charting.Wpf.Design), which names it and these
	/// properties; no part draws a surface (SurfaceChart stands in no part).
	/// </summary>
	public class SurfaceSeries : AxesSeries
	{
		public DoubleCollection ZData { get; set; } = new DoubleCollection();

		public DoubleCollection Z2Data { get; set; } = new DoubleCollection();
	}
}
