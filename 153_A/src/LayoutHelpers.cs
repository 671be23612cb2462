/*
 * Static geometry and conversion helpers for the layout nodes. They grow or shrink rectangles by a
 * Thickness and do the corner and bounding-box math used when measuring rotated items. They also
 * read the main window's DPI, convert values to double and copy objects property by property
 * through reflection.
 */
using System;
using System.Windows;

/// <summary>
/// Common methods and extensions.
/// </summary>
internal static class LayoutHelpers
{
	/// <summary>
	/// Expands rectangle by thickness.
	/// </summary>
	public static Rect InflateRect(Rect r, Thickness t)
	{
		// X moves left by Left while Width grows by both sides. For example, X 10 and width 50
		// with a uniform thickness of 5 become X 5 and width 60.
		r.X -= t.Left;
		r.Width += t.Left + t.Right;
		r.Y -= t.Top;
		r.Height += t.Top + t.Bottom;
		return r;
	}

	/// <summary>
	/// Expands vertically rectangle by thickness.
	/// </summary>
	public static Rect InflateRectVertically(Rect r, Thickness t)
	{
		r.Y -= t.Top;
		r.Height += t.Top + t.Bottom;
		return r;
	}

	/// <summary>
	/// Shrinks rectangle by thickness.
	/// </summary>
	public static Rect DeflateRect(Rect r, Thickness t)
	{
		r.X += t.Left;
		r.Width -= (t.Left + t.Right);
		r.Y += t.Top;
		r.Height -= (t.Top + t.Bottom);
		return r;
	}

	/// <summary>
	/// Starts from 96 DPI and replaces it with the main window's value only when an application
	/// exists. A SecurityException while reading it leaves 96.
	/// </summary>
	public static double GetWindowDpi()
	{
		double g = 96;
		try {
			if (Application.Current != null)
				g = GetDpiFromMainWindow(Application.Current.MainWindow, g);
		} catch (System.Security.SecurityException) { }

		return g;
	}

	private static double GetDpiFromMainWindow(Window window, double fallbackValue)
	{
		if (window != null) {
			PresentationSource source = PresentationSource.FromVisual(window);
			if (source !=
				null) {
				// M11 is the horizontal device scale, so a scale of 1.25 gives 96 * 1.25 = 120
				// DPI.
				fallbackValue = 96 * source.CompositionTarget.TransformToDevice.M11;
			}
		}

		return fallbackValue;
	}

	public static double ToDouble2(object value)
	{
		return ToDoubleWithProvider(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	public static double ToDoubleWithProvider(object value, IFormatProvider formatProvider)
	{
		// A value that is not IConvertible, null included, yields 0.0 instead of throwing.
		if (value is IConvertible)
		{
			return ((IConvertible)value).ToDouble(formatProvider);
		}

		return 0.0;
	}

	public static bool HasLocalValue(this DependencyObject dependencyObject, DependencyProperty dependencyProperty)
	{
		// Only a locally set value counts here; inherited, styled or default values read back as
		// UnsetValue and give false.
		return dependencyObject.ReadLocalValue(dependencyProperty) != DependencyProperty.UnsetValue;
	}

	/// <summary>
	/// Creates an instance of the runtime type through its parameterless constructor, then copies
	/// each public property that has both a getter and a setter. DependencyObject values are cloned
	/// recursively, so nested objects get their own copies.
	/// </summary>
	public static T CloneProperties<T>(T item)
	{
		Type destType = item.GetType();
		T copy = (T)Activator.CreateInstance(destType);
		foreach (System.Reflection.PropertyInfo _getterSetter in destType.GetProperties()) {
			if (_getterSetter.GetGetMethod() != null) {
				if (_getterSetter.GetSetMethod() != null) {
					// A property named Item, the name C# gives an indexer, is treated as a
					// collection. Elements 0 to Count-1 are read, cloned when they are
					// DependencyObjects, and appended to the copy through Add.
					if (_getterSetter.Name != "Item") {
						object value = _getterSetter.GetGetMethod().Invoke(item, new object[] { });
						if ((((value != null) && (value is DependencyObject))))
							value = CloneProperties((DependencyObject)value);
						_getterSetter.GetSetMethod().Invoke(copy, new object[] { value });
					} else {
						for (int count = (int)_getterSetter.ReflectedType.
							GetProperty("Count").GetGetMethod().
							Invoke(item, new object[] { }), i = 0;
							i < count; i++) {
							object value = _getterSetter.GetGetMethod().Invoke(item, new object[] { i });
							if ((((value != null) && (value is DependencyObject))))
								value = CloneProperties((DependencyObject)value);
							_getterSetter.ReflectedType.GetMethod("Add").Invoke(copy, new object[] { value });
						}
					}
				}
			}
		}

		return copy;
	}

	/// <summary>
	/// Returns the center point of a rectangle.
	/// </summary>
	public static Point GetCenter(Rect r)
	{
		return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
	}

	/// <summary>
	/// Returns the four corners of a rectangle, clockwise from the top-left one.
	/// </summary>
	public static Point[] GetCorners(Rect r)
	{
		return new Point[]
		{
			new Point(r.Left, r.Top),
			new Point(r.Right, r.Top),
			new Point(r.Right, r.Bottom),
			new Point(r.Left, r.Bottom)
		};
	}

	/// <summary>
	/// Returns the bounding rectangle of four points.
	/// </summary>
	public static Rect BoundsFromPoints(Point[] points)
	{
		// Reads exactly the first four points, as GetCorners produces them, so a shorter array
		// throws.
		double left = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
		double top = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
		double right = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
		double bottom = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));
		return new Rect(left, top, right - left, bottom - top);
	}

	/// <summary>
	/// Moves all points by the specified offsets.
	/// </summary>
	public static void OffsetPoints(Point[] points, double dx, double dy)
	{
		for (int i = 0; i < points.Length; i++)
		{
			// Point is a struct, so the copy is changed and then written back into the array.
			Point point = points[i];
			point.X += dx;
			point.Y += dy;
			points[i] = point;
		}
	}
}
