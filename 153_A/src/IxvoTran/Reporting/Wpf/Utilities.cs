/*
 * Static helpers for report layout: growing and shrinking rectangles by a Thickness, reading the
 * screen DPI, converting values to double, testing for a local dependency property value, cloning
 * objects through reflection, and handling rectangles as four-corner polygons. Rect and Point are
 * structs, so the rectangle helpers return changed copies, while Translate changes the array it is
 * given.
 */
using System;
using System.Linq;
using System.Windows;

namespace IxvoTran.Reporting.Wpf
{
    internal static class Utilities
    {
        /// <summary>
        /// Grows the rect outward by each side of padding. Example: (10, 10, 100, 50) with 5 on
        /// every side gives (5, 5, 110, 60).
        /// </summary>
        public static System.Windows.Rect Inflate(System.Windows.Rect rect, System.Windows.Thickness padding)
        {
            rect.X = rect.X - padding.Left;
            rect.Width = rect.Width + (padding.Left + padding.Right);
            rect.Y = rect.Y - padding.Top;
            rect.Height = rect.Height + (padding.Top + padding.Bottom);
            return rect;
        }

        /// <summary>
        /// Like Inflate, but leaves X and Width untouched.
        /// </summary>
        public static System.Windows.Rect InflateVertically(System.Windows.Rect rect, System.Windows.Thickness padding)
        {
            rect.Y = rect.Y - padding.Top;
            rect.Height = rect.Height + (padding.Top + padding.Bottom);
            return rect;
        }

        /// <summary>
        /// The reverse of Inflate. When the margins exceed the size, Width or Height would become
        /// negative, which Rect rejects with an ArgumentException.
        /// </summary>
        public static System.Windows.Rect Deflate(System.Windows.Rect rect, System.Windows.Thickness margin)
        {
            rect.X = rect.X + margin.Left;
            rect.Width = rect.Width - (margin.Left + margin.Right);
            rect.Y = rect.Y + margin.Top;
            rect.Height = rect.Height - (margin.Top + margin.Bottom);
            return rect;
        } // Deflate

        /// <summary>
        /// Starts at 96 and keeps that value when there is no application, no main window or no
        /// presentation source, or when a SecurityException occurs.
        /// </summary>
        public static double GetContextDpi()
        {
            double dpi = 96;

            try
            {
                if (System.Windows.Application.Current != null)
                {
                    dpi = GetContextDpi(System.Windows.Application.Current.MainWindow, dpi);
                }
            }
            catch (System.Security.SecurityException)
            { }

            return dpi;
        } // GetContextDpi

        private static double GetContextDpi(System.Windows.Window wnd, double dpi)
        {
            if (wnd != null)
            {
                System.Windows.PresentationSource ps = System.Windows.PresentationSource.FromVisual(wnd);

                if (ps != null)
                {
                    // The device transform's X scale converts to real DPI; for example, a scale of
                    // 1.25 gives 120.
                    dpi = 96 * ps.CompositionTarget.TransformToDevice.M11;
                }
            }

            return dpi;
        }

        public static double ToDouble(object value)
        {
            return ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static double ToDouble(object value, System.IFormatProvider formatProvider)
        {
            // Any IConvertible, strings included, is converted with the given provider, so an
            // unparsable string throws; null and other objects give 0.
            if (value is System.IConvertible)
            {
                return (value as System.IConvertible).ToDouble(formatProvider);
            }

            return 0;
        }

        public static bool IsSet(this System.Windows.DependencyObject doObj, System.Windows.DependencyProperty dp)
        {
            // True only for a locally set value; values that come from styles, inheritance or
            // defaults count as unset.
            return doObj.ReadLocalValue(dp) != System.Windows.DependencyProperty.UnsetValue;
        } // IsSet

        /// <summary>
        /// Creates a new object of the runtime type through its parameterless constructor and
        /// copies each property with a public getter and setter, cloning DependencyObject values
        /// recursively. The property named by the StringTable entry is instead copied item by item
        /// as an indexed list.
        /// </summary>
        public static T DeepClone<T>(T obj)
        {
             System.Type tp = obj.GetType();
             T cloned = (T) System.Activator.CreateInstance(tp);

             System.Reflection.PropertyInfo[] pis = tp.GetProperties();
             foreach (System.Reflection.PropertyInfo pi in pis)
             {
                 if (pi.GetGetMethod() != null && pi.GetSetMethod() != null)
                 {
                     if (pi.Name != IxvoTran.Reporting.Wpf.StringTable.Get(4702))
                     {
                         object value = pi.GetGetMethod().Invoke(obj, new object[] { });
                         if (value != null && value is System.Windows.DependencyObject)
                             value = DeepClone((System.Windows.DependencyObject)value);

                         pi.GetSetMethod().Invoke(cloned, new object[] { value });
                     }
                     else
                     {
                         // The item count is read from another property of the same type; each
                         // item is then read by index and passed to a method on the clone.
                         int cnt = (int)pi.ReflectedType.GetProperty(IxvoTran.Reporting.Wpf.StringTable.Get(1641)).GetGetMethod().Invoke(obj, new object[] { });
                         for (int i = 0; i < cnt; i++)
                         {
                             object value = pi.GetGetMethod().Invoke(obj, new object[] { i });
                             if (value != null && value is System.Windows.DependencyObject)
                                 value = DeepClone((System.Windows.DependencyObject)value);

                             object r = pi.ReflectedType.GetMethod(IxvoTran.Reporting.Wpf.StringTable.Get(4711)).Invoke(cloned, new object[] { value });
                         }
                     }

                 }
             }
             return cloned;
        }

        public static System.Windows.Point Center(System.Windows.Rect rect)
        {
            return new System.Windows.Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        public static System.Windows.Point[] ToPolygon(System.Windows.Rect rect)
        {
            // Corners go top-left, top-right, bottom-right, bottom-left.
            return new System.Windows.Point[]
            {
                new System.Windows.Point(rect.Left, rect.Top),
                new System.Windows.Point(rect.Right, rect.Top),
                new System.Windows.Point(rect.Right, rect.Bottom),
                new System.Windows.Point(rect.Left, rect.Bottom)
            };
        }

        /// <summary>
        /// Reads only the first four points, so the array needs at least four.
        /// </summary>
        public static System.Windows.Rect GetBounds(System.Windows.Point[] polygon)
        {
            double xmin = System.Math.Min(polygon[0].X, System.Math.Min(polygon[1].X, System.Math.Min(polygon[2].X, polygon[3].X)));
            double ymin = System.Math.Min(polygon[0].Y, System.Math.Min(polygon[1].Y, System.Math.Min(polygon[2].Y, polygon[3].Y)));
            double xmax = System.Math.Max(polygon[0].X, System.Math.Max(polygon[1].X, System.Math.Max(polygon[2].X, polygon[3].X)));
            double ymax = System.Math.Max(polygon[0].Y, System.Math.Max(polygon[1].Y, System.Math.Max(polygon[2].Y, polygon[3].Y)));
            return new System.Windows.Rect(xmin, ymin, xmax - xmin, ymax - ymin);
        }

        public static void Translate(System.Windows.Point[] polygon, double dx, double dy)
        {
            for (int i = 0; i < polygon.Length; i++)
            {
                // Each point is copied out, changed and written back, because Point is a struct.
                System.Windows.Point p = polygon[i];
                p.X = p.X + dx;
                p.Y = p.Y + dy;
                polygon[i] = p;
            }
        }
    }
}
