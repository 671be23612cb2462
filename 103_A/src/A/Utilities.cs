/*
 * Static helpers for a spreadsheet view. They detect and parse formulas, wrap cell and column
 * references, and turn spreadsheet text runs, alignments and brushes into WPF types. They also
 * measure worksheet columns and rows in pixels, plus some string, geometry, color and file
 * helpers. The column and row routines read per-index styles from worksheet.Styles, where a hidden
 * entry counts as zero and a missing size falls back to the worksheet default; FindColumnAt and
 * FindRowAt sum those sizes from index 0. The static constructor builds the two reference patterns
 * once and the currency map is built on first request; all other members keep no state, so calls
 * need no set order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace A
{
    internal static class Utilities
    {
        /// <summary>
        /// Lazily filled cache for GetCurrencySymbols, mapping a culture's currency symbol to its
        /// region's ISO currency code; it stays null until the first call.
        /// </summary>
        private static Dictionary<string, string> currencySymbols;
        /// <summary>
        /// Both patterns are anchored with ^ and $, so a successful match always spans the whole
        /// input. cellReferenceRegex accepts uppercase letters then digits, each optionally
        /// preceded by '$', such as "B3" or "$AB$12". columnReferenceRegex accepts letters only,
        /// such as "$AB".
        /// </summary>
        private static Regex cellReferenceRegex;
        private static Regex columnReferenceRegex;

        static Utilities()
        {
            RegexOptions options = RegexOptions.None;
            options = RegexOptions.Compiled;
            cellReferenceRegex = new Regex(
                @"^(?'columnSpec'[$]?[A-Z]+)(?'rowSpec'[$]?[0-9]+)$",
                options);
            columnReferenceRegex = new Regex(
                @"^(?'columnSpec'[$]?[A-Z]+)$",
                options);
        }

        /// <summary>
        /// Accepts a raw string or a Text and tests its Value; any other object, including null, is
        /// not a formula.
        /// </summary>
        public static bool IsFormula(object value)
        {
            if (value is string)
                return IsFormula((string)value);

            if (value is Text)
                return IsFormula(((Text)value).Value);

            return false;
        }

        /// <summary>
        /// Returns the full formula text, leading '=' included, or an empty string when the value
        /// is not a formula.
        /// </summary>
        public static string GetFormula(object value)
        {
            if (!IsFormula(value))
                return string.Empty;

            if (value is string)
                return (string)value;

            if (value is Text)
                return ((Text)value).Value;

            return string.Empty;
        }

        /// <summary>
        /// A formula needs a leading '=' and at least one more character, so "=" alone and null
        /// both give false.
        /// </summary>
        public static bool IsFormula(string value)
        {
            if (value == null)
                return false;

            return value.StartsWith("=") && value.Length > 1;
        }

        public static PJP ParseFormula(string formula)
        {
            return ParseFormula(formula, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds a HIP over an NIP made from the formula and culture, then calls K. The result is
        /// wrapped in a PJP only when K returns non-null and Done is true afterwards. Non-formula
        /// input, a null expression, Done being false and any exception thrown while parsing all
        /// give null, so a caller cannot tell these cases apart.
        /// </summary>
        public static PJP ParseFormula(string formula, CultureInfo culture)
        {
            if (IsFormula(formula))
            {
                try
                {
                    HIP parser = new HIP(new NIP(formula, culture));
                    WIP expression = parser.K();

                    if (expression != null)
                    {
                        if (parser.Done)
                        {
                            return new PJP(expression, culture);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>
        /// Lays out the concatenated text with the base typeface, size and brush, then applies each
        /// run's overrides to its character span. Run offsets are accumulated from run lengths, so
        /// the runs must appear in the same order and with the same lengths as in text.ToString().
        /// A null property in a run keeps the base setting for that span.
        /// </summary>
        public static System.Windows.Media.FormattedText CreateFormattedText(
            IxvoTran.Spreadsheet.Wpf.FormattedText text,
            CultureInfo culture, Typeface typeface, double fontSize,
            Brush foreground)
        {
            System.Windows.Media.FormattedText result = new System.Windows.Media.FormattedText(
                text.ToString(), culture, FlowDirection.LeftToRight, typeface,
                fontSize, foreground);

            int start = 0;
            foreach (IxvoTran.Spreadsheet.Wpf.Run run in text.Runs)
            {
                int length = run.Text.Length;

                if (run.Brush != null)
                    result.SetForegroundBrush(run.Brush, start, length);

                if (run.FontBold != null)
                {
                    if (run.FontBold.Value)
                        result.SetFontWeight(FontWeights.Bold, start, length);
                    else
                        result.SetFontWeight(FontWeights.Normal, start, length);
                }
                if (run.FontItalic != null)
                {
                    if (run.FontItalic.Value)
                        result.SetFontStyle(FontStyles.Italic, start, length);
                    else
                        result.SetFontStyle(FontStyles.Normal, start, length);
                }

                if (run.FontName != null)
                    result.SetFontFamily(new FontFamily(run.FontName), start, length);
                if (run.FontSize != null)
                    result.SetFontSize(run.FontSize.Value, start, length);

                // When either flag is set, the decoration set for the span is replaced, and a null
                // flag counts as false. For example, Strikeout true with Underlined null gives
                // strikethrough only, and both false clears any decoration.
                if (run.FontStrikeout != null || run.FontUnderlined != null)
                {
                    TextDecorationCollection decorations =
                        new TextDecorationCollection();
                    if (run.FontStrikeout.GetValueOrDefault())
                        decorations.Add(TextDecorations.Strikethrough);
                    if (run.FontUnderlined.GetValueOrDefault())
                        decorations.Add(TextDecorations.Underline);
                    result.SetTextDecorations(decorations, start, length);
                }

                // Advancing by the run length keeps the next run's span aligned. For example, runs
                // "Ab" and "cde" cover offsets 0-1 and 2-4.
                start += length;
            }
            return result;
        }

        /// <summary>
        /// A plain cell reference such as "$B$3" is returned unchanged. Anything else, for example
        /// "A1:B2" or lowercase "b3", becomes "SingleAreaRef( A1:B2 )", with every '&lt;' written
        /// as "&amp;lt;".
        /// </summary>
        public static string WrapAreaReference(string reference)
        {
            Match match = cellReferenceRegex.Match(reference);
            if (match.Success)
            {
                if (match.Length == reference.Length)
                    return reference;
            }

            return "SingleAreaRef( " +
                   reference.Replace("<", "&lt;")
                   + " )";
        }

        /// <summary>
        /// Same rule as WrapAreaReference but for column-only references, so "AB" stays as it is
        /// and "A:C" is wrapped.
        /// </summary>
        public static string WrapColumnReference(string reference)
        {
            Match match = columnReferenceRegex.Match(reference);
            if (match.Success)
            {
                if (match.Length == reference.Length)
                    return reference;
            }

            return "SingleAreaRef( " +
                   reference.Replace("<", "&lt;")
                   + " )";
        }

        /// <summary>
        /// Uses invariant-culture case-insensitive comparison, so two nulls count as equal and null
        /// never equals a non-null string.
        /// </summary>
        public static bool EqualsIgnoreCase(string first, string second)
        {
            return string.Compare(
                first, second,
                StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        public static T CloneOrNull<T>(T value)
            where T : class, ICloneable
        {
            if (value == null)
                return default(T);

            return (T)value.Clone();
        }

        /// <summary>
        /// Brush.Clone returns a modifiable copy, so the result can be changed even when the source
        /// brush is frozen.
        /// </summary>
        public static Brush CloneOrNull(Brush brush)
        {
            if (brush == null)
                return null;

            return brush.Clone();
        }

        /// <summary>
        /// XmlResolver is null, so external references in the document are not fetched. Entity
        /// expansion is capped at ten million characters, beyond which loading throws. Only the
        /// reader is disposed here; the caller keeps ownership of the stream.
        /// </summary>
        public static XDocument LoadXml(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.MaxCharactersFromEntities = 10000000L;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                return XDocument.Load(reader);
            }
        }

        /// <summary>
        /// Reads count characters from start as a base-10 number. zero holds the character code of
        /// '0', so each digit maps to 0-9. For example, text "x2025", start 1, count 4 gives 2025.
        /// Characters are not checked, so the caller must pass only digits and a range that fits in
        /// the string.
        /// </summary>
        public static int ParseDigits(string text, int start, int count)
        {
            int zero = 48;
            int result = 0;
            for (int end = start + count, index = start; index < end; index++)
            {
                result = result * 10 + (text[index] - zero);
            }
            return result;
        }

        /// <summary>
        /// A missing or zero (default) alignment is chosen from the value type. The types DXP.QY
        /// and DXP.PY, FormattedText, and a null type align left, and any other type aligns right.
        /// Otherwise Center and Right map directly, and Left or any other value gives Left.
        /// </summary>
        public static TextAlignment GetTextAlignment(
            IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? alignment,
            Type valueType)
        {
            if (alignment == null || alignment == 0)
            {
                if (A.DXP.QY == valueType ||
                    A.DXP.PY == valueType ||
                    typeof(IxvoTran.Spreadsheet.Wpf.FormattedText) == valueType ||
                    null == valueType)
                    return TextAlignment.Left;
                return TextAlignment.Right;
            }

            if (alignment != null)
            {
                switch (alignment.GetValueOrDefault())
                {
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                        break;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                        return TextAlignment.Center;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                        return TextAlignment.Right;
                }
            }

            return TextAlignment.Left;
        }

        public static System.Windows.HorizontalAlignment ToHorizontalAlignment(
            IxvoTran.Spreadsheet.Wpf.HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                    return System.Windows.HorizontalAlignment.Left;
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                    return System.Windows.HorizontalAlignment.Center;
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                    return System.Windows.HorizontalAlignment.Right;
                default:
                    return System.Windows.HorizontalAlignment.Left;
            }
        }

        /// <summary>
        /// The spreadsheet's Middle maps to WPF Center; any value without a case falls back to Top.
        /// </summary>
        public static System.Windows.VerticalAlignment ToVerticalAlignment(
            IxvoTran.Spreadsheet.Wpf.VerticalAlignment alignment)
        {
            switch (alignment)
            {
                case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Top:
                    return System.Windows.VerticalAlignment.Top;
                case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Middle:
                    return System.Windows.VerticalAlignment.Center;
                case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Bottom:
                    return System.Windows.VerticalAlignment.Bottom;
                default:
                    return System.Windows.VerticalAlignment.Top;
            }
        }

        public static Point GetCenter(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// Edges are inclusive, so a point lying exactly on the right or bottom edge counts as
        /// inside.
        /// </summary>
        public static bool ContainsPoint(this Rect rect, Point point)
        {
            if (rect.Left <= point.X && point.X <= rect.Right)
            {
                if (rect.Top <= point.Y && point.Y <= rect.Bottom)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Accepts any two opposite corners in any order. For example, (10,20) and (4,5) give left
        /// 4, top 5, width 6 and height 15.
        /// </summary>
        public static Rect RectFromPoints(
            double x1, double y1, double x2, double y2)
        {
            double left = Math.Min(x1, x2);
            double top = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);
            return new Rect(left, top, width, height);
        }

        /// <summary>
        /// Uses the current-culture case-insensitive comparison and returns the first matching
        /// index, or -1 when nothing matches.
        /// </summary>
        public static int IndexOfIgnoreCase(this string[] items, string value)
        {
            for (int index = 0; index < items.Length; index++)
            {
                if (string.Compare(items[index], value, true) == 0)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Adds a space only after existing content, so text built with it never starts with a
        /// space.
        /// </summary>
        public static void AppendSeparator(this StringBuilder builder)
        {
            if (builder.Length > 0)
                builder.Append(" ");
        }

        /// <summary>
        /// Appends value only when the builder already holds text; on an empty builder the value is
        /// dropped.
        /// </summary>
        public static void AppendIfNotEmpty(this StringBuilder builder, string value)
        {
            if (builder.Length > 0)
                builder.Append(value);
        }

        public static void AppendFormatLine(this StringBuilder builder, string format,
                              params object[] args)
        {
            builder.AppendFormat(format, args);
            builder.AppendLine();
        }

        /// <summary>
        /// Setting Length to zero empties the builder but keeps its allocated capacity for reuse.
        /// </summary>
        public static void Reset(this StringBuilder builder)
        {
            builder.Length = 0;
        }

        /// <summary>
        /// Replaces the whole document with one paragraph holding a single run, which discards any
        /// earlier formatting.
        /// </summary>
        public static void SetText(this RichTextBox textBox, string text)
        {
            textBox.Document.Blocks.Clear();
            textBox.Document.Blocks.Add(
                new Paragraph(new System.Windows.Documents.Run(text)));
        }

        public static string GetText(this RichTextBox textBox)
        {
            TextRange textRange = new TextRange(
                textBox.Document.ContentStart,
                textBox.Document.ContentEnd);

            return textRange.Text;
        }

        /// <summary>
        /// Returns a solid brush's color, or for linear and radial gradients the average of their
        /// stop colors. When HatchBrush.J accepts the brush, the color is read from HatchBrush.K.
        /// Any other brush gives null.
        /// </summary>
        public static Color? GetBrushColor(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return ((SolidColorBrush)brush).Color;
            }
            else if (brush is LinearGradientBrush)
            {
                return AverageColor(
                     ((LinearGradientBrush)brush).GradientStops
                     .Select(x => x.Color).ToArray());
            }
            else if (brush is RadialGradientBrush)
            {
                return AverageColor(
                     ((RadialGradientBrush)brush).GradientStops
                     .Select(x => x.Color).ToArray());
            }
            else if (HatchBrush.J(brush))
            {
                return (Color)brush.GetValue(HatchBrush.K);
            }
            return null;
        }
        /// <summary>
        /// An empty or null array gives the default Color, which is transparent black, and a single
        /// color is returned unchanged. Otherwise each channel is averaged and rounded with
        /// Math.Round, which sends halves to the even number. For example, #FFFF0000 and #FF0000FF
        /// give alpha 255, red 127.5 rounded to 128, green 0 and blue 128, so #FF800080.
        /// </summary>
        public static Color? AverageColor(Color[] colors)
        {
            if (colors == null || colors.Length == 0)
            {
                return new Color();
            }
            else if (colors.Length == 1)
            {
                return colors[0];
            }
            else
            {
                double alpha = 0, red = 0, green = 0, blue = 0;
                foreach (Color color in colors)
                {
                    alpha += color.A;
                    red += color.R;
                    green += color.G;
                    blue += color.B;
                }
                return Color.FromArgb(
                    (byte)Math.Round(alpha / colors.Length),
                    (byte)Math.Round(red / colors.Length),
                    (byte)Math.Round(green / colors.Length),
                    (byte)Math.Round(blue / colors.Length));
            }
        }

        /// <summary>
        /// Runs three steps in turn. First it removes everything from the first '[' to the last
        /// ']'. Then it removes everything after the first ':' up to and including the last '.', so
        /// "A:Foo.Bar" becomes "A:Bar". Finally it drops everything up to and including
        /// "&lt;WindowedWorksheet ".
        /// </summary>
        public static string ShortenTypeName(string name)
        {
            int start = name.IndexOf('[');
            int end = name.LastIndexOf(']');
            if (start != -1)
            {
                if (end != -1 && start < end)
                    name = name.Remove(start, end - start + 1);
            }
            start = name.IndexOf(':');
            end = name.LastIndexOf('.');
            if (start != -1 && end != -1 && start < end)
            {
                name = name.Remove(start + 1, end - start);
            }
            end = name.IndexOf("<WindowedWorksheet ");
            if (end > -1)
            {
                name = name.Remove(0, end + "<WindowedWorksheet ".Length);
            }
            return name;
        }

        /// <summary>
        /// Builds the bounding box of both references. For example, (1,1,3,3) and (2,5,4,6) give
        /// (1,1,4,6). The sheet is taken from first only, and second's sheet is ignored.
        /// </summary>
        public static CellRef UnionCellRefs(CellRef first, CellRef second)
        {
            int left = Math.Min(first.Left, second.Left);
            int top = Math.Min(first.Top, second.Top);
            int right = Math.Max(first.Right, second.Right);
            int bottom = Math.Max(first.Bottom, second.Bottom);
            return new CellRef(left, top, right, bottom, first.SheetRef);
        }

        /// <summary>
        /// Checks in this order: index -1 gives 0; no style gives the default width; a hidden
        /// column gives 0; a style without a width gives the default; otherwise the width value
        /// from I() is rounded.
        /// </summary>
        public static double GetColumnWidth(Worksheet worksheet, int column)
        {
            if (worksheet == null)
                throw
                    new InvalidOperationException("Worksheet is null");

            if (column == -1)
                return 0;

            IYP style = worksheet.Styles.JY(column);
            if (style == null)
                return worksheet.DefaultColumnWidthInPixels;
            if (style.IsHidden.GetValueOrDefault())
                return 0;
            if (style.Width == null)
                return worksheet.DefaultColumnWidthInPixels;

            return (Math.Round(style.Width.I()));
        }

        /// <summary>
        /// Sums the widths of columns from up to but not including to. When from is not below to,
        /// the bounds are swapped and the result is negated; equal bounds give 0. Each styled range
        /// adds the result of UY to counted, and only ranges that are visible and have a width add
        /// pixels. Columns never counted get the default width. For example, from 5 and to 2
        /// measure columns 2-4; if one of them is hidden and the others are unstyled, the result is
        /// -(2 × default).
        /// </summary>
        public static int GetColumnsWidth(Worksheet worksheet, int from, int to)
        {
            int sign = 1;
            if (from >= to)
            {
                int temp;

                temp = from;
                from = to;
                to = temp;
                sign = -1;
            }
            IEnumerable<QKP> ranges =
                worksheet.Styles.KY(from, to - 1);
            int total = 0;
            int counted = 0;
            foreach (QKP range in ranges)
            {
                int count = range.UY(from, to);
                IYP style = (IYP)range.Data;
                if (style.IsHidden.GetValueOrDefault())
                {
                    counted += count;
                    continue;
                }
                Measure width = style.Width;
                if (width != null)
                {
                    counted += count;
                    total += ToPixels(width) * count;
                }
            }

            total += worksheet.DefaultColumnWidthInPixels *
                 (to - from - counted);
            return sign * total;
        }

        /// <summary>
        /// Same order of checks as GetColumnWidth, applied to row styles and the default row
        /// height.
        /// </summary>
        public static double GetRowHeight(Worksheet worksheet, int row)
        {
            if (worksheet == null)
                throw
                    new InvalidOperationException("Worksheet is null");

            if (row == -1)
                return 0;

            GKP style = worksheet.Styles.BY(row);
            if (style == null)
                return worksheet.DefaultRowHeightInPixels;
            if (style.IsHidden.GetValueOrDefault())
                return 0;
            if (style.Height == null)
                return worksheet.DefaultRowHeightInPixels;

            return (Math.Round(style.Height.I()));
        }

        /// <summary>
        /// Mirrors GetColumnsWidth for rows: the range excludes the to row, swapped bounds give a
        /// negative result, and rows that are neither hidden nor sized use the default height.
        /// </summary>
        public static int GetRowsHeight(Worksheet worksheet, int from, int to)
        {
            int sign = 1;
            if (from >= to)
            {
                int temp;

                temp = from;
                from = to;
                to = temp;
                sign = -1;
            }
            IEnumerable<QKP> ranges =
                worksheet.Styles.OY(from, to - 1);
            int total = 0;
            int counted = 0;
            foreach (QKP range in ranges)
            {
                int count = range.UY(from, to);
                GKP style = (GKP)range.Data;
                if (style.IsHidden.GetValueOrDefault())
                {
                    counted += count;
                    continue;
                }
                Measure height = style.Height;
                if (height != null)
                {
                    counted += count;
                    total += ToPixels(height) * count;
                }
            }

            total += worksheet.DefaultRowHeightInPixels *
                 (to - from - counted);
            return sign * total;
        }

        /// <summary>
        /// Walks the columns from index 0, keeping start and end as the left and right edges of the
        /// current column. It stops at the first column whose right edge reaches position and
        /// reports the distance from that column's left edge, truncated. For example, widths 64 and
        /// 64 with position 100 give column 1 and offset 36. If position lies past every column,
        /// column and offset keep the values they came in with.
        /// </summary>
        public static void FindColumnAt(
            double position, Worksheet worksheet, ref int column, ref int offset)
        {
            double end = 0;
            double start = 0;
            for (int index = 0; index < worksheet.Columns.Count; index++)
            {
                end += GetColumnWidth(worksheet, index);
                if (end >= position)
                {
                    column = index;
                    offset = (int)(position - start);
                    break;
                }
                start += GetColumnWidth(worksheet, index);
            }
        }

        /// <summary>
        /// Same search as FindColumnAt over row heights. A position of 0 always resolves to row 0
        /// with offset 0 when at least one row exists.
        /// </summary>
        public static void FindRowAt(
            double position, Worksheet worksheet, ref int row, ref int offset)
        {
            double end = 0;
            double start = 0;
            int index = 0;
            while (index < worksheet.Rows.Count)
            {
                end += GetRowHeight(worksheet, index);
                if (end >= position)
                {
                    row = index;
                    offset = (int)(position - start);
                    break;
                }
                start += GetRowHeight(worksheet, index);
                index++;
            }
        }

        /// <summary>
        /// On first use, scans installed cultures and skips neutral cultures and the invariant
        /// locale. The first culture seen for a currency symbol decides its ISO code. Cultures for
        /// which RegionInfo throws ArgumentException are left out. Later calls return the same
        /// dictionary instance, so callers share it.
        /// </summary>
        public static Dictionary<string, string> GetCurrencySymbols()
        {
            if (currencySymbols == null)
            {
                Dictionary<string, string> symbols = new Dictionary<string, string>();
                foreach (CultureInfo culture in CultureInfo.GetCultures(
                    CultureTypes.InstalledWin32Cultures))
                {
                    if (culture.IsNeutralCulture)
                        continue;
                    if (culture.LCID == 0x7f) // invariant locale
                        continue;
                    if (symbols.ContainsKey(culture.NumberFormat.CurrencySymbol))
                        continue;

                    try
                    {
                        symbols.Add(culture.NumberFormat.CurrencySymbol,
                              new RegionInfo(culture.Name).ISOCurrencySymbol);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                currencySymbols = symbols;
            }
            return currencySymbols;
        }

        public static string ToDisplayString(this Enum value)
        {
            return value.ToString().SplitWords();
        }
        /// <summary>
        /// Capitalizes the first character, lowercases the rest, puts a space before each uppercase
        /// letter, and treats a run of digits as one word. For example, "BorderWidth12" becomes
        /// "Border width 12". The result is trimmed, and null or empty input is returned as it is.
        /// </summary>
        public static string SplitWords(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            char first = text[0];
            StringBuilder builder = new StringBuilder(
                first.ToString().ToUpperInvariant());
            for (int index = 1; index < text.Length; index++)
            {
                char current = text[index];
                if (char.IsUpper(current))
                    builder.Append(" ");
                if (char.IsDigit(current))
                {
                    builder.Append(" ");
                    while (true)
                    {
                        builder.Append(current.ToString().ToLowerInvariant());
                        if (text.Length <= index + 1)
                            break;
                        if (!char.IsDigit(text[index + 1]))
                            break;

                        index++;
                        current = text[index];
                    }
                }
                else
                    builder.Append(current.ToString().ToLowerInvariant());
            }
            return builder.ToString().Trim();
        }

        /// <summary>
        /// For example, 90 degrees gives π/2.
        /// </summary>
        public static double DegreesToRadians(double degrees)
        {
            return (degrees / 180) * Math.PI;
        }

        public static double Distance(Point first, Point second)
        {
            double dx = first.X - second.X;
            double dy = first.Y - second.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public static double Distance(double dx, double dy)
        {
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// A null image is ignored. FileMode.Create overwrites an existing file at path, and the
        /// image is written as a single PNG frame.
        /// </summary>
        public static void SaveAsPng(BitmapImage image, string path)
        {
            if (image == null)
                return;

            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// Unlike GetBrushColor, which averages the stops, this takes a gradient's last stop. For a
        /// brush that HatchBrush.J accepts, it reads HatchBrush.O. Brushes of any other kind fall
        /// back to black.
        /// </summary>
        public static Color GetPrimaryColor(Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                SolidColorBrush solidBrush = (SolidColorBrush)brush;
                return solidBrush.Color;
            }
            if (brush is GradientBrush)
            {
                GradientBrush gradientBrush = (GradientBrush)brush;
                return gradientBrush.GradientStops[gradientBrush.GradientStops.Count - 1].Color;
            }
            if (HatchBrush.J(brush))
            {
                return (Color)brush.GetValue(HatchBrush.O);
            }
            return Colors.Black;
        }

        public static Measure ConvertMeasure(
            Measure measure, MeasureUnit unit)
        {
            return measure.ConvertTo(unit, null);
        }

        /// <summary>
        /// Uses 96 pixels and 72 points per inch and rounds to a whole number. For example, 100
        /// pixels give 75 points, and 12 points give 16 pixels in PointsToPixels.
        /// </summary>
        public static double PixelsToPoints(double pixels)
        {
            return Math.Round((pixels / 96) * 72);
        }

        public static double PointsToPixels(double points)
        {
            return Math.Round((points / 72) * 96);
        }

        /// <summary>
        /// Rounds the value from I() to the nearest whole pixel; GetColumnsWidth and GetRowsHeight
        /// sum these rounded values for each styled range.
        /// </summary>
        public static int ToPixels(Measure measure)
        {
            return (int)Math.Round(measure.I());
        }
    }
}
