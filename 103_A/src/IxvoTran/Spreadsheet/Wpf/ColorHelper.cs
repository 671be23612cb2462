/*
 * Converts color strings to WPF Color values and formats a Color back as a six-digit hex string.
 */
using System;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal static class ColorHelper
	{
		public static Color GetColor(string color)
		{
			if (color != null && color.Length > 0 && color[0] == '#' && (color.Length == 7 || color.Length == 4))
			{
				Color result;
				if (color.Length == 7)
				{
					var R = Convert.ToByte(color.Substring(1, 2), 16);
					var G = Convert.ToByte(color.Substring(3, 2), 16);
					var B = Convert.ToByte(color.Substring(5, 2), 16);

					result = Color.FromArgb(255, R, G, B);
				}
				else
				{
					// The short form doubles each digit: "#1a3" becomes 0x11, 0xaa, 0x33, and the
					// result is always fully opaque.
					var R = Convert.ToByte(char.ToString(color[1]) + char.ToString(color[1]), 16);
					var G = Convert.ToByte(char.ToString(color[2]) + char.ToString(color[2]), 16);
					var B = Convert.ToByte(char.ToString(color[3]) + char.ToString(color[3]), 16);

					result = Color.FromArgb(255, R, G, B);
				}

				return result;
			}

			// Null or empty gives default(Color), with all four channels zero.
			if (string.IsNullOrEmpty(color))
			{
				return default(Color);
			}

			if (string.Equals(color, "LightGray", StringComparison.OrdinalIgnoreCase))
			{
				return Colors.LightGray;
			}

      // Any other name or format is handed to the Color type converter.
      return (Color)System.ComponentModel.TypeDescriptor.GetConverter(typeof(Color)).ConvertFromString(color);
		}

		public static string GetString(Color color)
		{
			// Alpha is dropped and digits are lowercase: R 255, G 0, B 16 gives "#ff0010".
			return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			  "#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
		}
	}
}
