using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// ITextAttributes and TextPresenter stand in no WPF copy; written from their callers: the
	// text drawing helpers (DrawingHelpers, Porting, PolygonTextLayout, IxvoTran.Text) read the
	// attributes, and the subclasses (DiagramItem, ItemLabel, the lane Header) set them and
	// override ParentTextAttributes, OnTextAttributeChanged and SetDiagramDirty.

	/// <summary>
	/// The font and layout attributes of a text.
	/// </summary>
	public interface ITextAttributes
	{
		/// <summary>Gets the font family.</summary>
		FontFamily FontFamily { get; }
		/// <summary>Gets the font size.</summary>
		double FontSize { get; }
		/// <summary>Gets the font style.</summary>
		FontStyle FontStyle { get; }
		/// <summary>Gets the font weight.</summary>
		FontWeight FontWeight { get; }
		/// <summary>Gets the font stretch.</summary>
		FontStretch FontStretch { get; }
		/// <summary>Gets the text decorations.</summary>
		TextDecorationCollection TextDecorations { get; }
		/// <summary>Gets the horizontal alignment of the text.</summary>
		TextAlignment TextAlignment { get; }
		/// <summary>Gets the vertical alignment of the text.</summary>
		AlignmentY TextVerticalAlignment { get; }
		/// <summary>Gets whether the text wraps.</summary>
		TextWrapping TextWrapping { get; }
		/// <summary>Gets how text that does not fit is trimmed.</summary>
		TextTrimming TextTrimming { get; }
		/// <summary>Gets the brush that paints the text.</summary>
		Brush TextBrush { get; }
		/// <summary>Gets whether lines below the layout height are cut.</summary>
		bool ConstrainedHeight { get; }
	}

	/// <summary>
	/// Base class of the elements that draw a text with their own font and layout attributes:
	/// diagram items, item labels and lane headers. The font properties inherit their values
	/// down the logical tree (from the diagram to its items), and an attribute that is not set on
	/// the element is read from ParentTextAttributes when there is one.
	/// </summary>
	public abstract class TextPresenter : FrameworkElement, ITextAttributes
	{
		/// <summary>Identifies the FontFamily dependency property.</summary>
		public static readonly DependencyProperty FontFamilyProperty =
			TextElement.FontFamilyProperty.AddOwner(typeof(TextPresenter),
				new FrameworkPropertyMetadata(SystemFonts.MessageFontFamily,
					FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender,
					OnTextAttributeChanged));

		/// <summary>Identifies the FontSize dependency property.</summary>
		public static readonly DependencyProperty FontSizeProperty =
			TextElement.FontSizeProperty.AddOwner(typeof(TextPresenter),
				new FrameworkPropertyMetadata(SystemFonts.MessageFontSize,
					FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender,
					OnTextAttributeChanged));

		/// <summary>Identifies the FontStretch dependency property.</summary>
		public static readonly DependencyProperty FontStretchProperty =
			TextElement.FontStretchProperty.AddOwner(typeof(TextPresenter),
				new FrameworkPropertyMetadata(FontStretches.Normal,
					FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender,
					OnTextAttributeChanged));

		/// <summary>Identifies the FontStyle dependency property.</summary>
		public static readonly DependencyProperty FontStyleProperty =
			TextElement.FontStyleProperty.AddOwner(typeof(TextPresenter),
				new FrameworkPropertyMetadata(FontStyles.Normal,
					FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender,
					OnTextAttributeChanged));

		/// <summary>Identifies the FontWeight dependency property.</summary>
		public static readonly DependencyProperty FontWeightProperty =
			TextElement.FontWeightProperty.AddOwner(typeof(TextPresenter),
				new FrameworkPropertyMetadata(FontWeights.Normal,
					FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender,
					OnTextAttributeChanged));

		/// <summary>Identifies the TextDecorations dependency property.</summary>
		public static readonly DependencyProperty TextDecorationsProperty = DependencyProperty.Register(
			"TextDecorations", typeof(TextDecorationCollection), typeof(TextPresenter),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the TextAlignment dependency property.</summary>
		public static readonly DependencyProperty TextAlignmentProperty = DependencyProperty.Register(
			"TextAlignment", typeof(TextAlignment), typeof(TextPresenter),
			new FrameworkPropertyMetadata(TextAlignment.Left, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the TextVerticalAlignment dependency property.</summary>
		public static readonly DependencyProperty TextVerticalAlignmentProperty = DependencyProperty.Register(
			"TextVerticalAlignment", typeof(AlignmentY), typeof(TextPresenter),
			new FrameworkPropertyMetadata(AlignmentY.Top, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the TextWrapping dependency property.</summary>
		public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
			"TextWrapping", typeof(TextWrapping), typeof(TextPresenter),
			new FrameworkPropertyMetadata(TextWrapping.Wrap, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the TextTrimming dependency property.</summary>
		public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register(
			"TextTrimming", typeof(TextTrimming), typeof(TextPresenter),
			new FrameworkPropertyMetadata(TextTrimming.None, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the TextBrush dependency property.</summary>
		public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register(
			"TextBrush", typeof(Brush), typeof(TextPresenter),
			new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnTextAttributeChanged));

		/// <summary>Identifies the Text dependency property.</summary>
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
			"Text", typeof(string), typeof(TextPresenter),
			new FrameworkPropertyMetadata("",
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
				OnTextAttributeChanged));

		/// <summary>Identifies the TextPadding dependency property.</summary>
		public static readonly DependencyProperty TextPaddingProperty = DependencyProperty.Register(
			"TextPadding", typeof(Thickness), typeof(TextPresenter),
			new FrameworkPropertyMetadata(new Thickness(),
				FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsRender,
				OnTextAttributeChanged));

		/// <summary>
		/// Initializes a new instance of the TextPresenter class.
		/// </summary>
		protected TextPresenter()
			: this(true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the TextPresenter class.
		/// </summary>
		/// <param name="constrainedHeight">Whether lines below the layout height are cut.</param>
		protected TextPresenter(bool constrainedHeight)
		{
			this.constrainedHeight = constrainedHeight;
		}

		private static void OnTextAttributeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			TextPresenter presenter = (TextPresenter)d;
			presenter.OnTextAttributeChanged(e);
			presenter.SetDiagramDirty();
		}

		/// <summary>
		/// Called when one of the text attributes changes.
		/// </summary>
		protected virtual void OnTextAttributeChanged(DependencyPropertyChangedEventArgs e)
		{
			InvalidateVisual();
		}

		/// <summary>
		/// Marks the diagram that holds the element as modified.
		/// </summary>
		protected virtual void SetDiagramDirty()
		{
		}

		/// <summary>
		/// Gets the attributes that the element's attributes default to, if any.
		/// </summary>
		internal virtual ITextAttributes ParentTextAttributes
		{
			get { return null; }
		}

		private bool IsUnset(DependencyProperty property)
		{
			if (ParentTextAttributes == null)
				return false;
			BaseValueSource source = DependencyPropertyHelper.GetValueSource(this, property).BaseValueSource;
			return source == BaseValueSource.Default || source == BaseValueSource.Inherited;
		}

		/// <summary>Gets or sets the text that the element draws.</summary>
		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set { SetValue(TextProperty, value ?? ""); }
		}

		/// <summary>Gets or sets the space between the element's bounds and its text.</summary>
		public Thickness TextPadding
		{
			get { return (Thickness)GetValue(TextPaddingProperty); }
			set { SetValue(TextPaddingProperty, value); }
		}

		/// <summary>Gets or sets the font family.</summary>
		public FontFamily FontFamily
		{
			get { return IsUnset(FontFamilyProperty) ? ParentTextAttributes.FontFamily : (FontFamily)GetValue(FontFamilyProperty); }
			set { SetValue(FontFamilyProperty, value); }
		}

		/// <summary>Gets or sets the font size.</summary>
		public double FontSize
		{
			get { return IsUnset(FontSizeProperty) ? ParentTextAttributes.FontSize : (double)GetValue(FontSizeProperty); }
			set { SetValue(FontSizeProperty, value); }
		}

		/// <summary>Gets or sets the font stretch.</summary>
		public FontStretch FontStretch
		{
			get { return IsUnset(FontStretchProperty) ? ParentTextAttributes.FontStretch : (FontStretch)GetValue(FontStretchProperty); }
			set { SetValue(FontStretchProperty, value); }
		}

		/// <summary>Gets or sets the font style.</summary>
		public FontStyle FontStyle
		{
			get { return IsUnset(FontStyleProperty) ? ParentTextAttributes.FontStyle : (FontStyle)GetValue(FontStyleProperty); }
			set { SetValue(FontStyleProperty, value); }
		}

		/// <summary>Gets or sets the font weight.</summary>
		public FontWeight FontWeight
		{
			get { return IsUnset(FontWeightProperty) ? ParentTextAttributes.FontWeight : (FontWeight)GetValue(FontWeightProperty); }
			set { SetValue(FontWeightProperty, value); }
		}

		/// <summary>Gets or sets the text decorations.</summary>
		public TextDecorationCollection TextDecorations
		{
			get { return IsUnset(TextDecorationsProperty) ? ParentTextAttributes.TextDecorations : (TextDecorationCollection)GetValue(TextDecorationsProperty); }
			set { SetValue(TextDecorationsProperty, value); }
		}

		/// <summary>Gets or sets the horizontal alignment of the text.</summary>
		public TextAlignment TextAlignment
		{
			get { return IsUnset(TextAlignmentProperty) ? ParentTextAttributes.TextAlignment : (TextAlignment)GetValue(TextAlignmentProperty); }
			set { SetValue(TextAlignmentProperty, value); }
		}

		/// <summary>Gets or sets the vertical alignment of the text.</summary>
		public AlignmentY TextVerticalAlignment
		{
			get { return IsUnset(TextVerticalAlignmentProperty) ? ParentTextAttributes.TextVerticalAlignment : (AlignmentY)GetValue(TextVerticalAlignmentProperty); }
			set { SetValue(TextVerticalAlignmentProperty, value); }
		}

		/// <summary>Gets or sets whether the text wraps.</summary>
		public TextWrapping TextWrapping
		{
			get { return IsUnset(TextWrappingProperty) ? ParentTextAttributes.TextWrapping : (TextWrapping)GetValue(TextWrappingProperty); }
			set { SetValue(TextWrappingProperty, value); }
		}

		/// <summary>Gets or sets how text that does not fit is trimmed.</summary>
		public TextTrimming TextTrimming
		{
			get { return IsUnset(TextTrimmingProperty) ? ParentTextAttributes.TextTrimming : (TextTrimming)GetValue(TextTrimmingProperty); }
			set { SetValue(TextTrimmingProperty, value); }
		}

		/// <summary>Gets or sets the brush that paints the text.</summary>
		public Brush TextBrush
		{
			get { return IsUnset(TextBrushProperty) ? ParentTextAttributes.TextBrush : (Brush)GetValue(TextBrushProperty); }
			set { SetValue(TextBrushProperty, value); }
		}

		/// <summary>Gets whether lines below the layout height are cut.</summary>
		public bool ConstrainedHeight
		{
			get { return constrainedHeight; }
		}

		/// <summary>
		/// Sets the font attributes of the presenter from the specified font; the size is
		/// converted from the font's unit to WPF points.
		/// </summary>
		internal static void ApplyFont(TextPresenter presenter, Font font)
		{
			UpdateTextAttributes(presenter, font);
		}

		/// <summary>
		/// Sets the font attributes of the presenter from the specified font.
		/// </summary>
		internal static void UpdateTextAttributes(TextPresenter presenter, Font font)
		{
			if (font == null)
				return;

			presenter.SetValue(FontFamilyProperty, font.Family);
			presenter.SetValue(FontSizeProperty, font.Unit.Convert(font.Size, GraphicsUnit.WpfPoint));
			presenter.SetValue(FontStyleProperty, font.Style);
			presenter.SetValue(FontWeightProperty, font.Weight);
			presenter.SetValue(TextDecorationsProperty, font.Decorations);
		}

		/// <summary>
		/// Sets the layout attributes of the presenter from the specified text format.
		/// </summary>
		internal static void UpdateTextAttributes(TextPresenter presenter, StringFormat format)
		{
			if (format == null)
				return;

			presenter.SetValue(TextAlignmentProperty, ToTextAlignment(format.Alignment));
			presenter.SetValue(TextVerticalAlignmentProperty, ToAlignmentY(format.LineAlignment));
			presenter.SetValue(TextWrappingProperty,
				(format.FormatFlags & StringFormatFlags.NoWrap) != 0 ? TextWrapping.NoWrap : TextWrapping.Wrap);
			presenter.SetValue(TextTrimmingProperty,
				format.Trimming == StringTrimming.None ? TextTrimming.None :
				format.Trimming == StringTrimming.Word || format.Trimming == StringTrimming.EllipsisWord ?
					TextTrimming.WordEllipsis : TextTrimming.CharacterEllipsis);
		}

		private bool IsLocal(DependencyProperty property)
		{
			return ReadLocalValue(property) != DependencyProperty.UnsetValue;
		}

		private bool HasLocalFont
		{
			get
			{
				return IsLocal(FontFamilyProperty) || IsLocal(FontSizeProperty) || IsLocal(FontStyleProperty) ||
					IsLocal(FontWeightProperty) || IsLocal(TextDecorationsProperty);
			}
		}

		/// <summary>
		/// Returns the element's font attributes as a Font, with the size in WPF points.
		/// </summary>
		internal Font GetFont()
		{
			Font font = new Font(FontFamily != null ? FontFamily.Source : "", FontSize);
			font.Style = FontStyle;
			font.Weight = FontWeight;
			if (TextDecorations != null)
				font.Decorations = TextDecorations.Clone();
			return font;
		}

		/// <summary>
		/// Saves the text and the text attributes that are set on this element (not the ones it
		/// inherits) to the specified XML element. The font is written as the "Font" element.
		/// </summary>
		protected void SaveTextAttributes(XmlElement xmlElement, XmlPersistContext context)
		{
			context.WriteString(Text, "Text", xmlElement);
			if (HasLocalFont)
				context.WriteFont(GetFont(), "Font", xmlElement);
			if (IsLocal(TextBrushProperty))
				context.WriteBrush(TextBrush, "TextBrush", xmlElement);
			if (IsLocal(TextAlignmentProperty))
				context.WriteEnum(TextAlignment, "TextAlignment", xmlElement);
			if (IsLocal(TextVerticalAlignmentProperty))
				context.WriteEnum(TextVerticalAlignment, "TextVerticalAlignment", xmlElement);
			if (IsLocal(TextWrappingProperty))
				context.WriteEnum(TextWrapping, "TextWrapping", xmlElement);
			if (IsLocal(TextTrimmingProperty))
				context.WriteEnum(TextTrimming, "TextTrimming", xmlElement);
			if (IsLocal(TextPaddingProperty))
				context.WriteThickness(TextPadding, "TextPadding", xmlElement);
		}

		/// <summary>
		/// Loads the text and the text attributes written by SaveTextAttributes; attributes that
		/// the element does not hold keep their current values.
		/// </summary>
		protected void LoadTextAttributes(XmlElement xmlElement, XmlPersistContext context)
		{
			if (xmlElement.SelectSingleNode("Text") != null)
				Text = context.ReadString("Text", xmlElement);
			ApplyFont(this, context.ReadFont("Font", xmlElement));
			if (xmlElement.SelectSingleNode("TextBrush") != null)
				TextBrush = context.ReadBrush("TextBrush", xmlElement);
			if (xmlElement.SelectSingleNode("TextAlignment") != null)
				TextAlignment = (TextAlignment)context.ReadEnum("TextAlignment", xmlElement, TextAlignment);
			if (xmlElement.SelectSingleNode("TextVerticalAlignment") != null)
				TextVerticalAlignment = (AlignmentY)context.ReadEnum("TextVerticalAlignment", xmlElement, TextVerticalAlignment);
			if (xmlElement.SelectSingleNode("TextWrapping") != null)
				TextWrapping = (TextWrapping)context.ReadEnum("TextWrapping", xmlElement, TextWrapping);
			if (xmlElement.SelectSingleNode("TextTrimming") != null)
				TextTrimming = (TextTrimming)context.ReadEnum("TextTrimming", xmlElement, TextTrimming);
			if (xmlElement.SelectSingleNode("TextPadding") != null)
				TextPadding = context.ReadThickness("TextPadding", xmlElement);
		}

		/// <summary>
		/// Saves the text and the text attributes that are set on this element to the specified
		/// JSON object; a key the object already holds is overwritten.
		/// </summary>
		protected void SaveTextAttributes(JsonObject obj, JsonPersistContext context)
		{
			obj.Add("text", Text);
			if (HasLocalFont)
				obj.Add("font", context.WriteFont(GetFont()));
			if (IsLocal(TextBrushProperty))
				obj.Add("textBrush", context.WriteBrush(TextBrush));
			if (IsLocal(TextAlignmentProperty))
				obj.Add("TextAlignment", context.WriteTextAlignment(TextAlignment));
			if (IsLocal(TextVerticalAlignmentProperty))
				obj.Add("TextVerticalAlignment", context.WriteEnum(TextVerticalAlignment));
			if (IsLocal(TextWrappingProperty))
				obj.Add("textWrapping", context.WriteEnum(TextWrapping));
			if (IsLocal(TextTrimmingProperty))
				obj.Add("textTrimming", context.WriteEnum(TextTrimming));
			if (IsLocal(TextPaddingProperty))
				obj.Add("textPadding", context.WriteThickness(TextPadding));
		}

		/// <summary>
		/// Loads the text and the text attributes written by SaveTextAttributes; missing keys
		/// leave the current values.
		/// </summary>
		protected void LoadTextAttributes(JsonObject obj, JsonPersistContext context)
		{
			if (obj.GetValue("text") != null)
				Text = (string)obj["text"];
			if (obj.GetValue("font") != null)
				ApplyFont(this, context.ReadFont((JsonObject)obj["font"]));
			if (obj.GetValue("textBrush") != null)
				TextBrush = context.ReadBrush(obj["textBrush"]);
			if (obj.GetValue("TextAlignment") != null)
				TextAlignment = ReadTextAlignment(obj["TextAlignment"]);
			if (obj.GetValue("TextVerticalAlignment") != null)
				TextVerticalAlignment = (AlignmentY)(int)context.ReadEnum(obj["TextVerticalAlignment"]);
			if (obj.GetValue("textWrapping") != null)
				TextWrapping = (TextWrapping)(int)context.ReadEnum(obj["textWrapping"]);
			if (obj.GetValue("textTrimming") != null)
				TextTrimming = (TextTrimming)(int)context.ReadEnum(obj["textTrimming"]);
			if (obj.GetValue("textPadding") != null)
				TextPadding = context.ReadThickness(obj["textPadding"]);
		}

		private static TextAlignment ReadTextAlignment(JsonValue value)
		{
			// WriteTextAlignment writes the name; a number is the enum's value.
			string name = value.Value as string;
			if (name != null)
				return (TextAlignment)System.Enum.Parse(typeof(TextAlignment), name);
			return (TextAlignment)(int)value;
		}

		internal static TextAlignment ToTextAlignment(StringAlignment alignment)
		{
			switch (alignment)
			{
				case StringAlignment.Center: return TextAlignment.Center;
				case StringAlignment.Far: return TextAlignment.Right;
				default: return TextAlignment.Left;
			}
		}

		internal static AlignmentY ToAlignmentY(StringAlignment alignment)
		{
			switch (alignment)
			{
				case StringAlignment.Center: return AlignmentY.Center;
				case StringAlignment.Far: return AlignmentY.Bottom;
				default: return AlignmentY.Top;
			}
		}

		private bool constrainedHeight;
	}
}
