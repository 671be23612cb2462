/*
 * Shows Forms images at half size: after each native update, if the image has no render transform,
 * a Loaded handler is added that sets a 0.5 scale on both axes.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Documents;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;
using Xamarin.Forms.Platform.UWP;


internal class ScaledImageRenderer : Xamarin.Forms.Platform.UWP.ImageRenderer
{
  public ScaledImageRenderer() : base()
  {
  }

  protected override void UpdateNativeControl()
  {
    base.UpdateNativeControl();

    // The test runs when the handler is attached, while the scale itself is applied only once the
    // image loads.
    if (this.Control != null && this.Control.RenderTransform == null)
      this.Control.Loaded += (e, a) =>
        {
        var img = this.Control;
        var scale = new Windows.UI.Xaml.Media.ScaleTransform();
        scale.ScaleX = 0.5;
        scale.ScaleY = 0.5;
              img.RenderTransform = scale;
        };
  }
}
