/*
 * Builds a flattened, read-only style for one cell out of a list of styles, where earlier sources
 * take precedence over later ones. The constructor runs Merge once. When conditional is true,
 * every conditional format of every style is evaluated against the cell and its content, and each
 * matching format's style is merged first. Then come the plain styles in their given order, then
 * KCP.Default. MergeCore fills only attributes that are still null, so the first source to supply
 * a value wins. Every setter, the Id and Index getters, the Reset methods and ConditionalFormats
 * throw InvalidOperationException, so values can only come from the merge.
 */
namespace A {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using System.Windows.Media;

    using IxvoTran.Spreadsheet.Wpf;

    internal class DocumentStyle : IStyle {
        /// <summary>
        /// Non-null styles from the constructor, kept in the caller's order; that order decides
        /// precedence in Merge and in Validation.
        /// </summary>
        private List<IStyle> styles;
        /// <summary>
        /// When true, Merge evaluates the styles' conditional formats before the plain styles; the
        /// four-argument constructor always passes true.
        /// </summary>
        private bool conditional;

        /// <summary>
        /// Supplies the workbook that conditional formats are evaluated against, so it must be
        /// assigned before Merge runs.
        /// </summary>
        private Worksheet worksheet;

        /// <summary>
        /// Each attribute field starts null and is filled by the first merged source with a
        /// non-null value; the paired Set flag is fixed before defaults are merged.
        /// </summary>
        private Brush background;
        private bool backgroundSet;
        private Brush borderLeftBrush;
        private bool borderLeftSet;
        /// <summary>
        /// Sizes and dash styles have no Set flag, so after Merge they cannot show whether they
        /// came from a given style or from KCP.Default.
        /// </summary>
        private Measure borderLeftSize;
        private DashStyle borderLeftStyle;
        private Brush borderTopBrush;
        private bool borderTopSet;
        private Measure borderTopSize;
        private DashStyle borderTopStyle;
        private Brush borderRightBrush;
        private bool borderRightSet;
        private Measure borderRightSize;
        private DashStyle borderRightStyle;
        private Brush borderBottomBrush;
        private bool borderBottomSet;
        private Measure borderBottomSize;
        private DashStyle borderBottomStyle;
        private Brush primaryDiagonalBrush;
        private bool primaryDiagonalSet;
        private Measure primaryDiagonalSize;
        private DashStyle primaryDiagonalStyle;
        private Brush secondaryDiagonalBrush;
        private bool secondaryDiagonalSet;
        private Measure secondaryDiagonalSize;
        private DashStyle secondaryDiagonalStyle;
        private string format;
        private string fontName;
        /// <summary>
        /// The nullable value fields use null to mean not yet supplied, so a false or a zero taken
        /// from an earlier source is kept and later sources cannot replace it.
        /// </summary>
        private double? fontSize;
        private bool? fontBold;
        private bool? fontItalic;
        private bool? fontUnderline;
        private bool? fontStrikeout;
        private Brush textBrush;
        private bool textBrushSet;
        private HorizontalAlignment? horizontalAlignment;
        private VerticalAlignment? verticalAlignment;
        private bool? wrapText;
        private Measure indent;
        private Measure paddingLeft;
        private Measure paddingTop;
        private Measure paddingRight;
        private Measure paddingBottom;

        /// <summary>
        /// Always evaluates conditional formats; content is passed on to each format's Evaluate
        /// together with the cell.
        /// </summary>
        public DocumentStyle(Worksheet worksheet, Cell cell, object content, params IStyle[] styles)
            : this(worksheet, true, cell, content, styles) {
        }

        /// <summary>
        /// Null entries in styles are dropped, and the assignments precede Merge because Merge
        /// reads worksheet, styles and conditional; once the constructor returns, every value is
        /// final.
        /// </summary>
        public DocumentStyle(Worksheet worksheet, bool conditional, Cell cell,
            object content, params IStyle[] styles) {
            this.worksheet = worksheet;
            this.styles = new List<IStyle>();
            foreach (var style in styles) {
                if (style != null) {
                    this.styles.Add(style);
                }
            }
            this.conditional = conditional;

            this.Merge(cell, content);
        }

        /// <summary>
        /// Returns true as soon as any given KCP has at least one conditional format; an empty
        /// argument list returns false.
        /// </summary>
        public static bool ContainsConditionalFormats(params KCP[] styles) {
            foreach (KCP style in styles) {
                if (style.ConditionalFormats.Count > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks the stored styles, not this object, whose own ConditionalFormats getter throws; a
        /// style whose formats never match still counts.
        /// </summary>
        public bool ContainsConditionalFormats() {
            foreach (IStyle style in styles) {
                if (style.ConditionalFormats.Count() > 0) {
                    return true;
                }
            }

            return false;
        }

        private void Merge(Cell cell, object content) {
            // With conditional off, formats are skipped entirely and only the plain styles and the
            // defaults contribute.
            if (conditional) {
                foreach (IStyle style in styles) {
                    // A DocumentStyle among the styles would throw here, since its
                    // ConditionalFormats getter throws; every format must also be an MYP, or the
                    // cast throws InvalidCastException.
                    foreach (IConditionalFormat condition in style.ConditionalFormats) {
                        MYP f = (MYP)condition;

                        // Matching formats are merged before the plain styles so they take
                        // precedence: if a style has a red background and one of its matching
                        // formats a yellow one, the result is yellow. Among several matching
                        // formats, the first in iteration order wins.
                        if (f.Evaluate(worksheet.Workbook, cell, content)) {
                            this.MergeCore(f.Style);
                        }
                    }
                }
            }

            // Plain styles fill whatever the matching formats left null, the first style in the
            // list winning over later ones.
            foreach (IStyle s in styles) {
                var style = s;
                this.MergeCore(style);
            }

            // The Set flags are taken here, before defaults: if no style supplies a background but
            // KCP.Default does, Background returns the default brush while IsBackgroundSet stays
            // false.
            backgroundSet = background != null;
            borderLeftSet = borderLeftBrush != null;
            borderTopSet = borderTopBrush != null;
            borderRightSet = borderRightBrush != null;
            borderBottomSet = borderBottomBrush != null;
            primaryDiagonalSet = primaryDiagonalBrush != null;
            secondaryDiagonalSet = secondaryDiagonalBrush != null;
            textBrushSet = textBrush != null;

            // Defaults go last and only fill attributes that no given style or matching format
            // supplied.
            MergeCore(KCP.Default);
        }

        /// <summary>
        /// Copies each attribute from the source only where this object still holds null, so
        /// successive calls give first-wins precedence; a source returning null for an attribute
        /// leaves it open for the next call.
        /// </summary>
        private void MergeCore(IStyle from) {
            if (background == null)
                background = from.Background;

            if (borderLeftBrush == null)
                borderLeftBrush = from.BorderLeftBrush;
            if (borderLeftSize == null)
                borderLeftSize = from.BorderLeftSize;
            if (borderLeftStyle == null)
                borderLeftStyle = from.BorderLeftStyle;
            if (borderTopBrush == null)
                borderTopBrush = from.BorderTopBrush;
            if (borderTopSize == null)
                borderTopSize = from.BorderTopSize;
            if (borderTopStyle == null)
                borderTopStyle = from.BorderTopStyle;
            if (borderRightBrush == null)
                borderRightBrush = from.BorderRightBrush;
            if (borderRightSize == null)
                borderRightSize = from.BorderRightSize;
            if (borderRightStyle == null)
                borderRightStyle = from.BorderRightStyle;
            if (borderBottomBrush == null)
                borderBottomBrush = from.BorderBottomBrush;
            if (borderBottomSize == null)
                borderBottomSize = from.BorderBottomSize;
            if (borderBottomStyle == null)
                borderBottomStyle = from.BorderBottomStyle;

            if (primaryDiagonalBrush == null)
                primaryDiagonalBrush = from.PrimaryDiagonalBrush;
            if (primaryDiagonalSize == null)
                primaryDiagonalSize = from.PrimaryDiagonalSize;
            if (primaryDiagonalStyle == null)
                primaryDiagonalStyle = from.PrimaryDiagonalStyle;
            if (secondaryDiagonalBrush == null)
                secondaryDiagonalBrush = from.SecondaryDiagonalBrush;
            if (secondaryDiagonalSize == null)
                secondaryDiagonalSize = from.SecondaryDiagonalSize;
            if (secondaryDiagonalStyle == null)
                secondaryDiagonalStyle = from.SecondaryDiagonalStyle;

            if (format == null)
                format = from.Format;

            if (fontName == null)
                fontName = from.FontName;
            if (fontSize == null)
                fontSize = from.FontSize;
            if (fontBold == null)
                fontBold = from.FontBold;
            if (fontItalic == null)
                fontItalic = from.FontItalic;
            if (fontUnderline == null)
                fontUnderline = from.FontUnderline;
            if (fontStrikeout == null)
                fontStrikeout = from.FontStrikeout;
            if (textBrush == null)
                textBrush = from.TextBrush;

            if (horizontalAlignment == null)
                horizontalAlignment = from.HorizontalAlignment;
            if (verticalAlignment == null)
                verticalAlignment = from.VerticalAlignment;
            if (wrapText == null)
                wrapText = from.WrapText;
            if (indent == null)
                indent = from.Indent;

            if (paddingLeft == null)
                paddingLeft = from.PaddingLeft;
            if (paddingTop == null)
                paddingTop = from.PaddingTop;
            if (paddingRight == null)
                paddingRight = from.PaddingRight;
            if (paddingBottom == null)
                paddingBottom = from.PaddingBottom;
        }

        /// <summary>
        /// The Reset methods and every setter throw, because this object's values exist only as the
        /// result of Merge.
        /// </summary>
        public void Reset() {
            throw new InvalidOperationException("Document style has no description.");
        }

        public void ResetValidation() {
            throw new InvalidOperationException("Document style has no description.");
        }

        public void ResetConditionalFormats() {
            throw new InvalidOperationException("Document style has no description.");
        }

        public Worksheet Worksheet {
            get { return worksheet; }
        }

        /// <summary>
        /// Neither Id nor Index is available on this object; every get or set throws.
        /// </summary>
        public int Id {
            get { throw new InvalidOperationException("Normally, cells should keep styles with ID and Index equal to zero."); }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public int Index {
            get { throw new InvalidOperationException("Document style is not registered anywhere."); }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        /// <summary>
        /// This and the other brush getters may return a default brush even when the matching
        /// Is...Set property is false.
        /// </summary>
        public Brush Background {
            get { return background; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        /// <summary>
        /// True only when a given style or a matching conditional format supplied a background
        /// brush.
        /// </summary>
        public bool IsBackgroundSet {
            get { return backgroundSet; }
        }

        public Brush BorderLeftBrush {
            get { return borderLeftBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsBorderLeftSet {
            get { return borderLeftSet; }
        }

        public Measure BorderLeftSize {
            get { return borderLeftSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle BorderLeftStyle {
            get { return borderLeftStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush BorderTopBrush {
            get { return borderTopBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsBorderTopSet {
            get { return borderTopSet; }
        }

        public Measure BorderTopSize {
            get { return borderTopSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle BorderTopStyle {
            get { return borderTopStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush BorderRightBrush {
            get { return borderRightBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsBorderRightSet {
            get { return borderRightSet; }
        }

        public Measure BorderRightSize {
            get { return borderRightSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle BorderRightStyle {
            get { return borderRightStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush BorderBottomBrush {
            get { return borderBottomBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsBorderBottomSet {
            get { return borderBottomSet; }
        }

        public Measure BorderBottomSize {
            get { return borderBottomSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle BorderBottomStyle {
            get { return borderBottomStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush PrimaryDiagonalBrush {
            get { return primaryDiagonalBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsPrimaryDiagonalSet {
            get { return primaryDiagonalSet; }
        }

        public Measure PrimaryDiagonalSize {
            get { return primaryDiagonalSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle PrimaryDiagonalStyle {
            get { return primaryDiagonalStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush SecondaryDiagonalBrush {
            get { return secondaryDiagonalBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsSecondaryDiagonalSet {
            get { return secondaryDiagonalSet; }
        }

        public Measure SecondaryDiagonalSize {
            get { return secondaryDiagonalSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public DashStyle SecondaryDiagonalStyle {
            get { return secondaryDiagonalStyle; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public string Format {
            get { return format; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public string FontName {
            get { return fontName; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public double? FontSize {
            get { return fontSize; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool? FontBold {
            get { return fontBold; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool? FontItalic {
            get { return fontItalic; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool? FontUnderline {
            get { return fontUnderline; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool? FontStrikeout {
            get { return fontStrikeout; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Brush TextBrush {
            get { return textBrush; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool IsTextBrushSet {
            get { return textBrushSet; }
        }

        public HorizontalAlignment? HorizontalAlignment {
            get { return horizontalAlignment; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public VerticalAlignment? VerticalAlignment {
            get { return verticalAlignment; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public bool? WrapText {
            get { return wrapText; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Measure Indent {
            get { return indent; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Measure PaddingLeft {
            get { return paddingLeft; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Measure PaddingTop {
            get { return paddingTop; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Measure PaddingRight {
            get { return paddingRight; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        public Measure PaddingBottom {
            get { return paddingBottom; }
            set { throw new InvalidOperationException("Document style has no description."); }
        }

        /// <summary>
        /// Returns the first non-null validation in style order, or null; styles of matching
        /// conditional formats and KCP.Default are not consulted.
        /// </summary>
        public IValidation Validation {
            get {
                foreach (var style in styles) {
                    if (style.Validation != null)
                        return style.Validation;
                }

                return null;
            }
        }

        /// <summary>
        /// Always throws; the conditional formats that shaped this result are reached only through
        /// the source styles, as ContainsConditionalFormats does.
        /// </summary>
        public IConditionalFormatCollection ConditionalFormats {
            get { throw new InvalidOperationException("Document style has no conditional formats."); }
        }
    }
}
