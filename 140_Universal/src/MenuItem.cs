using System;
using IxvoTran.Diagramming;
using IxvoTran.Drawing;
using Xamarin.Forms;

/// <summary>
/// An Image that serves as a diagram menu item (made by DiagramPlatformProvider), holding the
/// image size, the item size, its stroke and fill; NativeImageRenderer shows it.
/// </summary>
class MenuItem : Image, IMenuItem
{
	Pen strokeColor;

	public MenuItem(ImageSource source, Size imageSize, Size itemSize, Pen strokeColor, IxvoTran.Drawing.Brush fillBrush)
	{
		Image = source;
		ImageSize = imageSize;
		ItemSize = itemSize;
		StrokeColor = strokeColor;
		FillBrush = fillBrush;
	}

	public void RaiseClicked(MenuItemEventArgs e)
	{
		Clicked?.Invoke(this, e);
	}

	public Size ImageSize { get; set; }

	public ImageSource Image
	{
		get { return Source; }
		set { Source = value; }
	}

	public Size ItemSize { get; set; }

	public Pen StrokeColor
	{
		get { return strokeColor; }
		set
		{
			strokeColor = value;
			OnPropertyChanged(nameof(StrokeColor));
		}
	}

	public IxvoTran.Drawing.Brush FillBrush { get; set; }

	public new Rectangle Bounds => base.Bounds;

	public event EventHandler<MenuItemEventArgs> Clicked;
}
