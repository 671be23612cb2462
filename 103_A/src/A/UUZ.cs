/*
 * Static helpers for a WPF spreadsheet: they recognise and parse formula text, turn spreadsheet
 * run formatting and alignments into WPF equivalents, and convert between sheet coordinates and
 * pixel positions using column and row styles. The width, height and find-at methods build on each
 * other: the find methods walk columns or rows, summing GetColumnWidth or GetRowHeight until the
 * position is reached. Other members are small extension or geometry, colour, string and unit
 * helpers. The only shared mutable state is the lazily built currency symbol table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Text.RegularExpressions;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Xml.Linq;
using System.Xml;
using System.Windows.Media.Imaging;

namespace A
{ 

 internal static class UUZ
 {
 #region fields
 /// <summary>
 /// Cache from currency symbol to ISO currency code; it stays null until GetCurrencySymbols first
 /// runs and is reused after that.
 /// </summary>
 private static Dictionary<string, string> currencySymbols;
 /// <summary>
 /// Compiled once; QuoteName uses this pattern to decide whether a name can stay unquoted.
 /// </summary>
 private static Regex unquotedNameRegex = new Regex(ERZ.U(45546), RegexOptions.Compiled);
 private static Regex unquotedSheetNameRegex = new Regex(ERZ.U(45589), RegexOptions.Compiled);
 #endregion


 #region methods
  public static bool IsFormula(object value)
  {
    // Plain strings and Text values are both checked through their string content; any other
    // object type is never a formula.
    if (value is string) return IsFormula((string)value);
    if (value is Text) return IsFormula(((Text)value).Value);
    return false;
  }

  public static string GetFormula(object value)
  {
    // The returned formula is the whole text, prefix included, or empty when the value is not a
    // formula.
    if (!IsFormula(value)) return string.Empty;    
    if (value is string) return (string)value;
    if (value is Text) return ((Text)value).Value;
    return string.Empty;
  }

  public static bool IsFormula(string text)
  {
    if (text == null) return false;
    // A string of length 1 is rejected even when it starts with the prefix.
    if (text.StartsWith(ERZ.U(269))) return text.Length > 1;
    return false;
  }

  public static SAZ ParseFormula(string text)
  {
    // Parsing defaults to the invariant culture.
    return ParseFormula(text, System.Globalization.CultureInfo.InvariantCulture);
  }

  public static SAZ ParseFormula(string text, CultureInfo culture)
  {
    // Returns null when the text is not a formula, when parsing throws, when J yields null, or
    // when parser.Done is false after parsing.
    if (IsFormula(text))
    {
      try
      {
        GXZ tokenizer = new GXZ(text, culture);
        OXZ parser = new OXZ(tokenizer);
        FXZ expression = parser.J();
        
        if (expression != null && parser.Done) return new SAZ(expression, culture);
      }
      catch (Exception)
      {
        return null;
      }
    }
    return null;
  }

  public static System.Windows.Media.FormattedText CreateFormattedText(IxvoTran.Spreadsheet.Wpf.FormattedText text, CultureInfo culture, Typeface typeface, double fontSize, Brush foreground)
  {
    System.Windows.Media.FormattedText result = new System.Windows.Media.FormattedText(text.ToString(), culture, System.Windows.FlowDirection.LeftToRight, typeface, fontSize, foreground);
    
    // start is each run's character offset, found by summing earlier run lengths, so the runs must
    // lie back to back in the string from text.ToString().
    int start = 0;
    foreach (IxvoTran.Spreadsheet.Wpf.Run run in text.Runs)
    {
      int length = run.Text.Length;

      if (run.Brush != null)
      {
        result.SetForegroundBrush(run.Brush, start, length);
      }
      // Null properties leave the base typeface untouched; explicit false values reset the range
      // to normal weight or style.
      if (run.FontBold != null)
      {
        if (run.FontBold.Value) result.SetFontWeight(FontWeights.Bold, start, length);
        else result.SetFontWeight(FontWeights.Normal, start, length);
      }
      if (run.FontItalic != null)
      {
        if (run.FontItalic.Value) result.SetFontStyle(FontStyles.Italic, start, length);
        else result.SetFontStyle(FontStyles.Normal, start, length);
      }
      if (run.FontName != null)
      {
        FontFamily family = new FontFamily(run.FontName);
        result.SetFontFamily(family, start, length);
      }
      if (run.FontSize != null)
      {
        result.SetFontSize(run.FontSize.Value, start, length);
      }

      // One collection holds both decorations, because a second SetTextDecorations call on the
      // same range would replace the first.
      if (run.FontStrikeout != null || run.FontUnderlined != null)
      {
        TextDecorationCollection tdc = new TextDecorationCollection();
        if (run.FontStrikeout != null && run.FontStrikeout.Value)
        {
          tdc.Add(TextDecorations.Strikethrough);
        }
        if (run.FontUnderlined != null && run.FontUnderlined.Value)
        {
          tdc.Add(TextDecorations.Underline);
        }

        result.SetTextDecorations(tdc, start, length);
      }

      start += length;
    }

    return result;
  }

  public static string QuoteName(string name)
  {
    Match match = unquotedNameRegex.Match(name);
    if (match.Success)
    {
      // The name stays unquoted only when the regex match covers the whole string; a partial match
      // still leads to quoting.
      if (match.Length == name.Length) return name;
    }
    // Occurrences of ERZ.U(12168) are replaced before wrapping, so the result can be read back
    // unambiguously.
    return string.Format(ERZ.U(6162), name.Replace(ERZ.U(12168), ERZ.U(14667)));
  }

  public static string QuoteSheetName(string name)
  {
    Match match = unquotedSheetNameRegex.Match(name);
    if (match.Success)
    {
      if (match.Length == name.Length) return name;
    }
    return string.Format(ERZ.U(6162), name.Replace(ERZ.U(12168), ERZ.U(14667)));
  }

  public static bool EqualsIgnoreCase(string first, string second)
  {
    return string.Compare(first, second, StringComparison.InvariantCultureIgnoreCase) == 0;
  }

  public static T CloneOrNull<T>(T value) where T : class, ICloneable
  {
    if (value == null) return null;
    return (T)value.Clone();
  }

  /// <summary>
  /// Brush is not ICloneable, so it needs its own overload outside the generic constraint.
  /// </summary>
  public static Brush CloneOrNull(Brush brush)
  {
    if (brush == null) return null;
    return (Brush)brush.Clone();
  }

  public static XDocument LoadXml(Stream stream)
  {
    XmlReaderSettings set = new XmlReaderSettings();
    // Entity expansion is capped at ten million characters, and a null resolver stops external
    // resources from being fetched.
    set.MaxCharactersFromEntities = 10 * 1000 * 1000;    
    set.XmlResolver = null;
    XmlReader reader = XmlReader.Create(stream, set);

    using (reader)
    {
      return XDocument.Load(reader);
    }
  }

  /// <summary>
  /// Digits are not validated. For example, text "0731" with start 1 and count 2 yields 7*10+3 =
  /// 73.
  /// </summary>
  public static int ParseDigits(string text, int start, int count)
  {
    int zero = (int)'0';
    int result = 0;
    int end = start + count;
    for (int k = start; k < end; k++)
    {
      result = result * 10 + (text[k] - zero);
    }
    return result;
  }

  public static TextAlignment GetTextAlignment(IxvoTran.Spreadsheet.Wpf.HorizontalAlignment? alignment, Type valueType)
  {
    if ((alignment == null) || (alignment.Value == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.General))
    {
      // With General or no alignment, two YXZ types, FormattedText and a null type align left; any
      // other value type aligns right.
      if ((valueType == YXZ.QA) || (valueType == YXZ.ZA) || (valueType == typeof(IxvoTran.Spreadsheet.Wpf.FormattedText)) || (valueType == null)) return TextAlignment.Left;
      else return TextAlignment.Right;
    }
    switch (alignment.Value)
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

  public static System.Windows.HorizontalAlignment ToWindowsHorizontalAlignment(IxvoTran.Spreadsheet.Wpf.HorizontalAlignment alignment)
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

  public static System.Windows.VerticalAlignment ToWindowsVerticalAlignment(IxvoTran.Spreadsheet.Wpf.VerticalAlignment alignment)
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

  public static bool ContainsPoint(this Rect rect, Point point)
  {
    // Points on the edges count as inside.
    return (rect.Left <= point.X &&
            point.X <= rect.Right &&
            rect.Top <= point.Y &&
            point.Y <= rect.Bottom);
  }

  public static Rect RectFromPoints(double x1, double y1, double x2, double y2)
  {
    // Any two opposite corners work, because the corners are normalised to a top-left corner plus
    // positive width and height.
    double left = Math.Min(x1, x2);
    double top = Math.Min(y1, y2);
    double width = Math.Abs(x2 - x1);
    double height = Math.Abs(y2 - y1);
    Rect R = new Rect(left, top, width, height);
    return R;
  }

  public static int IndexOfIgnoreCase(this string[] items, string value)
  {
    for (int k = 0; k < items.Length; k++)
    {
      // Unlike EqualsIgnoreCase, this comparison uses the current culture.
      if (string.Compare(items[k], value, true) == 0)
      {
        return k;
      }
    }
    return -1;
  }

  public static void AppendSeparator(this StringBuilder builder)
  {
    if (builder.Length > 0)
    {
      builder.Append(ERZ.U(3232));
    }
  }

  public static void AppendIfNotEmpty(this StringBuilder builder, string text)
  {
    // The text is appended only when the builder already has content, so nothing leads an empty
    // result.
    if (builder.Length > 0) 
    {
      builder.Append(text);
    }
  }

  public static void AppendFormatLine(this StringBuilder builder, string format, params object[] args)
  {
    StringBuilder S = builder.AppendFormat(format, args);
    builder.AppendLine();
  }

  public static void Reset(this StringBuilder builder)
  {
    builder.Length = 0;
  }

  public static void SetText(this RichTextBox textBox, string text)
  {
    // All existing blocks are removed, so the box ends up holding exactly one paragraph.
    textBox.Document.Blocks.Clear();
    textBox.Document.Blocks.Add(
      new Paragraph(new System.Windows.Documents.Run(text)));
  }

  public static string GetText(this RichTextBox textBox)
  {
    TextRange RR = new TextRange(textBox.Document.ContentStart, textBox.Document.ContentEnd);
    return RR.Text;
  }

  public static Color? GetBrushColor(Brush brush)
  {
    if (brush is SolidColorBrush) return ((SolidColorBrush)brush).Color;
    // Gradient brushes give the component-wise average of their stop colours, while GetSolidColor
    // takes the last stop instead.
    if (brush is LinearGradientBrush) return AverageColor(((LinearGradientBrush)brush).GradientStops.Select(stop => stop.Color).ToArray());
    if (brush is RadialGradientBrush) return AverageColor(((RadialGradientBrush)brush).GradientStops.Select(stop => stop.Color).ToArray());
    if (IxvoTran.Spreadsheet.Wpf.HatchBrush.I(brush)) return (Color)brush.GetValue(IxvoTran.Spreadsheet.Wpf.HatchBrush.J);

    return null;
  }

  public static Color? AverageColor(Color[] colors)
  {
    // Null or empty input gives default(Color), the all-zero colour, rather than null.
    if (colors == null || colors.Length == 0) return default(Color);
    
    if (colors.Length == 1) return colors[0];

    double A = 0, R = 0, G = 0, B = 0;
    
    foreach (Color C in colors)
    {
      A += C.A;
      R += C.R;
      G += C.G;
      B += C.B;
    }
    
    // Each channel is rounded to even. For example, R values 0 and 255 average to 127.5, which
    // rounds to 128.
    return Color.FromArgb((byte)Math.Round(A / colors.Length),
                          (byte)Math.Round(R / colors.Length),
                          (byte)Math.Round(G / colors.Length),
                          (byte)Math.Round(B / colors.Length));
  }

  public static string SimplifyName(string name)
  {
    // The first '[' through the last ']' is cut out, brackets included.
    int first = name.IndexOf('[');
    int last = name.LastIndexOf(']');

    if (first != -1)
    {
      if (last != -1 && first < last) name = name.Remove(first, last - first + 1);
    }

    first = name.IndexOf(':');
    last = name.LastIndexOf('.');
    if (first != -1 && last != -1 && first < last)
    {
      // Text after the first ':' up to and including the last '.' is removed. For example,
      // "a:b.c.d" gives first 1 and last 5, so Remove(2, 4) leaves "a:d".
      name = name.Remove(first + 1, last - first);
    }

    last = name.IndexOf(ERZ.U(45476));
    if (last > -1)
    {
      // Everything from the start up to 12 characters past where the marker begins is dropped.
      name = name.Remove(0, 12 + last);
    }

    return name;
  }

  public static CellRef Union(CellRef first, CellRef second)
  {
    int L = Math.Min(first.Left, second.Left);
    int T = Math.Min(first.Top, second.Top);
    int R = Math.Max(first.Right, second.Right);
    int B = Math.Max(first.Bottom, second.Bottom);

    // The bounds cover both references, but the sheet always comes from first.
    return new CellRef(L, T, R, B, first.SheetRef);
  }

  public static double GetColumnWidth(Worksheet sheet, int column)
  {
    // A null sheet throws, while column -1 is treated as zero width.
    if (sheet == null) throw new InvalidOperationException(ERZ.U(45501));
    if (column == -1) return 0;
    DCA style = sheet.Styles.JA(column);

    if (style == null) return sheet.DefaultColumnWidthInPixels;

    // Hidden columns measure 0, and a style with no width falls back to the sheet default;
    // explicit widths are rounded to whole pixels.
    if (style.IsHidden != null && style.IsHidden.Value) return 0;

    if (style.Width == null) return sheet.DefaultColumnWidthInPixels;

    return Math.Round(style.Width.V());
  }

  public static int GetColumnsWidth(Worksheet sheet, int from, int to)
  {    
    // The span covers from up to, but not including, to. Reversed arguments are swapped and the
    // total is negated, and from == to yields 0.
    int sign = 1;
    if (from >= to)
    {
      int temp = from;
      from = to;
      to = temp;
      sign = -1;
    }

    // Only columns covered by a style band are visited. Hidden columns and columns with explicit
    // widths are tallied in counted, and every other column gets the default width on the next
    // step.
    IEnumerable<BandRegion> ranges = sheet.Styles.UA(from, to - 1);
    int total = 0, counted = 0;

    foreach (BandRegion range in ranges)
    {
      int count = range.YA(from, to);
      
      DCA style = (DCA)range.Data;
      
      if (style.IsHidden != null && style.IsHidden.Value) counted += count;
      else
      {
        IxvoTran.Spreadsheet.Wpf.Measure width = style.Width;
        if (width != null)
        {
          counted += count;
          total += ToPixels(width) * count;
        }
      }
    }

    // For example, from 2 to 5 covers columns 2 to 4. If a band with width 30 covers two of them,
    // total is 60, plus one default column of 64, giving 124; from 5 to 2 gives -124.
    total += sheet.DefaultColumnWidthInPixels * (to - from - counted);

    return sign * total;
  }

  public static double GetRowHeight(Worksheet sheet, int row)
  {
    if (sheet == null) throw new InvalidOperationException(ERZ.U(45501));
    // Behaves like GetColumnWidth: a null sheet throws, row -1 is 0, hidden rows are 0, missing
    // heights use the default, and explicit heights are rounded.
    if (row == -1) return 0;

    IOZ style = sheet.Styles.BA(row);

    if (style == null) return sheet.DefaultRowHeightInPixels;

    if (style.IsHidden != null && style.IsHidden.Value) return 0;

    if (style.Height == null) return sheet.DefaultRowHeightInPixels;
       
    return Math.Round(style.Height.V());
  }

  public static int GetRowsHeight(Worksheet sheet, int from, int to)
  {    
    // Same half-open, sign-flipping rule as GetColumnsWidth, applied to row bands and the default
    // row height.
    int sign = 1;
    if (from >= to)
    {
      int temp = from;
      from = to;
      to = temp;
      sign = -1;
    }

    IEnumerable<BandRegion> ranges = sheet.Styles.FA(from, to - 1);
    int total = 0, counted = 0;

    foreach (BandRegion range in ranges)
    {
      int count = range.YA(from, to);

      IOZ style = (IOZ)range.Data;

      if (style.IsHidden != null && style.IsHidden.Value) counted += count;
      else
      {
        IxvoTran.Spreadsheet.Wpf.Measure height = style.Height;
        if (height != null)
        {
          counted += count;
          total += ToPixels(height) * count;
        }
      }
    }

    total += sheet.DefaultRowHeightInPixels * (to - from - counted);

    return sign * total;
  }

  /// <summary>
  /// Finds the first column whose right edge is at or past the position, and sets offset to the
  /// distance from that column's left edge, truncated. For example, with 64-pixel columns, position
  /// 100 gives column 1 and offset 36, and position 64 gives column 0 and offset 64. A position
  /// beyond all columns leaves both ref values unchanged.
  /// </summary>
  public static void FindColumnAt(double position, Worksheet sheet, ref int column, ref int offset)
  {
    double end = 0, start = 0;
    int R;
    for (R = 0; R < sheet.Columns.Count; R++)
    {
      end += GetColumnWidth(sheet, R);
      if (end >= position)
      {
        column = R;
        offset = (int)(position - start);
        return;
      }

      start += GetColumnWidth(sheet, R);
    }
  }

  /// <summary>
  /// Row counterpart of FindColumnAt, with the same boundary rule and the same unchanged result
  /// when the position is past the last row.
  /// </summary>
  public static void FindRowAt(double position, Worksheet sheet, ref int row, ref int offset)
  {
    double end = 0, start = 0;
    int R;
    for (R = 0; R < sheet.Rows.Count; R++)
    {
      end += GetRowHeight(sheet, R);
      if (end >= position)
      {
        row = R;
        offset = (int)(position - start);
        return;
      }

      start += GetRowHeight(sheet, R);
    }
  }

  public static Dictionary<string, string> GetCurrencySymbols()
  {
    if (currencySymbols == null)
    {
      currencySymbols = new Dictionary<string, string>();

      // Only specific cultures, excluding LCID 127, are scanned. When several cultures share a
      // symbol, the first one enumerated decides its ISO code.
      foreach (CultureInfo c in CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures))
      {
        if (false == c.IsNeutralCulture && c.LCID != 127)
        {
          if (false == currencySymbols.ContainsKey(c.NumberFormat.CurrencySymbol))
            currencySymbols.Add(c.NumberFormat.CurrencySymbol, new RegionInfo(c.Name).ISOCurrencySymbol);
        }
      }
    }
    return currencySymbols;
  }

  public static string ToDisplayName(this Enum value)
  {
    return value.ToString().ToDisplayText();
  }

  public static string ToDisplayText(this string text)
  {
    if (string.IsNullOrEmpty(text)) return text;

    // The first character is uppercased and the rest are lowercased. The ERZ.U(3232) separator
    // goes before each uppercase letter and before each run of digits, and a digit run is kept
    // whole; the result is trimmed.
    StringBuilder SB = new StringBuilder(text[0].ToString().ToUpperInvariant());
    for (int k = 1; k < text.Length; k++)
    {
      char c = text[k];
      if (Char.IsUpper(c)) SB.Append(ERZ.U(3232));
      if (char.IsDigit(c))
      {
        SB.Append(ERZ.U(3232));
        // This inner loop consumes consecutive digits, moving k forward so the outer loop resumes
        // after the run.
        while (true)
        {
          SB.Append(c.ToString().ToLowerInvariant());
          if (text.Length <= k + 1 || false == char.IsDigit(text[k + 1])) break;          
          k += 1;
          c = text[k];
        }   
      }
      else SB.Append(c.ToString().ToLowerInvariant());
    }

    return SB.ToString().Trim();
  }

  public static double DegreesToRadians(double degrees)
  {
    return (degrees / 180.0) * Math.PI;
  }

  public static double Distance(Point first, Point second)
  {
    double Dx = first.X - second.X;
    double Dy = first.Y - second.Y;
    return Math.Sqrt(Dx * Dx + Dy * Dy);
  }

  public static double Distance(double dx, double dy)
  {
    return Math.Sqrt(dx * dx + dy * dy);
  }

  public static void SaveAsPng(BitmapImage image, string path)
  {
    // A null image writes nothing; an existing file at the path is overwritten.
    if (image == null) return;
    PngBitmapEncoder PBE = new PngBitmapEncoder();
    PBE.Frames.Add(BitmapFrame.Create(image));
    
    using(FileStream FS = new FileStream(path, FileMode.Create))
    PBE.Save(FS);
  }

  public static Color GetSolidColor(Brush brush)
  {
    if (brush is SolidColorBrush) return ((SolidColorBrush)brush).Color;
    // Gradient brushes give their last stop's colour, hatch brushes the colour in the HatchBrush.U
    // property, and any other brush gives black.
    if (brush is GradientBrush) return ((GradientBrush)brush).GradientStops[((GradientBrush)brush).GradientStops.Count - 1].Color;
    if (IxvoTran.Spreadsheet.Wpf.HatchBrush.I(brush)) return (Color)brush.GetValue(IxvoTran.Spreadsheet.Wpf.HatchBrush.U);

    return Colors.Black;
  }

  public static IxvoTran.Spreadsheet.Wpf.Measure ConvertMeasure(IxvoTran.Spreadsheet.Wpf.Measure measure, IxvoTran.Spreadsheet.Wpf.MeasureUnit unit)
  {    
    return measure.ConvertTo(unit, null);
  }

  public static double PixelsToPoints(double pixels)
  {
    // Uses 96 pixels and 72 points per inch, rounded to whole numbers. For example, 100 px becomes
    // 75 pt; because both directions round, a round trip can drift.
    return Math.Round((pixels / 96) * 72);
  }

  public static double PointsToPixels(double points)
  {
    return Math.Round((points / 72) * 96);
  }

  public static int ToPixels(IxvoTran.Spreadsheet.Wpf.Measure measure)
  {
    // Rounds the measure's V() value to the nearest whole pixel.
    return (int)Math.Round(measure.V());
  }
 #endregion
 }
}
