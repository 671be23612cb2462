/*
 * Builds one read-only, merged view of several cell styles for a single cell, so that callers can
 * read the effective formatting. The constructor keeps the non-null input styles in order, then
 * Initialize fills each property from the first source that supplies a non-null value. It reads
 * matching conditional formats first, then the styles themselves, and finally Style.DefaultStyle
 * for whatever is still empty. The Is*Set flags are taken before the defaults are applied, so they
 * tell whether a real source supplied the value. Every setter and several members throw, because
 * changes must go to the member styles instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace IxvoTran.Spreadsheet
{
    /// <summary>Provides methods for working with mixed <see cref="Style"/>s for <see cref="Range"/>s.</summary>
    internal class MixedStyle : IStyle
    {
        /// <summary>
        /// Exposed through the Worksheet property, and used in Initialize to reach the Workbook
        /// when conditional formats are checked.
        /// </summary>
        private Worksheet worksheet;
        /// <summary>
        /// Holds the input styles without nulls, in the order they were passed. That order is the
        /// priority order, because UpdateProperties keeps the first non-null value it sees.
        /// </summary>
        private List<IStyle> styles;
        /// <summary>
        /// When false, Initialize skips conditional formats completely, so only the plain styles
        /// and the defaults contribute.
        /// </summary>
        private bool includeConditionalFormats;

        /// <summary>
        /// Resolved background brush; like every resolved field below, null means no source has
        /// supplied it yet.
        /// </summary>
        private IxvoTran.Drawing.Brush background;
        /// <summary>
        /// True only if a member style or a matching conditional format supplied a background, even
        /// when the default style later fills background.
        /// </summary>
        private bool isBackgroundSet;

        /// <summary>
        /// Each border side uses the same group of fields: colour, size, dash style and a flag
        /// recording whether a real source set the colour. Size and style have no flag.
        /// </summary>
        private Color? borderLeftColor;
        /// <summary>
        /// Set in Initialize from borderLeftColor before the default style is merged, and exposed
        /// as IsBorderLeftSet.
        /// </summary>
        private bool isBorderLeftColorSet;
        private Measure borderLeftSize;
        private DashStyle? borderLeftStyle;

        private Color? borderTopColor;
        private bool isBorderTopColorSet;
        private Measure borderTopSize;
        private DashStyle? borderTopStyle;

        private Color? borderRightColor;
        private bool isBorderRightColorSet;
        private Measure borderRightSize;
        private DashStyle? borderRightStyle;

        private Color? borderBottomColor;
        private bool isBorderBottomColorSet;
        private Measure borderBottomSize;
        private DashStyle? borderBottomStyle;

        /// <summary>
        /// The primary and secondary diagonal borders follow the same colour, flag, size and style
        /// scheme as the four sides.
        /// </summary>
        private Color? primaryDiagonalColor;
        private bool isPrimaryDiagonalColorSet;
        private Measure primaryDiagonalSize;
        private DashStyle? primaryDiagonalStyle;

        private Color? secondaryDiagonalColor;
        private bool isSecondaryDiagonalColorSet;
        private Measure secondaryDiagonalSize;
        private DashStyle? secondaryDiagonalStyle;

        /// <summary>
        /// Backs the Format property and is filled from IStyle.Format, despite its font prefix.
        /// </summary>
        private string fontFormat;
        private string fontName;
        /// <summary>
        /// The nullable types here let null mean unresolved, so that false or a real value from an
        /// earlier source is not overwritten by later ones.
        /// </summary>
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderline;
        private bool? fontStrikeout;
        /// <summary>
        /// Text colour has its own flag, isTextColorSet, which is taken before the default style is
        /// merged, just as the border colours are.
        /// </summary>
        private Color? textColor;
        private bool isTextColorSet;

        /// <summary>
        /// Alignment, wrap and indent follow the same first non-null wins rule as every other
        /// resolved field.
        /// </summary>
        private HorizontalAlignment? horizontalAlignment;
        private VerticalAlignment? verticalAlignment;
        private bool? wrapText;
        private Measure indent;

        /// <summary>
        /// The four paddings are resolved independently, so left padding may come from one style
        /// and top padding from another.
        /// </summary>
        private Measure paddingLeft;
        private Measure paddingTop;
        private Measure paddingRight;
        private Measure paddingBottom;

        /// <summary>Initializes a new instance of the <see cref="MixedStyle"/> class.</summary>
        public MixedStyle(Worksheet worksheet, Cell cell, object cellValue, params IStyle[] styles)
            : this(worksheet, true, cell, cellValue, styles)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="MixedStyle"/> class.</summary>
        public MixedStyle(Worksheet worksheet, bool includeConditionalFormats, Cell cell, object cellValue, params IStyle[] styles)
        {
            // Only stored here; the worksheet is read later by Initialize for conditional format
            // checks.
            this.worksheet = worksheet;
            this.styles = new List<IStyle>();
            foreach (var style in styles)
            {
                // Null entries in the params array are dropped, so callers may pass optional
                // styles directly. The relative order of the remaining styles is kept.
                if (style == null)
                    continue;

                this.styles.Add(style);
            }

            // This must be assigned before Initialize runs, because Initialize reads it to decide
            // whether to evaluate conditional formats.
            this.includeConditionalFormats = includeConditionalFormats;

            // All resolution happens once, here; the object never recomputes its values
            // afterwards, because every setter throws.
            Initialize(cell, cellValue);
        }

        /// <summary>Returns true if any <see cref="Style"/> contains <see cref="ConditionalFormat"/>s.</summary>
        public static bool HasConditionalFormats(params Style[] styles)
        {
            // Stops at the first style with at least one conditional format. A null element in the
            // array would fail on the property access.
            foreach (var style in styles)
            {
                if (style.ConditionalFormats.Count > 0)
                    return true;
            }

            // Reached when no style has any conditional formats, including for an empty array.
            return false;
        }

        /// <summary>Returns true if any <see cref="Style"/> overridden by this <see cref="MixedStyle"/> object contains <see cref="ConditionalFormat"/>s.</summary>
        public bool HasConditionalFormats()
        {
            // Checks the member styles held by this object rather than a passed array, and returns
            // early on the first style that has any conditional format.
            foreach (var style in styles)
            {
                // The collection is counted through LINQ's Count() on the
                // IConditionalFormatCollection, which is why System.Linq is imported.
                if (style.ConditionalFormats.Count() > 0)
                    return true;
            }

            // Also returned when the style list is empty, for example when every constructor
            // argument was null.
            return false;
        }

        /// <summary>
        /// Resolves every property in three passes: matching conditional formats, then the plain
        /// styles, then the defaults. Because UpdateProperties never overwrites a non-null field,
        /// earlier passes take priority. For example, if style A says FontBold = false and a
        /// matching format on A says true, the result is true.
        /// </summary>
        private void Initialize(Cell cell, object cellValue)
        {
            // Conditional formats are merged first, so a format that matches the cell overrides
            // the style it belongs to, and also any later style in the list.
            if (includeConditionalFormats)
            {
                foreach (var style in styles)
                {
                    // Formats are visited style by style, and within a style in collection order.
                    // The first matching format that supplies a value wins that property.
                    foreach (ConditionalFormat cf in style.ConditionalFormats)
                    {
                        // The check receives the workbook, the cell and its value. A format whose
                        // condition fails contributes nothing.
                        if (!cf.Check(worksheet.Workbook, cell, cellValue))
                            continue;

                        // Only the format's own Style is merged, and only into properties still
                        // empty at this point.
                        UpdateProperties(cf.Style);
                    }
                }
            }

            // The plain styles fill whatever the matching formats left null, with earlier styles
            // winning over later ones.
            foreach (var style in styles)
            {
                UpdateProperties(style);
            }

            // These flags are recorded before the default style is merged, so they report whether
            // a real source set the value. For example, with no style setting TextColor,
            // isTextColorSet stays false while TextColor may still get the default colour.
            isBackgroundSet = background != null;

            isBorderLeftColorSet = borderLeftColor != null;
            isBorderTopColorSet = borderTopColor != null;
            isBorderRightColorSet = borderRightColor != null;
            isBorderBottomColorSet = borderBottomColor != null;
            isPrimaryDiagonalColorSet = primaryDiagonalColor != null;
            isSecondaryDiagonalColorSet = secondaryDiagonalColor != null;

            isTextColorSet = textColor != null;

            // Last pass: the default style fills any property that is still null. A property that
            // the default also leaves null stays null in the result.
            UpdateProperties(Style.DefaultStyle);
        }

        /// <summary>
        /// Copies each property of the given style into the matching field only if that field is
        /// still null, so the first source that provides a value keeps it. For example, merging
        /// style A (FontSize null) and then style B (FontSize 11) gives 11, while merging A
        /// (FontSize 10) first keeps 10 whatever B says. No field is ever cleared here.
        /// </summary>
        private void UpdateProperties(IStyle style)
        {
            // The brush is taken as-is from the source style.
            if (background == null)
                background = style.Background;

            // Borders
            if (borderLeftColor == null)
                borderLeftColor = style.BorderLeftColor;

            // Size values are resolved separately from colour, so a side's colour and size may
            // come from different styles.
            if (borderLeftSize == null)
                borderLeftSize = style.BorderLeftSize;

            if (borderLeftStyle == null)
                borderLeftStyle = style.BorderLeftStyle;

            if (borderTopColor == null)
                borderTopColor = style.BorderTopColor;

            if (borderTopSize == null)
                borderTopSize = style.BorderTopSize;

            if (borderTopStyle == null)
                borderTopStyle = style.BorderTopStyle;

            if (borderRightColor == null)
                borderRightColor = style.BorderRightColor;

            if (borderRightSize == null)
                borderRightSize = style.BorderRightSize;

            if (borderRightStyle == null)
                borderRightStyle = style.BorderRightStyle;

            if (borderBottomColor == null)
                borderBottomColor = style.BorderBottomColor;

            if (borderBottomSize == null)
                borderBottomSize = style.BorderBottomSize;

            if (borderBottomStyle == null)
                borderBottomStyle = style.BorderBottomStyle;

            if (primaryDiagonalColor == null)
                primaryDiagonalColor = style.PrimaryDiagonalColor;

            if (primaryDiagonalSize == null)
                primaryDiagonalSize = style.PrimaryDiagonalSize;

            if (primaryDiagonalStyle == null)
                primaryDiagonalStyle = style.PrimaryDiagonalStyle;

            if (secondaryDiagonalColor == null)
                secondaryDiagonalColor = style.SecondaryDiagonalColor;

            if (secondaryDiagonalSize == null)
                secondaryDiagonalSize = style.SecondaryDiagonalSize;

            if (secondaryDiagonalStyle == null)
                secondaryDiagonalStyle = style.SecondaryDiagonalStyle;

            // Font format
            if (fontFormat == null)
                fontFormat = style.Format;

            // Font
            if (fontName == null)
                fontName = style.FontName;

            // From here on, each font attribute is resolved on its own, so bold may come from a
            // conditional format while italic comes from a base style.
            if (fontSize == null)
                fontSize = style.FontSize;

            if (fontBold == null)
                fontBold = style.FontBold;

            if (fontItalic == null)
                fontItalic = style.FontItalic;

            if (fontUnderline == null)
                fontUnderline = style.FontUnderline;

            if (fontStrikeout == null)
                fontStrikeout = style.FontStrikeout;

            // Text colour comes through the same rule, and isTextColorSet is computed from this
            // field in Initialize.
            if (textColor == null)
                textColor = style.TextColor;

            // Alignment
            if (horizontalAlignment == null)
                horizontalAlignment = style.HorizontalAlignment;

            // Alignment values are nullable enums, so an explicit alignment in an earlier source
            // blocks later ones.
            if (verticalAlignment == null)
                verticalAlignment = style.VerticalAlignment;

            // A false from an earlier source is a value, not null, so it is kept over a later
            // true.
            if (wrapText == null)
                wrapText = style.WrapText;

            // Indent and the paddings are checked against null just like the other fields, so a
            // set Measure in an earlier source is kept.
            if (indent == null)
                indent = style.Indent;

            // Each padding side is filled independently of the others.
            if (paddingLeft == null)
                paddingLeft = style.PaddingLeft;

            if (paddingTop == null)
                paddingTop = style.PaddingTop;

            if (paddingRight == null)
                paddingRight = style.PaddingRight;

            if (paddingBottom == null)
                paddingBottom = style.PaddingBottom;
        }

        /// <summary>Not supported.</summary>
        public void Reset()
        {
            // The merged values are computed once in the constructor and cannot be reset; changes
            // must go to the member styles.
            throw new InvalidOperationException("'MixedStyle' cannot be reset.");
        }

        /// <summary>Not supported.</summary>
        public void ResetValidation()
        {
            // Validation here is computed from the member styles, so there is nothing of this
            // object's own to reset.
            throw new InvalidOperationException("'MixedStyle' cannot have 'Validation' set.");
        }

        /// <summary>Not supported.</summary>
        public void ResetConditionalFormats()
        {
            // Throws unconditionally, matching the ConditionalFormats getter, which also throws on
            // this type.
            throw new InvalidOperationException("'MixedStyle' cannot have 'ConditionalFormats' set.");
        }

        /// <summary>Gets the parent <see cref="Worksheet"/> object.</summary>
        public Worksheet Worksheet => worksheet;

        /// <summary>Gets or sets the identifier.</summary>
        public int Id { get => throw new InvalidOperationException("'MixedStyle' has no id."); set => throw new InvalidOperationException("Id cannot be set."); }

        /// <summary>Gets or sets the index.</summary>
        public int Index { get => throw new InvalidOperationException("'MixedStyle' has no index."); set => throw new InvalidOperationException("Index cannot be set."); }

        #region Matching Style

        /// <summary>Gets or sets the background.</summary>
        public IxvoTran.Drawing.Brush Background { 
            // Returns the brush resolved in Initialize, which may be the default style's
            // background. Use IsBackgroundSet to tell whether a real source supplied it.
            get => background; 
            // Like every other setter on this type, this one throws unconditionally; the object is
            // a read-only snapshot.
            set => throw new InvalidOperationException(@"The property 'Background' cannot be set, as  MixedStyle.Background, reflects 
the common background of the selected cells where formatting 
is applied to. If you wish to change only a part of this formatting 
you should access the cell styles directly."); }

        /// <summary>Gets a value indicating whether background is set.</summary>
        public bool IsBackgroundSet => isBackgroundSet;

        /// <summary>Gets or sets the color of the border left.</summary>
        public Color? BorderLeftColor { get => borderLeftColor; set => throw new InvalidOperationException(@"The property 'BorderLeftColor' cannot be set, as  
MixedStyle.BorderLeftColor, reflects the common border set to the 
left sides of the selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is border left set.</summary>
        public bool IsBorderLeftSet { get => isBorderLeftColorSet; }

        /// <summary>Gets the size of the border left.</summary>
        public Measure BorderLeftSize { get => borderLeftSize; set => throw new InvalidOperationException(@"The property 'BorderLeftSize' cannot be set, as  
MixedStyle.BorderLeftSize, reflects the common size for the border to the 
left sides of the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the border left.</summary>
        public DashStyle? BorderLeftStyle { get => borderLeftStyle; set => throw new InvalidOperationException(@"The property 'BorderLeftStyle' cannot be set, as  
MixedStyle.BorderLeftSize, reflects the common style for the border to the 
left sides of the selected cells where formatting is applied to. 
If you wish to set this style for only a part of this formatting you should 
access the cell style directly."); }

        /// <summary>Gets or sets the color of the border top.</summary>
        public Color? BorderTopColor { get => borderTopColor; set => throw new InvalidOperationException(@"The property 'BorderTopColor' cannot be set, as  
MixedStyle.BorderTopColor, reflects the common border set to the 
top sides of the selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is border top set.</summary>
        public bool IsBorderTopSet { get => isBorderTopColorSet; }

        /// <summary>Gets the size of the border top.</summary>
        public Measure BorderTopSize { get => borderTopSize; set => throw new InvalidOperationException(@"The property 'BorderTopSize' cannot be set, as  
MixedStyle.BorderLeftSize, reflects the common size for the border to the 
top sides of the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the border top.</summary>
        public DashStyle? BorderTopStyle { get => borderTopStyle; set => throw new InvalidOperationException(@"The property 'BorderTopStyle' cannot be set, as  
MixedStyle.BorderLeftStyle, reflects the common style for the border to the 
top sides of the selected cells where formatting is applied to. 
If you wish to set this style for only a part of this formatting you should 
access the cell style directly."); }

        /// <summary>Gets or sets the color of the border right.</summary>
        public Color? BorderRightColor { get => borderRightColor; set => throw new InvalidOperationException(@"The property 'BorderRightColor' cannot be set, as  
MixedStyle.BorderRightColor, reflects the common border set to the 
right sides of the selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is border right set.</summary>
        public bool IsBorderRightSet { get => isBorderRightColorSet; }

        /// <summary>Gets the size of the border right.</summary>
        public Measure BorderRightSize { get => borderRightSize; set => throw new InvalidOperationException(@"The property 'BorderRightSize' cannot be set, as  
MixedStyle.BorderLeftSize, reflects the common size for the border to the 
right sides of the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the border right.</summary>
        public DashStyle? BorderRightStyle { get => borderRightStyle; set => throw new InvalidOperationException(@"The property 'BorderRightStyle' cannot be set, as  
MixedStyle.BorderLeftStyle, reflects the common style for the border to the 
right sides of the selected cells where formatting is applied to. 
If you wish to set this style for only a part of this formatting you should 
access the cell style directly."); }

        /// <summary>Gets or sets the color of the border bottom.</summary>
        public Color? BorderBottomColor { get => borderBottomColor; set => throw new InvalidOperationException(@"The property 'BorderBottomColor' cannot be set, as  
MixedStyle.BorderBottomColor, reflects the common border set to the 
bottom sides of the selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is border bottom set.</summary>
        public bool IsBorderBottomSet { get => isBorderBottomColorSet; }

        /// <summary>Gets the size of the border bottom.</summary>
        public Measure BorderBottomSize { get => borderBottomSize; set => throw new InvalidOperationException(@"The property 'BorderBottomSize' cannot be set, as  
MixedStyle.BorderLeftSize, reflects the common size for the border to the 
bottom sides of the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the border bottom.</summary>
        public DashStyle? BorderBottomStyle { get => borderBottomStyle; set => throw new InvalidOperationException(@"The property 'BorderBottomStyle' cannot be set, as  
MixedStyle.BorderLeftStyle, reflects the common style for the border to the 
bottom sides of the selected cells where formatting is applied to. 
If you wish to set this style for only a part of this formatting you should 
access the cell style directly."); }

        /// <summary>Gets or sets the color of the primary diagonal border.</summary>
        public Color? PrimaryDiagonalColor { get => primaryDiagonalColor; set => throw new InvalidOperationException(@"The property 'PrimaryDiagonalColor' cannot be set, as  
MixedStyle.PrimaryDiagonalColor, reflects the common primary diagonal border set to the 
selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is primary diagonal set.</summary>
        public bool IsPrimaryDiagonalSet { get => isPrimaryDiagonalColorSet; }

        /// <summary>Gets the size of the primary diagonal border.</summary>
        public Measure PrimaryDiagonalSize { get => primaryDiagonalSize; set => throw new InvalidOperationException(@"The property 'PrimaryDiagonalSize' cannot be set, as  
MixedStyle.PrimaryDiagonalSize, reflects the common size for the primary diagonal border 
to the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the primary diagonal border.</summary>
        public DashStyle? PrimaryDiagonalStyle { get => primaryDiagonalStyle; set => throw new InvalidOperationException(@"The property 'PrimaryDiagonalStyle' cannot be set, as  
MixedStyle.PrimaryDiagonalStyle, reflects the common style for the primary diagonal border 
to the selected cells where formatting is applied to. If you wish to 
set this style for only a part of this formatting you should 
access the cell style directly."); }

        /// <summary>Gets or sets the color of the secondary diagonal border.</summary>
        public Color? SecondaryDiagonalColor { get => secondaryDiagonalColor; set => throw new InvalidOperationException(@"The property 'SecondaryDiagonalColor' cannot be set, as  
MixedStyle.SecondaryDiagonalColor, reflects the common secondary diagonal border set to the 
selected cells where formatting is applied to. 
If you wish to set this border for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is secondary diagonal set.</summary>
        public bool IsSecondaryDiagonalSet { get => isSecondaryDiagonalColorSet; }

        /// <summary>Gets the size of the secondary diagonal border.</summary>
        public Measure SecondaryDiagonalSize { get => secondaryDiagonalSize; set => throw new InvalidOperationException(@"The property 'SecondaryDiagonalSize' cannot be set, as  
MixedStyle.SecondaryDiagonalSize, reflects the common size for the secondary diagonal border 
to the selected cells where formatting is applied to. 
If you wish to set this size for only a part of this formatting you should 
access the cell styles directly."); }

        /// <summary>Gets the style of the secondary diagonal border.</summary>
        public DashStyle? SecondaryDiagonalStyle { get => secondaryDiagonalStyle; set => throw new InvalidOperationException(@"The property 'SecondaryDiagonalStyle' cannot be set, as  
MixedStyle.SecondaryDiagonalStyle, reflects the common style for the secondary diagonal border 
to the selected cells where formatting is applied to. 
If you wish to set this style for only a part of this formatting 
you should access the cell style directly."); }

        /// <summary>Gets or sets the format.</summary>
        public string Format { get => fontFormat; set => throw new InvalidOperationException(@"The property 'Format' cannot be set, as  
MixedStyle.Format, reflects the common display format  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets the name of the font.</summary>
        public string FontName { get => fontName; set => throw new InvalidOperationException(@"The property 'FontName' cannot be set, as  
MixedStyle.FontName, reflects the common font name of the 
selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the size of the font.</summary>
        public double? FontSize { get => fontSize; set => throw new InvalidOperationException(@"The property 'FontSize' cannot be set, as  
MixedStyle.FontSize, reflects the common font size of the 
selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets the style of the font.</summary>
        public FontStyle FontStyle => Utilities.GetFontStyle(fontBold, fontItalic, fontUnderline, fontStrikeout);

        /// <summary>Gets or sets a value indicating whether font is bold.</summary>
        public bool? FontBold { get => fontBold; set => throw new InvalidOperationException(@"The property 'FontBold' cannot be set, as  
MixedStyle.FontBold, reflects the common value indicating  
whether the selected cells where formatting is applied to  
should have a bold font. If you wish to alter only a part of this  
formatting you should access the cell styles directly."); }

        /// <summary>Gets or sets a value indicating whether font is italic.</summary>
        public bool? FontItalic { get => fontItalic; set => throw new InvalidOperationException(@"The property 'FontItalic' cannot be set, as  
MixedStyle.FontItalic, reflects the common value indicating  
whether the selected cells where formatting is applied to  
should have an italic font. If you wish to alter only a part of this  
formatting you should access the cell styles directly."); }

        /// <summary>Get or sets a value indicating whether font is underlined.</summary>
        public bool? FontUnderline { get => fontUnderline; set => throw new InvalidOperationException(@"The property 'FontUnderline' cannot be set, as  
MixedStyle.FontUnderline, reflects the common value indicating  
whether the selected cells where formatting is applied to  
should have an underlined font. If you wish to alter only a part of this  
formatting you should access the cell styles directly."); }

        /// <summary>Gets or sets a value indicating whether font has a strikeout.</summary>
        public bool? FontStrikeout { get => fontStrikeout; set => throw new InvalidOperationException(@"The property 'FontStrikeout' cannot be set, as  
MixedStyle.FontStrikeout, reflects the common value indicating  
whether the selected cells where formatting is applied to  
should have a strikeout font. If you wish to alter only a part of this  
formatting you should access the cell styles directly."); }

        /// <summary>Gets or sets the color of this object's text.</summary>
        public Color? TextColor { get => textColor; set => throw new InvalidOperationException(@"The property 'TextColor' cannot be set, as  
MixedStyle.TextColor, reflects the common text color of the selected 
cells where formatting is applied to. If you wish to alter only a part of this 
formatting you should access the cell styles directly."); }

        /// <summary>Gets a value indicating whether is text color set.</summary>
        public bool IsTextColorSet { get => isTextColorSet; }

        /// <summary>Gets or sets the type of the horizontal alignment.</summary>
        public HorizontalAlignment? HorizontalAlignment { get => horizontalAlignment; set => throw new InvalidOperationException(@"The property 'HorizontalAlignment' cannot be set, as  
MixedStyle.HorizontalAlignment, reflects the common horizontal text alignment  
of the selected cells where formatting is applied to. If you wish 
to set this property only for a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the type of the vertical alignment.</summary>
        public VerticalAlignment? VerticalAlignment { get => verticalAlignment; set => throw new InvalidOperationException(@"The property 'VerticalAlignment' cannot be set, as  
MixedStyle.VerticalAlignment, reflects the common vertical text alignment  
of the selected cells where formatting is applied to. If you wish 
to set this property only for a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets a value indicating whether text should wrap within cells.</summary>
        public bool? WrapText { get => wrapText; set => throw new InvalidOperationException(@"The property 'WrapText' cannot be set, as  
MixedStyle.WrapText, reflects the common value indicating  
whether the selected cells where formatting is applied to  
should have a wrap text. If you wish to alter only a part of this  
formatting you should access the cell styles directly."); }

        /// <summary>Gets or sets the indent.</summary>
        public Measure Indent { get => indent; set => throw new InvalidOperationException(@"The property 'Indent' cannot be set, as  
MixedStyle.Indent, reflects the common indention  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the left padding.</summary>
        public Measure PaddingLeft { get => paddingLeft; set => throw new InvalidOperationException(@"The property 'PaddingLeft' cannot be set, as  
MixedStyle.Padding, reflects the common inner spacing at the left border  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the top padding.</summary>
        public Measure PaddingTop { get => paddingTop; set => throw new InvalidOperationException(@"The property 'PaddingTop' cannot be set, as  
MixedStyle.Padding, reflects the common inner spacing at the top border  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the right padding.</summary>
        public Measure PaddingRight { get => paddingRight; set => throw new InvalidOperationException(@"The property 'PaddingRight' cannot be set, as  
MixedStyle.Padding, reflects the common inner spacing at the right border  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        /// <summary>Gets or sets the bottom padding.</summary>
        public Measure PaddingBottom { get => paddingBottom; set => throw new InvalidOperationException(@"The property 'PaddingBottom' cannot be set, as  
MixedStyle.Padding, reflects the common inner spacing at the bottom border  
of the selected cells where formatting is applied to. 
If you wish to alter only a part of this formatting you should access the 
cell styles directly."); }

        #endregion

        #region Non-Matching Style

        /// <summary>Gets the validation.</summary>
        public IValidation Validation
        { 
            // Returns the Validation of the first member style that has one, in list order.
            // Conditional formats and the default style are not consulted.
            get
            {
                foreach (var style in styles)
                {
                    if (style.Validation != null)
                        return style.Validation;
                }

                // Returned when no member style has a validation, or when the list is empty.
                return null;
            }
        }

        /// <summary>Gets the condition formats.</summary>
        public IConditionalFormatCollection ConditionalFormats { get => throw new InvalidOperationException("The property 'ConditionalFormats' of 'MixedStyle' object cannot be accessed."); }

        #endregion
    }
}
