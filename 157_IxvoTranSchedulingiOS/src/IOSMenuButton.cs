/*
 * Holds the image, sizes, pen and brush that MenuButtonRenderer reads to draw a round menu button,
 * and lets callers fire its Clicked event through RaiseClicked; it draws nothing and handles no
 * touches itself.
 */
using Xamarin.Forms;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling.iOS
{
    internal class IOSMenuButton : View, IMenuButton
    {
        public IOSMenuButton(ImageSource image, Size imageSize, Size buttonSize, IxvoTran.Drawing.Pen stroke, IxvoTran.Drawing.Brush fillBrush)
        {
            this.Image = image;
            this.ImageSize = imageSize;
            this.ButtonSize = buttonSize;
            this.Stroke = stroke;
            this.FillBrush = fillBrush;
        }

        public Size ImageSize { get; set; }
        public ImageSource Image { get; set; }
        public Size ButtonSize { get; set; }
        public Pen Stroke { get; set; }
        public Brush FillBrush { get; set; }
        /// <summary>
        /// Exposes the Forms layout bounds through IMenuButton.
        /// </summary>
        public Xamarin.Forms.Rectangle Bounds { get { return base.Bounds; } }

        public event System.EventHandler<MenuButtonEventArgs> Clicked;

        public void RaiseClicked(MenuButtonEventArgs e)
        {
            this.OnClicked(e);
        }

        public virtual void OnClicked(MenuButtonEventArgs e)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null reference.
            var d = Clicked;
            if (d != null) d(this, e);
        }
    }
}
