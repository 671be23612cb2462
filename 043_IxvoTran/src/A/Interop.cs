/*
 * Static helpers wrapping common WPF operations: Grid and z-index attached properties, tags, image
 * sizes, gradient brushes and storyboard setup. Tags are stored in two places: ColumnDefinition
 * and RowDefinition use their own Tag property, while other DependencyObjects use the attached
 * TagProperty registered here. GetRelativeBounds is an extension that returns an element's
 * rectangle in another element's coordinates.
 */
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows;

namespace A
{
    internal static class Interop
    {
        /// <summary>
        /// An attached property with a null default and no change callback; its name comes from
        /// KLV.K.
        /// </summary>
        public static DependencyProperty TagProperty = DependencyProperty.RegisterAttached(KLV.K(2949), typeof(object), typeof(Interop), new PropertyMetadata((PropertyChangedCallback)null));
        /// <summary>
        /// The position is the element's top-left corner translated into relativeTo's space; the
        /// size is ActualWidth and ActualHeight unchanged, with no transform between the two
        /// elements applied to it.
        /// </summary>
        public static Rect GetRelativeBounds(this FrameworkElement element, UIElement relativeTo)
        { return new Rect(element.TranslatePoint(new Point(0.0, 0.0), relativeTo), new Size(element.ActualWidth, element.ActualHeight)); }
        /// <summary>
        /// The ColumnDefinition and RowDefinition overloads use the built-in Tag, not TagProperty.
        /// </summary>
        public static void SetTag(ColumnDefinition columnDefinition, object tag)
        {
            columnDefinition.Tag = tag;
        }

        public static object GetTag(ColumnDefinition columnDefinition)
        {
            return columnDefinition.Tag;
        }

        public static void SetTag(RowDefinition rowDefinition, object tag)
        {
            rowDefinition.Tag = tag;
        }

        public static object GetTag(RowDefinition rowDefinition)
        {
            return rowDefinition.Tag;
        }

        public static int GetGridRow(UIElement element)
        {
            // These unbox the Grid attached values; unset rows and columns read as 0, and unset
            // spans read as 1.
            return (int)element.GetValue(Grid.RowProperty);
        }

        public static void SetGridRow(UIElement element, int value)
        {
            element.SetValue(Grid.RowProperty, value);
        }

        public static int GetGridColumn(UIElement element)
        {
            return (int)element.GetValue(Grid.ColumnProperty);
        }

        public static void SetGridColumn(UIElement element, int value)
        {
            element.SetValue(Grid.ColumnProperty, value);
        }

        public static int GetGridRowSpan(UIElement element)
        {
            return (int)element.GetValue(Grid.RowSpanProperty);
        }

        public static void SetGridRowSpan(UIElement element, int value)
        {
            element.SetValue(Grid.RowSpanProperty, value);
        }

        public static int GetGridColumnSpan(UIElement element)
        {
            return (int)element.GetValue(Grid.ColumnSpanProperty);
        }

        public static void SetGridColumnSpan(UIElement element, int value)
        {
            element.SetValue(Grid.ColumnSpanProperty, value);
        }

        public static int GetZIndex(UIElement element)
        {
            return Panel.GetZIndex(element);
        }

        public static void SetZIndex(UIElement element, int value)
        {
            Panel.SetZIndex(element, value);
        }

        public static double GetImageWidth(BitmapImage image)
        {
            // BitmapImage Width and Height are in device-independent units, which differ from the
            // pixel size when the image DPI is not 96.
            return image.Width;
        }

        public static double GetImageHeight(BitmapImage image)
        {
            return image.Height;
        }

        public static LinearGradientBrush CreateLinearGradientBrush(Color startColor, Color endColor, double angle)
        {
            // Two stops at offsets 0 and 1; the LinearGradientBrush constructor takes the angle in
            // degrees.
            return new LinearGradientBrush(new GradientStopCollection()
            {
                new GradientStop()
                {
                    Color=startColor,
                    Offset=0,
                },
                new GradientStop()
                {
                    Color=endColor,
                    Offset=1
                }
                ,
            }, angle);
        }
        
        public static LinearGradientBrush CreateLinearGradientBrush(GradientStopCollection stops, Point startPoint, Point endPoint)
        {
            return new LinearGradientBrush
            {
                GradientStops = stops,
                StartPoint = startPoint,
                EndPoint = endPoint
            };
        }
        
        public static DoubleAnimation CreateDoubleAnimation(Duration duration, double from, double to)
        {
            // From and To are both set, so the animation starts at from whatever the property's
            // current value is.
            return new DoubleAnimation
            {
                Duration = duration,
                From = from,
                To = to
            };
        }
        
        public static void AddStoryboardChild(Storyboard storyboard, Timeline timeline, DependencyObject target, PropertyPath path)
        {
            // The timeline is targeted by object reference, not by name, so the target does not
            // need a registered name.
            storyboard.Children.Add(timeline);
            Storyboard.SetTarget(timeline, target);
            Storyboard.SetTargetProperty(timeline, path);
        }
        
        public static Brush CreateGradient(Point startPoint, Point endPoint, double[] offsets, Color[] colors)
        {
            LinearGradientBrush random = new LinearGradientBrush
            {
                StartPoint = startPoint,
                EndPoint = endPoint
            };

            // Stops are paired by index; offsets needs at least as many entries as colors, or an
            // IndexOutOfRangeException is thrown, and any extra offsets are ignored.
            for (int i = 0; i < colors.Length; i++)
            {
								random.GradientStops.Add(new GradientStop
								{
									Offset = offsets[i],
									Color = colors[i]
								});
            }
			return random;
        }
        
        /// <summary>
        /// These overloads store the value in the attached property TagProperty.
        /// </summary>
        public static void SetTag(DependencyObject target, object value)
        {
            // The overload is chosen by static type: a ColumnDefinition or RowDefinition passed as
            // DependencyObject ends up here in TagProperty, where GetTag(ColumnDefinition) cannot
            // see it.
            target.SetValue(TagProperty, value);
        }

        public static object GetTag(DependencyObject target)
        {
            return target.GetValue(TagProperty);
        }
    }
}
