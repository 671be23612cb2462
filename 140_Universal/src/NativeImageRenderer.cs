/*
 * Xamarin.Forms image renderer for UWP that shows the native Image at half scale once it loads,
 * and asks for a new layout whenever any property of the Forms image changes.
 */
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Image = Windows.UI.Xaml.Controls.Image;
using ScaleTransform = Windows.UI.Xaml.Media.ScaleTransform;

class NativeImageRenderer : Xamarin.Forms.Platform.UWP.ImageRenderer
{
    public NativeImageRenderer()
        : base()
    {
    }

    protected override void UpdateNativeControl()
    {
        base.UpdateNativeControl();

        if (this.Control != null)
        {
            // The Loaded handler is attached only while no render transform has been set, and it
            // is never attached more than once.
            if (this.Control.RenderTransform == null)
            {
                this.Control.Loaded -= OnImageLoaded;
                this.Control.Loaded += OnImageLoaded;
            }

        }
    }

    /// <summary>
    /// The PropertyChanged subscription moves from the old Forms image to the new one.
    /// </summary>
    protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Image> e)
    {
        base.OnElementChanged(e);

        if (e.OldElement != null)
        {
            e.OldElement.PropertyChanged -= OnPropertyChanged;
        }

        if (e.NewElement != null)
        {
            e.NewElement.PropertyChanged += OnPropertyChanged;
        }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Every property change, not only the source, triggers a new measure.
        InvalidateMeasure();
    }

    private void OnImageLoaded(object sender, RoutedEventArgs args)
    {
        // A render transform does not change the XAML layout size, so the image takes its full
        // size in layout but is drawn at half width and height from its top-left corner.
        var transform = new ScaleTransform() { ScaleX = 0.5, ScaleY = 0.5 };
        this.Control.RenderTransform = transform;
    }
}
