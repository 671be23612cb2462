/*
 * Static helpers that wrap WPF layout, Grid, z-order, image and brush operations and XML element
 * handling, so callers use one call per operation. The class also registers an attached Tag
 * property that can be stored on any dependency object.
 */
namespace IxvoTran.Scheduling
{
	// WPF extensions
	internal static class Interop
	{
		/// <summary>
		/// Maps the element's top-left corner into relativeTo's coordinates and pairs it with
		/// ActualWidth and ActualHeight. Before the first layout pass the size is therefore zero.
		/// </summary>
		public static System.Windows.Rect GetRelativeBounds(this System.Windows.FrameworkElement element, System.Windows.UIElement relativeTo)
		{
			return new System.Windows.Rect(element.TranslatePoint(new System.Windows.Point(), relativeTo), new System.Windows.Size(element.ActualWidth, element.ActualHeight));
		}

		// xml serialization

		public static System.Xml.XmlElement CreateXmlElement(System.Xml.XmlDocument document, string name)
		{
			System.Xml.XmlElement result = document.CreateElement(name);
			// Appending to the document makes the new element the document root. XmlDocument
			// allows only one root, so a second call on the same document throws
			// InvalidOperationException.
			document.AppendChild(result);
			return result;
		}

		public static void SetXmlElementValue(System.Xml.XmlElement element, string value)
		{
			// Setting InnerText replaces all child nodes with one escaped text node.
			element.InnerText = value;
		}

		public static string GetXmlElementValue(System.Xml.XmlElement element)
		{
			return element.InnerText;
		}

		public static void RemoveXmlElement(System.Xml.XmlElement parent, System.Xml.XmlElement child)
		{
			parent.RemoveChild(child);
		}

		// grid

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

		public static int GetGridRow(System.Windows.UIElement element)
		{
			// GetValue returns object, so the attached value is unboxed. An element whose row was
			// never set reads as 0.
			return (int) element.GetValue(System.Windows.Controls.Grid.RowProperty);
		}

		public static void SetGridRow(System.Windows.UIElement element, int value)
		{
			element.SetValue(System.Windows.Controls.Grid.RowProperty, value);
		}

		public static int GetGridColumn(System.Windows.UIElement element)
		{
			return (int) element.GetValue(System.Windows.Controls.Grid.ColumnProperty);
		}

		public static void SetGridColumn(System.Windows.UIElement element, int value)
		{
			element.SetValue(System.Windows.Controls.Grid.ColumnProperty, value);
		}

		public static int GetGridRowSpan(System.Windows.UIElement element)
		{
			return (int) element.GetValue(System.Windows.Controls.Grid.RowSpanProperty);
		}

		public static void SetGridRowSpan(System.Windows.UIElement element, int value)
		{
			element.SetValue(System.Windows.Controls.Grid.RowSpanProperty, value);
		}

		public static int GetGridColumnSpan(System.Windows.UIElement element)
		{
			return (int) element.GetValue(System.Windows.Controls.Grid.ColumnSpanProperty);
		}

		public static void SetGridColumnSpan(System.Windows.UIElement element, int value)
		{
			element.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, value);
		}

		// z-index

		public static int GetZIndex(System.Windows.UIElement element)
		{
			// Higher z-index values draw above lower ones among children of the same panel.
			return System.Windows.Controls.Panel.GetZIndex(element);
		}

		public static void SetZIndex(System.Windows.UIElement element, int value)
		{
			System.Windows.Controls.Panel.SetZIndex(element, value);
		}

		// image

		public static double GetImageWidth(System.Windows.Media.Imaging.BitmapImage image)
		{
			// BitmapImage Width and Height are in device-independent units of 1/96 inch, not
			// necessarily pixels.
			return image.Width;
		}

		public static double GetImageHeight(System.Windows.Media.Imaging.BitmapImage image)
		{
			return image.Height;
		}

		// gradient

		
		public static System.Windows.Media.LinearGradientBrush CreateLinearGradientBrush(
			System.Windows.Media.Color start, System.Windows.Media.Color end, double angle)
		{
			// Stops at offsets 0 and 1 run from start to end. The angle is in degrees, where 0
			// runs left to right and 90 runs top to bottom.
			return new System.Windows.Media.LinearGradientBrush(
					new System.Windows.Media.GradientStopCollection()
					{
						new System.Windows.Media.GradientStop() 
						{ 
							Color = start, 
							Offset = 0.0 
						},
						new System.Windows.Media.GradientStop() 
						{ 
							Color = end, 
							Offset = 1.0 
						}
					}, 
					angle);
		}

		public static System.Windows.Media.LinearGradientBrush CreateLinearGradientBrush(
			System.Windows.Media.GradientStopCollection gradient,
			System.Windows.Point start, System.Windows.Point end)
		{
			// With the default relative mapping, points range over the brush's bounding box, so
			// (0,0) to (0,1) gives a vertical gradient.
			return new System.Windows.Media.LinearGradientBrush()
			{
                GradientStops = gradient,
				StartPoint = start,
				EndPoint = end
			};
		}

		// attached property

		public static System.Windows.DependencyProperty TagProperty = 
			System.Windows.DependencyProperty.RegisterAttached("Tag", typeof(object), typeof(Interop), new System.Windows.PropertyMetadata((System.Windows.PropertyChangedCallback)null));

		/// <summary>
		/// Writes the attached Tag property registered above. A ColumnDefinition or RowDefinition
		/// argument typed as such binds to the overloads that use their own Tag instead, and
		/// neither value is visible through the other.
		/// </summary>
		public static void SetTag(System.Windows.DependencyObject target, object value)
		{
			target.SetValue(TagProperty, value);
		}

		public static object GetTag(System.Windows.DependencyObject target)
		{
			return target.GetValue(TagProperty);
		}
	}
}
