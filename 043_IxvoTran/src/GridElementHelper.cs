/*
 * Helpers for WPF layout and styling: Grid attached properties, z-order, element bounds, gradient
 * brushes, storyboard animations, and an attached Tag property owned by this class. Each method is
 * independent and shares no state; the static TagProperty field is the only member that persists
 * between calls. Most methods are one-line wrappers over the framework's own getters and setters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

internal static class GridElementHelper
{
    public static Rect GetBounds(this FrameworkElement source, UIElement relativeTo)
    {
        // Maps the element's top-left corner into the coordinate space of relativeTo, so the
        // resulting Rect is in that element's coordinates and not the source's.
        Point relTrans = source.TranslatePoint(new Point(0, 0), relativeTo);
        // ActualWidth and ActualHeight come from the last layout pass, so before the element has
        // been measured and arranged the rectangle has zero size.
        return new Rect(relTrans, new Size(source.ActualWidth, source.ActualHeight));
    }

    public static void SetColumnTag(ColumnDefinition column, object value) => column.Tag = value;

    public static object GetColumnTag(ColumnDefinition column) => column.Tag;

    public static void SetRowTag(RowDefinition row, object value) => row.Tag = value;

    public static object GetRowTag(RowDefinition row) => row.Tag;

    /// <summary>
    /// The Grid attached properties store boxed ints, so these casts unbox directly; they read and
    /// write the same values as Grid.GetRow and the related Grid methods.
    /// </summary>
    public static int GetRow(UIElement element) => (int)element.GetValue(Grid.RowProperty);

    public static void SetRow(UIElement element, int value) => element.SetValue(Grid.RowProperty, value);

    public static int GetColumn(UIElement element) => (int)element.GetValue(Grid.ColumnProperty);

    public static void SetColumn(UIElement element, int value) => element.SetValue(Grid.ColumnProperty, value);

    public static int GetRowSpan(UIElement element) => (int)element.GetValue(Grid.RowSpanProperty);

    public static void SetRowSpan(UIElement element, int value) => element.SetValue(Grid.RowSpanProperty, value);

    public static int GetColumnSpan(UIElement element) => (int)element.GetValue(Grid.ColumnSpanProperty);

    public static void SetColumnSpan(UIElement element, int value) => element.SetValue(Grid.ColumnSpanProperty, value);

    public static int GetZIndex(UIElement element) => Panel.GetZIndex(element);

    public static void SetZIndex(UIElement element, int value) => Panel.SetZIndex(element, value);

    /// <summary>
    /// BitmapImage.Width and Height are in device-independent units, scaled by the image's DPI,
    /// rather than in raw pixels.
    /// </summary>
    public static double GetImageWidth(BitmapImage image) => image.Width;

    public static double GetImageHeight(BitmapImage image) => image.Height;

    public static LinearGradientBrush CreateTwoColorBrush(Color startColor, Color endColor, double angle)
    {
        // Two stops at offsets 0 and 1 span the whole brush, blending startColor into endColor.
        GradientStopCollection stops = new()
        {
            new GradientStop
            {
                Color = startColor,
                Offset = 0,
            },
            new GradientStop
            {
                Color = endColor,
                Offset = 1,
            },
        };
        // The angle is in degrees: 0 runs the gradient left to right and 90 runs it top to bottom.
        return new LinearGradientBrush(stops, angle);
    }

    /// <summary>
    /// With the default relative mapping, the start and end points are fractions of the painted
    /// element's bounding box, so (0,0) to (1,1) runs corner to corner.
    /// </summary>
    public static LinearGradientBrush CreateLinearBrush(GradientStopCollection stops, Point startPoint, Point endPoint) => new()
    {
        GradientStops = stops,
        StartPoint = startPoint,
        EndPoint = endPoint,
    };

    public static DoubleAnimation CreateDoubleAnimation(Duration duration, double from, double to) => new()
    {
        Duration = duration,
        From = from,
        To = to,
    };

    public static void AddAnimation(Storyboard storyboard, Timeline timeline, DependencyObject target, PropertyPath path)
    {
        // The timeline is added to the storyboard first, and then the Storyboard.Target and
        // Storyboard.TargetProperty attached properties are set on it, so it animates the given
        // property of the given object once the storyboard begins.
        storyboard.Children.Add(timeline);
        Storyboard.SetTarget(timeline, target);
        Storyboard.SetTargetProperty(timeline, path);
    }

    public static Brush CreateMultiStopBrush(Point startPoint, Point endPoint, double[] offsets, Color[] colors)
    {
        LinearGradientBrush brush = new()
        {
            StartPoint = startPoint,
            EndPoint = endPoint,
        };
        // The loop count comes from colors, so offsets needs at least colors.Length entries or
        // indexing throws. Surplus offsets are ignored, and an empty colors array yields a brush
        // with no stops.
        for (int i = 0; i < colors.Length; i++)
        {
            brush.GradientStops.Add(new GradientStop
            {
                Offset = offsets[i],
                Color = colors[i]
            });
        }

        return brush;
    }

    /// <summary>
    /// Sets the value of the attached property to a specified element.
    /// </summary>
    /// <param name="element">The element on which to set the attached property.</param>
    /// <param name="value">The property value to set.</param>
    public static void SetTag(DependencyObject element, object value)
    {
        // This writes the attached TagProperty registered on this class, which is separate from
        // FrameworkElement.Tag. Its default value is null.
        element.SetValue(TagProperty, value);
    }

    /// <summary>
    /// Gets the Tag property.
    /// </summary>		
    /// <param name="element">The element from which the property value is read.</param>
    /// <returns>The Tag property value for the element.</returns>
    public static object GetTag(DependencyObject element)
    {
        return element.GetValue(TagProperty);
    }

    /// <summary>
    /// Identifies the Tag dependency property.
    /// </summary>		
    public static DependencyProperty TagProperty =
        DependencyProperty.RegisterAttached(StringTable.vu(33155), typeof(object), typeof(GridElementHelper), new PropertyMetadata(null));
}
