/*
 * Shared helpers for the spreadsheet control: recognising formula text and parsing it into
 * expressions, quoting sheet and function names, and building WPF formatted text from styled runs.
 * They also measure rows and columns in pixels from worksheet styles and convert alignment enums
 * and units. Smaller string, geometry, color and XML helpers round it out. The two name patterns
 * are compiled once in the static constructor, and the currency symbol table is built on first
 * request and cached; these are the only shared state.
 */
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;

namespace IxvoTran.Spreadsheet.Wpf
{
	using Expression = IxvoTran.Spreadsheet.Wpf.Expressions.Expression;
	using Text = IxvoTran.Spreadsheet.Wpf.Expressions.Text;
    /// <summary>
    /// Used internally.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class Utilities
    {
        /// <summary>
        /// Maps each currency symbol to an ISO currency code; null until GetCurrencySymbols first
        /// fills it.
        /// </summary>
        static Dictionary<string, string> currencySymbols;

        /// <summary>
        /// Matches a plain name: a letter or underscore followed by at least one word character, so
        /// single-character names do not match.
        /// </summary>
        static Regex refNamePattern;
        /// <summary>
        /// Same as refNamePattern but also allows dots after the first character, for dotted
        /// function names.
        /// </summary>
        static Regex functionNamePattern;

        static Utilities()
        {
            var options = RegexOptions.None;
            options = RegexOptions.Compiled;
            refNamePattern = new Regex(@"^(?<Name>[a-zA-Z_][\w]+)$", options);
            functionNamePattern = new Regex(@"^(?<Name>[a-zA-Z_][\w\.]+)$", options);
        }

        /// <summary>
        /// Accepts either a raw string or a Text value and checks its text; any other type,
        /// including null, is not a formula.
        /// </summary>
        public static bool IsFormula(object value)
        {
            if (value is string)
            {
                return IsFormula((string)value);
            }
            else if (value is Text)
            {
                return IsFormula(((Text)value).Value);
            }
            return false;
        }

        /// <summary>
        /// Returns the formula text with its leading equals sign kept, or an empty string when the
        /// value is not a formula.
        /// </summary>
        public static string GetFormula(object value)
        {
            if (!IsFormula(value))
                return string.Empty;

            if (value is string)
            {
                return (string)value;
            }
            else if (value is Text)
            {
                return ((Text)value).Value;
            }
            else return string.Empty;
        }

        /// <summary>
        /// A formula needs a leading equals sign and at least one more character, so "=" alone is
        /// plain text while "=A1" counts.
        /// </summary>
        public static bool IsFormula(string value)
        {
            if (value != null)
            {
                return value.StartsWith("=") && value.Length > 1;
            }
            else return false;
        }
        
        internal static Expression CreateExpression(string value)
        {
            return CreateExpression(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses formula text with the given culture and wraps the tree in an Expression. It
        /// returns null for non-formula text, for a null tree, when the parser does not report
        /// Done, or when lexing or parsing throws.
        /// </summary>
        internal static Expression CreateExpression(string value, CultureInfo locale)
        {
            if (IsFormula(value))
            {
                try
                {
                    // parse the text of the string to an expression
                    var lexer = new Lexer(value, locale);
                    var parser = new Parser(lexer);
                    var tree = parser.Parse();
                    if (tree != null && parser.Done)
                    {
                        return new Expression(tree, locale);
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Builds one WPF FormattedText over the whole string, then overlays each run's settings on
        /// its own span; run properties left null keep the base typeface, size and brush.
        /// </summary>
        public static System.Windows.Media.FormattedText CreateFormattedText(FormattedText text, CultureInfo culture,
            Typeface typeface, double fontSizeInPixels, Brush foreground)
        {
            var formattedText = new System.Windows.Media.FormattedText(text.ToString(), culture,
                        FlowDirection.LeftToRight, typeface, fontSizeInPixels, foreground);

            // Running character offset: each run's span starts where the previous run's text
            // ended, so the spans line up only if the string is the runs' texts in order. For runs
            // of lengths 3 and 5, the second covers offsets 3 to 7.
            int start = 0;
            foreach (var r in text.Runs)
            {
                int length = r.Text.Length;
                if (r.Brush != null)
                {
                    formattedText.SetForegroundBrush(r.Brush, start, length);
                }
                if (r.FontBold != null)
                {
                    if (r.FontBold.Value == true)
                        formattedText.SetFontWeight(System.Windows.FontWeights.Bold, start, length);
                    else formattedText.SetFontWeight(System.Windows.FontWeights.Normal, start, length);
                }

                if (r.FontItalic != null)
                {
                    if (r.FontItalic.Value == true)
                        formattedText.SetFontStyle(System.Windows.FontStyles.Italic, start, length);
                    else formattedText.SetFontStyle(System.Windows.FontStyles.Normal, start, length);
                }
                if (r.FontName != null)
                {
                    formattedText.SetFontFamily(new System.Windows.Media.FontFamily(r.FontName), start, length);
                }
                if (r.FontSize != null)
                {
                    formattedText.SetFontSize(r.FontSize.Value, start, length);
                }

                // Decorations are set only when either flag is specified; a run with both flags
                // false gets an empty collection, which replaces any decorations on that span.
                if (r.FontStrikeout != null || r.FontUnderlined != null)
                {
                    TextDecorationCollection tdc = new TextDecorationCollection();
                    if (r.FontStrikeout == true)
                        tdc.Add(TextDecorations.Strikethrough);
                    if (r.FontUnderlined == true)
                        tdc.Add(TextDecorations.Underline);
                    formattedText.SetTextDecorations(tdc, start, length);
                }
                start += length;
            }
            return formattedText;
        }

        /// <summary>
        /// Names matching refNamePattern are returned as they are; anything else is wrapped in
        /// single quotes with inner quotes doubled, so Sheet1 stays and Q1's data becomes 'Q1''s
        /// data'.
        /// </summary>
        public static string EscapeSheetName(string name)
        {
            var match = refNamePattern.Match(name);
            if (match.Success && match.Length == name.Length)
                return name;

            return string.Format("'{0}'", name.Replace("'", @"''"));
        }

        /// <summary>
        /// Same scheme as EscapeSheetName but with square brackets: a name with a space such as My
        /// Func becomes [My Func], and a closing bracket inside is doubled.
        /// </summary>
        public static string EscapeFunctionName(string name)
        {
            var match = functionNamePattern.Match(name);
            if (match.Success && match.Length == name.Length)
                return name;

            return string.Format("[{0}]", name.Replace(@"]", @"]]"));
        }

        /// <summary>
        /// Case-insensitive comparison under the invariant culture, so Sheet1 and SHEET1 count as
        /// the same name.
        /// </summary>
        public static bool SameName(string a, string b){
            return String.Compare(a, b, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Null in gives null out instead of throwing; otherwise the object's own Clone decides how
        /// deep the copy goes.
        /// </summary>
        public static T Clone<T>(T obj) where T : class, ICloneable 
        {
            return obj == null ? null : (T)obj.Clone();
        }

        public static Brush Clone(Brush brush)
        {
            return brush == null ? null : brush.Clone();
        }

        /// <summary>
        /// Loads XML with no resolver, so external resources are not resolved, and with entity
        /// expansion capped at ten million characters. The reader is disposed once the document is
        /// loaded.
        /// </summary>
        public static XDocument XDocumentLoad(Stream stream)
        {
            var settings = new XmlReaderSettings();
            settings.MaxCharactersFromEntities = 10000000;
            settings.XmlResolver = null;
            using (var reader = XmlReader.Create(stream, settings))
                return XDocument.Load(reader);
        }

        /// <summary>
        /// Reads length ASCII digits starting at start, with no sign, separator or overflow
        /// handling, so callers must pass digits only. For s = "R12", start 1 and length 2, it
        /// computes 1 and then 12.
        /// </summary>
        public static int ParseIntFast(string s, int start, int length)
        {
            int d0 = 48;
            int value = 0;
            for (int i = start, n = start + length; i < n; i++)
                value = value * 10 + (s[i] - d0);

            return value;
        }

        /// <summary>
        /// With no explicit alignment, text, blank cells, formatted text and a null type align
        /// left, and every other type aligns right. Explicit Left, Center and Right map directly,
        /// and any other value falls back to Left.
        /// </summary>
        public static TextAlignment ToTextAlignment(HorizontalAlignment? halign, Type type)
        {
            if (halign == null || halign == HorizontalAlignment.Default)
            {
                if (type == Types.Text ||
                    type == Types.Blank || 
                    type == typeof(FormattedText) ||
                    type == null)
                {
                    return TextAlignment.Left;
                }
                return TextAlignment.Right;
            }
            else switch (halign)
            {
                case HorizontalAlignment.Left:
                    return TextAlignment.Left;
                case HorizontalAlignment.Center:
                    return TextAlignment.Center;
                case HorizontalAlignment.Right:
                    return TextAlignment.Right;
            }

            return TextAlignment.Left;
        }

        /// <summary>
        /// Maps the model's alignment to WPF's; Default and any unlisted value become Left.
        /// </summary>
        public static System.Windows.HorizontalAlignment ToHorizontalAlignment(HorizontalAlignment halign)
        {
            switch (halign)
            {
                case HorizontalAlignment.Left:
                    return System.Windows.HorizontalAlignment.Left;
                case HorizontalAlignment.Center:
                    return System.Windows.HorizontalAlignment.Center;
                case HorizontalAlignment.Right:
                    return System.Windows.HorizontalAlignment.Right;
                default: return System.Windows.HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// The model's Middle corresponds to WPF Center, and any unlisted value becomes Top.
        /// </summary>
        public static System.Windows.VerticalAlignment ToVerticalAlignment(VerticalAlignment valign)
        {
            switch (valign)
            {
                case VerticalAlignment.Top:
                    return System.Windows.VerticalAlignment.Top;
                case VerticalAlignment.Middle:
                    return System.Windows.VerticalAlignment.Center;
                case VerticalAlignment.Bottom:
                    return System.Windows.VerticalAlignment.Bottom;
                default: return System.Windows.VerticalAlignment.Top;
            }
        }

        public static Point GetCenter(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Points lying exactly on an edge count as inside.
        /// </summary>
        public static bool ContainsInclusive(this Rect rect, Point point)
        {
            return rect.Left <= point.X
                && point.X <= rect.Right
                && rect.Top <= point.Y
                && point.Y <= rect.Bottom;
        }

        /// <summary>
        /// Accepts corners in either order: left 10, top 20, right 4 and bottom 5 give a rectangle
        /// at (4, 5) of size 6 by 15.
        /// </summary>
        public static Rect RectFromLTRB(double left, double top, double right, double bottom)
        {
            double x = Math.Min(left, right);
            double y = Math.Min(top, bottom);
            double w = Math.Abs(right - left);
            double h = Math.Abs(bottom - top);

            return new Rect(x, y, w, h);
        }

        /// <summary>
        /// Current-culture, case-insensitive linear search returning the first matching index, or
        /// -1 when nothing matches.
        /// </summary>
        public static int FindIgnoreCase(this string[] array, string value)
        {
            for (int i = 0; i < array.Length; i++)
            {
                if (String.Compare(array[i], value, true) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Adds a separator only after existing content, so the first item gets no leading space.
        /// </summary>
        public static void AppendSpace(this StringBuilder builder)
        {
            if (builder.Length > 0)
                builder.Append(" ");
        }

        /// <summary>
        /// Appends value only when the builder already holds text, which suits separators placed
        /// between items.
        /// </summary>
        public static void AppendIfNotEmpty(this StringBuilder builder, string value)
        {
            if(builder.Length > 0)
                builder.Append(value);
        }

        public static void AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            builder.AppendFormat(format, args);
            builder.AppendLine();
        }

        /// <summary>
        /// Empties the builder by resetting its length while keeping its capacity.
        /// </summary>
        public static void Clear(this StringBuilder builder)
        {
            builder.Length = 0;
        }

        /// <summary>
        /// Replaces the whole document with a single paragraph holding the text.
        /// </summary>
        public static void SetText(this RichTextBox textBox, string text)
        {
            textBox.Document.Blocks.Clear();
            textBox.Document.Blocks.Add(new Paragraph(new System.Windows.Documents.Run(text)));
        }

        public static string GetText(this RichTextBox textBox)
        {
            return new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd).Text;
        }

        /// <summary>
        /// Averages each channel and rounds half to even, so red values 10 and 11 give 10. A null
        /// or empty array gives a color with all channels zero, and a single color is returned as
        /// is.
        /// </summary>
        public static System.Windows.Media.Color? GetMidColor(System.Windows.Media.Color[] colors)
        {
            if (colors == null || colors.Length == 0)
                return default(Color);

            if (colors.Length == 1)
                return colors[0];

            double a = 0, r = 0, g = 0, b = 0;
            foreach(var c in colors)
            {
                a += c.A;
                r += c.R;
                g += c.G;
                b += c.B;
            }

            return Color.FromArgb((byte) Math.Round(a / colors.Length),
                (byte) Math.Round(r / colors.Length),
                (byte) Math.Round(g / colors.Length),
                (byte) Math.Round(b / colors.Length));
        }

        /// <summary>
        /// Strips from the first [ to the last ], so [1]Sheet1!A1 becomes Sheet1!A1. If a colon
        /// comes before a later dot, the text after the colon through that last dot is removed,
        /// turning a:b.c into a:c. Last, a leading portion is trimmed when a Worksheets/ marker is
        /// present.
        /// </summary>
        public static string ToRefString(string value)
        {
            var index = value.IndexOf('[');
            var lastIndex = value.LastIndexOf(']');
            if (index != -1)
            {
                if (lastIndex != -1 && index < lastIndex)
                {
                    value = value.Remove(index, lastIndex - index + 1);
                }
            }
            index = value.IndexOf(':');
            lastIndex = value.LastIndexOf('.');
            if (index != -1 && lastIndex != -1 && index < lastIndex)
            {
                value = value.Remove(index + 1, lastIndex - index);
            }
            lastIndex = value.IndexOf("Worksheets/");
            if (lastIndex > -1)
            {
                value = value.Remove(0, lastIndex + 12);
            }
            return value;
        }

        /// <summary>
        /// Smallest block covering both references; the result keeps the first reference's sheet.
        /// </summary>
        public static CellRef UnionCellRefs(CellRef ref1, CellRef ref2)
        {
            int left = Math.Min(ref1.Left, ref2.Left);
            int top = Math.Min(ref1.Top, ref2.Top);
            int right = Math.Max(ref1.Right, ref2.Right);
            int bottom = Math.Max(ref1.Bottom, ref2.Bottom);

            return new CellRef(left, top, right, bottom, ref1.SheetRef);
        }

        /// <summary>
        /// Gets a specified column's width in pixels.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="column">The column.</param>
        /// <returns>The width of the <paramref name="column"/> in pixels.</returns>
        public static double GetColumnWidth(Worksheet worksheet, int column)
        {
            if (worksheet == null)
            {
                throw new InvalidOperationException("Worksheet cannot be null.");
            }

            // Column -1 has zero width. Otherwise a missing style, or one without a width, gives
            // the sheet default, a hidden column gives zero, and an explicit width is rounded to
            // whole pixels.
            if (column == -1)
            {
                return 0;
            }

            ColumnStyle style = worksheet.Styles.GetColumnStyle(column);
            if (style == null)
            {
                return worksheet.DefaultColumnWidthInPixels;
            }
            else if (style.IsHidden == true)
            {
                return 0;
            }
            else if (style.Width == null)
            {
                return worksheet.DefaultColumnWidthInPixels;
            }
            else return Math.Round(style.Width.ConvertToPixels());
        }

        /// <summary>
        /// Sums the widths of columns from fromColumn up to but not including toColumn, walking
        /// style regions instead of single columns. Sized columns add their width, hidden ones add
        /// nothing and the rest get the default. For columns 2 to 5 with only column 3 set to 100
        /// pixels and a default of 64, the result is 100 + 64 * 2 = 228.
        /// </summary>
        public static int GetColumnsWidth(Worksheet worksheet, int fromColumn, int toColumn)
        {
            int mult = 1;
            // Reversed bounds are swapped and the total negated, so asking from 5 to 2 in the
            // example above gives -228.
            if (fromColumn >= toColumn)
            {
                // swap variables if fromColumn is greater than the toColumn
                int temp = fromColumn;
                fromColumn = toColumn;
                toColumn = temp;
                mult = -1;
            }

            var regions = worksheet.Styles.GetColumnRegions(fromColumn, toColumn - 1);
            int width = 0;
            int count = 0;
            foreach (var r in regions)
            {
                // Only the part of each region inside the requested range is counted.
                int length = r.GetLength(fromColumn, toColumn); // cut the region
                ColumnStyle style = (ColumnStyle)r.Data;
                if (style.IsHidden == true)
                {
                    count += length;
                }
                else if (style.Width != null)
                {
                    count += length;
                    width += GetPixels(style.Width) * length;
                }
            }

            // count holds the columns already handled by a style, hidden or sized, so only the
            // remaining columns take the default width.
            width += worksheet.DefaultColumnWidthInPixels * (toColumn - fromColumn - count);

            return mult * width;
        }

        /// <summary>
        /// Gets a specified row's height in pixels.
        /// </summary>
        /// <param name="worksheet">The worksheet.</param>
        /// <param name="row">The row.</param>
        /// <returns>The height of the <paramref name="row"/> in pixels.</returns>
        public static double GetRowHeight(Worksheet worksheet, int row)
        {
            if (worksheet == null)
            {
                throw new InvalidOperationException("Worksheet cannot be null.");
            }

            // Same rules as GetColumnWidth, applied to row styles and the default row height.
            if (row == -1)
            {
                return 0;
            }

            RowStyle style = worksheet.Styles.GetRowStyle(row);
            if (style == null)
            {
                return worksheet.DefaultRowHeightInPixels;
            }
            else if (style.IsHidden == true)
            {
                return 0;
            }
            else if (style.Height == null)
            {
                return worksheet.DefaultRowHeightInPixels;
            }
            else return Math.Round(style.Height.ConvertToPixels());
        }

        /// <summary>
        /// Row counterpart of GetColumnsWidth, with the same half-open range, swap-and-negate step
        /// and default rule.
        /// </summary>
        public static int GetRowsHeight(Worksheet worksheet, int fromRow, int toRow)
        {
            int mult = 1;
            if (fromRow >= toRow)
            {
                // swap variables if fromRow is greater than the toRow
                int temp = fromRow;
                fromRow = toRow;
                toRow = temp;
                mult = -1;
            }

            var regions = worksheet.Styles.GetRowRegions(fromRow, toRow - 1);
            int height = 0;
            int count = 0;
            foreach (var r in regions)
            {
                int length = r.GetLength(fromRow, toRow); // cut the region
                RowStyle style = (RowStyle)r.Data;
                if (style.IsHidden == true)
                {
                    count += length;
                }
                else if (style.Height != null)
                {
                    count += length;
                    height += GetPixels(style.Height) * length;
                }
            }

            height += worksheet.DefaultRowHeightInPixels * (toRow - fromRow - count);

            return mult * height;
        }

        /// <summary>
        /// Adds column widths from the left until the running total reaches x, then reports that
        /// column and x's truncated pixel offset into it. If x lies past the last column, both
        /// outputs are left unchanged. With widths 64 and 80, x = 100 gives column 1 and offset 36.
        /// </summary>
        public static void GetColumnAt(double x, Worksheet worksheet, ref int column, ref int offset)
        {
            double width = 0;
            double offsetWidth = 0;
            for (int i = 0; i < worksheet.Columns.Count; i++)
            {
                width += Utilities.GetColumnWidth(worksheet, i);

                if (width >= x)
                {
                    column = i;
                    offset = (int)(x - offsetWidth);
                    break;
                }

                offsetWidth += Utilities.GetColumnWidth(worksheet, i);
            }
        }

        /// <summary>
        /// Row counterpart of GetColumnAt: the first row whose cumulative bottom edge reaches y
        /// wins, so a y exactly on a boundary belongs to the upper row.
        /// </summary>
        public static void GetRowAt(double y, Worksheet worksheet, ref int row, ref int offset)
        {
            double height = 0;
            double offsetHeight = 0;
            for (int i = 0; i < worksheet.Rows.Count; i++)
            {
                height += Utilities.GetRowHeight(worksheet, i);

                if (height >= y)
                {
                    row = i;
                    offset = (int)(y - offsetHeight);
                    break;
                }

                offsetHeight += Utilities.GetRowHeight(worksheet, i);
            }
        }

        /// <summary>
        /// Built on the first call from installed specific cultures and reused afterwards. Each
        /// symbol keeps the ISO code of the first culture that uses it, and cultures whose region
        /// cannot be created are skipped.
        /// </summary>
        public static Dictionary<string, string> GetCurrencySymbols()
        {
            if (currencySymbols == null)
            {
                var symbols = new Dictionary<string, string>();
                foreach (var culture in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
                {
                    // Neutral cultures and the invariant culture (LCID 127) have no region to take
                    // a currency code from.
                    if (culture.IsNeutralCulture || culture.LCID == 127)
                        continue;

                    if (!symbols.ContainsKey(culture.NumberFormat.CurrencySymbol))
                    {
                        try
                        {
                            symbols.Add(culture.NumberFormat.CurrencySymbol, new RegionInfo(culture.Name).ISOCurrencySymbol);
                        }
                        catch (ArgumentException)
                        {
                        }
                    }
                }
                currencySymbols = symbols;
            }
            return currencySymbols;
        }

        public static string ToProperString(this Enum enumeration)
        {
            return ToProper(enumeration.ToString());
        }

        /// <summary>
        /// Turns an identifier into words: the first letter is upper-cased, a space goes before
        /// each capital or digit run, and everything else is lower-cased. ColumnWidth12 becomes
        /// Column width 12.
        /// </summary>
        public static string ToProper(this string str)
        {
            if (string.IsNullOrEmpty(str))
                return str;

            StringBuilder result = new StringBuilder(str[0].ToString().ToUpperInvariant());

            for (int i = 1; i < str.Length; i++)
            {
                char ch = str[i];

                if (char.IsUpper(ch))
                    result.Append(" ");

                if (char.IsDigit(ch))
                {
                    result.Append(" ");
                    // Consumes the whole digit run here so only one space comes before it.
                    while (str.Length > (i + 1) && Char.IsDigit(str[i + 1]))
                    {
                        result.Append(ch.ToString().ToLowerInvariant());
                        i++;
                        ch = str[i];
                    }
                    result.Append(ch.ToString().ToLowerInvariant());
                }
                else result.Append(ch.ToString().ToLowerInvariant());
            }
            return result.ToString().Trim();
        }

        /// <summary>
        /// Degrees to radians: 180 gives pi.
        /// </summary>
        public static double Radians(double degrees)
        {
            return degrees / 180 * Math.PI;
        }

        public static double Distance(Point pt1, Point pt2)
        {
            double dx = pt1.X - pt2.X;
            double dy = pt1.Y - pt2.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Length of the vector (x, y) measured from the origin.
        /// </summary>
        public static double Distance(double x, double y)
        {
            return Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Encodes the image as a single-frame PNG, creating or overwriting the file; a null image
        /// writes nothing.
        /// </summary>
        public static void SaveImage(BitmapImage source, string fileName)
        {
            if (source == null)
                return;

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Create))
                encoder.Save(fileStream);
        }

        /// <summary>
        /// Picks one representative color: a solid brush's color, a gradient's last stop, a hatch
        /// brush's foreground, and black for anything else, null included.
        /// </summary>
        public static System.Windows.Media.Color ColorFromBrush(System.Windows.Media.Brush brush)
        {
            if(brush is System.Windows.Media.SolidColorBrush)
                return ((System.Windows.Media.SolidColorBrush)brush).Color;

            if (brush is System.Windows.Media.GradientBrush)
                return ((System.Windows.Media.GradientBrush)brush).GradientStops[((System.Windows.Media.GradientBrush)brush).GradientStops.Count - 1].Color;

            if (IxvoTran.Spreadsheet.Wpf.HatchBrush.IsHatchBrush(brush))
                return (System.Windows.Media.Color)brush.GetValue(IxvoTran.Spreadsheet.Wpf.HatchBrush.ForeColorProperty);

            return System.Windows.Media.Colors.Black;
        }

        public static Measure GetUnits(Measure measure, MeasureUnit unit)
        {
            return measure.ConvertTo(unit, null);
        }

        /// <summary>
        /// Uses 96 pixels and 72 points per inch and rounds to whole units, so 16 pixels give 12
        /// points and 12 points give 16 pixels.
        /// </summary>
        public static double GetPointsFromPixels(double pixels)
        {
            return Math.Round(pixels / 96 * 72);
        }

        public static double GetPixelsFromPoints(double points)
        {
            return Math.Round(points / 72 * 96);
        }

        /// <summary>
        /// Rounds the measure's pixel size to the nearest whole pixel, half to even.
        /// </summary>
        public static int GetPixels(Measure measure)
        {
            return (int)Math.Round(measure.ConvertToPixels());
        }
    }
}
