using System.Windows;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// One bubble of a <see cref="BubbleSeries"/>.
	/// </summary>
	public class Bubble : ChartElement
	{
		/// <summary>
		/// Gets or sets the bubble's centre in plot coordinates.
		/// </summary>
		public Point Point { get; set; }

		/// <summary>
		/// Gets or sets the data values the bubble shows.
		/// </summary>
		public Point Value { get; set; }

		public int SeriesIndex { get; set; }
		public int XDataIndex { get; set; }
		public int YDataIndex { get; set; }
		public double Diameter { get; set; }

		/// <summary>
		/// Creates the bubble's circle; the caller places it so that its centre is at Point.
		/// </summary>
		public override Shape CreateShape()
		{
			return ApplyAppearance(new Ellipse { Width = Diameter, Height = Diameter });
		}
	}
}
