/*
 * Holds the look of header elements: borders and brush from the base style, plus font, text
 * margins, text alignment and text color. The same settings leave the class by several routes.
 * BuildCssText builds a short token string, and RenderBorders and AddAttributesToRender write
 * inline HTML style attributes. GetProperties and SetProperties swap nested dictionaries,
 * ToSerializedString and LoadFromSerializedString round-trip one delimited string, and the
 * view-state methods carry nested state between requests. Font values live in an inner WebControls
 * Style and margins in a Thickness; both are created on first use and join view-state tracking if
 * it has already begun.
 */
namespace IxvoTran.Scheduling
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Drawing;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Converters;
	using IxvoTran.Drawing;

	public class HeaderStyle : Style
	{
        // The field separator of ToSerializedString, which LoadFromSerializedString splits on.
        internal const string separator = "|";
        /// <summary>
        /// Holds only the font settings and stays null until innerStyle is first read, so code that
        /// must not create it checks this field directly.
        /// </summary>
        internal System.Web.UI.WebControls.Style _innerStyle = null;
		/// <summary>
		/// Created by the TextMargins getter on first read; null means the margins were never
		/// touched.
		/// </summary>
		private Thickness _textMargins = null;
		/// <summary>
		/// Unspecified is the default. GetTextAlignmentValue and AddTextAlignAttributes emit
		/// nothing for it, and SaveViewState does not store it.
		/// </summary>
		private TextAlignment _textAlignment = TextAlignment.Unspecified;
		/// <summary>
		/// Color.Empty is the default. AddTextColorAttribute writes nothing for it, and
		/// SaveViewState does not store it.
		/// </summary>
		private Color _textColor = Color.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderStyle"/> class.
        /// </summary>
		public HeaderStyle()
			: base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderStyle"/> class.
        /// </summary>
        /// <param name="bag">The bag.</param>
		public HeaderStyle(StateBag bag)
			: base()
		{
			// Uses the given bag as this style's view state in place of the base one, so values
			// already in the bag are visible at once.
			_viewState = bag;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="HeaderStyle"/> class.
        /// </summary>
        /// <param name="hashCode">The hash code.</param>
        internal HeaderStyle(string hashCode)
			: base()
		{
            // Every field is set through the public properties, so each changed value raises
            // OnChanged during construction.
            LoadFromSerializedString(hashCode);
		}

        /// <summary>
        /// Created on first read. If tracking is already on, the new style starts tracking too, so
        /// later font changes are saved by SaveViewState.
        /// </summary>
        [NotifyParentProperty(true)]
        internal System.Web.UI.WebControls.Style innerStyle
        {
            get
            {
                if (_innerStyle == null)
                {
                    _innerStyle = new System.Web.UI.WebControls.Style();
                    if (IsTrackingViewState)
                        ((IStateManager)_innerStyle).TrackViewState();
                }
                return _innerStyle;
            }
        }

        /// <summary>
        /// Gets the style of the font used for drawing text in header elements.
        /// </summary>
        [Description("The font used for drawing text in header elements.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual FontInfo Font
        {
            // Reading Font creates the inner style if it is missing, so even a read-only use of
            // Font makes innerStyle non-null.
            get { return this.innerStyle.Font; }
        }


		/// <summary>
		/// Gets the spacing between text's border and its content.
		/// </summary>
		[PersistenceMode(PersistenceMode.Attribute)]
		[Description("The margin of text in header elements.")]
		[NotifyParentProperty(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public virtual Thickness TextMargins
		{
			// The first read creates the margins, hooks their Changed event to OnChanged, and
			// raises OnChanged once, even when the caller only reads. Serializing, rendering or
			// checking ShouldSerialize can therefore fire a change notice.
			get
			{
				if (_textMargins == null)
				{
					_textMargins = new Thickness();
					_textMargins.Changed += new EventHandler(this.OnChanged);
					if (IsTrackingViewState)
						((IStateManager)_textMargins).TrackViewState();
					OnChanged(this, EventArgs.Empty);
				}
				return _textMargins;
			}
		}

		/// <summary>
		/// Gets or sets the alignment of text in header elements.
		/// </summary>
		[Description("The alignment of text in header elements.")]
		[DefaultValue(TextAlignment.Unspecified)]
		[NotifyParentProperty(true)]
		public virtual TextAlignment TextAlignment
		{
			get { return _textAlignment; }
			set
			{
				// Assigning the current value again raises no change notice.
				if (_textAlignment != value)
				{
					_textAlignment = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		
        /// <summary>
        /// Gets or sets the color used to paint text in header elements.
        /// </summary>
		[Description("The color used to paint text in header elements.")]
		[DefaultValue(typeof(Color), "")]
		[NotifyParentProperty(true)]
        [TypeConverter(typeof(WebColorConverter))]
		public virtual Color TextColor
		{
			get { return _textColor; }
			set 
			{
				// As with TextAlignment, only a real change raises OnChanged.
				if (_textColor != value)
				{
					_textColor = value;
					OnChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Appends font, alignment and brush tokens to the base text, in that order; each part
		/// starts with a space or is empty.
		/// </summary>
		internal override string BuildCssText()
		{
			StringBuilder sb = new StringBuilder(base.BuildCssText());
			sb.Append(GetFontCss());
			sb.Append(GetTextAlignmentValue());
			sb.Append(GetBrushCss());
			return sb.ToString();
		}

		/// <summary>
		/// Builds space-led tokens from the font. For example, bold, italic, size 12pt and
		/// Strikeout plus Underline give " bld ita fsz=12pt dec={s;u}". Inside the braces each
		/// entry ends in ';' and the last ';' is removed before the closing brace.
		/// </summary>
		internal virtual string GetFontCss()
		{
			StringBuilder res = new StringBuilder();
			if (Font.Bold)
				res.Append(" bld");
			if (Font.Italic)
				res.Append(" ita");
			if (!Font.Size.IsEmpty)
				res.AppendFormat(" fsz={0}", Font.Size.ToString());
			if (!string.IsNullOrEmpty(Font.Name) ||
				Font.Names.Length > 0)
			{
				res.Append(" fnm={");
				if (!string.IsNullOrEmpty(Font.Name))
					res.AppendFormat("{0};", Font.Name);
				foreach (string name in Font.Names)
					res.AppendFormat("{0};", name);
				// Drops the ';' after the last name; the block is only entered when at least one
				// name was appended.
				res.Remove(res.Length - 1, 1);
				res.Append("}");
			}
			if (Font.Strikeout || Font.Underline || Font.Overline)
			{
				res.Append(" dec={");
				if (Font.Strikeout) res.Append("s;");
				if (Font.Underline) res.Append("u;");
				if (Font.Overline) res.Append("o;");
				res.Remove(res.Length - 1, 1);
				res.Append("}");
			}

			return res.ToString();
		}

		/// <summary>
		/// Maps each alignment to a two-letter code, vertical then horizontal: MiddleLeft becomes "
		/// txa=ml". Unspecified and any other value give an empty string.
		/// </summary>
		internal virtual string GetTextAlignmentValue()
		{
			switch (TextAlignment)
			{
                case TextAlignment.MiddleCenter: return " txa=cm";
				case TextAlignment.MiddleLeft: return " txa=ml";
				case TextAlignment.TopCenter: return " txa=tc";
				case TextAlignment.TopLeft: return " txa=tl";
				case TextAlignment.TopRight: return " txa=tr";
                case TextAlignment.BottomCenter: return " txa=bc";
                case TextAlignment.BottomLeft: return " txa=bl";
                case TextAlignment.BottomRight: return " txa=br";
				case TextAlignment.MiddleRight: return " txa=mr";
				default: return string.Empty;
			}
		}

		/// <summary>
		/// Adds nothing here; it is virtual so a subclass can add brush tokens to BuildCssText.
		/// </summary>
		internal virtual string GetBrushCss()
		{
			return "";
		}

		/// <summary>
		/// Writes the base border attributes, then every text attribute. AddAttributesToRender is
		/// the version that lets the caller pick which parts to write.
		/// </summary>
		internal override void RenderBorders(HtmlTextWriter writer)
		{
			base.RenderBorders(writer);

			//Foreground
			AddFontAttributes(writer);

			//Text margins
			AddTextMarginAttributes(writer);

			//Text alignment
			AddTextAlignAttributes(writer);

			//Text color
			AddTextColorAttribute(writer);
		}

		internal virtual void AddAttributesToRender(HtmlTextWriter writer, BorderSide borders, bool writeForeground, bool writeTextMargins,
			bool writeBrush, bool writeTextAlignment, bool writeTextColor)
		{
			// Borders and brush come from the base; writeBrush decides whether the brush is
			// included there.
			base.RenderBorders(writer, borders, writeBrush);

			if (writeForeground)
				AddFontAttributes(writer);
			if (writeTextMargins)
				AddTextMarginAttributes(writer);
			if (writeTextAlignment)
				AddTextAlignAttributes(writer);
			if (writeTextColor)
				AddTextColorAttribute(writer);
		}

		/// <summary>
		/// Writes the inner style's attributes, which here carry only font settings.
		/// </summary>
		internal void AddFontAttributes(HtmlTextWriter writer)
		{
			innerStyle.AddAttributesToRender(writer);
		}

		internal void AddTextMarginAttributes(HtmlTextWriter writer)
		{
			// Reading TextMargins creates the margins if they are missing, which raises OnChanged.
			TextMargins.AddPaddingStyle(writer);
		}

		/// <summary>
		/// Writes text-align and vertical-align as a pair; MiddleRight gives Right and Middle.
		/// Unspecified matches no case and writes nothing.
		/// </summary>
		internal void AddTextAlignAttributes(HtmlTextWriter writer)
		{
			switch (TextAlignment)
			{
				case TextAlignment.TopLeft:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Left");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Top");
					break;
				case TextAlignment.TopCenter:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Top");
					break;
				case TextAlignment.TopRight:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Right");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Top");
					break;
				case TextAlignment.MiddleLeft:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Left");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Middle");
					break;
				case TextAlignment.MiddleCenter:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Middle");
					break;
				case TextAlignment.MiddleRight:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Right");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Middle");
					break;
				case TextAlignment.BottomLeft:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Left");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Bottom");
					break;
				case TextAlignment.BottomCenter:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Center");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Bottom");
					break;
				case TextAlignment.BottomRight:
					writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "Right");
					writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "Bottom");
					break;
			}
		}

		/// <summary>
		/// Color.Empty writes nothing. Otherwise ColorTranslator.ToHtml gives a form such as
		/// "#FF0000" for an ARGB red.
		/// </summary>
		internal void AddTextColorAttribute(HtmlTextWriter writer)
		{
			if (!TextColor.IsEmpty)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(TextColor));
		}

        /// <summary>
        /// Reads Bold, Italic, Size and the decorations straight from the style's state bag, not
        /// through FontInfo. A value never set is stored as an empty string, while an explicit
        /// false is stored as "False", so ApplyFontProperties can tell unset from false. Names
        /// become one comma-joined string through StringArrayConverter.
        /// </summary>
        internal IDictionary<string, object> BuildPropertyDictionary(System.Web.UI.WebControls.Style innerStyle)
        {
            var dictionary = new Dictionary<string, object>();
            var grabber = new CustomWebStyle(innerStyle);
            StateBag state = grabber.GetViewState;

            dictionary.Add("Bold", state["Bold"] != null ? state["Bold"].ToString() : string.Empty);
            dictionary.Add("Italic", state["Italic"] != null ? state["Italic"].ToString() : string.Empty);
            dictionary.Add("Name", innerStyle.Font.Name);
            StringArrayConverter converter = new StringArrayConverter();
            dictionary.Add("Names", converter.ConvertToInvariantString(innerStyle.Font.Names));
            dictionary.Add("Size", state["Size"] != null ? state["Size"].ToString() : string.Empty);
            dictionary.Add("Overline", state["Overline"] != null ? state["Overline"].ToString() : string.Empty);
            dictionary.Add("Strikeout", state["Strikeout"] != null ? state["Strikeout"].ToString() : string.Empty);
            dictionary.Add("Underline", state["Underline"] != null ? state["Underline"].ToString() : string.Empty);

            return dictionary;
        }

        /// <summary>
        /// Clears the font, then sets only the entries with a non-empty string value, so missing
        /// font values stay unset. Every key written by BuildPropertyDictionary must be present,
        /// because the dictionary indexer throws for a missing key.
        /// </summary>
        internal void ApplyFontProperties(FontInfo font, IDictionary<string, object> fontProperties)
        {
            font.ClearDefaults();

            if (fontProperties != null)
            {
                if (!string.IsNullOrEmpty((string)fontProperties["Bold"]))
                    font.Bold = ValueConverters.ParseBoolean(fontProperties["Bold"].ToString());
                if (!string.IsNullOrEmpty((string)fontProperties["Italic"]))
                    font.Italic = ValueConverters.ParseBoolean(fontProperties["Italic"].ToString());
                if (!string.IsNullOrEmpty((string)fontProperties["Name"]))
                    font.Name = (string)fontProperties["Name"];
                var converter = new StringArrayConverter();
                // StringArrayConverter splits the comma-joined string. An empty array leaves Names
                // as ClearDefaults left it.
                object value = converter.ConvertFromInvariantString((string)fontProperties["Names"]);
                string[] names = value as string[];
                if(names.Length != 0)
                    font.Names = value as string[];
                if (!string.IsNullOrEmpty((string)fontProperties["Overline"]))
                    font.Overline = ValueConverters.ParseBoolean(fontProperties["Overline"].ToString());
                if (!string.IsNullOrEmpty((string)fontProperties["Strikeout"]))
                    font.Strikeout = ValueConverters.ParseBoolean(fontProperties["Strikeout"].ToString());
                if (!string.IsNullOrEmpty((string)fontProperties["Underline"]))
                    font.Underline = ValueConverters.ParseBoolean(fontProperties["Underline"].ToString());
            }
        }

        /// <inheritdoc/>
        public override IDictionary<string, object> GetProperties()
        {
            // Adds the font and the margins as nested dictionaries. TextColor becomes the ToHtml
            // text, which is empty for Color.Empty.
            IDictionary<string, object> dictionary = base.GetProperties();

            dictionary.Add("innerStyle", this.BuildPropertyDictionary(innerStyle));
            dictionary.Add("TextAlignment", TextAlignment.ToString());
            dictionary.Add("TextColor", ColorTranslator.ToHtml(TextColor));
            dictionary.Add("TextMargin", TextMargins.GetProperties());

            return dictionary;
        }

        /// <inheritdoc/>
        public override void SetProperties(IDictionary<string, object> dictionary)
        {
            // A null dictionary changes nothing, not even the base values. Each key is optional
            // and applied only if present.
            if (dictionary != null)
            {
                base.SetProperties(dictionary);

                EnumConverter enumConverter = new EnumConverter(typeof(TextAlignment));

                if (dictionary.ContainsKey("innerStyle"))
                    ApplyFontProperties(this.Font, dictionary["innerStyle"] as IDictionary<string, object>);
                if (dictionary.ContainsKey("TextAlignment"))
                    TextAlignment = (TextAlignment)enumConverter.ConvertFromString(dictionary["TextAlignment"] != null ? dictionary["TextAlignment"].ToString() : string.Empty);
                // ColorTranslator.FromHtml turns an empty string back into Color.Empty, which
                // undoes the empty value GetProperties writes for an unset color.
                if (dictionary.ContainsKey("TextColor"))
                    TextColor = ColorTranslator.FromHtml(dictionary["TextColor"] != null ? dictionary["TextColor"].ToString() : string.Empty);
                if (dictionary.ContainsKey("TextMargin"))
                    TextMargins.SetProperties(dictionary["TextMargin"] as IDictionary<string, object>);
            }
        }

        /// <summary>
        /// Writes 37 fields joined by the separator: the format version, 15 border fields (all
        /// sides, then bottom, left, right, top), 6 brush fields, 8 font fields, alignment, text
        /// color and 5 margin fields. LoadFromSerializedString reads them back by position alone,
        /// so both methods must keep the same order. Brush image and position values are written as
        /// they are, so each must stay free of the separator.
        /// </summary>
        internal override string ToSerializedString()
        {
            var defCulture = CultureInfo.InvariantCulture;
            StringBuilder sb = new StringBuilder();
            sb.Append(Style.FormatVersion.ToString(defCulture));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Borders.AllColor));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Borders.AllStyle));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(Borders.AllWidth));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Borders.BottomColor));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Borders.BottomStyle));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(Borders.BottomWidth));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Borders.LeftColor));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Borders.LeftStyle));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(Borders.LeftWidth));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Borders.RightColor));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Borders.RightStyle));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(Borders.RightWidth));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Borders.TopColor));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Borders.TopStyle));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(Borders.TopWidth));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Brush.Attachment));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(Brush.Color));
            sb.Append(separator);
            sb.Append(Brush.Image);
            sb.Append(separator);
            sb.Append(Brush.PositionX);
            sb.Append(separator);
            sb.Append(Brush.PositionY);
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(Brush.Repeat));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatBool(Font.Bold));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatBool(Font.Italic));
            sb.Append(separator);
            sb.Append(Font.Name.ToString(defCulture));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatFontNames(Font.Names));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatBool(Font.Overline));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatFontUnit(Font.Size));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatBool(Font.Strikeout));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatBool(Font.Underline));
            sb.Append(separator);
            sb.Append(ValueConverter.ObjectToString(TextAlignment));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatColor(TextColor));
            sb.Append(separator);
            // Reading TextMargins here creates the margins if needed, so serializing can raise
            // OnChanged.
            sb.Append(ValueConverter.FormatUnit(TextMargins.All));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(TextMargins.Bottom));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(TextMargins.Left));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(TextMargins.Right));
            sb.Append(separator);
            sb.Append(ValueConverter.FormatUnit(TextMargins.Top));
            return sb.ToString();
        }

        /// <summary>
        /// Splits on '|' and reads fields in the order ToSerializedString writes them. A string
        /// with fewer than 37 fields throws IndexOutOfRangeException, and extra fields are ignored.
        /// After loading, an all-default font resets the inner style, so setting default values
        /// does not leave it non-empty and ShouldSerializeFont stays false.
        /// </summary>
        internal override void LoadFromSerializedString(string hashCode)
        {
            string[] separators = hashCode.Split(new char[] { '|' });
            int i = 0;

            // The format version is parsed but not used; the index moves past it.
            ValueConverter.ParseInt32(separators[i]);
            i++;
            Borders.AllColor = ValueConverter.ParseColor(separators[i]);
            i++;
            Borders.AllStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), separators[i]);
            i++;
            Borders.AllWidth = ValueConverter.ParseUnit(separators[i]);
            i++;
            Borders.BottomColor = ValueConverter.ParseColor(separators[i]);
            i++;
            Borders.BottomStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), separators[i]);
            i++;
            Borders.BottomWidth = ValueConverter.ParseUnit(separators[i]);
            i++;
            Borders.LeftColor = ValueConverter.ParseColor(separators[i]);
            i++;
            Borders.LeftStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), separators[i]);
            i++;
            Borders.LeftWidth = ValueConverter.ParseUnit(separators[i]);
            i++;
            Borders.RightColor = ValueConverter.ParseColor(separators[i]);
            i++;
            Borders.RightStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), separators[i]);
            i++;
            Borders.RightWidth = ValueConverter.ParseUnit(separators[i]);
            i++;
            Borders.TopColor = ValueConverter.ParseColor(separators[i]);
            i++;
            Borders.TopStyle = (BorderStyle)ValueConverter.ParseEnum(typeof(BorderStyle), separators[i]);
            i++;
            Borders.TopWidth = ValueConverter.ParseUnit(separators[i]);
            i++;
            Brush.Attachment = (BackgroundAttachment)ValueConverter.ParseEnum(typeof(BackgroundAttachment), separators[i]);
            i++;
            Brush.Color = ValueConverter.ParseColor(separators[i]);
            i++;
            Brush.Image = separators[i];
            i++;
            Brush.PositionX = separators[i];
            i++;
            Brush.PositionY = separators[i];
            i++;
            Brush.Repeat = (BackgroundRepeat)ValueConverter.ParseEnum(typeof(BackgroundRepeat), separators[i]);
            i++;
            Font.Bold = ValueConverter.ParseBool(separators[i]);
            i++;
            Font.Italic = ValueConverter.ParseBool(separators[i]);
            i++;
            // Font.Name takes the field text as is, without parsing.
            Font.Name = separators[i];
            i++;
            Font.Names = ValueConverter.ParseFontNames(separators[i]);
            i++;
            Font.Overline = ValueConverter.ParseBool(separators[i]);
            i++;
            Font.Size = ValueConverter.ParseFontUnit(separators[i]);
            i++;
            Font.Strikeout = ValueConverter.ParseBool(separators[i]);
            i++;
            Font.Underline = ValueConverter.ParseBool(separators[i]);
            i++;
            TextAlignment = (TextAlignment)ValueConverter.ParseEnum(typeof(TextAlignment), separators[i]);
            i++;
            TextColor = ValueConverter.ParseColor(separators[i]);
            i++;
            TextMargins.All = ValueConverter.ParseUnit(separators[i]);
            i++;
            TextMargins.Bottom = ValueConverter.ParseUnit(separators[i]);
            i++;
            TextMargins.Left = ValueConverter.ParseUnit(separators[i]);
            i++;
            TextMargins.Right = ValueConverter.ParseUnit(separators[i]);
            i++;
            TextMargins.Top = ValueConverter.ParseUnit(separators[i]);
            i++;

            // Resets the font holder when every loaded font value equals its default.
            if (!Font.Bold && !Font.Italic && string.IsNullOrEmpty(Font.Name) && Font.Names.Length == 0 &&
                !Font.Overline && Font.Size.IsEmpty && !Font.Strikeout && !Font.Underline)
                innerStyle.Reset();
        }

		/// <summary>
		/// Determines if the header should be serialized.
		/// </summary>
		/// <returns>Returns true if the header should be serialized, false otherwise.</returns>
		public override bool ShouldSerialize()
		{
			// Any entry in the base view state forces serialization, even when every property
			// equals its default.
			if (ViewState.Count > 0)
				return true;

			if (ShouldSerializeBorders() || ShouldSerializeBrush() || ShouldSerializeTextAlignment() || 
				ShouldSerializeTextColor() || ShouldSerializeFont() || ShouldSerializeTextMargins())
				return true;

			return false;
		}

		/// <summary>
		/// Each check below is true when its part differs from its default; ShouldSerialize is true
		/// if any one is.
		/// </summary>
		private bool ShouldSerializeBorders()
		{
			return Borders.ShouldSerialize();
		}

		private bool ShouldSerializeBrush()
		{
			return !Brush.IsEmpty;
		}

		private bool ShouldSerializeTextAlignment()
		{
			return _textAlignment != TextAlignment.Unspecified;
		}

		private bool ShouldSerializeTextColor()
		{
			return !TextColor.IsEmpty;
		}

		private bool ShouldSerializeFont()
		{
			// Reading innerStyle creates it if missing, so this check never sees null.
			return !innerStyle.IsEmpty;
		}

		private bool ShouldSerializeTextMargins()
		{
			return TextMargins.ShouldSerialize();
		}

		/// <summary>
		/// Resets <see cref="HeaderStyle"/> properties to their defaults.
		/// </summary>
		public override void Reset()
		{
			// Clears the bag first, then resets each part. The alignment and color resets go
			// through the setters, so they raise OnChanged only if the value was not already the
			// default.
			ViewState.Clear();

			ResetBorders();
			ResetBrush();
			ResetTextAlignment();
			ResetTextColor();
			ResetFont();
			ResetTextMargins();
		}

		private void ResetBorders()
		{
			Borders.Reset();
		}

		private void ResetBrush()
		{
			Brush.Reset();
		}

		private void ResetTextAlignment()
		{
			TextAlignment = TextAlignment.Unspecified;
		}

		private void ResetTextColor()
		{
			TextColor = Color.Empty;
		}

		private void ResetFont()
		{
			// Reading innerStyle creates it if it was never used, then resets it.
			this.innerStyle.Reset();
		}

		private void ResetTextMargins()
		{
			TextMargins.Reset();
		}

		/// <summary>
		/// Creates a copy of the current <see cref="HeaderStyle"/>.
		/// </summary>
		/// <returns>Returns a new <see cref="HeaderStyle"/>.</returns>
		public override object Clone()
		{
			// Builds the copy by serializing this style and loading the result. It then copies the
			// font again with FontInfo.CopyFrom, which sets the properties that are set on this
			// font over the loaded ones.
			HeaderStyle style = new HeaderStyle(ToSerializedString());
			style.innerStyle.Font.CopyFrom(this.innerStyle.Font);
			return style;
		}

		/// <summary>
		/// Restores previously state of the <see cref="Style"/>.
		/// </summary>
		public override void LoadViewState(object state)
		{
			// The base call restores the bag first. The nested entries read below are the ones
			// SaveViewState wrote into that same bag.
			base.LoadViewState(state);
            if (ViewState["innerStyle"] != null)
                ((IStateManager)innerStyle).LoadViewState(ViewState["innerStyle"]);
            // Reading TextMargins and innerStyle creates them when needed, so saved nested state
            // always has a target.
            if (ViewState["TextMargins"] != null)
                ((IStateManager)TextMargins).LoadViewState(ViewState["TextMargins"]);
            // Restoring through the setters raises OnChanged only when the loaded value differs.
            if (ViewState["TextAlignment"] != null)
                TextAlignment = (TextAlignment)ViewState["TextAlignment"];
            if (ViewState["TextColor"] != null)
                TextColor = (Color)ViewState["TextColor"];
		}

		/// <summary>
		/// Child states must be stored in this bag before base.SaveViewState runs, or they would
		/// not be part of the returned state. Children never created are skipped, so nothing is
		/// stored for them.
		/// </summary>
		public override object SaveViewState()
		{
            // SetDirty marks every entry of the inner style as changed, so its whole state is
            // saved, not just changes made after tracking began.
            if (_innerStyle != null)
                _innerStyle.SetDirty(); // This propagates the method call to the internal style.
            if (_innerStyle != null)
                ViewState["innerStyle"] = ((IStateManager)_innerStyle).SaveViewState();
			if (_textMargins != null)
				ViewState["TextMargins"] = ((IStateManager)_textMargins).SaveViewState();
			// Default values are not stored, and an entry from an earlier save is removed once the
			// value is back at its default.
			if (_textAlignment != TextAlignment.Unspecified)
				ViewState["TextAlignment"] = _textAlignment;
			else
				ViewState.Remove("TextAlignment");
			if (!_textColor.IsEmpty)
				ViewState["TextColor"] = _textColor;
			else
				ViewState.Remove("TextColor");
			return base.SaveViewState();
		}

        /// <inheritdoc/>
        public override void TrackViewState()
		{
			// Only children that already exist are switched on here. Ones created later start
			// tracking in their getters by checking IsTrackingViewState.
			base.TrackViewState();
            if (_innerStyle != null)
                ((IStateManager)_innerStyle).TrackViewState();
			if (_textMargins != null)
				((IStateManager)_textMargins).TrackViewState();
		}
	}
}
