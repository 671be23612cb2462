/*
 * A Xamarin.Forms Image that also serves as a menu item: it stores button and image sizes, an
 * outline pen and a fill brush, maps Image onto Source, and keeps Clicked handlers in a private
 * delegate that is invoked only through RaiseClicked.
 */
using System;

using Xamarin.Forms;

using IxvoTran.Charting;
using IxvoTran.Drawing;

class MenuItemImage : Image, IMenuItem
{
	Size iSize;
	Size bSize;
	Pen outlineColor;
	IxvoTran.Drawing.Brush fillBrush;

	EventHandler<MenuItemEventArgs> clicked;

	public MenuItemImage(ImageSource source, Size buttonSize, Pen strokeColor, IxvoTran.Drawing.Brush fillBrush, Size imageSize)
	{
		Image = source;
		ItemSize = buttonSize;
		ImageSize = imageSize;
		StrokeColor = strokeColor;
		FillBrush = fillBrush;
	}

	public void RaiseClicked(MenuItemEventArgs e)
	{
		// With no handlers attached this does nothing.
		clicked?.Invoke(this, e);
    }

    public Size ImageSize
	{
		get { return iSize; }
		set { iSize = value; }
	}

	public ImageSource Image
	{
		get { return Source; }
		set { Source = value; }
	}

	public Size ItemSize
	{
		get { return bSize; }
		set { bSize = value; }
	}

	public Pen StrokeColor
	{
		get { return outlineColor; }
        set
        {
            outlineColor = value;
            // StrokeColor is the only setter that raises a change notification, with a name taken
            // from resource strings.
            OnPropertyChanged(ResourceStrings.GetString(28833));
        }
    }

	public IxvoTran.Drawing.Brush FillBrush
	{
		get { return fillBrush; }
		set { fillBrush = value; }
	}

	/// <summary>
	/// Re-exposes the base Bounds under this type's own member.
	/// </summary>
	public new Xamarin.Forms.Rectangle Bounds => base.Bounds;

	public event EventHandler<MenuItemEventArgs> Clicked
	{
		add { clicked += value; }
		remove { clicked -= value; }
    }
}
