namespace IxvoTran.Diagramming.Wpf.Fluent
{
	using System;
	using System.Windows;
	using System.Windows.Media;

	/// <summary>
	/// Provides extension methods for diagram items.
	/// </summary>
	public static class DiagramItemExtensions
	{

		/// <summary>
		/// Gets or sets an arbitrary value associated with the diagram item.
		/// </summary>		
		public static T Tag<T>(this T diagramItem, object value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
		{
			// The generic parameter T keeps the caller's own type, so a chain that starts on a
			// derived item can keep calling that type's helpers. Calling this on a null item
			// throws NullReferenceException here, as in every helper below.
			diagramItem.Tag = value;
			return diagramItem;
		}

        /// <summary>
        /// Gets or sets the id of the item.
        /// </summary>
        public static T Id<T>(this T diagramItem, object value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // The value is stored as it is given, with no conversion or check in this helper.
            diagramItem.Id = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the text in diagram items.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextBrush = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the text in diagram items.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // A new SolidColorBrush is made on each call, so items given the same colour do not
            // share one brush object.
            diagramItem.TextBrush = new System.Windows.Media.SolidColorBrush(color);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the text in diagram items.
        /// </summary>
        public static T TextBrush<T>(this T diagramItem, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // The float angle widens to double for the WPF LinearGradientBrush constructor, which
            // reads it in degrees: 0 runs color1 to color2 left to right, 90 runs top to bottom.
            diagramItem.TextBrush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the text label of the item.
        /// </summary>
        public static T Text<T>(this T diagramItem, string value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Text = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the padding of the text label in the diagram item.
        /// </summary>
        public static T TextPadding<T>(this T diagramItem, System.Windows.Thickness value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextPadding = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the name of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T FontFamily<T>(this T diagramItem, System.Windows.Media.FontFamily value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.FontFamily = value;
            return diagramItem;
        }

        /// <summary>
        /// Sets the name and the size of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T Font<T>(this T diagramItem, string fontName, double fontSize) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // A new FontFamily is built from the name. WPF does not check the name here, so an
            // unknown name does not fail at this point. The family is set before the size, as two
            // separate property writes.
            diagramItem.FontFamily = new System.Windows.Media.FontFamily(fontName);
            // This only changes the size. The family set just above stays as it is.
            diagramItem.FontSize = fontSize;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the size of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T FontSize<T>(this T diagramItem, double value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.FontSize = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the style of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T FontStyle<T>(this T diagramItem, System.Windows.FontStyle value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.FontStyle = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the weight of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T FontWeight<T>(this T diagramItem, System.Windows.FontWeight value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.FontWeight = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the stretch of the font, which is used to draw the text label in this diagram item.
        /// </summary>
        public static T FontStretch<T>(this T diagramItem, System.Windows.FontStretch value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.FontStretch = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the effects that are applied to the text.
        /// </summary>
        public static T TextDecorations<T>(this T diagramItem, System.Windows.TextDecorationCollection value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextDecorations = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the horizontal text alignment in this diagram item.
        /// </summary>
        public static T TextAlignment<T>(this T diagramItem, System.Windows.TextAlignment value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextAlignment = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the vertical text alignment in this diagram item.
        /// </summary>
        public static T TextVerticalAlignment<T>(this T diagramItem, System.Windows.Media.AlignmentY value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextVerticalAlignment = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a value indicating how text should be trimmed when there is not enough space to display all of it.
        /// </summary>
        public static T TextTrimming<T>(this T diagramItem, System.Windows.TextTrimming value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextTrimming = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a value indicating whether text should be wrapped when there is not enough space to display all of it on single line.
        /// </summary>
        public static T TextWrapping<T>(this T diagramItem, System.Windows.TextWrapping value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.TextWrapping = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the outline of the diagram item.
        /// </summary>
        public static T Stroke<T>(this T diagramItem, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Stroke = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the outline of the diagram item.
        /// </summary>
        public static T Stroke<T>(this T diagramItem, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // A new brush is made on each call, just as in the Color overload of TextBrush.
            diagramItem.Stroke = new System.Windows.Media.SolidColorBrush(color);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the outline of the diagram item.
        /// </summary>
        public static T Stroke<T>(this T diagramItem, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // The angle is in degrees, as in the gradient overload of TextBrush. For example, 45
            // runs the gradient diagonally from top-left to bottom-right.
            diagramItem.Stroke = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the limit on the ratio of the miter length to half the StrokeThickness.
        /// </summary>		
        public static T StrokeMiterLimit<T>(this T diagramItem, double value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeMiterLimit = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the width, in units, of the diagram item's outline.
        /// </summary>
        public static T StrokeThickness<T>(this T diagramItem, double value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeThickness = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the type of cap at the start of the diagram item's outline.
        /// </summary>
        public static T StrokeStartLineCap<T>(this T diagramItem, System.Windows.Media.PenLineCap value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeStartLineCap = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the type of cap at the end of the diagram item's outline.
        /// </summary>
        public static T StrokeEndLineCap<T>(this T diagramItem, System.Windows.Media.PenLineCap value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeEndLineCap = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the Join style for the ends of the two lines in the diagram item's outline.
        /// </summary>
        public static T StrokeLineJoin<T>(this T diagramItem, System.Windows.Media.PenLineJoin value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeLineJoin = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the type of cap that is at the end of each dash.
        /// </summary>
        public static T StrokeDashCap<T>(this T diagramItem, System.Windows.Media.PenLineCap value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeDashCap = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the style at the beginning and end of a dashed line.
        /// </summary>
        public static T StrokeDashStyle<T>(this T diagramItem, System.Windows.Media.DashStyle value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.StrokeDashStyle = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a Font that will be used to draw the text label of the diagram item.
        /// </summary>
        public static T Font<T>(this T diagramItem, IxvoTran.Diagramming.Wpf.Font value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // This overload takes the library's own Font type rather than a family name and size,
            // and overload resolution picks it by the argument type.
            diagramItem.Font = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a Pen that defines the border of the shape.
        /// </summary>
        public static T Pen<T>(this T diagramItem, System.Windows.Media.Pen value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // Pen and Stroke are separate properties on the item. This helper sets only Pen.
            diagramItem.Pen = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a Brush that fills the interior of the shape.
        /// </summary>
        public static T Brush<T>(this T diagramItem, System.Windows.Media.Brush value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Brush = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the background of the diagram item.
        /// </summary>
        public static T Brush<T>(this T diagramItem, System.Windows.Media.Color color) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // A new SolidColorBrush is made on each call, so changing one item's brush later does
            // not affect other items.
            diagramItem.Brush = new System.Windows.Media.SolidColorBrush(color);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the brush, which is used to draw the background of the diagram item.
        /// </summary>
        public static T Brush<T>(this T diagramItem, System.Windows.Media.Color color1, System.Windows.Media.Color color2, float angle) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // The float angle widens to double. It is in degrees, with the same direction rules as
            // the TextBrush gradient overload.
            diagramItem.Brush = new System.Windows.Media.LinearGradientBrush(color1, color2, angle);
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a value, which determines whether the item is locked.
        /// </summary>		
        public static T Locked<T>(this T diagramItem, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Locked = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets whether the diagram item is selected.
        /// </summary>		
        public static T Selected<T>(this T diagramItem, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Selected = value;
            return diagramItem;
        }
		
		/// <summary>
		/// Gets or sets the Z position of the item.
		/// </summary>		
		public static T ZIndex<T>(this T diagramItem, int value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
		{
			// The value is passed on unchanged, so any range check happens only in the property
			// itself.
			diagramItem.ZIndex = value;
			return diagramItem;
		}

        /// <summary>
        /// Gets or sets the zero-based index of the layer, to which this item belongs.
        /// </summary>		
        public static T LayerIndex<T>(this T diagramItem, int value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            // The doc comment says the layer index is zero-based, and this helper passes the value
            // through with no check.
            diagramItem.LayerIndex = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a Boolean value that determines if the item is visible.
        /// </summary>		
        public static T Visible<T>(this T diagramItem, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Visible = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a System.Boolean value that determines if the item is printable.
        /// </summary>
        public static T Printable<T>(this T diagramItem, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Printable = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the text to display as a tool tip, when the mouse hovers over this item.
        /// </summary>		
        public static T ToolTip<T>(this T diagramItem, string value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.ToolTip = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a value that determines whether layout ignores the item.
        /// </summary>
        public static T IgnoreLayout<T>(this T diagramItem, bool value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.IgnoreLayout = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets the weight of the item.
        /// </summary>
        public static T Weight<T>(this T diagramItem, double value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.Weight = value;
            return diagramItem;
        }

        /// <summary>
        /// Gets or sets a string, specifying the hyperlink associated with the item.
        /// </summary>		
        public static T HyperLink<T>(this T diagramItem, string value) where T : IxvoTran.Diagramming.Wpf.DiagramItem
        {
            diagramItem.HyperLink = value;
            return diagramItem;
        }
    }
}
