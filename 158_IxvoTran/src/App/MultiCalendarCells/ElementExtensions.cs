using System.Xml.Linq;
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using IxvoTran.Scheduling.Silverlight;

namespace App.MultiCalendarCells
{
    /// <summary>
    /// Contains extension methods useful when working with XAML code.
    /// </summary>
    internal static class ElementExtensions
    {
        /// <summary>
        /// The Tag XAML property.
        /// </summary>
        public static DependencyProperty TagProperty = 
            DependencyProperty.RegisterAttached(StringResources.GetString(11691), typeof(object), typeof(ElementExtensions), 
            new PropertyMetadata(null));

        /// <summary>
        /// Gets the bounding rectangle of the specified element relative to another element.
        /// </summary>
        /// <param name="element">Identifies the element.</param>
        /// <param name="relativeTo">Identifies the element for which the bounds are relative to.</param>
        /// <returns>A Rect structure which represents the bounds of the specified element.</returns>
        public static Rect GetRelativeBounds(this FrameworkElement element, UIElement relativeTo)
        {
            // A null element yields an empty rect at the origin rather than throwing, so callers
            // can pass an element that may not exist.
            if (element != null)
            {
                // The element's top-left corner is mapped into relativeTo's coordinates and paired
                // with its rendered size. ActualWidth and ActualHeight are zero until layout has
                // run, so calling this before the first layout pass gives a zero-sized rect.
                return new Rect(element.TransformToVisual(relativeTo)
                    .Transform(new Point(0, 0)), 
                    new Size(element.ActualWidth, element.ActualHeight));
            }

            return new Rect();
        }

        /// <summary>
        /// Gets a value indicating whether an XML element has a specified attribute.
        /// </summary>
        /// <param name="element">Identifies the XML element.</param>
        /// <param name="attribute">Identifies the attribute.</param>
        /// <returns>true if the XML element has the attribute; otherwise, false.</returns>
        public static bool HasAttribute(this XElement element, string attribute)
        {
            // Attribute lookup is by exact name; a missing attribute returns null from
            // XElement.Attribute, which is what this test relies on.
            return element.Attribute(attribute) != null;
        }

        /// <summary>
        /// Gets the value of a specified attribute of an XML element.
        /// </summary>
        /// <param name="element">Identifies the XML element.</param>
        /// <param name="attribute">Identifies the attribute.</param>
        /// <returns>The value of the attribute.</returns>
        public static string GetAttribute(this XElement element, string attribute)
        {
            // A missing attribute reads as an empty string, so callers cannot tell an absent
            // attribute from one whose value is empty.
            if(!element.HasAttribute(attribute))
                return string.Empty;

            return element.Attribute(attribute).Value;
        }

        /// <summary>
        /// Sets the value of a specified attribute of an XML element.
        /// </summary>
        /// <param name="element">Identifies the XML element.</param>
        /// <param name="attribute">Identifies the attribute.</param>
        /// <param name="value">Identifies the value of the attribute.</param>
        public static void SetAttribute(this XElement element, string attribute, string value)
        {
            // XElement.Add throws if an attribute of the same name already exists, so this only
            // works for new attributes; it does not overwrite.
            element.Add(new XAttribute(attribute, value));
        }

        /// <summary>
        /// Creates an XML element with the specified name.
        /// </summary>
        /// <param name="document">Identifies the XML document.</param>
        /// <param name="name">Identifies the element name.</param>
        /// <returns>
        /// An <see cref="XElement"/> object representing the created element.
        /// </returns>
        public static XElement CreateXmlElement(XDocument document, string name)
        {
            // The new element is added straight to the document. An XDocument allows a single root
            // element, so a second call on the same document throws.
            var element = new XElement(name);
            document.Add(element);
            return element;
        }

        /// <summary>
        /// Sets the value of an XML element.
        /// </summary>
        /// <param name="element">Identifies the XML element.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetXmlElementValue(XElement element, string value)
        {
            // Assigning Value replaces all child content, including nested elements, with a single
            // text node.
            element.Value = value;
        }

        /// <summary>
        /// Gets the value of an XML element.
        /// </summary>
        /// <param name="element">Identifies the XML element.</param>
        /// <returns>The value of the element.</returns>
        public static string GetXmlElementValue(XElement element)
        {
            // Value concatenates the text of all descendant nodes, not just the element's direct
            // text.
            return element.Value;
        }

        /// <summary>
        /// Removes the specified XML element.
        /// </summary>
        /// <param name="parent">Identifies the parent element.</param>
        /// <param name="child">Identifies the child element.</param>
        public static void RemoveXmlElement(XElement parent, XElement child)
        {
            // The child is detached from whatever parent it actually has; the parent argument is
            // not consulted.
            child.Remove();
        }

        /// <summary>
        /// Sets ColumnDefinition Tag value.
        /// </summary>
        /// <param name="columnDefinition">Identifies the column definition.</param>
        /// <param name="tag">Identifies the value.</param>
        public static void SetTag(ColumnDefinition columnDefinition, object tag)
        {
            // The cast routes the call to the DependencyObject overload, which stores the value in
            // the attached TagProperty, so row and column definitions can carry a tag.
            SetTag((DependencyObject)columnDefinition, tag);
        }

        /// <summary>
        /// Gets ColumnDefinition Tag value.
        /// </summary>
        /// <param name="columnDefinition">Identifies the column definition.</param>
        /// <returns>The value.</returns>
        public static object GetTag(ColumnDefinition columnDefinition)
        {
            return GetTag((DependencyObject)columnDefinition);
        }

        /// <summary>
        /// Sets RowDefinition Tag value.
        /// </summary>
        /// <param name="rowDefinition">Identifies the row definition.</param>
        /// <param name="tag">Identifies the value.</param>
        public static void SetTag(RowDefinition rowDefinition, object tag)
        {
            SetTag((DependencyObject)rowDefinition, tag);
        }

        /// <summary>
        /// Gets RowDefinition Tag value.
        /// </summary>
        /// <param name="rowDefinition">Identifies the row definition.</param>
        /// <returns>The value.</returns>
        public static object GetTag(RowDefinition rowDefinition)
        {
            return GetTag((DependencyObject)rowDefinition);
        }

        /// <summary>
        /// Gets the Grid.Row XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <returns>The value.</returns>
        public static int GetGridRow(UIElement element)
        {
            // The cast assumes the stored value is an int, which holds for Grid.Row since the
            // framework types it that way; an unset value reads as 0.
            return (int)element.GetValue(Grid.RowProperty);
        }

        /// <summary>
        /// Sets the Grid.Row XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetGridRow(UIElement element, int value)
        {
            element.SetValue(Grid.RowProperty, value);
        }

        /// <summary>
        /// Gets the Grid.Column XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <returns>The value.</returns>
        public static int GetGridColumn(UIElement element)
        {
            return (int)element.GetValue(Grid.ColumnProperty);
        }

        /// <summary>
        /// Sets the Grid.Column XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetGridColumn(UIElement element, int value)
        {
            element.SetValue(Grid.ColumnProperty, value);
        }

        /// <summary>
        /// Gets the Grid.RowSpan XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <returns>The value.</returns>
        public static int GetGridRowSpan(UIElement element)
        {
            // An unset span reads as 1, the framework default, not 0.
            return (int)element.GetValue(Grid.RowSpanProperty);
        }

        /// <summary>
        /// Sets the Grid.RowSpan XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetGridRowSpan(UIElement element, int value)
        {
            element.SetValue(Grid.RowSpanProperty, value);
        }

        /// <summary>
        /// Gets the Grid.ColumnSpan XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <returns>The value.</returns>
        public static int GetGridColumnSpan(UIElement element)
        {
            return (int)element.GetValue(Grid.ColumnSpanProperty);
        }

        /// <summary>
        /// Sets the Grid.ColumnSpan XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetGridColumnSpan(UIElement element, int value)
        {
            element.SetValue(Grid.ColumnSpanProperty, value);
        }

        /// <summary>
        /// Gets the Canvas.ZIndex XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <returns>The value.</returns>
        public static int GetZIndex(UIElement element)
        {
            return Canvas.GetZIndex(element);
        }

        /// <summary>
        /// Sets the Canvas.ZIndex XAML property value.
        /// </summary>
        /// <param name="element">Identifies the object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetZIndex(UIElement element, int value)
        {
            Canvas.SetZIndex(element, value);
        }

        /// <summary>
        /// Gets the Width of the specified image.
        /// </summary>
        /// <param name="image">Identifies the image.</param>
        /// <returns>The width.</returns>
        public static double GetImageWidth(BitmapImage image)
        {
            return image.PixelWidth;
        }

        /// <summary>
        /// Gets the Height of the specified image.
        /// </summary>
        /// <param name="image">Identifies the image.</param>
        /// <returns>The height.</returns>
        public static double GetImageHeight(BitmapImage image)
        {
            return image.PixelHeight;
        }

        /// <summary>
        /// Creates a linear gradient brush from two colors.
        /// </summary>
        /// <param name="start">The start color.</param>
        /// <param name="end">The end color.</param>
        /// <param name="angle">The gradient angle.</param>
        /// <returns>
        /// The brush.
        /// </returns>
        public static LinearGradientBrush CreateLinearGradientBrush(Color start, Color end, double angle)
        {
            // The stops run from offset 0 with the start color to offset 1 with the end color,
            // spanning the whole brush.
            GradientStopCollection gradient = new GradientStopCollection();
            gradient.Add(new GradientStop() { Color = start, Offset = 0 });
            gradient.Add(new GradientStop() { Color = end, Offset = 1 });

            // This constructor interprets angle in degrees; for example, 0 gives a left-to-right
            // gradient and 90 gives top-to-bottom.
            return new LinearGradientBrush(gradient, angle);
        }

        /// <summary>
        /// Create a linear gradient brush with one or more stops.
        /// </summary>
        public static Brush CreateUnevenGradient(Point start, Point end, params object[] colors)
        {
            GradientStopCollection stops = new GradientStopCollection();
            // colors is read as alternating Color and double pairs, for example (Colors.White,
            // 0.0, Colors.Gray, 0.4, Colors.Black, 1.0). An odd count above one reads past the end
            // of the array, a non-double offset such as an int fails the unboxing cast, and an
            // empty array throws at colors[0].
            if (colors.Length > 1)
            {
                for (int i = 0; i < colors.Length; i += 2)
                {
                    stops.Add(new GradientStop()
                    {
                        Color = (Color)colors[i],
                        Offset = (double)colors[i + 1]
                    });
                }
            }
            else
                stops.Add(new GradientStop() { Color = (Color)colors[0], Offset = 0 });

            LinearGradientBrush brush = CreateLinearGradientBrush(stops, start, end);
            return brush;
        }

        /// <summary>
        /// Builds a brush from a prepared stop collection with StartPoint and EndPoint given in the
        /// brush's relative coordinates, where 0 and 1 are the edges of the painted area by
        /// default.
        /// </summary>
        public static LinearGradientBrush CreateLinearGradientBrush(GradientStopCollection gradient, Point start, Point end)
        {
            LinearGradientBrush brush = new LinearGradientBrush();

            brush.GradientStops = gradient;
            brush.StartPoint = start;
            brush.EndPoint = end;

            return brush;
        }

        internal static Grid AddGridColumnsAndRows(Grid grid, int columns, int rows)
        {
            // Definitions are appended, so a grid that already has some ends up with more. Zero or
            // negative counts add nothing.
            for(int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition());

            for(int i = 0; i < rows; i++)
                grid.RowDefinitions.Add(new RowDefinition());

            return grid;
        }
        /// <summary>
        /// Sets the Tag XAML property value.
        /// </summary>
        /// <param name="target">Identifies the target object.</param>
        /// <param name="value">Identifies the new value.</param>
        public static void SetTag(DependencyObject target, object value)
        {
            // Uses the attached TagProperty rather than FrameworkElement.Tag, so this also works
            // on objects that have no Tag of their own, such as row and column definitions.
            target.SetValue(TagProperty, value);
        }

        /// <summary>
        /// Gets the Tag XAML property value.
        /// </summary>
        /// <param name="target">Identifies the target object.</param>
        /// <returns>The value.</returns>
        public static object GetTag(DependencyObject target)
        {
            return target.GetValue(TagProperty);
        }

        /// <summary>
        /// Binds the appearance properties of a <see cref="TextBlock"/>
        /// object to their counterparts defined by a <see cref="CalendarStyle"/>
        /// object.
        /// </summary>
        /// <param name="t">Identifies text block.</param>
        /// <param name="style">Identifies the calendar style.</param>
        public static void BindTextBlock(TextBlock t, CalendarStyle style)
        {
            // Each binding takes its source from the style object itself, so later changes to the
            // style's properties flow to the text block.
            t.SetBinding(TextBlock.FontFamilyProperty, new Binding(StringResources.GetString(10377)) { Source = style });
	        t.SetBinding(TextBlock.FontSizeProperty, new Binding(StringResources.GetString(10398)) { Source = style });
	        t.SetBinding(TextBlock.FontStretchProperty, new Binding(StringResources.GetString(10415)) { Source = style });
	        t.SetBinding(TextBlock.FontStyleProperty, new Binding(StringResources.GetString(10438)) { Source = style });
	        t.SetBinding(TextBlock.FontWeightProperty, new Binding(StringResources.GetString(10457)) { Source = style });
	        t.SetBinding(TextBlock.ForegroundProperty, new Binding(StringResources.GetString(10478)) { Source = style });
	        // TextAlignment is bound only here, since ContentControl has no such property.
	        t.SetBinding(TextBlock.TextAlignmentProperty, new Binding(StringResources.GetString(10553)) { Source = style });

	        // Alignment bindings position the block within its parent, in addition to the font
	        // settings above.
	        t.SetBinding(TextBlock.HorizontalAlignmentProperty, new Binding(StringResources.GetString(10615)) { Source = style });
	        t.SetBinding(TextBlock.VerticalAlignmentProperty, new Binding(StringResources.GetString(10580)) { Source = style });
        }

        /// <summary>
        /// Binds the appearance properties of a <see cref="ContentControl"/>
        /// object to their counterparts defined by a <see cref="CalendarStyle"/>
        /// object.
        /// </summary>
        /// <param name="c">Identifies content control.</param>
        /// <param name="style">Identifies the calendar style.</param>
        public static void BindContentControl(ContentControl c, CalendarStyle style)
        {
            // Same set of bindings as BindTextBlock, minus TextAlignment, applied through the
            // Control properties.
            c.SetBinding(Control.FontFamilyProperty, new Binding(StringResources.GetString(10377)) { Source = style });
	        c.SetBinding(Control.FontSizeProperty, new Binding(StringResources.GetString(10398)) { Source = style });
	        c.SetBinding(Control.FontStretchProperty, new Binding(StringResources.GetString(10415)) { Source = style });
	        c.SetBinding(Control.FontStyleProperty, new Binding(StringResources.GetString(10438)) { Source = style });
	        c.SetBinding(Control.FontWeightProperty, new Binding(StringResources.GetString(10457)) { Source = style });
	        c.SetBinding(Control.ForegroundProperty, new Binding(StringResources.GetString(10478)) { Source = style });

	        c.SetBinding(Control.HorizontalAlignmentProperty, new Binding(StringResources.GetString(10615)) { Source = style });
	        c.SetBinding(Control.VerticalAlignmentProperty, new Binding(StringResources.GetString(10580)) { Source = style });
        }

        /// <summary>
        /// Binds the appearance properties of a <see cref="Border"/>
        /// object to their counterparts defined by a <see cref="CalendarStyle"/>
        /// object.
        /// </summary>
        /// <param name="b">Identifies border element.</param>
        /// <param name="style">Identifies the calendar style.</param>
        public static void BindBorder(Border b, CalendarStyle style)
        {
            // Border brush, thickness and background all follow the style, so restyling a calendar
            // updates every bound border.
            b.SetBinding(Border.BorderBrushProperty, new Binding(StringResources.GetString(7760)) { Source = style });
            b.SetBinding(Border.BorderThicknessProperty, new Binding(StringResources.GetString(7783)) { Source = style });
            b.SetBinding(Border.BackgroundProperty, new Binding(StringResources.GetString(7814)) { Source = style });
        }
    }
}
