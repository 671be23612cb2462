using System;
using System.Windows;
using System.Windows.Shapes;

namespace IxvoTran.Charting.Wpf
{
	/// <summary>
	/// One bar of a <see cref="BarSeries"/>, laid out in plot coordinates.
	/// </summary>
	public class Bar : ChartElement
	{
		internal double _value;
		internal int _seriesIndex;
		internal int _barIndex;
		internal double _width;
		internal double _height;
		internal double _progress;
		internal Rect _layoutRect;
		internal CRect _cRect;

		/// <summary>
		/// Gets the value the bar shows.
		/// </summary>
		public double Value => _value;

		/// <summary>
		/// Gets the index of the bar's series in the chart.
		/// </summary>
		public int SeriesIndex => _seriesIndex;

		/// <summary>
		/// Gets the index of the bar in its series.
		/// </summary>
		public int BarIndex => _barIndex;

		public double Width => _width;

		public double Height => _height;

		/// <summary>
		/// Creates the rectangle of the whole bar.
		/// </summary>
		public override Shape CreateShape()
		{
			Rectangle rect = new Rectangle { Width = _width, Height = _height };
			return ApplyAppearance(rect);
		}

		/// <summary>
		/// Creates the filled part of a bar that shows a progress between 0 and 1: the bar's length
		/// scaled by it, along X for horizontal bar types and along Y for vertical ones.
		/// </summary>
		internal Rectangle CreateProgressFilledPart(BarType barType, double progress)
		{
			bool horizontal = barType == BarType.Horizontal || barType == BarType.HorizontalOverlay ||
				barType == BarType.HorizontalStack;
			Rectangle rect = new Rectangle
			{
				Width = horizontal ? _width * progress : _width,
				Height = horizontal ? _height : _height * progress,
				Fill = _fill,
				Tag = this
			};
			return rect;
		}

		/// <summary>
		/// Creates the outline drawn around a progress bar, over its whole length.
		/// </summary>
		internal FrameworkElement CreateProgressOutline()
		{
			return new Rectangle
			{
				Width = _width,
				Height = _height,
				Stroke = _stroke,
				StrokeThickness = _strokeThickness,
				Tag = this
			};
		}
	}
}
