/*
 * Static helpers that cut down WPF and XML boilerplate: measuring an element's box relative to
 * another, creating a root XML element, reading and writing Grid positions, tags and z-order,
 * building gradient brushes, filling a grid with definitions, and tying text, content and border
 * appearance to a CalendarStyle through bindings. The methods share no state beyond the attached
 * property registered here, and CreateFrozenGradientBrush builds its brush through
 * CreateLinearBrush.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml;
using IxvoTran.Scheduling.Wpf;

static class ControlExtensions
{
	/// <summary>
	/// Maps the element's top-left corner into the parent's coordinate space and pairs it with the
	/// element's rendered size, so the result reflects the last layout pass; a null element yields
	/// a zero-sized rect at the origin.
	/// </summary>
	public static Rect GetBoundsRelativeTo(this FrameworkElement element, UIElement parent)
	{
		if (element != null)
		{
			var p = element.TranslatePoint(new Point(0, 0), parent);
			return new Rect(p, new Size(element.ActualWidth, element.ActualHeight));
		}

		return new Rect();
	}

	public static XmlElement AppendXmlElement(XmlDocument document, string name)
	{
		XmlElement element = document.CreateElement(name);
		// Appending to the document itself makes the new element the document's root element
		// rather than a child of an existing node.
		document.AppendChild(element);
		return element;
	}

	public static void SetXmlText(XmlElement element, string text)
	{
		element.InnerText = text;
	}

	public static string GetXmlText(XmlElement element)
	{
		return element.InnerText;
	}

	public static void RemoveXmlChild(XmlElement parent, XmlElement child)
	{
		parent.RemoveChild(child);
	}

	public static void SetColumnTag(ColumnDefinition element, object value)
	{
		element.Tag = value;
	}

	public static object GetColumnTag(ColumnDefinition element)
	{
		return element.Tag;
	}

	public static void SetRowTag(RowDefinition element, object value)
	{
		element.Tag = value;
	}

	public static object GetRowTag(RowDefinition element)
	{
		return element.Tag;
	}

	public static int GetGridRow(UIElement element)
	{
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

	public static int GetElementZIndex(UIElement element)
	{
		return Panel.GetZIndex(element);
	}

	public static void SetElementZIndex(UIElement element, int value)
	{
		Panel.SetZIndex(element, value);
	}

	public static double GetImageWidth(BitmapImage image)
	{
		return image.Width;
	}

	public static double GetImageHeight(BitmapImage image)
	{
		return image.Height;
	}

	public static LinearGradientBrush CreateTwoColorBrush(Color from, Color to, double angle)
	{
		// The first color sits at offset 0 and the second at 1; the angle is in degrees, so 0 runs
		// left to right and 90 top to bottom.
		GradientStopCollection gradientStops = new GradientStopCollection();
		gradientStops.Add(new GradientStop() { Color = from, Offset = 0.0 });
		gradientStops.Add(new GradientStop() { Color = to, Offset = 1.0 });

		return new LinearGradientBrush(gradientStops, angle);
	}

	/// <summary>
	/// Stops arrive as alternating Color and double values, e.g. (White, 0.0, Black, 1.0) gives two
	/// stops at offsets 0 and 1; offsets must be boxed doubles, since an int such as 1 fails the
	/// unboxing cast.
	/// </summary>
	public static Brush CreateFrozenGradientBrush(Point start, Point end, params object[] stops)
	{
		GradientStopCollection gradientStops = new GradientStopCollection();
		if (stops.Length > 1)
		{
			for (int i = 0; i < stops.Length; i += 2)
			{
				gradientStops.Add(new GradientStop()
				{
					Color = (Color)stops[i],
					Offset = (double)stops[i + 1]
				});
			}
		}
		else
		{
			// A lone color becomes a single stop at offset 0, which paints the brush as one solid
			// color.
			gradientStops.Add(new GradientStop()
			{
				Color = (Color)stops[0],
				Offset = 0.0
			});
		}

		var h = CreateLinearBrush(gradientStops, start, end);
		// Freezing makes the brush read-only, so it can be shared across elements and threads.
		h.Freeze();
		return h;
	}

	public static LinearGradientBrush CreateLinearBrush(
		GradientStopCollection gradientStops, Point start, Point end)
	{
		LinearGradientBrush brush = new LinearGradientBrush();
		brush.GradientStops = gradientStops;
		// With the default relative mapping mode, start and end are fractions of the painted
		// area's bounding box, e.g. (0,0) to (0,1) runs top to bottom.
		brush.StartPoint = start;
		brush.EndPoint = end;
		return brush;
	}

	/// <summary>
	/// Appends to any definitions the grid already has, columns first; counts of zero or less add
	/// nothing, and the same grid is returned so calls can chain.
	/// </summary>
	internal static Grid AddGridDefinitions(Grid grid, int columns, int rows)
	{
		int cols = 0;
		while (cols < columns)
		{
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			cols++;
		}

		for (int row = 0; row < rows; row++)
		{
			grid.RowDefinitions.Add(new RowDefinition());
		}

		return grid;
	}

	public static void SetAttachedValue(DependencyObject obj, object value)
	{
		obj.SetValue(AttachedValueProperty, value);
	}

	public static object GetAttachedValue(DependencyObject obj)
	{
		return obj.GetValue(AttachedValueProperty);
	}

	/// <summary>
	/// Holds an arbitrary object on any DependencyObject, defaulting to null, and is registered
	/// under the name Owner.
	/// </summary>
	public static DependencyProperty AttachedValueProperty =
		DependencyProperty.RegisterAttached("Owner", typeof(object), typeof(ControlExtensions),
			new PropertyMetadata(default(object)));

	public static void BindTextBlockStyle(TextBlock tb, CalendarStyle source)
	{
		// Each binding reads the same-named property of the given CalendarStyle, so the text block
		// follows the style's values whenever the style reports a change.
		tb.SetBinding(TextBlock.FontFamilyProperty, new Binding("FontFamily") { Source = source });
		tb.SetBinding(TextBlock.FontSizeProperty, new Binding("FontSize") { Source = source });
		tb.SetBinding(TextBlock.FontStretchProperty, new Binding("FontStretch") { Source = source });
		tb.SetBinding(TextBlock.FontStyleProperty, new Binding("FontStyle") { Source = source });
		tb.SetBinding(TextBlock.FontWeightProperty, new Binding("FontWeight") { Source = source });
		tb.SetBinding(TextBlock.ForegroundProperty, new Binding("Foreground") { Source = source });
		tb.SetBinding(TextBlock.TextAlignmentProperty, new Binding("TextAlignment") { Source = source });
		tb.SetBinding(TextBlock.HorizontalAlignmentProperty, new Binding("HorizontalAlignment") { Source = source });
		tb.SetBinding(TextBlock.VerticalAlignmentProperty, new Binding("VerticalAlignment") { Source = source });
	}

	public static void BindContentControlStyle(ContentControl c, CalendarStyle source)
	{
		// Same set as for TextBlock minus TextAlignment, which ContentControl does not define.
		c.SetBinding(ContentControl.FontFamilyProperty, new Binding("FontFamily") { Source = source });
		c.SetBinding(ContentControl.FontSizeProperty, new Binding("FontSize") { Source = source });
		c.SetBinding(ContentControl.FontStretchProperty, new Binding("FontStretch") { Source = source });
		c.SetBinding(ContentControl.FontStyleProperty, new Binding("FontStyle") { Source = source });
		c.SetBinding(ContentControl.FontWeightProperty, new Binding("FontWeight") { Source = source });
		c.SetBinding(ContentControl.ForegroundProperty, new Binding("Foreground") { Source = source });
		c.SetBinding(ContentControl.HorizontalAlignmentProperty, new Binding("HorizontalAlignment") { Source = source });
		c.SetBinding(ContentControl.VerticalAlignmentProperty, new Binding("VerticalAlignment") { Source = source });
	}

	public static void BindBorderStyle(Border b, CalendarStyle source)
	{
		b.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush") { Source = source });
		b.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness") { Source = source });
		b.SetBinding(Border.BackgroundProperty, new Binding("Background") { Source = source });
	}
}
