/*
 * A circular chart menu button, built as an Xamarin.Forms Image that also implements IMenuItem. It
 * keeps the sizes, pen and brush that MenuItemRenderer reads when drawing. Clicked is raised only
 * when RaiseClicked is called.
 */
using System;

namespace IxvoTran.Charting.iOS
{
    internal class IOSMenuItem : Xamarin.Forms.Image, IMenuItem
    {
        public IOSMenuItem(Xamarin.Forms.ImageSource source, Xamarin.Forms.Size itemSize, Drawing.Pen strokeColor, Drawing.Brush fillBrush, Xamarin.Forms.Size imageSize)
        {
            this.Image = source;
            ItemSize = itemSize;
            ImageSize = imageSize;
            this.StrokeColor = strokeColor;
            this.FillBrush = fillBrush;
        }

        public event EventHandler<MenuItemEventArgs> Clicked;

        public void RaiseClicked(MenuItemEventArgs e)
        {
            if (this.Clicked != null)
                this.Clicked(this, e);
        }

        public Xamarin.Forms.Size ImageSize { get; set; }

        /// <summary>
        /// Image is another name for the Image view's Source, so setting either one changes both.
        /// </summary>
        public Xamarin.Forms.ImageSource Image
        {
            get
            {
                return this.Source;
            }
            set
            {
                this.Source = value;
            }
        }

        public Xamarin.Forms.Size ItemSize { get; set; }

        private Drawing.Pen strokeColor;
        public Drawing.Pen StrokeColor
        {
            get
            {
                return strokeColor;
            }
            set
            {
                strokeColor = value;
                // Unlike the other properties, a new stroke pen raises PropertyChanged.
                OnPropertyChanged(nameof(StrokeColor));
            }
        }

        public Drawing.Brush FillBrush { get; set; }

        /// <summary>
        /// Gives IMenuItem the view's layout bounds from the base Image.
        /// </summary>
        public Xamarin.Forms.Rectangle Bounds
        {
            get
            {
                return base.Bounds;
            }
        }
    }
}
