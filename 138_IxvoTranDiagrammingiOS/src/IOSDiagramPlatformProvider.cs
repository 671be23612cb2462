/*
 * Adds a factory to the iOS platform provider that builds menu items as Xamarin.Forms views
 * holding an image, two sizes, a pen and a brush. The item only holds these values:
 * IOSMenuItemRenderer reads them to draw it, and clicks reach subscribers only when something
 * calls RaiseClicked.
 */
using System;

using Xamarin.Forms;

using IxvoTran.Common.iOS;

namespace IxvoTran.Diagramming.iOS
{
	internal sealed class IOSDiagramPlatformProvider : IOSPlatformProvider, IDiagramPlatformProvider
	{
		public IMenuItem CreateMenuItem(ImageSource source, Size itemSize, Drawing.Pen strokeColor, Drawing.Brush fillBrush, Size imageSize)
		{
			return new IOSMenuItem(source, itemSize, strokeColor, fillBrush, imageSize);
		}
	}

    internal class IOSMenuItem : View, IMenuItem
    {
        public IOSMenuItem(ImageSource source, Size itemSize, Drawing.Pen strokeColor, Drawing.Brush fillBrush, Size imageSize)
        {
            this.Image = source;
            this.ItemSize = itemSize;
            this.StrokeColor = strokeColor;
            this.FillBrush = fillBrush;
            this.ImageSize = imageSize;
        }

        public void RaiseClicked(MenuItemEventArgs e)
        {
            if (Clicked != null)
                Clicked(this, e);
        }

        public Size ImageSize { get; set; }

        public ImageSource Image { get; set; }

        public Size ItemSize { get; set; }

        private Drawing.Pen strokeColor;
        public Drawing.Pen StrokeColor
        {
            get { return strokeColor; }
            // Only this property raises PropertyChanged, so a new stroke makes the renderer
            // redraw, while changing the image, sizes or fill brush alone does not.
            set
            {
                strokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        public Drawing.Brush FillBrush { get; set; }

        public Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
        }

        public event EventHandler<MenuItemEventArgs> Clicked;
    }
}
