using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
	/// <summary>
	/// Provides helper methods for parsing chart colors.
	/// </summary>
	internal static class ColorUtil
	{
#region Color parsing

		/// <summary>
		/// Converts the given string to a <see cref="Color"/> value.
		/// Supports parsing of hexadecimal color strings, LightGray keyword,
		/// and delegates to the <see cref="TypeConverter"/> for all other cases.
		/// </summary>
		/// <param name="colorString">The string to convert.</param>
		/// <returns>A new <b>Color</b> value parsed from the string.</returns>
		public static Color ParseColor(string colorString)
		{
			// Null or empty input returns default(Color), which is transparent black.
			if (!string.IsNullOrEmpty(colorString))
			{
				if (colorString[0] == '#')
				{
					// Hexadecimal color notation
					if ((colorString.Length == 4) || (colorString.Length == 7))
					{
						if (colorString.Length == 7)
						{
							// Alpha is always 255 for hex input; invalid hex digits make
							// Convert.ToByte throw FormatException.
							return Color.FromArgb(
								255,
								Convert.ToByte(colorString.Substring(1, 2), 16),
								Convert.ToByte(colorString.Substring(3, 2), 16),
								Convert.ToByte(colorString.Substring(5, 2), 16));
						}
						else
						{
							// Expand shorthand form, e.g. #F00 equals #FF0000
							string a = Char.ToString(colorString[1]);
							string b = Char.ToString(colorString[2]);
							string c = Char.ToString(colorString[3]);
							return Color.FromArgb(255,
								Convert.ToByte(a + a, 16),
								Convert.ToByte(b + b, 16),
								Convert.ToByte(c + c, 16));
						}
					}
				}
				
				// LightGray is matched ignoring case before the converter.
				if (string.Equals(colorString, "LightGray", StringComparison.OrdinalIgnoreCase))
				{
					return Colors.LightGray;
				}

				// Fall back to the default type-converter
				return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(colorString);
			}

			// Default color for null or empty input
			return new Color();
		}

		public static string ColorToString(Color color)
		{
			// Alpha is dropped, so this round-trips through ParseColor only for opaque colours.
			string colorString = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
			return colorString;
		}

#endregion
	}
}
