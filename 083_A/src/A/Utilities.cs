/*
 * Static helpers for a WPF scheduling view: element bounds relative to another element, thin
 * XmlDocument wrappers, Grid and tag accessors, gradient brush builders, and routines that bind
 * text, content and border properties to a CalendarStyle. The binding paths and the name of the
 * attached Tag property are read from StringTable by fixed offset. These offsets must match
 * entries in that table, and registering TagProperty during type initialization already depends on
 * it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Common.Wpf;
using IxvoTran.Scheduling.Wpf;
using System.Windows.Threading;

namespace A
{
	static class Utilities
	{
		/// <summary>
		/// Maps the element's top-left corner into pin's coordinates and pairs it with the rendered
		/// ActualWidth and ActualHeight; a null element gives an empty Rect at 0,0.
		/// </summary>
		public static Rect GetBounds(this FrameworkElement e, UIElement pin)
		{
			if (e != null)
				return new Rect(e.TranslatePoint(new Point(), pin),
					new Size(e.ActualWidth, e.ActualHeight));
			return new Rect();
		}

		// Xml utilities
		public static System.Xml.XmlElement AppendElement(System.Xml.XmlDocument xml, string name)
		{
			// The element is appended to the document itself, making it the root; XmlDocument
			// allows one root only, so a second call on the same document throws.
			System.Xml.XmlElement xe = xml.CreateElement(name);
			xml.AppendChild(xe);
			return xe;
		}

		public static void SetText(System.Xml.XmlElement xe, string text)
		{
			xe.InnerText = text;
		}

		public static string GetText(System.Xml.XmlElement xe)
		{
			// InnerText joins the text of all descendant nodes, and setting it in SetText replaces
			// every child with a single text node.
			return xe.InnerText;
		}

		public static void RemoveChild(System.Xml.XmlElement xml, System.Xml.XmlElement xeChild)
		{
			xml.RemoveChild(xeChild);
		}

		// other
		public static DependencyProperty TagProperty = DependencyProperty.RegisterAttached(
			StringTable.Get(337), typeof (object), typeof (Utilities), new PropertyMetadata(null));

		/// <summary>
		/// Row and column definitions keep the value in their own Tag property, not in the attached
		/// TagProperty, and these overloads win over the DependencyObject ones because their
		/// parameter types are more specific.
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

		public static int GetGridRow(UIElement element)
		{
			// The attached Grid values are unboxed as int; an element that is not inside a Grid
			// still reports the defaults, 0 for row and column and 1 for the spans.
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
			// Z-order is read and written through the Panel attached property, so it only takes
			// effect for children of a Panel.
			return Panel.GetZIndex(element);
		}

		public static void SetZIndex(UIElement element, int value)
		{
			Panel.SetZIndex(element, value);
		}

		public static double GetImageWidth(BitmapImage image)
		{
			// BitmapImage sizes are in device-independent units, which differ from pixel counts
			// when the image's DPI is not 96.
			return image.Width;
		}

		public static double GetImageHeight(BitmapImage image)
		{
			return image.Height;
		}

		// Gradient brush
		public static LinearGradientBrush CreateGradient(Color c1, Color c2,
			double angle)
		{
			// c1 sits at offset 0 and c2 at offset 1; angle is in degrees and sets the direction
			// of the gradient.
			return new LinearGradientBrush(
				new GradientStopCollection()
				{
					new GradientStop() { Color = c1, Offset = 0},
					new GradientStop() { Color = c2, Offset = 1},
				}, angle);
		}

		public static Brush CreateFrozenGradient(Point p1, Point p2, 
			params object[] colors)
		{
			GradientStopCollection stops = new GradientStopCollection();
			// colors alternates a Color with a boxed double offset, so (White, 0.0, Gray, 1.0)
			// gives two stops; offsets must be doubles, because an int such as 1 fails the cast. A
			// single color gives one stop at offset 0, which is a solid fill, and an empty array
			// fails at colors[0].
			if (colors.Length > 1)
			{
				for (int k = 0; k < colors.Length; k += 2)
				{
					stops.Add(new GradientStop()
						{ Color = (Color)colors[k], Offset = (double)colors[k + 1] } );
				}
			}
			else
			{
				stops.Add(new GradientStop() { Color = (Color)colors[0], Offset = 0 } );
			}
			LinearGradientBrush brush = 
				CreateGradient(stops, p1, p2);
			// A frozen brush can no longer change, can be shared across threads and skips change
			// notification.
			brush.Freeze();
			return brush;
		}

		public static LinearGradientBrush CreateGradient(GradientStopCollection stops,
			Point start, Point end)
		{
			// With the default relative mapping, the points are fractions of the filled area, so
			// (0,0) to (1,1) runs from corner to corner.
			return new LinearGradientBrush()
			{
				GradientStops = stops,
				StartPoint = start,
				EndPoint = end
			};
		}

		/// <summary>
		/// New definitions default to equal star sizes; the same grid is returned so that the call
		/// can be used inside an expression.
		/// </summary>
		internal static Grid AddDefinitions(Grid grid, int columns, int rows)
		{
			for (int i = 0; i < columns; i++)
				grid.ColumnDefinitions.Add(new ColumnDefinition());
			for (int j = 0; j < rows; j++)
				grid.RowDefinitions.Add(new RowDefinition());
			return grid;
		}

		public static void SetTag(DependencyObject target, object value)
		{
			// The attached TagProperty can be set on any DependencyObject, and it reads null until
			// it is set.
			target.SetValue(TagProperty, value);
		}

		public static object GetTag(DependencyObject target)
		{
			return target.GetValue(TagProperty);
		}

		public static void BindTextBlock(TextBlock tbl, CalendarStyle style)
		{
			// Each font, brush and alignment property is bound to a member of style named by a
			// StringTable entry, with style as the explicit Source. The returned binding
			// expressions are not used.
			var family = tbl.SetBinding(TextBlock.FontFamilyProperty,
				new Binding(StringTable.Get(589)) { Source = style });
			var size = tbl.SetBinding(TextBlock.FontSizeProperty,
				new Binding(StringTable.Get(610)) { Source = style });
			var stretch = tbl.SetBinding(TextBlock.FontStretchProperty,
				new Binding(StringTable.Get(627)) { Source = style });
			var fStyle = tbl.SetBinding(TextBlock.FontStyleProperty,
				new Binding(StringTable.Get(650)) { Source = style });
			var weight = tbl.SetBinding(TextBlock.FontWeightProperty,
				new Binding(StringTable.Get(669)) { Source = style });
			var brush = tbl.SetBinding(TextBlock.ForegroundProperty,
				new Binding(StringTable.Get(690)) { Source = style });
			var textAlign = tbl.SetBinding(TextBlock.TextAlignmentProperty,
				new Binding(StringTable.Get(711)) { Source = style });
			var hAlign = tbl.SetBinding(TextBlock.HorizontalAlignmentProperty,
				new Binding(StringTable.Get(738)) { Source = style });
			var vAlign = tbl.SetBinding(TextBlock.VerticalAlignmentProperty,
				new Binding(StringTable.Get(777)) { Source = style });
		}

		public static void BindContentControl(ContentControl content, CalendarStyle style)
		{
			// Binds the same style members as BindTextBlock except the one at offset 711, which
			// BindTextBlock uses for TextAlignment.
			var family = content.SetBinding(ContentControl.FontFamilyProperty,
				new Binding(StringTable.Get(589)) { Source = style });
			var size = content.SetBinding(ContentControl.FontSizeProperty,
				new Binding(StringTable.Get(610)) { Source = style });
			var stretch = content.SetBinding(ContentControl.FontStretchProperty,
				new Binding(StringTable.Get(627)) { Source = style });
			var fStyle = content.SetBinding(ContentControl.FontStyleProperty,
				new Binding(StringTable.Get(650)) { Source = style });
			var weight = content.SetBinding(ContentControl.FontWeightProperty,
				new Binding(StringTable.Get(669)) { Source = style });
			var brush = content.SetBinding(ContentControl.ForegroundProperty,
				new Binding(StringTable.Get(690)) { Source = style });
			var hAlign = content.SetBinding(FrameworkElement.HorizontalAlignmentProperty,
				new Binding(StringTable.Get(738)) { Source = style });
			var vAlign = content.SetBinding(FrameworkElement.VerticalAlignmentProperty,
				new Binding(StringTable.Get(777)) { Source = style });
		}

		public static void BindBorder(Border border, CalendarStyle style)
		{
			// Border brush, thickness and background come from three further style members, at
			// offsets 812, 835 and 866.
			var brush = border.SetBinding(Border.BorderBrushProperty,
				new Binding(StringTable.Get(812)) { Source = style });
			var thick = border.SetBinding(Border.BorderThicknessProperty,
				new Binding(StringTable.Get(835)) { Source = style });
			var back = border.SetBinding(Border.BackgroundProperty,
				new Binding(StringTable.Get(866)) { Source = style });
		}
	}
}
