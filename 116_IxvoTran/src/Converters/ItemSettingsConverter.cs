/*
 * Turns scheduling item settings and their nested style, font, alignment and thickness values into
 * sparse dictionaries for JavaScriptSerializer, writing only entries that are set or differ from a
 * default. ItemSettingsConverter handles the top object and, when a Style is present, registers
 * StyleConverter on the same serializer; StyleConverter in turn registers FontInfoConverter,
 * TextAlignmentConverter and ThicknessConverter(true) before adding values of those kinds.
 * Registration happens inside Serialize, so a nested converter is in place by the time the
 * serializer writes the value that needs it. Each Serialize returns null when it added nothing,
 * and every Deserialize returns null, so conversion runs one way only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Text;
using System.Drawing;
using System.Web.UI.WebControls;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;
using IxvoTran.Drawing;
using Style = IxvoTran.Scheduling.Style;

namespace Converters
{
    /// <summary>
    /// Writes an ItemSettings as a dictionary holding only its non-default settings, so a fully
    /// default object produces null instead of an empty object.
    /// </summary>
    class ItemSettingsConverter : JavaScriptConverter
    {
        /// <summary>
        /// Names ItemSettings as the one type this converter declares.
        /// </summary>
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(ItemSettings) });
            }
        }

        /// <summary>
        /// Builds the dictionary by testing each setting against its default in turn. Flags are
        /// written as the opposite of their default: EnableTags appears only as true, the others
        /// only as false. A non-ItemSettings argument falls through the cast to the final null.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            ItemSettings itemSettings = obj as ItemSettings;

            if (itemSettings != null)
            {
                IDictionary<string, object> result = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(itemSettings.CssClass))
                {
                    result.Add("CssClass", itemSettings.CssClass);
                }
                if (itemSettings.EnableTags == State.Enabled)
                {
                    result.Add("EnableTags", true);
                }
                // Size, ResizeBandSize and Spacing are written only when the object's own
                // ShouldSerialize check says so, and the raw property value is added as is.
                if (itemSettings.ShouldSerializeSize())
                {
                    result.Add("Size", itemSettings.Size);
                }
                if (itemSettings.ShowContinuationArrows != State.Enabled)
                {
                    result.Add("ShowContinuationArrows", false);
                }
                if (itemSettings.ItemsVisible != State.Enabled)
                {
                    result.Add("ItemsVisible", false);
                }
                if (itemSettings.ShouldSerializeResizeBandSize())
                {
                    result.Add("ResizeBandSize", itemSettings.ResizeBandSize);
                }
                // Only the Value part of HeaderSize is compared and written, against a default of
                // 20.0: a header size of 20 is omitted, while 24 is written as the number 24.0
                // with no unit.
                if (itemSettings.HeaderSize.Value != 20.0)
                {
                    result.Add("HeaderSize", itemSettings.HeaderSize.Value);
                }
                if (itemSettings.ShouldSerializeSpacing())
                {
                    result.Add("Spacing", itemSettings.Spacing);
                }
                // Unlike the icon flags below, which are written as false for any state other than
                // Enabled, this entry is written only when the state is exactly Disabled.
                if (itemSettings.ShowMoreItemsCue == State.Disabled)
                {
                    result.Add("ShowMoreItemsCue", false);
                }
                if (itemSettings.ShowRecurrenceExceptionIcons != State.Enabled)
                {
                    result.Add("ShowRecurrenceExceptionIcons", false);
                }
                if (itemSettings.ShowRecurrenceIcons != State.Enabled)
                {
                    result.Add("ShowRecurrenceIcons", false);
                }
                if (itemSettings.ShowReminderIcons != State.Enabled)
                {
                    result.Add("ShowReminderIcons", false);
                }
                if (itemSettings.Style != null)
                {
                    // StyleConverter must be registered before the serializer writes the Style
                    // value, which happens after this method returns the dictionary. It is
                    // registered again on every call that finds a style.
                    serializer.RegisterConverters(new JavaScriptConverter[]
                    {
                        new StyleConverter()
                    });
                    result.Add("Style", itemSettings.Style);
                }

                // An empty dictionary is turned into null, so defaults leave no trace in the
                // output.
                if (result.Count > 0)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// No reading back: JSON mapped to ItemSettings always yields null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }
    }

    /// <summary>
    /// Writes Style and its HeaderStyle and ItemStyle subtypes: border and background entries come
    /// from the base Style, and further entries come from whichever subtype obj is.
    /// </summary>
    class StyleConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(Style), typeof(HeaderStyle), typeof(ItemStyle) });
            }
        }

        /// <summary>
        /// Casts with as, so any object not derived from Style goes straight to the final null.
        /// </summary>
        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            Style style = obj as Style;

            if (style != null)
            {
                // Registers the converters for the Font, TextAlignment and TextMargins values that
                // may be added below. Passing true makes ThicknessConverter use lowercase side
                // keys.
                serializer.RegisterConverters(new JavaScriptConverter[] 
                {
                    new FontInfoConverter(), 
                    new TextAlignmentConverter(),
                    new ThicknessConverter(true)
                });

                IDictionary<string, object> result = new Dictionary<string, object>();

                StringBuilder s = new StringBuilder();
                // Each set side becomes one string of the form "style width color", with the style
                // text lowercased. For instance, style text "Solid", width text "1px" and color
                // "#000000" give "solid 1px #000000". The top side is stored under "Border", not
                // "BorderTop".
                if (!style.Borders.IsEmpty)
                {
                    if (style.Borders.IsTopBorderSet)
                    {
                        // Each side builds a fresh StringBuilder, so text from one side never
                        // carries into the next.
                        var border = style.Borders;
                        s = new StringBuilder();
                        s.Append(border.GetTopStyleText().ToLower()).Append(" ")
                         .Append(border.GetTopWidthText()).Append(" ").Append(border.GetTopColorHtml());
                        result.Add("Border", s.ToString());
                    }

                    if (style.Borders.IsBottomBorderSet)
                    {
                        var border = style.Borders;
                        s = new StringBuilder();
                        s.Append(border.GetBottomStyleText().ToLower()).Append(" ")
                         .Append(border.GetBottomWidthText()).Append(" ").Append(border.GetBottomColorHtml());
                        result.Add("BorderBottom", s.ToString());
                    }

                    if (style.Borders.IsLeftBorderSet)
                    {
                        var border = style.Borders;
                        s = new StringBuilder();
                        s.Append(border.GetLeftStyleText().ToLower()).Append(" ")
                         .Append(border.GetLeftWidthText()).Append(" ").Append(border.GetLeftColorHtml());
                        result.Add("BorderLeft", s.ToString());
                    }

                    if (style.Borders.IsRightBorderSet)
                    {
                        var border = style.Borders;
                        s = new StringBuilder();
                        s.Append(border.GetRightStyleText().ToLower()).Append(" ")
                         .Append(border.GetRightWidthText()).Append(" ").Append(border.GetRightColorHtml());
                        result.Add("BorderRight", s.ToString());
                    }
    	        }

                // The background is written as whatever text the brush's ToString produces.
                if (!style.Brush.IsEmpty)
                {
                    result.Add("Background", style.Brush.ToString());
                }

                // HeaderStyle adds its text color, font, alignment and margins. Colors go through
                // ColorTranslator.ToHtml, which gives a name for named colors and "#RRGGBB"
                // otherwise.
                if(obj is HeaderStyle)
                {
                    HeaderStyle hs = obj as HeaderStyle;
                    if (!hs.TextColor.IsEmpty)
                    {
                        result.Add("ForeColor", System.Drawing.ColorTranslator.ToHtml(hs.TextColor));
                    }
                    // The font object itself is added, so FontInfoConverter shapes it, but only
                    // when its ToString text is non-empty.
                    if (!string.IsNullOrEmpty(hs.Font.ToString()))
                    {
                        result.Add("Font", hs.Font);
                    }
                    // The enum's zero value counts as the default and is never written; any other
                    // value is split by TextAlignmentConverter.
                    if (hs.TextAlignment != default(TextAlignment))
                    {
                        result.Add("TextAlignment", hs.TextAlignment);
                    }
                    // Margins are added only when the margins' own ShouldSerialize check allows
                    // it; ThicknessConverter then writes them with lowercase keys.
                    if (hs.TextMargins.ShouldSerialize())
                    {
                        result.Add("TextMargins", hs.TextMargins);
                    }
                }

                // ItemStyle repeats the header checks under "Header"-prefixed keys and adds line
                // and fill colors as HTML color strings.
                if(obj is ItemStyle)
                {
                    ItemStyle itemStyle = obj as ItemStyle;
                    if (!itemStyle.HeaderTextColor.IsEmpty)
                    {
                        result.Add("HeaderForeColor", System.Drawing.ColorTranslator.ToHtml(itemStyle.HeaderTextColor));
                    }
                    if (!string.IsNullOrEmpty(itemStyle.HeaderFont.ToString()))
                    {
                        result.Add("HeaderFont", itemStyle.HeaderFont);
                    }
                    if (itemStyle.HeaderTextAlignment != default(TextAlignment))
                    {
                        result.Add("HeaderTextAlignment", itemStyle.HeaderTextAlignment);
                    }
                    if (itemStyle.HeaderTextMargins.ShouldSerialize())
                    {
                        result.Add("HeaderTextMargins", itemStyle.HeaderTextMargins);
                    }
                    if (!itemStyle.LineColor.IsEmpty)
                    {
                        result.Add("LineColor", System.Drawing.ColorTranslator.ToHtml(itemStyle.LineColor));
                    }                    
                    if (!itemStyle.FillColor.IsEmpty)
                    {
                        result.Add("FillColor", System.Drawing.ColorTranslator.ToHtml(itemStyle.FillColor));
                    }
                }

                // A style with nothing set returns null, just as in the other converters.
                if (result.Count > 0)
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Reading back is not supported and always yields null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps font settings to CSS-like keys: FontWeight, FontStyle, FontFamily, FontSize and one
    /// combined TextDecoration.
    /// </summary>
    class FontInfoConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(FontInfo) });
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            FontInfo fontInfo = obj as FontInfo;

            if (fontInfo != null)
            {
                IDictionary<string, object> result = new Dictionary<string, object>();
                if (fontInfo.Bold)
                {
                    result.Add("FontWeight", "Bold");
                }
                if (fontInfo.Italic)
                {
                    result.Add("FontStyle", "Italic");
                }
                if (!string.IsNullOrEmpty(fontInfo.Name))
                {
                    result.Add("FontFamily", fontInfo.Name);
                }
                // The size is stored in a local so it is read only once, and it is written as
                // FontUnit text, such as "12pt" for a 12-point size.
                FontUnit size;
                if (!(size = fontInfo.Size).IsEmpty)
                {
                    result.Add("FontSize", size.ToString());
                }
                // The decorations are joined with " + " in a fixed order: underline, then
                // overline, then line-through. For example, Underline plus Strikeout gives
                // "UNDERLINE + LINE-THROUGH", and Overline alone gives "OVERLINE".
                if (fontInfo.Overline || fontInfo.Strikeout || fontInfo.Underline)
                {
                    StringBuilder s = new StringBuilder();
                    if (fontInfo.Underline)
                    {
                        s.Append("UNDERLINE");
                    }
                    if (fontInfo.Overline)
                    {
                      if (s.Length > 0) { s.Append(" + OVERLINE"); }
                      else { s.Append("OVERLINE"); }
                    }
                    if (fontInfo.Strikeout)
                    {
                      if (s.Length > 0) { s.Append(" + LINE-THROUGH"); }
                      else { s.Append("LINE-THROUGH"); } 
                    }
                    // This check is always true inside the branch above, since at least one flag
                    // was set.
                    if (s.Length > 0)
                    {
                        result.Add("TextDecoration", s.ToString());
                    }
                }

                if (result.Count > 0)
                {
                    return result;
                }
            }

            return null;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }
    }

    /// <summary>
    /// Writes a Thickness either as one "all" entry, when all sides are set together, or as one
    /// entry per set side, each value in its ToString form.
    /// </summary>
    class ThicknessConverter : JavaScriptConverter
    {
        /// <summary>
        /// Chooses the key casing for per-side entries: false gives "Left", "Top", "Right",
        /// "Bottom", and true gives lowercase keys. The "all" key is lowercase either way.
        /// </summary>
        private bool requestFromClient;
        public ThicknessConverter(bool requestFromClient)
        {
            this.requestFromClient = requestFromClient;
        }
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(Thickness) });
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // Uses a direct cast rather than as, so an object of another type throws here instead
            // of yielding null.
            Thickness thickness = (Thickness)obj;
            IDictionary<string, object> result = new Dictionary<string, object>();            
            if (!this.requestFromClient)
            {
                // When the all-sides flag is set, the per-side checks are skipped entirely, so
                // both forms never appear together.
                if (thickness.IsAllThicknessSet)
                {
                    result.Add("all", thickness.All.ToString());
                }
                else
                {
                    if (thickness.IsLeftSet)
                    {
                        result.Add("Left", thickness.Left.ToString());
                    }
                    if (thickness.IsTopSet)
                    {
                        result.Add("Top", thickness.Top.ToString());
                    }
                    if (thickness.IsRightSet)
                    {
                        result.Add("Right", thickness.Right.ToString());
                    }
                    if (thickness.IsBottomSet)
                    {
                        result.Add("Bottom", thickness.Bottom.ToString());
                    }
                }
                
            }
            else
            {
                if (thickness.IsAllThicknessSet)
                {
                    result.Add("all", thickness.All.ToString());
                }
                else
                {
                    if (thickness.IsLeftSet)
                    {
                        result.Add("left", thickness.Left.ToString());
                    }
                    if (thickness.IsTopSet)
                    {
                        result.Add("top", thickness.Top.ToString());
                    }
                    if (thickness.IsRightSet)
                    {
                        result.Add("right", thickness.Right.ToString());
                    }
                    if (thickness.IsBottomSet)
                    {
                        result.Add("bottom", thickness.Bottom.ToString());
                    }
                }
               
            }
            // A thickness with no side set produces null.
            if (result.Count > 0)
            {
                return result;
            }
			
            return null;
        }

        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }
    }

    /// <summary>
    /// Splits the nine-value TextAlignment into separate HorizontalAlignment (Left, Center, Right)
    /// and VerticalAlignment (Top, Middle, Bottom) entries.
    /// </summary>
    class TextAlignmentConverter : JavaScriptConverter
    {
        public override IEnumerable<Type> SupportedTypes
        {
            get
            {
                return new List<Type>(new Type[] { typeof(TextAlignment) });
            }
        }

        public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
        {
            // The cast unboxes obj as a TextAlignment, so it relies on this converter being
            // registered only for that type.
            TextAlignment alignment = (TextAlignment)obj;
            IDictionary<string, object> result = new Dictionary<string, object>();

            // Each case sets both keys. For example, MiddleRight gives HorizontalAlignment "Right"
            // and VerticalAlignment "Middle".
            switch (alignment)
            {
                case TextAlignment.TopLeft:
                    result.Add("HorizontalAlignment", "Left");
                    result.Add("VerticalAlignment", "Top");
                    break;
                case TextAlignment.TopCenter:
                    result.Add("HorizontalAlignment", "Center");
                    result.Add("VerticalAlignment", "Top");
                    break;
                case TextAlignment.TopRight:
                    result.Add("HorizontalAlignment", "Right");
                    result.Add("VerticalAlignment", "Top");
                    break;
                case TextAlignment.BottomLeft:
                    result.Add("HorizontalAlignment", "Left");
                    result.Add("VerticalAlignment", "Bottom");
                    break;
                case TextAlignment.BottomCenter:
                    result.Add("HorizontalAlignment", "Center");
                    result.Add("VerticalAlignment", "Bottom");
                    break;
                case TextAlignment.BottomRight:
                    result.Add("HorizontalAlignment", "Right");
                    result.Add("VerticalAlignment", "Bottom");
                    break;
                case TextAlignment.MiddleLeft:
                    result.Add("HorizontalAlignment", "Left");
                    result.Add("VerticalAlignment", "Middle");
                    break;
                case TextAlignment.MiddleCenter:
                    result.Add("HorizontalAlignment", "Center");
                    result.Add("VerticalAlignment", "Middle");
                    break;
                case TextAlignment.MiddleRight:
                    result.Add("HorizontalAlignment", "Right");
                    result.Add("VerticalAlignment", "Middle");
                    break;                
                // Any value outside the nine listed cases adds nothing, so the method returns null
                // below.
                default:
                    break;
            }
            if (result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Parsing the two alignment keys back into a TextAlignment is not done; the result is
        /// always null.
        /// </summary>
        public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
        {
            return null;
        }
    }
}
