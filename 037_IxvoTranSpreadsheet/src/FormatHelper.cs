/*
 * Turns cell values into display or edit text using spreadsheet-style format strings. Format is
 * the entry point: it picks the semicolon section that fits the sign of a numeric value and moves
 * a bracketed color tag into the static LastColor. It then routes the value to FormatDateTime,
 * FormatTimeSpan or FormatNumber, depending on the value's type and the tokens the regexes find in
 * the format. FormatNumber hands fraction formats to RatioNumberFormatting, which builds a ratio
 * with a bounded denominator and reduces it with GCD. GetFormatType infers a value type from a
 * format string using the same regexes. LastColor is static and is cleared at the start of every
 * Format call, so it must be read right after that call.
 */
using System;
using System.Linq;
using IxvoTran.Spreadsheet.Expressions;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	using Text = IxvoTran.Spreadsheet.Expressions.Text;
	internal static class FormatHelper
	{
		static Regex rxPlaceholder = new Regex("{[^0-9{}(?i:argb)]*}");
		/// <summary>
		/// Matches a braced run that contains no opening brace, such as "{x}" in "a{x}b";
		/// ReduceRepeated uses it to double the braces.
		/// </summary>
		static Regex rxReducePlaceholders = new Regex("{[^{]*}");
		/// <summary>
		/// Matches a braced group not preceded by a backslash that is not a numeric .NET
		/// placeholder such as {0} or {0:N2}.
		/// </summary>
		static Regex rxColumnPlaceholders = new Regex(@"(?<!\\){(?!\d+(:[\w\d\.\,E\-]+)?}).*?}");

		static readonly Regex rxDatePattern = new Regex(
			@"y{1,5}|M{1,5}|d{1,5}|t{2}",
			RegexOptions.IgnoreCase);

		static readonly Regex rxDateTimePattern = new Regex(
			@"(h|H){1,2}|s{1,2}",
			RegexOptions.IgnoreCase);

		static readonly Regex rxNewDateTime = new Regex(@"\bM{1,2}\b(?![\\/:\.\sa-zA-Z])");
		static readonly Regex rxMinute = new Regex(@"(?<![hH])[m]{1,2}(?![y])", RegexOptions.IgnoreCase);
		static readonly Regex rxMilliseconds1 = new Regex(@"fff", RegexOptions.IgnoreCase);
		static readonly Regex rxMilliseconds2 = new Regex(@"(?<!f)ff(?!f)");
		static readonly Regex rxMilliseconds3 = new Regex(
			@"(?:^|[^f])([f]{1})(?:[^f]|$)");

		static readonly Regex rxHour = new Regex(@"[h]{1,2}(?!(AM/PM|am/pm))", RegexOptions.IgnoreCase);

		static readonly Regex rxNegativeToSpace = new Regex(@"\-");
		static readonly Regex rxZeroToSpace = new Regex(@"0(?!0+)");
		/// <summary>
		/// Selects what follows the slash. It serves as the denominator's format, and its length
		/// sets the largest denominator allowed.
		/// </summary>
		static readonly Regex rxRatioDenominator = new Regex(@"(?<=/)((\?|0)+|\d+)(?![ _])");
		/// <summary>
		/// Selects the digit, 0 and ? run before the slash, anchored at the start of the format; a
		/// format starting with "#" gets no match.
		/// </summary>
		static readonly Regex rxRatioNumerator = new Regex(@"^((\?|0|\d)+ ?)+(?=/)");
		/// <summary>
		/// Captures the three-letter code inside a [$code-hex] tag. FormatNumber quotes the code
		/// before formatting and swaps it for a currency symbol afterwards.
		/// </summary>
		static readonly Regex rxCurrency = new Regex(@"(?<=\[\$)[A-Za-z]{3}(?=-[a-f0-9]{3,4}\])",
			RegexOptions.IgnorePatternWhitespace);
		/// <summary>
		/// Group 1 holds the color name or "color N", which GetColorByName resolves.
		/// </summary>
		static readonly Regex rxColor = new Regex(@"\[(black|white|red|green|blue|yellow|magenta|cyan|color\s{1}[0-9]{1,2})\]", RegexOptions.IgnoreCase);

		/// <summary>
		/// Set only by Format, and only when a numeric format carries a color tag; it is null after
		/// every other call.
		/// </summary>
		internal static Color? LastColor { get; private set; }

		/// <summary>
		/// Palette indexed through GetColor with 1-based ids, so "[Color 1]" maps to the first
		/// entry.
		/// </summary>
		private static readonly Color[] colors = new Color[]{
			Color.FromArgb(0x0, 0x0, 0x0),
			Color.FromArgb(0xFF, 0xFF, 0xFF),
			Color.FromArgb(0xFF, 0x0, 0x0),
			Color.FromArgb(0x0, 0xFF, 0x0),
			Color.FromArgb(0x0, 0x0, 0xFF),
			Color.FromArgb(0xFF, 0xFF, 0x0),
			Color.FromArgb(0xFF, 0x0, 0xFF),
			Color.FromArgb(0x0, 0xFF, 0xFF),
			Color.FromArgb(0x0, 0x0, 0x0),
			Color.FromArgb(0xFF, 0xFF, 0xFF),
			Color.FromArgb(0xFF, 0x0, 0x0),
			Color.FromArgb(0x0, 0xFF, 0x0),
			Color.FromArgb(0x0, 0x0, 0xFF),
			Color.FromArgb(0xFF, 0xFF, 0x0),
			Color.FromArgb(0xFF, 0x0, 0xFF),
			Color.FromArgb(0x0, 0xFF, 0xFF),
			Color.FromArgb(0x80, 0x0, 0x0),
			Color.FromArgb(0x0, 0x80, 0x0),
			Color.FromArgb(0x0, 0x0, 0x80),
			Color.FromArgb(0x80, 0x80, 0x0),
			Color.FromArgb(0x80, 0x0, 0x80),
			Color.FromArgb(0x0, 0x80, 0x80),
			Color.FromArgb(0xC0, 0xC0, 0xC0),
			Color.FromArgb(0x80, 0x80, 0x80),
			Color.FromArgb(0x99, 0x99, 0xFF),
			Color.FromArgb(0x99, 0x33, 0x66),
			Color.FromArgb(0xFF, 0xFF, 0xCC),
			Color.FromArgb(0xCC, 0xFF, 0xFF),
			Color.FromArgb(0x66, 0x0, 0x66),
			Color.FromArgb(0xFF, 0x80, 0x80),
			Color.FromArgb(0x0, 0x66, 0xCC),
			Color.FromArgb(0xCC, 0xCC, 0xFF),
			Color.FromArgb(0x0, 0x0, 0x80),
			Color.FromArgb(0xFF, 0x0, 0xFF),
			Color.FromArgb(0xFF, 0xFF, 0x0),
			Color.FromArgb(0x0, 0xFF, 0xFF),
			Color.FromArgb(0x80, 0x0, 0x80),
			Color.FromArgb(0x80, 0x0, 0x0),
			Color.FromArgb(0x0, 0x80, 0x80),
			Color.FromArgb(0x0, 0x0, 0xFF),
			Color.FromArgb(0x0, 0xCC, 0xFF),
			Color.FromArgb(0xCC, 0xFF, 0xFF),
			Color.FromArgb(0xCC, 0xFF, 0xCC),
			Color.FromArgb(0xFF, 0xFF, 0x99),
			Color.FromArgb(0x99, 0xCC, 0xFF),
			Color.FromArgb(0xFF, 0x99, 0xCC),
			Color.FromArgb(0xCC, 0x99, 0xFF),
			Color.FromArgb(0xFF, 0xCC, 0x99),
			Color.FromArgb(0x33, 0x66, 0xFF),
			Color.FromArgb(0x33, 0xCC, 0xCC),
			Color.FromArgb(0x99, 0xCC, 0x0),
			Color.FromArgb(0xFF, 0xCC, 0x0),
			Color.FromArgb(0xFF, 0x99, 0x0),
			Color.FromArgb(0xFF, 0x66, 0x0),
			Color.FromArgb(0x66, 0x66, 0x99),
			Color.FromArgb(0x96, 0x96, 0x96),
			Color.FromArgb(0x0, 0x33, 0x66),
			Color.FromArgb(0x33, 0x99, 0x66),
			Color.FromArgb(0x0, 0x33, 0x0),
			Color.FromArgb(0x33, 0x33, 0x0),
			Color.FromArgb(0x99, 0x33, 0x0),
			Color.FromArgb(0x99, 0x33, 0x66),
			Color.FromArgb(0x33, 0x33, 0x99),
			Color.FromArgb(0x33, 0x33, 0x33),
			SystemColors.WindowText,
			SystemColors.Window,
		};

		/// <summary>
		/// An id of 1 gives colors[0]. Zero, negative ids and ids past the end give null.
		/// </summary>
		private static Color? GetColor(int id)
		{
			int index = id - 1;
			if (index >= 0 && index < colors.Length)
				return colors[index];
			return null;
		}

		private static Color?  GetColorByName(string color)
		{
			color = color.ToLower();
			if (color.StartsWith("color "))
			{
				int id = 0;
				// Substring(5) keeps the space, which int.TryParse skips, so "color 3" yields 3
				// and thus colors[2]. An unparsable number leaves id at 0, which gives null.
				int.TryParse(color.Substring(5), out id);
				return GetColor(id);
			}
			else if ("black" == color)
				return Color.Black;
			else if ("white" == color)
				return Color.White;
			else if ("red" == color)
				return Color.Red;
			else if ("green" == color)
				return Color.Green;
			else if ("blue" == color)
				return Color.Blue;
			else if ("yellow" == color)
				return Color.Yellow;
			else if ("magenta" == color)
				return Color.Magenta;
			else if ("cyan" == color)
				return Color.Cyan;
			// Unknown names give null, so no color is applied.
			return null;
		}

		public static string Format(object value, string format, CultureInfo provider)
		{
			return Format(value, format, provider, false);
		}

		public static string Format(object value, string format, CultureInfo provider,
			bool forEdit)
		{
			// Cleared first so a color from an earlier call never leaks into this result.
			LastColor = null;

			if (value == null)
			{
				return string.Empty;
			}
			else if (value is Matrix)
			{
				// A matrix is shown by its top-left element, formatted with the same rules.
				return Format((value as Matrix).Value[0, 0], format,
					provider, forEdit);
			}
			else
			{
				try
				{
					if (!string.IsNullOrEmpty(format))
					{
						// remove escape symbols and keep only a programmed format 
						// e.g. \m\m\0\n\t\h;\m\m\0\n\t\h
						format = format.Replace("\\", "");
						// Wraps each braced run in another pair of braces before the format is
						// split; for example, "{x}" becomes "{{x}}".
						format = ReduceRepeated(rxReducePlaceholders, format);
						// "general" uses the value's own default formatting and ignores all
						// sections.
						if (format.ToLowerInvariant() == "general" && value is System.IFormattable)
						{
							return (value as System.IFormattable).ToString(null,
								provider);
						}
						string[] formats = format.Split(';');
						bool valueDependingFormat = formats.Length > 1;
						// handle String as an empty string is exist
						if (value is Text && format.Contains("@"))
						{
							// With four sections the fourth one is the text section; otherwise the
							// whole format, semicolons included, is used.
							string f = valueDependingFormat && formats.Length == 4 ? formats[3] : format;
							Text t = value as Text;
							// remove colors
							return new Expressions.Text(rxPlaceholder.Replace(f, m => "{}")
								.Replace(@"\ ", "")
								.Replace("@", t.Value))
							.ToString();
						}
						// handle Numeric
						else if (value is Numeric)
						{
							Numeric n = value as Numeric;
							if (format.ToLowerInvariant() == "boolean")
							{
								return new Logical(n.Value).ToString(null, provider);
							}
							else if (format.ToLowerInvariant() == "@")
							{
								return new Text(n.Value.ToString(provider)).ToString();
							}
							else if (valueDependingFormat)
							{
								// For example, "0.00;(0.00);-" with -5 uses "(0.00)" and, outside
								// edit mode, formats 5, so the section alone shows the sign. With
								// 0 it uses "-", and any other value uses "0.00". A two-section
								// format sends zero to the first section.
								if (n.Value < 0 && formats.Length >= 2)
								{
									format = formats[1];
									if (!forEdit)
									{
										// Rebuilds the same Numeric subtype from the absolute
										// value, which needs each subtype to have a constructor
										// taking that value.
										n = (Numeric)Activator.CreateInstance(
											n.GetType(), Math.Abs(n.Value));
									}
								}
								else if (n.Value == 0 && formats.Length >= 3)
								{
									format = formats[2];
								}
								else
								{
									format = formats[0];
								}
							}
							// handle text format
							if (format.Contains('@'))
							{
								return new Text(rxPlaceholder.Replace(format, "{}")
									.Replace(@"\ ", "")
									.Replace("@", n.Value.ToString(provider))).ToString();
							}

							// Only the first color tag sets LastColor, but every tag is stripped
							// before the number is formatted.
							var match = rxColor.Match(format);
							if (match.Success)
							{
								LastColor = GetColorByName(match.Groups[1].Value);
								format = rxColor.Replace(format, "");
							}

							// handle DateTime
							if (n as Date != null &&
								rxDatePattern.IsMatch(format))
							{
								return FormatDateTime(n as Date,
									forEdit ? null : format, provider);
							}
							else if (n as Time != null)
							{
								// handle TimeSpan
								if (rxMinute.IsMatch(format) || rxHour.IsMatch(format))
								{
									return FormatTimeSpan(n as Time,
										forEdit ? null : format, provider);
								}
							}
							if (n != null &&
								!rxCurrency.IsMatch(format))
							{ // handle DateTime without specific type
								// A plain number is read as a date or time only when the format
								// has no currency tag. In edit mode a date-time uses the culture's
								// short date and short time patterns.
								if (rxDatePattern.IsMatch(format))
								{
									//Serial date number is whole number and this whole number will either have a
									//digit length of 5 or 6 from 1900-01-01 (digit length = 5) to 9999-12-31
									//(digit length = 6) therefore date will range from 00000 to 999999.
									if (rxDateTimePattern.IsMatch(format) || n.Value <= 1) //DateTime
										return FormatDateTime(new Date(n.Value),
											forEdit ? provider.DateTimeFormat.ShortDatePattern + " " +
											provider.DateTimeFormat.ShortTimePattern : format, provider);
									else //Date only
										return FormatDateTime(new Date(n.Value),
											forEdit ? null : format, provider);
								}
								else if (rxMinute.IsMatch(format) || rxHour.IsMatch(format))
								{
									return FormatTimeSpan(new Time(n.Value),
										forEdit ? null : format, provider);
								}
							}
							// no specific type found
							// handle other formats
							return FormatNumber(new Number(n.Value),
								forEdit ? null : format, provider);
						}
					}
					// Reached by non-numeric values, by text without "@", and by an empty format.
					if (value is IFormattable)
					{
						return (value as IFormattable).ToString(format, provider);
					}
				}
				catch (Exception)
				{
				}
				// Any exception raised while formatting falls back to the value's ToString, as do
				// values that are not IFormattable.
				return value.ToString();
			}
		}

		/// <summary>
		/// The order decides ties. "%" wins over everything, then "@" alone, then a known currency
		/// symbol, then hour or minute tokens. For example, "hh:mm" gives Time, while "dd/MM/yyyy"
		/// matches the case-insensitive minute regex but also has date tokens, so it gives Date.
		/// </summary>
		internal static Type GetFormatType(string format, CultureInfo provider)
		{
			if (format.Contains("%"))
				return typeof(Percent);
			else if (format.ToLowerInvariant() == "@")
				return typeof(Text);
			else if (Utilities.GetCurrencySymbols().Keys.Any(format.Contains))
				return typeof(Currency);
			else if (!rxCurrency.IsMatch(format))
			{
				if (rxHour.IsMatch(format))
					return typeof(Time);
				else if (rxMinute.IsMatch(format))
				{
					if (rxDatePattern.IsMatch(format))
						return typeof(Date);
					return typeof(Time);
				}
			}
			if (rxDatePattern.IsMatch(format) &&
				!rxCurrency.IsMatch(format))
				return typeof(Date);
			// A minus sign or any 0 in the format makes it a Number; formats matching nothing give
			// null.
			if (rxNegativeToSpace.IsMatch(format))
				return typeof(Number);
			if (rxZeroToSpace.IsMatch(format))
				return typeof(Number);

			return null;
		}

		static string FormatDateTime(Date date, string format, IFormatProvider provider)
		{
			// An empty format, as passed in edit mode, uses the date's default text.
			if (string.IsNullOrEmpty(format))
			{
				return date.ToString(format, provider);
			}
			format = ReverseRepeated(format);
			format = ReduceRepeated(rxPlaceholder, format);
			format = rxNewDateTime.Replace(format, m => m.Value.ToLowerInvariant());
			bool removeDay = false;
			// These two formats get a leading backslash so their first letter prints literally,
			// and that first character of the result is cut off afterwards.
			if (format == "yy.mm" || format == "mm.yy")
			{
				format = format.Insert(0, @"\");
				removeDay = true;
			}
			format = rxDateTimePattern.Replace(format, m => m.Value.ToUpperInvariant());
			// Each run of M or ':' that is not at the start and not after '/' or '\' becomes the
			// quoted, upper-cased first letter of the month name.
			format = new Regex(@"(?<!^|/|\\)[M:]+")
				.Replace(format, m => string.Format("'{0}'",
					((DateTime)date).ToString("MMMM", provider).Substring(0, 1).ToUpperInvariant()));
			// Each "fff" is replaced by the millisecond count formatted with the matched text as
			// its format string.
			format = rxMilliseconds1.Replace(format, m =>
				((DateTime)date).Millisecond.ToString(m.Value, provider));
			// "ff" and a lone "f" become their upper-case forms.
			format = rxMilliseconds2.Replace(format, m => "FF");
			format = rxMilliseconds3.Replace(format, m => "F");
			var result = date.ToString(format, provider);
			if (removeDay)
			{
				result = result.Substring(1, result.Length - 1);
			}
			return result;
		}

		static string FormatTimeSpan(Time time, string format, IFormatProvider provider)
		{
			return time.ToString(format, provider);
		}

		/// <summary>
		/// An empty format, as passed in edit mode, gives the number's default text.
		/// </summary>
		static string FormatNumber(Numeric number, string format, IFormatProvider provider)
		{
			if (string.IsNullOrEmpty(format))
			{
				return number.ToString(format, provider);
			}
			else
			{
				string result = string.Empty;
				bool useCurrency = false;
				if (rxCurrency.IsMatch(format))
				{
					// Existing apostrophes are parked as '&' so that quoting the currency code
					// cannot clash with them; they are restored after formatting.
					if (format.Contains('\''))
					{
						format = format.Replace('\'', '&');
					}
					format = rxCurrency.Replace(format, m => 
						string.Format("\'{0}\'", m.Value.Trim()));
					useCurrency = true;
				}
				if (format.Contains('?'))
				{
					if (!format.Contains('/'))
					{
						// Numeric format
						string tempFormat = format.Replace('?', '0');
						result = number.ToString(tempFormat, provider);
						result = rxNegativeToSpace.Replace(result, m =>
						{
							string s = string.Empty;
							for (int i = 0; i < m.Length; i++)
							{
								if (m.ToString()[i] == '-')
									s += "0";
								else
									s += "?";
							}
							return s;
						});
						result = rxZeroToSpace.Replace(result, m =>
						{
							string s = string.Empty;
							int i = 0;
							while (i < m.Length)
							{
								i++;
								s += "?";
							}
							return s;
						});
					}
					else
					{
						// Ratio format
						int sign;
						long preInteger;
						long numerator, denominator;
						RatioNumberFormatting(number.Value, format, provider,
							out sign, out preInteger, out numerator, out denominator);
						// A zero denominator means no usable fraction, so only the signed integer
						// part is printed.
						if (denominator == 0)
						{
							// Ratio pattern can not be used with a denominator that is zero
							// use general pattern
							return (sign * preInteger).ToString(provider);
						}
						else
						{
							// The numerator and denominator are formatted with their own parts of
							// the format, with escaped spaces turned back into spaces.
							var s1 = numerator.ToString(rxRatioNumerator.Match(format)
								.Value.Replace(@"\ ", " "), provider);
							var s2 = denominator.ToString(rxRatioDenominator.Match(format)
								.Value.Replace(@"\ ", " "), provider);
							s1 = rxNegativeToSpace.Replace(s1, m =>
							{
								string s = string.Empty;
								int i = 0;
								while (i < m.Length)
								{
									s += "?";
									i++;
								}
								return s;
							});
							s2 = rxNegativeToSpace.Replace(s2, m =>
							{
								string s = string.Empty;
								int i = 0;
								while (i < m.Length)
								{
									s += "0";
									i++;
								}
								return s;
							});
							// For example, sign -1, integer part 1 and the pair 1 and 2 give "-1
							// 1/2".
							result = string.Format("{0}{1}{2}/{3}",
								sign == -1 ? "-" : string.Empty,
								preInteger != 0 ? preInteger.ToString() + " " : string.Empty,
								s1, s2);
						}
					}
				}
				else
				{
					result = number.ToString(format, provider);
				}
				// return currency
				if (useCurrency)
				{
					// The quoted code is matched again in the output and replaced by its symbol.
					result = rxCurrency.Replace(result, 
						m => CurrencyCodes.SymbolFromCode(m.Value)).Replace('&', '\'');
				}
				// Placeholders still in the output become single spaces.
				result = rxPlaceholder.Replace(result, m => " ");
				return result;
			}
		}

		/// <summary>
		/// Produces sign, whole part, numerator and denominator for a '?/?' fraction format. It
		/// first approximates the value with continued-fraction convergents, then, if the
		/// denominator exceeds the format's limit, picks the closest ratio within that limit.
		/// </summary>
		static void RatioNumberFormatting(double value,
			string format,
			IFormatProvider provider,
			out int sign, out long preInteger, out long numerator,
			out long denominator)
		{
			int maxIter = 64;
			sign = Math.Sign(value);
			value = Math.Abs(value);

			long integerPart = 0;
			// The whole part is split off only when the format has '#'. For example, 1.5 gives 1
			// 1/2 with "# ?/?" but 3/2 with "?/?".
			if (format.Contains("#"))
			{
				integerPart = (long)value;
				value %= 1;
			}

			// find the upper limit for the denominator
			int maxDenominator = (int)Math.Pow(10, rxRatioDenominator.Match(format).Length) - 1;

			// find the continued fraction ratio that provides
			// limited denominator.
			long n = (long)value;
			double d = 1;
			double prev = 0;
			double oldValue = value,
				fractionalPart = value;
			// Worked example: 0.75 gives the pairs 1/1 and then 3/4; the loop ends once n/d equals
			// the value. Each step rebuilds d from the previous two denominators and rounds
			// value*d to get n.
			while (fractionalPart != Math.Floor(fractionalPart) &&
				Math.Abs(oldValue - (n / d)) > double.Epsilon)
			{
				fractionalPart = 1 / (fractionalPart - Math.Floor(fractionalPart));
				double nn = d;
				d = Math.Floor(fractionalPart) * d + prev;
				// A denominator or numerator that casts to a long limit is treated as overflow,
				// and the previous step's values are kept.
				if ((long)d == long.MinValue || (long)d == long.MaxValue) //overflow
				{
					d = nn;
					break;
				}
				long nnn = n;
				n = (long)((oldValue * d) + 0.5);
				if (n == long.MinValue || n == long.MaxValue) //overflow
				{
					d = nn;
					n = nnn;
					break;
				}
				prev = nn;
				// Caps the loop at about 65 rounds for values whose expansion does not end.
				if (maxIter-- < 0)
					break;
			}

			// simplify the fraction
			long gcd = GCD(Math.Abs(n), (long)Math.Abs(d));
			n /= gcd;
			d /= gcd;
			if (n < 0)
				n = -n;
			if (d < 0)
				d = -d;

			// Walks the convergents of n/d while their denominator stays below the limit. It then
			// compares the last convergent with the largest intermediate fraction that still fits
			// and keeps whichever lies closer to the value.
			if (d > maxDenominator)
			{
				long a0 = 0;
				long b0 = 1;
				long a1 = 1;
				long b1 = 0;
				long n1 = n;
				long d1 = (long)d;
				long nLoc, nn, dp, b2;
				double loc1;
				while (true)
				{
					//find iteration coefficient
					nLoc = (long)Math.Floor((double)n1 / (double)d1);
					b2 = b0 + nLoc * b1;
					if (b2 >= maxDenominator) break;

					//iterate simplification
					nn = a0;
					a0 = a1;
					b0 = b1;
					a1 = nn + nLoc * a1;
					b1 = b2;
					nn = n1;
					n1 = d1;
					d1 = nn - nLoc * d1;
				}
				// dp is the largest multiplier that keeps b0 + dp*b1 within maxDenominator.
				dp = (long)Math.Floor((double)(maxDenominator - b0) / (double)b1);
				loc1 = (double)(a0 + dp * a1) / (double)(b0 + dp * b1);
				// The intermediate fraction also wins if the last convergent's denominator already
				// reaches the limit.
				if ((Math.Abs((double)a1 / (double)b1 - value)) >= (Math.Abs(loc1 - value)) ||
					 b1 >= maxDenominator)
				{
					n = a0 + dp * a1;
					d = b0 + dp * b1;
				}
				else
				{
					n = a1;
					d = b1;
				}
			}

			preInteger = integerPart;
			numerator = n;
			denominator = (long)d;
		}

		/// <summary>
		/// Binary GCD: common factors of two are counted, both numbers are made odd, and the
		/// smaller is repeatedly subtracted from the larger. For example, 12 and 18 shift once to 6
		/// and 9, reduce to 3, and the result is 3 shifted back, which is 6. A zero argument
		/// returns the other one.
		/// </summary>
		private static long GCD(long a, long b)
		{
			if (a == 0)
				return b;
			else if (b == 0)
				return a;
			int twos = 0;
			while (((a | b) & 1) == 0)
			{
				a >>= 1;
				b >>= 1;
				twos++;
			}
			while ((a & 1) == 0)
				a >>= 1;
			do
			{
				while ((b & 1) == 0)
					b >>= 1;
				if (a > b)
				{
					long t = b; b = a; a = t;
				}
				b -= a;
			} while (b != 0);
			return a << twos;
		}

		/// <summary>
		/// Doubles the braces of non-numeric placeholders when an opening brace is present, then of
		/// every braced run when a closing brace is present. A placeholder can therefore gain
		/// braces in both passes.
		/// </summary>
		static string ReverseRepeated(string input)
		{
			if (input.Contains("{"))
				input = ReduceRepeated(rxColumnPlaceholders, input);
			if (input.Contains("}"))
				input = ReduceRepeated(rxReducePlaceholders, input);
			return input;
		}

		/// <summary>
		/// Wraps every match in one extra pair of braces; "{x}" becomes "{{x}}".
		/// </summary>
		static string ReduceRepeated(Regex rx, string input)
		{
			return rx.Replace(input, m => String.Format("{{{0}}}", m.Value));
		}
	}
}
