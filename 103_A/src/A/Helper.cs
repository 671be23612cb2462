/*
 * Shared static helpers for the spreadsheet's WPF layer. They test for and parse formula strings,
 * turn rich text runs into WPF FormattedText, quote sheet names, and map spreadsheet alignments
 * and brushes onto WPF types. They also measure column widths and row heights from worksheet
 * styles and locate the cell under a pixel position. The name regexes and the currency-symbol
 * table are built once and reused by every caller; the size helpers read worksheet styles on each
 * call and keep no state of their own.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Linq;
using IxvoTran.Spreadsheet.Wpf.Expressions;

namespace A
{
    internal static class Helper
    {
        /// <summary>
        /// Cache filled on the first call to GetCurrencySymbols and reused afterwards; it stays
        /// null until then.
        /// </summary>
        private static Dictionary<string, string> currencySymbols;
        private static Regex namePattern;
        private static Regex alternateNamePattern;
        /// <summary>
        /// Both patterns are compiled once here, because QuoteName and QuoteNameAlternate may run
        /// for every name written out.
        /// </summary>
        static Helper()
        {
            RegexOptions options = default(RegexOptions);
            options = RegexOptions.Compiled;
            namePattern = new Regex(VWV.V(36851), options);
            alternateNamePattern = new Regex(VWV.V(36894), options);
        }

        /// <summary>
        /// Accepts either a plain string or a Text value and checks the underlying string; any
        /// other type, including null, is not a formula.
        /// </summary>
        public static bool IsFormula(object value)
        {
            if (value is string)
            {
                return IsFormula((string)value);
            }

            if (value is Text)
            {
                return IsFormula(((Text)value).Value);
            }

            return false;
        }

        /// <summary>
        /// Returns the raw formula text, prefix included, or an empty string when IsFormula rejects
        /// the value, so callers never receive null.
        /// </summary>
        public static string GetFormula(object value)
        {
            if (!IsFormula(value))
            {
                return string.Empty;
            }

            if (value is string)
            {
                return (string)value;
            }

            if (value is Text)
            {
                return ((Text)value).Value;
            }

            return string.Empty;
        }

        /// <summary>
        /// A formula must start with the prefix and be longer than one character, so a bare
        /// one-character string is rejected.
        /// </summary>
        public static bool IsFormula(string text)
        {
            if (text == null)
            {
                return false;
            }

            return text.StartsWith(VWV.V(752)) && text.Length > 1;
        }

        /// <summary>
        /// Uses the invariant culture, so decimal and list separators in the formula follow
        /// invariant rules whatever the user's locale.
        /// </summary>
        public static FormulaExpression ParseFormula(string text)
        {
            return ParseFormula(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null in three cases: the text is not a formula, the parser throws, or the parser
        /// produces an expression without reaching Done. Callers therefore only need a null check,
        /// never a try block.
        /// </summary>
        public static FormulaExpression ParseFormula(string text, CultureInfo culture)
        {
            if (IsFormula(text))
            {
                try
                {
                    KIV parser = new KIV(new OIV(text, culture));
                    IIV expression = parser.O();
                    if (expression != null)
                    {
                        // Requiring Done means an expression parsed from only the front of the
                        // text is discarded rather than returned.
                        if (parser.Done)
                        {
                            return new FormulaExpression(expression, culture);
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
        /// Builds one FormattedText over the whole string with the base typeface, size and brush,
        /// then lays each run's overrides over its own slice. A null or unset run property leaves
        /// the base style in place for that slice.
        /// </summary>
        public static FormattedText CreateFormattedText(IxvoTran.Spreadsheet.Wpf.FormattedText text, CultureInfo culture, Typeface typeface, double size, System.Windows.Media.Brush foreground)
        {
            FormattedText formattedText = new FormattedText(text.ToString(), culture, FlowDirection.LeftToRight, typeface, size, foreground);
            // Start of the current run within the whole string; run 1 of length 4 and run 2 of
            // length 3 cover ranges 0..3 and 4..6.
            int offset = 0;
            foreach (IxvoTran.Spreadsheet.Wpf.Run run in text.Runs)
            {
                int length = run.Text.Length;
                if (run.Brush != null)
                {
                    formattedText.SetForegroundBrush(run.Brush, offset, length);
                }

                if (run.FontBold.HasValue)
                {
                    if (run.FontBold.Value)
                    {
                        formattedText.SetFontWeight(FontWeights.Bold, offset, length);
                    }
                    else
                    {
                        formattedText.SetFontWeight(FontWeights.Normal, offset, length);
                    }
                }

                if (run.FontItalic.HasValue)
                {
                    if (run.FontItalic.Value)
                    {
                        formattedText.SetFontStyle(FontStyles.Italic, offset, length);
                    }
                    else
                    {
                        formattedText.SetFontStyle(FontStyles.Normal, offset, length);
                    }
                }

                if (run.FontName != null)
                {
                    formattedText.SetFontFamily(new FontFamily(run.FontName), offset, length);
                }

                if (run.FontSize.HasValue)
                {
                    formattedText.SetFontSize(run.FontSize.Value, offset, length);
                }

                // When neither decoration is set the run keeps the inherited decorations, but the
                // offset must still advance or every later run would be shifted.
                if (!run.FontStrikeout.HasValue && !run.FontUnderlined.HasValue)
                {
                    offset += length;
                    continue;
                }

                // When a flag is set to false, the collection may stay empty, and setting an empty
                // collection clears decorations for that slice.
                TextDecorationCollection textDecorationCollection = new TextDecorationCollection();
                if (run.FontStrikeout == true)
                {
                    textDecorationCollection.Add(TextDecorations.Strikethrough);
                }

                if (run.FontUnderlined == true)
                {
                    textDecorationCollection.Add(TextDecorations.Underline);
                }

                formattedText.SetTextDecorations(textDecorationCollection, offset, length);
                offset += length;
            }

            return formattedText;
        }

        /// <summary>
        /// The name is returned as is only when the first regex match spans the whole string;
        /// otherwise it is wrapped by the format string after one substring is replaced.
        /// </summary>
        public static string QuoteName(string name)
        {
            Match match = namePattern.Match(name);
            if (match.Success && match.Length == name.Length)
            {
                return name;
            }

            return string.Format(VWV.V(6485), name.Replace(VWV.V(12327), VWV.V(14355)));
        }

        /// <summary>
        /// Same quoting rule as QuoteName, checked against the alternate pattern instead.
        /// </summary>
        public static string QuoteNameAlternate(string name)
        {
            Match match = alternateNamePattern.Match(name);
            if (match.Success && match.Length == name.Length)
            {
                return name;
            }

            return string.Format(VWV.V(6485), name.Replace(VWV.V(12327), VWV.V(14355)));
        }

        /// <summary>
        /// Uses invariant culture ignoring case, so the result does not depend on the current UI
        /// culture; two nulls compare as equal.
        /// </summary>
        public static bool EqualsIgnoreCase(string first, string second)
        {
            return string.Compare(first, second, StringComparison.InvariantCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Lets callers copy optional properties without a null check of their own.
        /// </summary>
        public static T CloneOrNull<T>(T value) where T : class, ICloneable
        {
            if (value == null)
            {
                return null;
            }

            return (T)value.Clone();
        }

        public static System.Windows.Media.Brush CloneOrNull(System.Windows.Media.Brush brush)
        {
            if (brush == null)
            {
                return null;
            }

            return brush.Clone();
        }

        /// <summary>
        /// Setting XmlResolver to null stops the reader from fetching external DTDs or entities,
        /// and MaxCharactersFromEntities caps entity expansion at ten million characters.
        /// XmlReader.Create leaves the stream open by default, so the caller still owns and
        /// disposes it.
        /// </summary>
        public static XDocument LoadXml(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings
            {
                MaxCharactersFromEntities = 10000000L,
                XmlResolver = null
            };
            using (XmlReader input = XmlReader.Create(stream, settings))
            {
                return XDocument.Load(input);
            }
        }

        /// <summary>
        /// Reads length characters from start as a decimal number, with 48 being the character code
        /// of '0'; for "x0375", start 1 and length 3 give 375.
        /// </summary>
        public static int ParseDigits(string text, int start, int length)
        {
            int zero = 48;
            int result = 0;
            int index = start;
            int end = start + length;
            while (index < end)
            {
                result = result * 10 + (text[index] - zero);
                index++;
            }

            return result;
        }

        /// <summary>
        /// With no explicit alignment, types matched by TIV.PF or TIV.VF, FormattedText values and
        /// a null type align left and every other value type aligns right. Explicit values map one
        /// to one, and any other value falls back to left.
        /// </summary>
        public static TextAlignment ToTextAlignment(IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? alignment, Type valueType)
        {
            if (!alignment.HasValue || alignment == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Default)
            {
                if (valueType == TIV.PF || valueType == TIV.VF || valueType == typeof(IxvoTran.Spreadsheet.Wpf.FormattedText) || valueType == null)
                {
                    return TextAlignment.Left;
                }

                return TextAlignment.Right;
            }

            switch (alignment)
            {
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                    return TextAlignment.Left;
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                    return TextAlignment.Center;
                case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                    return TextAlignment.Right;
                default:
                    return TextAlignment.Left;
            }
        }

        /// <summary>
        /// Values without a direct WPF counterpart fall back to Left.
        /// </summary>
        public static System.Windows.HorizontalAlignment ToHorizontalAlignment(IxvoTran.Spreadsheet.Wpf.HorizontalAlignment alignment)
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
        /// The spreadsheet's Middle maps to WPF's Center; other unmapped values fall back to Top.
        /// </summary>
        public static System.Windows.VerticalAlignment ToVerticalAlignment(IxvoTran.Spreadsheet.Wpf.VerticalAlignment alignment)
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

        public static Point Center(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2.0, rect.Y + rect.Height / 2.0);
        }

        /// <summary>
        /// All four edges count as inside, so a point on the border is contained.
        /// </summary>
        public static bool ContainsPoint(this Rect rect, Point point)
        {
            if (rect.Left <= point.X && point.X <= rect.Right && rect.Top <= point.Y)
            {
                return point.Y <= rect.Bottom;
            }

            return false;
        }

        /// <summary>
        /// Normalises two arbitrary corners: (5, 8) and (2, 3) give left 2, top 3, width 3, height
        /// 5.
        /// </summary>
        public static Rect RectFromPoints(double x1, double y1, double x2, double y2)
        {
            double left = Math.Min(x1, x2);
            double top = Math.Min(y1, y2);
            double width = Math.Abs(x2 - x1);
            double height = Math.Abs(y2 - y1);
            return new Rect(left, top, width, height);
        }

        /// <summary>
        /// Compares with string.Compare ignoring case, which uses the current culture, unlike
        /// EqualsIgnoreCase; returns -1 when nothing matches.
        /// </summary>
        public static int IndexOfIgnoreCase(this string[] items, string value)
        {
            for (int i = 0; i < items.Length; i++)
            {
                if (string.Compare(items[i], value, ignoreCase: true) == 0)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Adds the separator only after existing content, so joined lists never start with one.
        /// </summary>
        public static void AppendSeparator(this StringBuilder builder)
        {
            if (builder.Length > 0)
            {
                builder.Append(VWV.V(3555));
            }
        }

        /// <summary>
        /// Appends the value only when the builder already has content; into an empty builder
        /// nothing is written.
        /// </summary>
        public static void AppendIfNotEmpty(this StringBuilder builder, string value)
        {
            if (builder.Length > 0)
            {
                builder.Append(value);
            }
        }

        public static void AppendFormatLine(this StringBuilder builder, string format, params object[] args)
        {
            builder.AppendFormat(format, args);
            builder.AppendLine();
        }

        /// <summary>
        /// Setting Length to zero empties the builder while keeping its capacity for reuse.
        /// </summary>
        public static void Reset(this StringBuilder builder)
        {
            builder.Length = 0;
        }

        /// <summary>
        /// Replaces every block in the document with one paragraph holding the plain text,
        /// discarding any prior formatting.
        /// </summary>
        public static void SetText(this RichTextBox textBox, string text)
        {
            textBox.Document.Blocks.Clear();
            textBox.Document.Blocks.Add(new Paragraph(new Run(text)));
        }

        public static string GetText(this RichTextBox textBox)
        {
            return new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd).Text;
        }

        /// <summary>
        /// Solid brushes give their colour, gradients the average of their stops, and hatch brushes
        /// the value of their O property. Any other brush yields null, so callers can tell that no
        /// colour was found.
        /// </summary>
        public static Color? GetBrushColor(System.Windows.Media.Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return ((SolidColorBrush)brush).Color;
            }

            if (brush is LinearGradientBrush)
            {
                return AverageColor(((LinearGradientBrush)brush).GradientStops.Select((GradientStop g) => g.Color).ToArray());
            }

            if (brush is RadialGradientBrush)
            {
                return AverageColor(((RadialGradientBrush)brush).GradientStops.Select((GradientStop g) => g.Color).ToArray());
            }

            if (IxvoTran.Spreadsheet.Wpf.HatchBrush.K(brush))
            {
                return (Color)brush.GetValue(IxvoTran.Spreadsheet.Wpf.HatchBrush.O);
            }

            return default(Color?);
        }

        /// <summary>
        /// An empty or null array gives a default Color rather than null. Channels are averaged
        /// separately and rounded to even: red 255 and 0 give 127.5, which becomes 128.
        /// </summary>
        public static Color? AverageColor(Color[] colors)
        {
            if (colors == null || colors.Length == 0)
            {
                return new Color();
            }

            if (colors.Length == 1)
            {
                return colors[0];
            }

            double alpha = 0.0;
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            foreach (Color color in colors)
            {
                alpha += (double)color.A;
                red += (double)color.R;
                green += (double)color.G;
                blue += (double)color.B;
            }

            return global::System.Windows.Media.Color.FromArgb((byte)Math.Round(alpha / (double)colors.Length), (byte)Math.Round(red / (double)colors.Length), (byte)Math.Round(green / (double)colors.Length), (byte)Math.Round(blue / (double)colors.Length));
        }

        /// <summary>
        /// Three steps run in order, each on the result of the last. First, everything from the
        /// first '[' through the last ']' is removed. Next, the text after the first ':' up to and
        /// including the last '.' is dropped. Last, where the marker string is found, everything
        /// from the start through the marker index plus 12 characters is cut.
        /// </summary>
        public static string SimplifyName(string name)
        {
            int start = name.IndexOf('[');
            int end = name.LastIndexOf(']');
            if (start != -1 && end != -1 && start < end)
            {
                name = name.Remove(start, end - start + 1);
            }

            start = name.IndexOf(':');
            end = name.LastIndexOf('.');
            if (start != -1 && end != -1 && start < end)
            {
                name = name.Remove(start + 1, end - start);
            }

            end = name.IndexOf(VWV.V(36781));
            if (end > -1)
            {
                name = name.Remove(0, end + 12);
            }

            return name;
        }

        /// <summary>
        /// Gives the smallest range covering both ranges; the sheet is always taken from the first
        /// argument.
        /// </summary>
        public static IxvoTran.Spreadsheet.Wpf.CellRef Union(IxvoTran.Spreadsheet.Wpf.CellRef first, IxvoTran.Spreadsheet.Wpf.CellRef second)
        {
            int left = Math.Min(first.Left, second.Left);
            int top = Math.Min(first.Top, second.Top);
            int right = Math.Max(first.Right, second.Right);
            int bottom = Math.Max(first.Bottom, second.Bottom);
            return new IxvoTran.Spreadsheet.Wpf.CellRef(left, top, right, bottom, first.SheetRef);
        }

        /// <summary>
        /// Checks in order: a column of -1 gives 0, no style gives the sheet default, hidden gives
        /// 0, no width gives the default, otherwise the rounded width.
        /// </summary>
        public static double GetColumnWidth(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int column)
        {
            if (worksheet == null)
            {
                throw new InvalidOperationException(VWV.V(36806));
            }

            if (column == -1)
            {
                return 0.0;
            }

            FVV columnStyle = worksheet.Styles.XF(column);
            if (columnStyle == null)
            {
                return worksheet.DefaultColumnWidthInPixels;
            }

            if (columnStyle.IsHidden == true)
            {
                return 0.0;
            }

            if (columnStyle.Width == null)
            {
                return worksheet.DefaultColumnWidthInPixels;
            }

            return Math.Round(columnStyle.Width.I());
        }

        /// <summary>
        /// Sums widths of columns from up to but not including to. Reversed arguments are swapped
        /// and the result negated, so the value is a signed distance. Styled ranges add their width
        /// times the overlapping count, hidden ones add nothing, and every column not counted that
        /// way takes the default. With default 64, from 2, to 5 and only column 3 at width 100, the
        /// total is 64 * 2 + 100 = 228.
        /// </summary>
        public static int GetColumnsWidth(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int from, int to)
        {
            int sign = 1;
            if (from >= to)
            {
                int swap = from;
                from = to;
                to = swap;
                sign = -1;
            }

            // LF takes an inclusive upper bound, hence to - 1, while JF below counts the overlap
            // against the half-open from..to.
            IEnumerable<ZEV> ranges = worksheet.Styles.LF(from, to - 1);
            int total = 0;
            int sizedCount = 0;
            using (IEnumerator<ZEV> enumerator = ranges.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ZEV range = enumerator.Current;
                    int count = range.JF(from, to);
                    FVV columnStyle = (FVV)range.Data;
                    // Hidden columns are counted as sized so the default width is not added for
                    // them, leaving them at zero.
                    if (columnStyle.IsHidden == true)
                    {
                        sizedCount += count;
                        continue;
                    }

                    global::IxvoTran.Spreadsheet.Wpf.Measure width = columnStyle.Width;
                    if (width != null)
                    {
                        sizedCount += count;
                        total += ToPixels(width) * count;
                    }
                }
            }

            // Columns neither hidden nor given an explicit width fall back to the default width.
            total += worksheet.DefaultColumnWidthInPixels * (to - from - sizedCount);
            return sign * total;
        }

        /// <summary>
        /// Same lookup order as GetColumnWidth, applied to row styles and the default row height.
        /// </summary>
        public static double GetRowHeight(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int row)
        {
            if (worksheet == null)
            {
                throw new InvalidOperationException(VWV.V(36806));
            }

            if (row == -1)
            {
                return 0.0;
            }

            XHV rowStyle = worksheet.Styles.HF(row);
            if (rowStyle == null)
            {
                return worksheet.DefaultRowHeightInPixels;
            }

            if (rowStyle.IsHidden == true)
            {
                return 0.0;
            }

            if (rowStyle.Height == null)
            {
                return worksheet.DefaultRowHeightInPixels;
            }

            return Math.Round(rowStyle.Height.I());
        }

        /// <summary>
        /// Row counterpart of GetColumnsWidth, with the same half-open range, sign handling and
        /// default fill for unsized rows.
        /// </summary>
        public static int GetRowsHeight(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, int from, int to)
        {
            int sign = 1;
            if (from >= to)
            {
                int swap = from;
                from = to;
                to = swap;
                sign = -1;
            }

            IEnumerable<ZEV> ranges = worksheet.Styles.CF(from, to - 1);
            int total = 0;
            int sizedCount = 0;
            foreach (ZEV range in ranges)
            {
                int count = range.JF(from, to);
                XHV rowStyle = (XHV)range.Data;
                if (rowStyle.IsHidden == true)
                {
                    sizedCount += count;
                    continue;
                }

                global::IxvoTran.Spreadsheet.Wpf.Measure height = rowStyle.Height;
                if (height != null)
                {
                    sizedCount += count;
                    total += ToPixels(height) * count;
                }
            }

            total += worksheet.DefaultRowHeightInPixels * (to - from - sizedCount);
            return sign * total;
        }

        /// <summary>
        /// Walks columns from the left, summing widths until the running right edge reaches the
        /// position. It then sets column and the pixel offset inside it. A position on a boundary
        /// belongs to the column on the left; a position past the last column leaves both ref
        /// values unchanged.
        /// </summary>
        public static void FindColumnAt(double position, IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, ref int column, ref int offset)
        {
            double right = 0.0;
            double left = 0.0;
            for (int i = 0; i < worksheet.Columns.Count; i++)
            {
                right += GetColumnWidth(worksheet, i);
                if (right >= position)
                {
                    column = i;
                    offset = (int)(position - left);
                    break;
                }

                left += GetColumnWidth(worksheet, i);
            }
        }

        /// <summary>
        /// Row version of FindColumnAt; a position below the last row leaves row and offset as the
        /// caller passed them.
        /// </summary>
        public static void FindRowAt(double position, IxvoTran.Spreadsheet.Wpf.Worksheet worksheet, ref int row, ref int offset)
        {
            double bottom = 0.0;
            double top = 0.0;
            for (int i = 0; i < worksheet.Rows.Count; i++)
            {
                bottom += GetRowHeight(worksheet, i);
                if (bottom >= position)
                {
                    row = i;
                    offset = (int)(position - top);
                    break;
                }

                top += GetRowHeight(worksheet, i);
            }
        }

        /// <summary>
        /// Maps each currency symbol to the ISO currency code of the first specific culture that
        /// uses it. Neutral cultures and LCID 127, the invariant culture, are skipped. Cultures for
        /// which RegionInfo throws ArgumentException are passed over silently.
        /// </summary>
        public static Dictionary<string, string> GetCurrencySymbols()
        {
            if (currencySymbols == null)
            {
                Dictionary<string, string> symbols = new Dictionary<string, string>();
                CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
                foreach (CultureInfo cultureInfo in cultures)
                {
                    if (!cultureInfo.IsNeutralCulture && cultureInfo.LCID != 127 && !symbols.ContainsKey(cultureInfo.NumberFormat.CurrencySymbol))
                    {
                        try
                        {
                            symbols.Add(cultureInfo.NumberFormat.CurrencySymbol, new RegionInfo(cultureInfo.Name).ISOCurrencySymbol);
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

        /// <summary>
        /// Turns an enum member name into spaced words via SplitWords.
        /// </summary>
        public static string ToDisplayName(this Enum value)
        {
            return value.ToString().SplitWords();
        }

        /// <summary>
        /// Keeps the first character upper-case and lowers the rest. A separator goes before each
        /// upper-case letter and before each run of digits, so "Size10Pt" becomes Size, 10 and pt
        /// joined by separators. The result is trimmed at the end.
        /// </summary>
        public static string SplitWords(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text[0].ToString().ToUpperInvariant());
            for (int i = 1; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsUpper(c))
                {
                    builder.Append(VWV.V(3555));
                }

                if (char.IsDigit(c))
                {
                    builder.Append(VWV.V(3555));
                    // Consumes the whole run of digits here so that only one separator precedes
                    // it, and advances i past the digits it used.
                    do
                    {
                        builder.Append(c.ToString().ToLowerInvariant());
                        if (text.Length <= i + 1 || !char.IsDigit(text[i + 1]))
                        {
                            break;
                        }

                        i++;
                        c = text[i];
                    }
                    while (true);
                }
                else
                {
                    builder.Append(c.ToString().ToLowerInvariant());
                }
            }

            return builder.ToString().Trim();
        }

        /// <summary>
        /// Example: 90 degrees gives Math.PI / 2.
        /// </summary>
        public static double DegreesToRadians(double degrees)
        {
            return degrees / 180.0 * Math.PI;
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

        public static void SavePng(BitmapImage image, string path)
        {
            if (image == null)
            {
                return;
            }

            // Encodes the bitmap as a single PNG frame; FileMode.Create overwrites any existing
            // file at the path.
            PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(image));
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                pngBitmapEncoder.Save(stream);
            }
        }

        /// <summary>
        /// Unlike GetBrushColor this never returns null. Gradients give their last stop, hatch
        /// brushes their V property, and any other brush Black.
        /// </summary>
        public static global::System.Windows.Media.Color GetColor(System.Windows.Media.Brush brush)
        {
            if (brush is SolidColorBrush)
            {
                return ((SolidColorBrush)brush).Color;
            }

            if (brush is GradientBrush)
            {
                return ((GradientBrush)brush).GradientStops[((GradientBrush)brush).GradientStops.Count - 1].Color;
            }

            if (IxvoTran.Spreadsheet.Wpf.HatchBrush.K(brush))
            {
                return (global::System.Windows.Media.Color)brush.GetValue(IxvoTran.Spreadsheet.Wpf.HatchBrush.V);
            }

            return Colors.Black;
        }

        /// <summary>
        /// Passes null as the second argument to ConvertTo.
        /// </summary>
        public static global::IxvoTran.Spreadsheet.Wpf.Measure ConvertMeasure(global::IxvoTran.Spreadsheet.Wpf.Measure measure, IxvoTran.Spreadsheet.Wpf.MeasureUnit unit)
        {
            return measure.ConvertTo(unit, null);
        }

        /// <summary>
        /// Uses 96 pixels to 72 points, rounded to even: 96 px gives 72 pt, and 10 px gives 7.5,
        /// which becomes 8.
        /// </summary>
        public static double PixelsToPoints(double pixels)
        {
            return Math.Round(pixels / 96.0 * 72.0);
        }

        /// <summary>
        /// Inverse of PixelsToPoints: 12 pt gives 16 px.
        /// </summary>
        public static double PointsToPixels(double points)
        {
            return Math.Round(points / 72.0 * 96.0);
        }

        /// <summary>
        /// Rounds the measure's I() value to a whole integer, which the column and row totals above
        /// multiply by their counts.
        /// </summary>
        public static int ToPixels(global::IxvoTran.Spreadsheet.Wpf.Measure measure)
        {
            return (int)Math.Round(measure.I());
        }
    }
}
