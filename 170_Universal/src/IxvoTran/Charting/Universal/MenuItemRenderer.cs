/*
 * Renders menu item images on UWP at half size: each native control update attaches a Loaded
 * handler that sets a 0.5 scale render transform.
 */
#nullable disable

namespace IxvoTran.Charting.Universal
{
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.UWP;
    using Windows.UI.Xaml;
   
    public class MenuItemRenderer : ImageRenderer
    {
        public MenuItemRenderer()
        {
        }

        protected override void UpdateNativeControl()
        {
            base.UpdateNativeControl();

            if (this.Control != null)
            {
                // Removing before adding leaves one subscription however often the control is
                // updated.
                this.Control.Loaded -= ApplyTransform;
                this.Control.Loaded += ApplyTransform;
            }
        }

        private void ApplyTransform(object sender, RoutedEventArgs e)
        {
            var imageControl = this.Control;
            // A render transform scales the drawing about the top-left corner but leaves the
            // layout size unchanged.
            var trans = new Windows.UI.Xaml.Media.ScaleTransform();
            trans.ScaleX = 0.5;
            trans.ScaleY = 0.5;
            imageControl.RenderTransform = trans;
        }
    }
}
