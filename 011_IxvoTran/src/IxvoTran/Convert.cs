/*
 * Converts between strings and values: floating-point numbers, integers, booleans, enums, ARGB
 * colors, images and streams. Output always uses the invariant culture. Parsing tries the
 * invariant culture first and falls back to the current culture. Images and streams travel as
 * Base64 text: FromImage saves into a memory stream that FromStream encodes, and ToImage decodes
 * through ToStream.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace IxvoTran
{
  internal sealed class Convert
	{
		private static CultureInfo _culture = CultureInfo.InvariantCulture;
		/// <summary>
		/// The private constructor blocks instances, so the class is used only through its static
		/// members.
		/// </summary>
		private Convert() {}

		public static System.Single ToSingle(string s)
		{
			try
			{
				return System.Single.Parse (s, _culture); 
			}
			catch
			{
				// Reached only when invariant parsing throws. If the current culture also fails,
				// the result is 0 and no exception reaches the caller.
				try
				{
					return System.Single.Parse (s, CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0f;
				}
			}
		}

		public static string FromSingle(Single val)
		{
			return val.ToString(_culture);
		}


		public static System.Double ToDouble(string s)
		{
			try
			{
				return System.Double.Parse (s, _culture); 
			}
			catch
			{
				try
				{
					return System.Double.Parse (s, CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0d;
				}
			}
		}

		public static string FromDouble(Double val)
		{
			return val.ToString(_culture);
		}

		public static System.Int16 ToInt16(string s)
		{
			try
			{
				return System.Int16.Parse(s, _culture);
			}
			catch
			{
				// Unlike the floating-point parsers, a failure here propagates the current-culture
				// exception to the caller.
				return System.Int16.Parse(s, CultureInfo.CurrentCulture);
			}
		}

		public static string FromInt16(Int16 val)
		{
			return val.ToString(_culture);
		}

		public static System.Int32 ToInt32(string s)
		{
			try
			{
				return System.Int32.Parse(s, _culture);
			}
			catch
			{
				return System.Int32.Parse(s, CultureInfo.CurrentCulture);
			}
		}

		public static string FromInt32(Int32 val)
		{
			return val.ToString(_culture);
		}

		public static System.Int64 ToInt64(string s)
		{
			try
			{
				return System.Int64.Parse(s, _culture);
			}
			catch
			{
				return System.Int64.Parse(s, CultureInfo.CurrentCulture);
			}
		}

		public static string FromInt64(Int64 val)
		{
			return val.ToString(_culture);
		}

		public static System.Drawing.Color ToColor(string s)
		{
      // Expects "#AARRGGBB". For example, "#FF0000FF" gives alpha 255, red 0, green 0 and blue
      // 255. Any other length or a missing '#' gives black.
      if (s.Length != 9)
        return Color.Black;

      if (s[0] != '#')
        return Color.Black;      

      int alpha, red, green, blue;
				
			try
			{
        alpha = int.Parse(s.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
        red = int.Parse(s.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
        green = int.Parse(s.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
        blue = int.Parse(s.Substring(7, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			catch
			{
				// Any pair that is not valid hex also gives black.
				return System.Drawing.Color.Black;
			}

      return Color.FromArgb(alpha, red, green, blue);			
		}

		public static string FromColor(System.Drawing.Color val)
		{
      string s = "#";
      // Each channel becomes two uppercase hex digits, in the A, R, G, B order that ToColor reads.
      s += val.A.ToString("X2");
      s += val.R.ToString("X2");
      s += val.G.ToString("X2");
      s += val.B.ToString("X2");
      return s;
		}

		public static Image ToImage(string s)
		{
			return Image.FromStream(ToStream(s));
		}

		public static string FromImage(Image val)
		{
			MemoryStream stream = new MemoryStream ();
			try
			{
				val.Save(stream, val.RawFormat);
			} 
			catch (ArgumentNullException)
			{
				// Used only when saving in the image's own format throws ArgumentNullException.
				val.Save(stream, ImageFormat.Bmp);
			}

			return FromStream(stream);
		}

		public static Stream ToStream(string s)
		{
			return new MemoryStream (
				System.Convert.FromBase64String (s), false);
		}

		public static string FromStream(Stream val)
		{
			Int32 size = (Int32)val.Length;
			byte[] data = new byte [size];

      // Rewinds so everything written earlier is encoded, since FromImage leaves the position at
      // the end.
      val.Seek(0, SeekOrigin.Begin);
			val.Read (data, 0, size);
			
			return System.Convert.ToBase64String (data);
		}

		public static string FromBoolean(System.Boolean val)
		{
			return val.ToString();
		}

		public static System.Boolean ToBoolean(string s)
		{
			try
			{
				return System.Boolean.Parse (s);
			}
			catch
			{
				return false;
			}
		}

		public static System.Object ToEnum(Type type, string value, Boolean caseSensitive)
		{
			// The caseSensitive flag is inverted into Enum.Parse's ignoreCase argument.
			return Enum.Parse(type, value, !caseSensitive);
		}
	}
}
