using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Threading;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace A
{
    /// <summary>
    /// Static class of helper methods for drawing.
    /// </summary>
    internal static class WpfHelpers
    {
        /// <summary>
        /// Adjusts client rectangle with border.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="border"></param>
        /// <returns></returns>
        public static Rect InflateByBorder(Rect r, Thickness border)
        {
            // The rectangle grows outward by the border on each side. Example: (10,10,100,50) with
            // a border of 2 becomes (8,8,104,54).
            r.X -= border.Left;
            r.Width += border.Left + border.Right;
            r.Y -= border.Top;
            r.Height += border.Top + border.Bottom;

            return r;
        }

        /// <summary>
        /// Only Y and Height change; X and Width are left as they are.
        /// </summary>
        public static Rect InflateVerticallyByBorder(Rect r, Thickness border)
        {
            r.Y -= border.Top;
            r.Height += border.Top + border.Bottom;
            return r;
        }

        /// <summary>
        /// Adjusts client rectangle to border.
        /// </summary>
        /// <param name="r"></param>
        /// <param name="border"></param>
        /// <returns></returns>
        public static Rect DeflateByBorder(Rect r, Thickness border)
        {
            r.X += border.Left;
            // Width and Height can drop below zero here, and WPF's Rect setters throw
            // ArgumentException when given a negative size.
            r.Width -= border.Left + border.Right;
            r.Y += border.Top;
            r.Height -= border.Top + border.Bottom;

            return r;
        }

        /// <summary>
        /// Gets the current screen dpi.
        /// </summary>
        /// <returns></returns>
        public static double GetDpi()
        {
            // 96 is the WPF device-independent baseline, returned whenever the main window cannot
            // be used.
            double stdDpi = 96.0;

            try
            {
                if (Application.Current != null)
                {

                    var window = Application.Current.MainWindow;
                    // With no main window or no presentation source, this returns stdDpi
                    // unchanged.
                    stdDpi = GetDpi(window, stdDpi);
                }
            }
            catch (System.Security.SecurityException)
            {
                // Silently fail and return standard dpi
                // if we can't access the current application
                // because we are running in xbap.
            }

            return stdDpi;
        }

        private static double GetDpi(Window window, double dpi)
        {
            if (window != null)
            {
                PresentationSource source =
                    PresentationSource.FromVisual(window);
                // M11 is the horizontal device scale. Example: a scale of 1.25 gives 120 dpi.
                if (source != null)
                    dpi = 96 * source.CompositionTarget.TransformToDevice.M11;
            }
            return dpi;
        }

        /// <summary>
        /// Gets the specified input as a Double.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static double ToDouble(object input)
        {
            return ToDouble(input, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the specified input as a Double.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public static double ToDouble(object input, IFormatProvider provider)
        {
            // Values that are not IConvertible, null included, become 0.
            if (input is IConvertible)
                return ((IConvertible)input).ToDouble(provider);
            return 0.0f;
        }

        /// <summary>
        /// Gets whether the given dependency property has a
        /// locally set value.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public static bool IsLocallySet(this DependencyObject obj, DependencyProperty property)
        {
            // UnsetValue means there is no local value, so inherited, styled and default values
            // all count as not set.
            return !(obj.ReadLocalValue(property) == DependencyProperty.UnsetValue);
        }

        /// <summary>
        /// Clones the dependecy object with all properties.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static T Clone<T>(T source)
        {
            // The type requires a public parameterless constructor. A null source throws here.
            Type type = source.GetType();
            T newObj = (T)Activator.CreateInstance(type);
            foreach (PropertyInfo pi in type.GetProperties())
            {
                // Only read-write properties are copied. Values are read through the getter and
                // written through the setter.
                if (pi.GetGetMethod() == null) continue;
                if (pi.GetSetMethod() == null) continue;

                // The property with this name is copied element by element: the count comes from a
                // second named property, and each element is passed to a named method on the new
                // object.
                if (pi.Name != HZY.I(4883))
                {
                    object value = pi.GetGetMethod().Invoke(source, new object[] { });

                    if (value != null && value is DependencyObject)
                    {
                        // Nested DependencyObjects are cloned recursively rather than shared.
                        // Other values are copied as the getter returns them.
                        value = Clone((DependencyObject)value);
                    }

                    var res = pi.GetSetMethod().Invoke(newObj, new object[] { value });
                }
                else
                {
                    int num = (int)pi.ReflectedType.GetProperty(HZY.I(1866)).GetGetMethod().Invoke(source, new object[0]);
                    for (int i = 0; i < num; i++)
                    {
                        // The element getter is called with one index argument.
                        object value = pi.GetGetMethod().Invoke(source, new object[] { i });
                        if (value != null && value is DependencyObject)
                        {
                            value = Clone((DependencyObject)value);
                        }

                        MethodInfo method = pi.ReflectedType.GetMethod(HZY.I(4892));
                        object res = method.Invoke(newObj, new object[] { value });
                    }
                }
            }

            return newObj;
        }

        /// <summary>
        /// Gets the center point of the rectangle.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static Point GetCenter(Rect rect)
        {
            // Example: the rect (0,0,10,4) has centre (5,2).
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Gets the points that provide an oriented shape
        /// for the rect.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static Point[] GetCorners(Rect rect)
        {
            Point[] pts = new Point[4];

            // Points run clockwise from the top-left corner. GetBounds depends on the array
            // holding exactly four points.
            pts[0] = new Point(rect.Left, rect.Top);
            pts[1] = new Point(rect.Right, rect.Top);
            pts[2] = new Point(rect.Right, rect.Bottom);
            pts[3] = new Point(rect.Left, rect.Bottom);

            return pts;
        }

        /// <summary>
        /// Takes an array of points and returns the bounding
        /// rect those point create.
        /// </summary>
        /// <param name="pts"></param>
        /// <returns></returns>
        public static Rect GetBounds(Point[] pts)
        {
            // Reads indices 0 through 3 only. Shorter arrays throw, and any extra points are
            // ignored.
            double left = Math.Min(pts[0].X, Math.Min(pts[1].X, Math.Min(pts[2].X, pts[3].X)));
            double top = Math.Min(pts[0].Y, Math.Min(pts[1].Y, Math.Min(pts[2].Y, pts[3].Y)));

            double right = Math.Max(pts[0].X, Math.Max(pts[1].X, Math.Max(pts[2].X, pts[3].X)));
            double bottom = Math.Max(pts[0].Y, Math.Max(pts[1].Y, Math.Max(pts[2].Y, pts[3].Y)));

            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Translates an array of points by X and Y.
        /// </summary>
        /// <param name="pts"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void Offset(Point[] pts, double x, double y)
        {
            for (int i = 0; i < pts.Length; i++)
            {
                // Point is a struct, so the modified copy has to be written back into the array.
                Point p = pts[i];
                p.X += x;
                p.Y += y;
                pts[i] = p;
            }
        }
    }
}
