using System.Windows;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// A bar's rectangle in data space: Top is the upper value and Height extends downward from it.
	/// </summary>
	internal class CRect
	{
		public double Left;
		public double Top;
		public double Width;
		public double Height;

		public Point TopLeft => new Point(Left, Top);
		public Point TopRight => new Point(Left + Width, Top);
		public Point BottomLeft => new Point(Left, Top - Height);
		public Point BottomRight => new Point(Left + Width, Top - Height);
	}
}
