using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// One candle of a <see cref="CandlestickSeries"/>, in chart coordinates: a wick from the high
	/// to the low price and a body between the open and close prices.
	/// </summary>
	public class CandleVisual : ChartElement
	{
		internal bool snapToPixel;
		internal double open;
		internal double close;
		internal double low;
		internal double high;
		internal int seriesIndex;
		internal int barIndex;
		internal double width;
		internal double height;
		internal double position;
		internal Rect layoutRect;
		internal CandleRect cRect;

		public double Width => width;

		public double Height => height;

		/// <summary>
		/// Creates the candle's path in chart coordinates, so it is placed at (0, 0).
		/// </summary>
		public override Shape CreateShape()
		{
			double center = position + width / 2;
			GeometryGroup group = new GeometryGroup();
			group.Children.Add(new LineGeometry(new Point(center, high), new Point(center, low)));
			double top = System.Math.Min(open, close);
			group.Children.Add(new RectangleGeometry(new Rect(position, top, width, System.Math.Abs(close - open))));
			Path path = new Path { Data = group, SnapsToDevicePixels = snapToPixel };
			return ApplyAppearance(path);
		}
	}
}
