/*
 * Static WPF helpers: an extension giving an element's bounds relative to another element, thin
 * get/set wrappers over Tag, Grid placement, z-index and bitmap size, brush and animation
 * factories, and an attached Tag property. Each helper works only on its arguments; the registered
 * attached property is the only shared state.
 */
using System.Linq;

using System.Windows;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    internal static class Interop
    {
        /// <summary>
        /// The element's top-left corner is translated into relativeTo's coordinates, and the size
        /// comes from ActualWidth and ActualHeight: a corner landing at (10, 20) on a 100 by 30
        /// element gives Rect(10, 20, 100, 30). Render transforms are not reflected in the size.
        /// </summary>
        public static Rect GetRelativeBounds(this FrameworkElement element, UIElement relativeTo)
        {
            return new Rect(element.TranslatePoint(new Point(0, 0), relativeTo), new Size(element.ActualWidth, element.ActualHeight));
        }

        #region Tags
        /// <summary>
        /// A call whose argument is typed ColumnDefinition or RowDefinition binds to these more
        /// specific overloads, setting the definition's own Tag, not the attached Tag at the end.
        /// </summary>
        public static void SetTag(System.Windows.Controls.ColumnDefinition columnDefinition, object tag)
        {
            columnDefinition.Tag = tag;
        }

        public static object GetTag(System.Windows.Controls.ColumnDefinition columnDefinition)
        {
            return columnDefinition.Tag;
        }

        public static void SetTag(System.Windows.Controls.RowDefinition rowDefinition, object tag)
        {
            rowDefinition.Tag = tag;
        }

        public static object GetTag(System.Windows.Controls.RowDefinition rowDefinition)
        {
            return rowDefinition.Tag;
        }
        #endregion

        #region GridValues
        /// <summary>
        /// The casts unbox the Grid attached values, which default to 0 for row and column and 1
        /// for the spans.
        /// </summary>
        public static int GetGridRow(UIElement element)
        {
            return (int)element.GetValue(System.Windows.Controls.Grid.RowProperty);
        }

        public static void SetGridRow(UIElement element, int value)
        {
            element.SetValue(System.Windows.Controls.Grid.RowProperty, value);
        }

        public static int GetGridColumn(UIElement element)
        {
            return (int)element.GetValue(System.Windows.Controls.Grid.ColumnProperty);
        }

        public static void SetGridColumn(UIElement element, int value)
        {
            element.SetValue(System.Windows.Controls.Grid.ColumnProperty, value);
        }

        public static int GetGridRowSpan(UIElement element)
        {
            return (int)element.GetValue(System.Windows.Controls.Grid.RowSpanProperty);
        }

        public static void SetGridRowSpan(UIElement element, int value)
        {
            element.SetValue(System.Windows.Controls.Grid.RowSpanProperty, value);
        }

        public static int GetGridColumnSpan(UIElement element)
        {
            return (int)element.GetValue(System.Windows.Controls.Grid.ColumnSpanProperty);
        }

        public static void SetGridColumnSpan(UIElement element, int value)
        {
            element.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, value);
        }
        #endregion

        #region ZIndex
        public static int GetZIndex(UIElement element)
        {
            return System.Windows.Controls.Panel.GetZIndex(element);
        }

        public static void SetZIndex(UIElement element, int value)
        {
            System.Windows.Controls.Panel.SetZIndex(element, value);
        }
        #endregion

        #region BitmapImage
        /// <summary>
        /// Width and Height are in device-independent units, not pixel counts.
        /// </summary>
        public static double GetImageWidth(System.Windows.Media.Imaging.BitmapImage image)
        {
            return image.Width;
        }

        public static double GetImageHeight(System.Windows.Media.Imaging.BitmapImage image)
        {
            return image.Height;
        }
        #endregion

        #region Brushes
        /// <summary>
        /// The angle is in degrees, as the LinearGradientBrush constructor takes it: 0 gives a
        /// horizontal gradient, 90 a vertical one.
        /// </summary>
        public static LinearGradientBrush CreateLinearGradientBrush(Color start, Color end, double angle)
        {
            return new LinearGradientBrush(new GradientStopCollection() { new GradientStop() { Color = start, Offset = 0 }, new GradientStop() { Color = end, Offset = 1 } }, angle);
        }

        public static LinearGradientBrush CreateLinearGradientBrush(GradientStopCollection gradient, Point start, Point end)
        {
            return new LinearGradientBrush()
            {
                GradientStops = gradient,
                StartPoint = start,
                EndPoint = end
            };
        }
        #endregion

        #region Animations
        public static System.Windows.Media.Animation.DoubleAnimation CreateDoubleAnimation(Duration duration, double from, double to)
        {
            return new System.Windows.Media.Animation.DoubleAnimation()
            {
                Duration = duration,
                From = from,
                To = to
            };
        }

        /// <summary>
        /// The timeline is added to the board and given its target and property path; the board
        /// still has to be begun for it to run.
        /// </summary>
        public static void AddStoryboardChild(System.Windows.Media.Animation.Storyboard board, System.Windows.Media.Animation.Timeline timeline, 
            System.Windows.DependencyObject target, System.Windows.PropertyPath path)
        {
            board.Children.Add(timeline);

            System.Windows.Media.Animation.Storyboard.SetTarget(timeline, target);
            System.Windows.Media.Animation.Storyboard.SetTargetProperty(timeline, path);
        }
        #endregion

        #region Tools
        /// <summary>
        /// Stop i pairs offsets[i] with colors[i]. offsets needs at least as many entries as colors
        /// or the loop throws IndexOutOfRangeException; extra offsets are ignored.
        /// </summary>
        public static Brush CreateGradient(Point start, Point end, double[] offsets, Color[] colors)
        {
            LinearGradientBrush brush = new LinearGradientBrush()
            {
                StartPoint = start,
                EndPoint = end
            };

            for (int i = 0; i < colors.Length; i++)
            {
                brush.GradientStops.Add(new GradientStop()
                {
                    Offset = offsets[i],
                    Color = colors[i]
                });
            }

            return brush;
        }
        #endregion

        #region Attached Properties

        /// <summary>
        /// An attached property named Tag, owned by Interop and defaulting to null, so any
        /// DependencyObject can carry a value separate from FrameworkElement.Tag.
        /// </summary>
        public static DependencyProperty TagProperty = DependencyProperty.RegisterAttached("Tag", typeof(object), typeof(Interop), new PropertyMetadata(null));
        public static void SetTag(DependencyObject target, object value)
        {
            target.SetValue(TagProperty, value);
        }
        public static object GetTag(DependencyObject target)
        {
            return target.GetValue(TagProperty);
        }

        #endregion
    }
}
