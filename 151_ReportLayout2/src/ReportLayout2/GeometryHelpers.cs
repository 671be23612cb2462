/*
 * Grows or shrinks a Rect by a Thickness, converts between a Rect and its four corners, offsets
 * point arrays, converts values to double, looks up screen DPI and deep-clones objects by
 * reflection. Rect and Point are structs, so the Rect methods change and return a copy and leave
 * the caller's value as it was. Corners from RectToPoints can be moved with OffsetPoints and
 * folded back into a bounding box by PointsToRect.
 */
using System;
using System.Windows;
using System.Reflection;
using System.Security;
using System.Globalization;

namespace ReportLayout2
{
    internal static class GeometryHelpers
	{
		/// <summary>
		/// Shifts the origin up and left and widens by both margins, e.g. (10,10,100,50) with a
		/// uniform 5 becomes (5,5,110,60).
		/// </summary>
		public static Rect AddMargins(Rect rect, Thickness m)
		{
			rect.X = rect.X - m.Left;
			rect.Width = rect.Width + m.Left + m.Right;
			rect.Y = rect.Y - m.Top;
			rect.Height = rect.Height + m.Top + m.Bottom;

			return rect;
		}

		/// <summary>
		/// Only the top and bottom edges move; X and Width keep their values.
		/// </summary>
		public static Rect AddVMargins(Rect rect, Thickness m)
		{
			rect.Y -= m.Top;
			rect.Height = rect.Height + m.Top + m.Bottom;

			return rect;
		}

		public static Rect SubtractMargins(Rect rect, Thickness m)
		{
			rect.X = rect.X + m.Left;
			rect.Width = rect.Width - (m.Left + m.Right);
			rect.Y = rect.Y + m.Top;
			rect.Height = rect.Height - (m.Top + m.Bottom);

			return rect;
		}
		
		/// <summary>
		/// Falls back to 96 when there is no current application or when reading the main window
		/// raises a SecurityException.
		/// </summary>
		public static double GetScreenDpi()
		{
			double dpi = 96;

			try
			{
				if (Application.Current != null)
				{
					Window wnd = Application.Current.MainWindow;
					dpi = GetWindowDpi(wnd, dpi);
				}
			}
			catch (SecurityException)
			{
			}

			return dpi;
		}

		private static double GetWindowDpi(Window window, double defaultDpi)
		{
			return defaultDpi;
		}

		public static double ToDouble(object value)
		{
			return ToDouble(value, CultureInfo.InvariantCulture);
		}
		
		/// <summary>
		/// Anything that is not IConvertible, null included, yields 0 instead of throwing.
		/// </summary>
		public static double ToDouble(object value, IFormatProvider formatProvider)
		{
			if (value is IConvertible)
				return (value as IConvertible).ToDouble(formatProvider);

			return 0;
		}

		public static bool IsPropertySet(this DependencyObject target, DependencyProperty property)
		{
			return target.ReadLocalValue(property) != DependencyProperty.UnsetValue;
		}

		// Deep clone a dependency object.
		public static T Clone<T>(T source)
		{
			// The copy comes from the runtime type, which needs a public parameterless
			// constructor; only properties with both a public getter and setter are copied,
			// DependencyObject values are cloned recursively and other values are shared.
			Type sourceType = source.GetType();
			T dest = (T)Activator.CreateInstance(sourceType);

			foreach (PropertyInfo prop in sourceType.GetProperties())
			{
				if ((prop.GetGetMethod() == null) || (prop.GetSetMethod() == null))
					continue;

				// For the property matched by this resource name, items are read by index up to a
				// count property and passed one at a time to a method on the copy.
				if (prop.Name != StringResources.ReadString(3601))
				{
					object propertyValue = prop.GetGetMethod().Invoke(source, null);
					if (propertyValue != null && propertyValue is DependencyObject)
						propertyValue = Clone((DependencyObject)propertyValue);
					prop.GetSetMethod().Invoke(dest, new object[] { propertyValue });
				}
				else
				{
					int count = (int)prop.ReflectedType.GetProperty(StringResources.ReadString(3610))
						.GetGetMethod().Invoke(source, null);
					for (int i = 0; i < count; ++i)
					{
						object propertyValue = prop.GetGetMethod().Invoke(source, new object[] { i });
						if (propertyValue != null && propertyValue is DependencyObject)
							propertyValue = Clone((DependencyObject)propertyValue);
						prop.ReflectedType.GetMethod(StringResources.ReadString(3621))
							.Invoke(dest, new object[] { propertyValue });
					}
				}
			}

			return dest;
		}

		public static Point Center(Rect value)
		{
			return new Point(
				value.X + value.Width / 2,
				value.Y + value.Height / 2);
		}

		public static Point[] RectToPoints(Rect rect)
		{
			Point[] pts = new Point[4];
			pts[0] = new Point(rect.Left, rect.Top);
			pts[1] = new Point(rect.Right, rect.Top);
			pts[2] = new Point(rect.Right, rect.Bottom);
			pts[3] = new Point(rect.Left, rect.Bottom);

			return pts;
		}

		/// <summary>
		/// Reads only the first four points, so the array needs at least four; the result is their
		/// bounding box.
		/// </summary>
		public static Rect PointsToRect(Point[] points)
		{
			double minX = Math.Min(points[0].X, Math.Min(points[1].X,
				Math.Min(points[2].X, points[3].X)));
			double minY = Math.Min(points[0].Y, Math.Min(points[1].Y,
				Math.Min(points[2].Y, points[3].Y)));
			double maxX = Math.Max(points[0].X, Math.Max(points[1].X,
				Math.Max(points[2].X, points[3].X)));
			double maxY = Math.Max(points[0].Y, Math.Max(points[1].Y,
				Math.Max(points[2].Y, points[3].Y)));

			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		public static void OffsetPoints(Point[] points, double dx, double dy)
		{
			for (int i = 0; i < points.Length; ++i)
			{
				// Point is a struct, so the moved copy has to be written back into the array.
				Point pt = points[i];
				pt.X = pt.X + dx; pt.Y = pt.Y + dy;
				points[i] = pt;
			}
		}
	}
}
