using IxvoTran.Spreadsheet.Expressions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using HAlignment = System.Windows.Forms.HorizontalAlignment;

namespace IxvoTran.Spreadsheet
{
	internal static class Utilities
	{
		private static Dictionary<string, string> currencySymbols;
		private static Regex escapeSheetNameRegex;
		private static Regex escapeFunctionNameRegex;

		static Utilities()
		{
			RegexOptions options = RegexOptions.None;
			options = RegexOptions.Compiled;

			escapeSheetNameRegex = new Regex("^[a-zA-Z0-9_.]+$", options);
			escapeFunctionNameRegex = new Regex(@"^[a-zA-Z_.][a-zA-Z0-9_.]*$", options);
		}

		#region Expressions

		public static bool IsFormula(object value)
		{
			if (value is string)
				return IsFormula((string)value);

			if (value is Expressions.Text)
				return (IsFormula(((Expressions.Text)value).Value));

			return false;
		}

		public static string GetFormula(object value)
		{
			if (!IsFormula(value))
				return string.Empty;

			string str = value as string;
			if (str != null)
				return str;

			Expressions.Text tbText = value as Expressions.Text;
			if (tbText != null)
				return tbText.Value;

			return string.Empty;
		}

		public static bool IsFormula(string value)
		{
			return value != null && value.StartsWith("=") &&
				value.Length > 1;
		}

		public static Expression CreateExpression(string value)
		{
			return CreateExpression(value, CultureInfo.InvariantCulture);
		}

		public static Expression CreateExpression(string value, CultureInfo locale)
		{
			if (IsFormula(value))
			{
				try
				{
					Lexer lexer = new Lexer(value, locale);
					Parser parser = new Parser(lexer);

					ParseTreeNode tree = parser.Parse();

					if (tree != null && parser.Done)
						return new Expression(tree, locale);
				}
				catch (Exception) { }
			}

			return null;
		}

		public static string EscapeSheetName(string name)
		{
			Match match = escapeSheetNameRegex.Match(name);
			if (match.Success)
				if (match.Length == name.Length)
					return name;

			return "'" + name.Replace("\'", "\'\'") + "'";
		}

		public static string EscapeFunctionName(string name)
		{
			Match match = escapeFunctionNameRegex.Match(name);
			if (match.Success)
				if (match.Length == name.Length)
					return name;

			return "'" + name.Replace("\'", "\'\'") + "'";
		}

		public static bool SameName(string a, string b)
		{
			return string.Compare(a, b, StringComparison.InvariantCultureIgnoreCase) == 0;
		}

		#endregion

		#region Common operations

		public static bool Intersect(Rectangle r1, Rectangle r2)
		{
			return
				r2.Left <= r1.Right &&
				r1.Left <= r2.Right &&
				r2.Top <= r1.Bottom &&
				r1.Top <= r2.Bottom;
		}

		public static T Clone<T>(T obj) where T : class, ICloneable
		{
			if (obj == null)
				return null;

			return (T)obj.Clone();
		}

		#endregion

		#region Extensions

		public static Rectangle InflateLeft(this Rectangle rect, int amount)
		{
			rect.X -= amount;
			rect.Width += amount;
			return rect;
		}

		public static Rectangle InflateTop(this Rectangle rect, int amount)
		{
			rect.Y -= amount;
			rect.Height += amount;
			return rect;
		}

		public static Rectangle InflateRight(this Rectangle rect, int amount)
		{
			rect.Width += amount;
			return rect;
		}

		public static Rectangle InflateBottom(this Rectangle rect, int amount)
		{
			rect.Height += amount;
			return rect;
		}

		#endregion

		#region XML

		public static XDocument XDocumentLoad(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.MaxCharactersFromEntities = 10000000;
			settings.XmlResolver = null;

			using (XmlReader reader = XmlReader.Create(stream, settings))
				return XDocument.Load(reader);
		}

		#endregion

		#region Name parsing

		public static Point ParseCellNameFast(string name)
		{
			int i = 0;
			for (; i < name.Length; i++)
			{
				if (char.IsDigit(name[i]))
					break;
			}

			int row = CellIndex.GetColumnIndex(name, 0, i);
			int column = ParseIntFast(name, i, name.Length - i) - 1;

			return new Point(row, column);
		}

		public static int ParseIntFast(string s, int start, int length)
		{
			const int Zero = '0';

			int result = 0;
			for (int i = start + length, j = start; j < i; j++)
			{
				result = result * 10 + (s[j] - Zero);
			}

			return result;
		}

		#endregion

		#region Disparate

		public static HAlignment ToHAlignment(HorizontalAlignment? halign, Type type)
		{
			if (halign == null || halign == HorizontalAlignment.Default)
			{
				if (type == Types.Text || type == Types.Blank || type == typeof(FormattedText))
					return HAlignment.Left;
				else return HAlignment.Right;
			}

			switch (halign)
			{
				case HorizontalAlignment.Left: return HAlignment.Left;
				case HorizontalAlignment.Center: return HAlignment.Center;
				case HorizontalAlignment.Right: return HAlignment.Right;
			}
			return HAlignment.Left;
		}

		public static Rectangle UnionNonEmptyRects(Rectangle a, Rectangle b)
		{
			if (a.Width == 0 || a.Height == 0)
				return b;

			return Rectangle.Union(a, b);
		}

#if !NET35
		public static Rectangle Normalize(this Rectangle rect) => new Rectangle()
		{
			X = Math.Min(rect.Left, rect.Right),
			Width = Math.Abs(rect.Width),
			Y = Math.Min(rect.Top, rect.Bottom),
			Height = Math.Abs(rect.Height)
		};
#else
		public static Rectangle Normalize(this Rectangle rect)
		{
			return new Rectangle()
			{
				X = Math.Min(rect.Left, rect.Right),
				Width = Math.Abs(rect.Width),
				Y = Math.Min(rect.Top, rect.Bottom),
				Height = Math.Abs(rect.Height)
			};
		}
#endif

#if !NET35
		public static Point GetCenter(this Rectangle rect) => new Point(
				rect.X + rect.Width / 2,
				rect.Y + rect.Height / 2);
#else
		public static Point GetCenter(this Rectangle rect)
		{
			return new Point(
				rect.X + rect.Width / 2,
				rect.Y + rect.Height / 2);
		}
#endif

		public static bool ContainsInclusive(this Rectangle rect, Point point)
		{
			return rect.Left <= point.X &&
				point.X <= rect.Right &&
				rect.Top <= point.Y &&
				point.Y <= rect.Bottom;
		}

		public static RectangleF UnionNonEmptyRects(RectangleF a, RectangleF b)
		{
			if (a.Width == 0 || a.Height == 0)
				return b;

			return RectangleF.Union(a, b);
		}

#if !NET35
		public static RectangleF Normalize(this RectangleF rect) => new RectangleF()
		{
			X = Math.Min(rect.Left, rect.Right),
			Width = Math.Abs(rect.Width),
			Y = Math.Min(rect.Top, rect.Bottom),
			Height = Math.Abs(rect.Height)
		};
#else
		public static RectangleF Normalize(this RectangleF rect)
		{
			return new RectangleF()
			{
				X = Math.Min(rect.Left, rect.Right),
				Width = Math.Abs(rect.Width),
				Y = Math.Min(rect.Top, rect.Bottom),
				Height = Math.Abs(rect.Height)
			};
		}
#endif

#if !NET35
		public static PointF GetCenter(this RectangleF rect) => new PointF(
				rect.X + rect.Width / 2,
				rect.Y + rect.Height / 2);
#else
		public static PointF GetCenter(this RectangleF rect)
		{
			return new PointF(
				rect.X + rect.Width / 2,
				rect.Y + rect.Height / 2);
		}
#endif

		public static int FindIgnoreCase(this string[] array, string value)
		{
			for (int i = 0; i < array.Length; i++)
			{
				if (string.Compare(array[i], value, true) == 0)
					return i;
			}

			return -1;
		}

		public static void AppendSpace(this StringBuilder builder)
		{
			if (builder.Length > 0)
				builder.Append(" ");
		}

		public static void AppendIfNotEmpty(this StringBuilder builder, string value)
		{
			if (builder.Length > 0)
				builder.Append(value);
		}

		public static void AppendFormatLine(this StringBuilder builder, string format, params object[] args)
		{
			builder.AppendFormat(format, args);
			builder.AppendLine();
		}

		public static void Clear(this StringBuilder builder)
		{
			builder.Length = 0;
		}

		#endregion

		#region Formatting

		public static FontStyle GetFontStyle(bool? bold, bool? italic, bool? underline, bool? strikeout, FontStyle defaultStyle)
		{
			FontStyle fstyle = defaultStyle;
			if (bold == true) fstyle |= FontStyle.Bold;
			if (italic == true) fstyle |= FontStyle.Italic;
			if (underline == true) fstyle |= FontStyle.Underline;
			if (strikeout == true) fstyle |= FontStyle.Strikeout;
			return fstyle;
		}

		public static FontStyle GetFontStyle(bool? bold, bool? italic, bool? underline, bool? strikeout)
		{
			return GetFontStyle(bold, italic, underline, strikeout, FontStyle.Regular);
		}

		public static FontStyle GetFontStyle(bool? bold, bool? italic, bool? underline, bool? strikeout, bool defaultBold, bool defaultItalic, bool defaultUnderline, bool defaultStrikeout)
		{
			FontStyle fstyle = FontStyle.Regular;
			if (bold != null) { if (bold == true) fstyle |= FontStyle.Bold; }
			else if (defaultBold) fstyle |= FontStyle.Bold;
			if (italic != null) { if (italic == true) fstyle |= FontStyle.Italic; }
			else if (defaultItalic) fstyle |= FontStyle.Italic;
			if (underline != null) { if (underline == true) fstyle |= FontStyle.Underline; }
			else if (defaultUnderline) fstyle |= FontStyle.Underline;
			if (strikeout != null) { if (strikeout == true) fstyle |= FontStyle.Strikeout; }
			else if (defaultStrikeout) fstyle |= FontStyle.Strikeout;
			return fstyle;
		}

		public static Color? GetBrushColor(IxvoTran.Drawing.Brush brush)
		{
			if (brush is IxvoTran.Drawing.SolidBrush)
				return ((IxvoTran.Drawing.SolidBrush)brush).Color;
			else if (brush is IxvoTran.Drawing.LinearGradientBrush)
			{
				IxvoTran.Drawing.LinearGradientBrush lgbrush = (IxvoTran.Drawing.LinearGradientBrush)brush;
				if (lgbrush.InterpolationColors != null)
					return ComputeAvgColor(lgbrush.InterpolationColors.Colors);
				else return ComputeAvgColor(lgbrush.LinearColors);
			}
			else if (brush is IxvoTran.Drawing.PathGradientBrush)
			{
				IxvoTran.Drawing.PathGradientBrush pgbrush = (IxvoTran.Drawing.PathGradientBrush)brush;
				if (pgbrush.InterpolationColors != null)
					return ComputeAvgColor(pgbrush.InterpolationColors.Colors);
				else return ComputeAvgColor(new Color[] { pgbrush.CenterColor, pgbrush.SurroundingColor });
			}
			else if (brush is IxvoTran.Drawing.HatchBrush)
				return ((IxvoTran.Drawing.HatchBrush)brush).BackgroundColor;

			return null;
		}

		private static Color ComputeAvgColor(Color[] colors)
		{
			if (colors == null || colors.Length == 0)
				return Color.Empty;

			if (colors.Length == 1)
				return colors[0];

			float a = 0, r = 0, g = 0, b = 0;
			foreach (Color c in colors)
			{
				a += c.A;
				r += c.R;
				g += c.G;
				b += c.B;
			}
			a /= colors.Length;
			r /= colors.Length;
			g /= colors.Length;
			b /= colors.Length;

			return Color.FromArgb(
				(int)Math.Round(a),
				(int)Math.Round(r),
				(int)Math.Round(g),
				(int)Math.Round(b));
		}

		#endregion

		#region Ref

		internal static string ToRefString(string value)
		{
			int start = value.IndexOf('[');
			int end = value.LastIndexOf(']');

			if (start != -1)
				if (end != -1 && start < end)
					value = value.Remove(start, end - start + 1);

			start = value.IndexOf(':');
			end = value.LastIndexOf('.');
			if (start != -1 && end != -1 && start < end)
				value = value.Remove(start + 1, end - start);

			end = value.IndexOf("(IxvoTran.Spreadsheet.Ref)");
			if (end > -1)
				value = value.Remove(0, end + 12);
			return value;
		}

		internal static CellRef UnionCellRefs(CellRef ref1, CellRef ref2)
		{
			int left = Math.Min(ref1.Left, ref2.Left);
			int top = Math.Min(ref1.Top, ref2.Top);
			int right = Math.Max(ref1.Right, ref2.Right);
			int bottom = Math.Max(ref1.Bottom, ref2.Bottom);
			return new CellRef(left, top, right, bottom, ref1.SheetRef);
		}

		#endregion

		#region Worksheet

		internal static double GetColumnWidth(Worksheet worksheet, int column)
		{
			// A negative number is returned for columns with unspecified index
			if (column == -1)
				return 0;

			ColumnStyle style = worksheet.Styles.GetColumnStyle(column);
			if (style != null && style.IsHidden == true)
				return 0;

			if (style == null ||
				style.Width == null)
				return worksheet.DefaultColumnWidth.ConvertTo(MeasureUnit.Pixel).Amount;

			return style.Width.ConvertTo(MeasureUnit.Pixel).Amount;
		}

		internal static double GetRowHeight(Worksheet worksheet, int row)
		{
			// A negative number is returned for rows with unspecified index
			if (row == -1)
				return 0;

			RowStyle style = worksheet.Styles.GetRowStyle(row);
			if (style != null && style.IsHidden == true)
				return 0;

			if (style == null ||
				style.Height == null)
				return worksheet.DefaultRowHeight.ConvertTo(MeasureUnit.Pixel).Amount;

			return style.Height.ConvertTo(MeasureUnit.Pixel).Amount;
		}

		internal static void GetColumnAt(double x, Worksheet worksheet, ref int column, ref int offset)
		{
			double columnEnd = 0;
			double columnStart = 0;
			for (int c = 0; c < worksheet.Columns.Count; c++)
			{
				columnEnd += GetColumnWidth(worksheet, c);
				if (columnEnd >= x)
				{
					column = c;
					offset = (int)(x - columnStart);
					return;
				}

				columnStart += GetColumnWidth(worksheet, c);
			}
		}

		internal static void GetRowAt(double y, Worksheet worksheet, ref int row, ref int offset)
		{
			double rowEnd = 0;
			double rowStart = 0;
			for (int r = 0; r < worksheet.Rows.Count; r++)
			{
				rowEnd += GetRowHeight(worksheet, r);
				if (rowEnd >= y)
				{
					row = r;
					offset = (int)(y - rowStart);
					return;
				}

				rowStart += GetRowHeight(worksheet, r);
			}
		}

		#endregion

		internal static Dictionary<string, string> GetCurrencySymbols()
		{
			if (currencySymbols == null)
			{
				Dictionary<string, string> symbols = new Dictionary<string, string>();
				CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.InstalledWin32Cultures);
				foreach (CultureInfo c in cultures)
				{
					if (!(c.IsNeutralCulture || c.LCID == 0x7f))
					{
						if (!symbols.ContainsKey(c.NumberFormat.CurrencySymbol))
						{
							try
							{
								symbols.Add(c.NumberFormat.CurrencySymbol, new RegionInfo(c.Name).ISOCurrencySymbol);
							}
							catch (ArgumentException)
							{
							}
						}
					}
				}
				currencySymbols = symbols;
			}
			return currencySymbols;
		}

		public static string GetTypeFormat(Expressions.Base obj, IFormatProvider formatProvider)
		{
			StringBuilder builder = new StringBuilder();

			if (obj is Percent)
			{
				NumberFormatInfo format = formatProvider.GetFormat(typeof(NumberFormatInfo)) as NumberFormatInfo;
				if (format != null)
				{
					builder.Append("0");
					if (format.PercentDecimalDigits > 0)
						builder.Append('.');

					for (int i = format.PercentDecimalDigits; i != 0; i--)
						builder.Append("0");

					switch (format.PercentPositivePattern)
					{
						case 0: builder.Append(" %"); break;
						case 1: builder.Append("%"); break;
						case 2: builder.Insert(0, "%"); break;
						case 3: builder.Insert(0, "% "); break;
					}
				}
			}
			else if (obj is Currency)
			{
				NumberFormatInfo format = formatProvider.GetFormat(typeof(NumberFormatInfo)) as NumberFormatInfo;
				if (format != null)
				{
					builder.Append("0");
					if (format.CurrencyDecimalDigits > 0)
						builder.Append('.');

					int decimals = format.CurrencyDecimalDigits;
					for (; decimals != 0; decimals--)
						builder.Append("0");

					if (format.CurrencyGroupSizes.Length > 0)
					{
						for (int i = 0; i < format.CurrencyGroupSizes.Length; i++)
						{
							decimals = format.CurrencyGroupSizes[i];
							if (decimals != 0)
							{
								if (i == 0)
									decimals -= 1;

								for (; decimals != 0; decimals--)
									builder.Insert(0, "#");
							}
							builder.Insert(0, ",");
						}
						builder.Insert(0, "#");
					}

					switch (format.CurrencyPositivePattern)
					{
						case 0: builder.Insert(0, format.CurrencySymbol); break;
						case 1: builder.Append(format.CurrencySymbol); break;
						case 2: builder.Insert(0, format.CurrencySymbol + " "); break;
						case 3: builder.Append(" " + format.CurrencySymbol); break;
					}

				}
			}
			else if (obj is Expressions.Date)
			{
				DateTimeFormatInfo format = formatProvider.GetFormat(typeof(DateTimeFormatInfo)) as DateTimeFormatInfo;

				if (format != null)
					return format.ShortDatePattern;
			}
			else if (obj is Expressions.Time)
			{
				DateTimeFormatInfo format = formatProvider.GetFormat(typeof(DateTimeFormatInfo)) as DateTimeFormatInfo;
				if (format != null)
					return format.ShortTimePattern;
			}


			return builder.ToString();
		}
	}
}
