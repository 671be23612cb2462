// Stand-in for the menu items that a platform's IChartPlatformProvider creates for the chart's
// RadialMenu (an Image showing the item's picture, with its stroke and fill).
using System;
using IxvoTran.Charting;
using IxvoTran.Drawing;

namespace Xamarin.Forms.StandIn
{
	using Brush = IxvoTran.Drawing.Brush;

	public class StandInMenuItem : Image, IMenuItem
	{
		public StandInMenuItem(ImageSource source, Size itemSize, Pen stroke, Brush fill, Size imageSize)
		{
			Source = source;
			ItemSize = itemSize;
			ImageSize = imageSize;
			StrokeColor = stroke;
			FillBrush = fill;
		}

		public event EventHandler<MenuItemEventArgs> Clicked;

		public void RaiseClicked(MenuItemEventArgs e) => Clicked?.Invoke(this, e);

		public Size ImageSize { get; set; }

		public ImageSource Image { get => Source; set => Source = value; }

		public Size ItemSize { get; set; }

		public Pen StrokeColor { get; set; }

		public Brush FillBrush { get; set; }

		/// <summary>Where the menu's layout placed the item.</summary>
		public new Rectangle Bounds => AbsoluteLayout.GetLayoutBounds(this);
	}
}
