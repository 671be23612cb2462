using System;

namespace IxvoTran.DataViews.Wpf
{
	/// <summary>
	/// Contains static methods for converting string values to primitive data types.
	/// </summary>
	public sealed class Converter
	{
		/// <summary>
		/// The private constructor keeps this class static-only, so no instances can be created.
		/// </summary>
		private Converter()
		{
		}

		#region Convert string

		/// <summary>
		/// Converts a string to bool.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid bool value, its value is returned.
		/// False is returned otherwise.</returns>
		public static bool ToBoolean(string s)
		{
			// bool.Parse accepts only "True" or "False", ignoring case and surrounding whitespace.
			// Null or any other text, including "1", returns false rather than throwing.
			try
			{
				return bool.Parse(s);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Parsing and formatting share this culture, so values written by the From methods read
		/// back the same whatever the user's locale.
		/// </summary>
		static System.Globalization.CultureInfo invariantCulture =
			System.Globalization.CultureInfo.InvariantCulture;

		/// <summary>
		/// Converts a string to decimal.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid decimal value, its value is returned.
		/// 0 is returned otherwise.</returns>
		public static decimal ToDecimal(string s)
		{
			// The invariant culture is tried first so that text written by FromDecimal reads back
			// exactly. The current culture is used only for text the invariant culture rejects. If
			// both fail, the result is zero.
			try
			{
				return decimal.Parse(s, invariantCulture);
			}
			catch
			{
				try
				{
					return decimal.Parse(s,
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return decimal.Zero;
				}
			}
		}

		/// <summary>
		/// Converts a string to float.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid float value, its value is returned.
		/// 0 is returned otherwise.</returns>
		public static float ToSingle(string s)
		{
			// Null input throws here, before any try block. A match against the table string,
			// ignoring case, gives NaN without parsing.
			if (s.ToLower() == StringDecoder.GetString(29802))
				return float.NaN;

			try
			{
				return float.Parse(s, invariantCulture);
			}
			catch
			{
				try
				{
					return float.Parse(s,
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0;
				}
			}
		}

		/// <summary> 
		/// Converts a string to double.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid double value, its value is returned.
		/// 0 is returned otherwise.</returns>
		public static double ToDouble(string s)
		{
			// Same order as ToDecimal: invariant first, then current culture, then 0.
			try
			{
				return double.Parse(s, invariantCulture);
			}
			catch
			{
				try
				{
					return double.Parse(s,
						System.Globalization.CultureInfo.CurrentCulture);
				}
				catch
				{
					return 0;
				}
			}
		}


		/// <summary>
		/// Converts a string to byte.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid byte value, its value is returned.
		/// An exception is thrown otherwise.</returns>
		public static byte ToByte(string s)
		{
			// Unlike the floating-point methods, there is no default here. If both cultures fail,
			// the second exception reaches the caller. That is FormatException for bad text,
			// OverflowException for out-of-range values such as "256", or ArgumentNullException
			// for null.
			try
			{
				return byte.Parse(s, invariantCulture);
			}
			catch
			{
				return byte.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary> 
		/// Converts a string to sbyte.  
		/// </summary>   
		/// <param name="s">String value to convert.</param>   
		/// <returns> When string is a valid sbyte value, its value is returned.
		/// An exception is thrown otherwise.</returns>
		public static sbyte ToSByte(string s)
		{
			try
			{
				return sbyte.Parse(s, invariantCulture);
			}
			catch
			{
				return sbyte.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Converts a string to ushort.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid ushort value, its value is returned.
		/// An exception is thrown otherwise.</returns>
		public static ushort ToUint16(string s)
		{
			try
			{
				return ushort.Parse(s, invariantCulture);
			}
			catch
			{
				return ushort.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Converts a string to uint.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid uint value, its value is returned.
		/// An exception is thrown otherwise.</returns>
		public static uint ToUint32(string s)
		{
			try
			{
				return uint.Parse(s, invariantCulture);
			}
			catch
			{
				return uint.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		/// <summary>
		/// Converts a string to ulong.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid ulong value, its value is returned.
		/// An exception is thrown otherwise.</returns>
		public static ulong ToUint64(string s)
		{
			try
			{
				return ulong.Parse(s, invariantCulture);
			}
			catch
			{
				return ulong.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}
		/// <summary>
		/// Converts a string to char.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid char value, its value is returned.
		/// 'A' is returned otherwise.</returns>
		public static char ToChar(string s)
		{
			// Null throws. Empty text gives 'A'. Longer text keeps only its first character, so
			// "xyz" gives 'x'.
			if (s.Length > 0)
				return s[0];
			else
				return 'A';
		}

		/// <summary> 
		/// Converts a string to short.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid short value, its value is returned. 
		/// An exception is thrown otherwise.</returns>
		public static short ToInt16(string s)
		{
			try
			{
				return short.Parse(s, invariantCulture);
			}
			catch
			{
				return short.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Converts a string to int.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid int value, its value is returned. 
		/// An exception is thrown otherwise.</returns>
		public static int ToInt32(string s)
		{
			try
			{
				return int.Parse(s, invariantCulture);
			}
			catch
			{
				return int.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Converts a string to int.
		/// </summary>
		/// <param name="s"> String value to convert.</param>
		/// <param name="defaultValue"> Default value if convert is unseccessful.</param>
		/// <returns>When string is a valid int value, its value is returned. 
		/// The default value is returned otherwise.</returns>
		public static int ToInt32(string s, int defaultValue)
		{
			// Null or empty text returns the default before any parse, so this overload never
			// throws for it, unlike ToInt32(string).
			if (s == null || s.Length == 0)
			{
				return defaultValue;
			}
			else
			{
				try
				{
					return int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
				}
				catch
				{
					try
					{
						return int.Parse(s, System.Globalization.CultureInfo.CurrentCulture);
					}
					catch
					{
						return defaultValue;
					}
				}
			}
		}

		/// <summary>
		/// Converts a string to long.
		/// </summary>
		/// <param name="s">String value to convert.</param>
		/// <returns>When string is a valid long value, its value is returned. 
		/// An exception is thrown otherwise.</returns>
		public static long ToInt64(string s)
		{
			try
			{
				return long.Parse(s, invariantCulture);
			}
			catch
			{
				return long.Parse(s,
					System.Globalization.CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Converts a string to color.
		/// </summary>
		/// <param name="s"> String value to convert. 
		/// String should be in format: #AARRGGBB(ex: #8800FF00)</param>
		/// <returns>Color structure created from the string specified.</returns>
		public static System.Windows.Media.Color ToColor(string s)
		{
			// Only the full "#AARRGGBB" form is accepted. Shorter forms such as "#RRGGBB" get
			// Black, and null throws.
			if (s.Length != 9)
				return System.Windows.Media.Colors.Black;

			if (s[0] != '#')
				return System.Windows.Media.Colors.Black;

			int a, r, g, b;
			try
			{
				// Each two-digit hex pair lies in 0..255, so the byte casts below lose nothing.
				// For example, "#8800FF00" gives A=136, R=0, G=255, B=0.
				a = Int32.Parse(s.Substring(1, 2),
					System.Globalization.NumberStyles.AllowHexSpecifier);
				r = Int32.Parse(s.Substring(3, 2),
					System.Globalization.NumberStyles.AllowHexSpecifier);
				g = Int32.Parse(s.Substring(5, 2),
					System.Globalization.NumberStyles.AllowHexSpecifier);
				b = Int32.Parse(s.Substring(7, 2),
					System.Globalization.NumberStyles.AllowHexSpecifier);
			}
			catch
			{
				return System.Windows.Media.Colors.Black;
			}

			// All-zero input yields the default Color, whose channels are also all zero.
			if (a == 0 && r == 0 && g == 0 && b == 0)
				return new System.Windows.Media.Color();

			return System.Windows.Media.Color.FromArgb(
				(byte)a, (byte)r, (byte)g, (byte)b);
		}


		/// <summary>
		/// Converts a string to an image.
		/// </summary>
		/// <param name="s"> String value to convert. String should contain
		/// base 64 formated data containing an image.</param>
		/// <returns>Image structure created from the string specified.</returns>
		public static System.Windows.Media.ImageSource ToImage(string s)
		{
			// Invalid base 64 throws FormatException here, outside the try, so it reaches the
			// caller.
			byte[] buffer = System.Convert.FromBase64String(s);

			try
			{
				// With the OnLoad cache option, EndInit reads the whole file, which allows the
				// temporary file to be deleted straight after.
				string tempPath = System.IO.Path.GetTempFileName();
				try
				{
					System.IO.FileStream sw = new System.IO.FileStream(tempPath,
						System.IO.FileMode.Create);
					try
					{
						sw.Write(buffer, 0, buffer.Length);
					}
					finally
					{
						sw.Close();
					}

					System.Windows.Media.Imaging.BitmapImage ret =
						new System.Windows.Media.Imaging.BitmapImage();
					ret.BeginInit();
					ret.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
					ret.UriSource = new Uri(tempPath);
					ret.EndInit();

					return ret;
				}
				finally
				{
					System.IO.File.Delete(tempPath);
				}
			}
			catch (Exception)
			{
				// The fallback decodes from memory and keeps only the first frame of a multi-frame
				// image.
				System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer, false);
				return System.Windows.Media.Imaging.BitmapDecoder.Create(ms,
					System.Windows.Media.Imaging.BitmapCreateOptions.None,
					System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
			}
		}

		/// <summary>
		/// Converts a string to an image.
		/// </summary>
		/// <param name="s"> Stream where the image is stored.</param>
		/// <returns>ImageSource structure created from the stream.</returns>
		public static System.Windows.Media.ImageSource ToImage(System.IO.Stream s)
		{
			long start = (s != null && s.CanSeek) ? s.Position : -1;
			try
			{
				System.Windows.Media.Imaging.BitmapImage ret =
					new System.Windows.Media.Imaging.BitmapImage();
				ret.BeginInit();
				ret.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
				// With OnLoad, the whole stream is read during EndInit, so the returned image does
				// not depend on the stream afterwards.
				ret.StreamSource = s;
				ret.EndInit();

				return ret;
			}
			catch (Exception)
			{
				// The fallback reads the same stream again from its position on entry, when the
				// stream can seek.
				if (start >= 0)
					s.Position = start;
				return System.Windows.Media.Imaging.BitmapDecoder.Create(s,
					System.Windows.Media.Imaging.BitmapCreateOptions.None,
					System.Windows.Media.Imaging.BitmapCacheOption.Default).Frames[0];
			}
		}
		#endregion

		#region Convert to string

		/// <summary>
		/// Converts a bool to string.
		/// </summary>
		/// <param name="val"> bool value to convert.</param>
		/// <returns>String created from the bool specified.</returns>
		public static string FromBoolean(bool val)
		{
			// The output "True" or "False" is exactly what ToBoolean reads back.
			return val.ToString();
		}

		/// <summary>
		/// Converts decimal to string.
		/// </summary>
		/// <param name="val"> Decimal value to convert.</param>
		/// <returns>String created from the decimal specified.</returns>
		public static string FromDecimal(decimal val)
		{
			// Invariant formatting here pairs with the invariant-first parse in ToDecimal.
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts single to string.
		/// </summary>
		/// <param name="val"> Float value to convert.</param>
		/// <returns>String created from the float specified.</returns>
		public static string FromSingle(float val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts double to string.
		/// </summary>
		/// <param name="val"> Double value to convert.</param>
		/// <returns>String created from the double specified.</returns>
		public static string FromDouble(double val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts byte to string.
		/// </summary>
		/// <param name="val"> Byte value to convert.</param>
		/// <returns>String created from the byte specified.</returns>
		public static string FromByte(byte val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts sbyte to string.
		/// </summary>
		/// <param name="val"> SByte value to convert.</param>
		/// <returns>String created from the sbyte specified.</returns>
		public static string FromSByte(sbyte val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts ushort to string.
		/// </summary>
		/// <param name="val"> Ushort value to convert.</param>
		/// <returns>String created from the ushort specified.</returns>
		public static string FromUInt16(ushort val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts uint to string.
		/// </summary>
		/// <param name="val"> Uint value to convert.</param>
		/// <returns>String created from the uint specified.</returns>
		public static string FromUInt32(uint val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts ulong to string.
		/// </summary>
		/// <param name="val"> Ulong value to convert.</param>
		/// <returns>String created from the ulong specified.</returns>
		public static string FromUInt64(ulong val)
		{
			return val.ToString(invariantCulture);
		}
		/// <summary>
		/// Converts char to string.
		/// </summary>
		/// <param name="val"> Char value to convert.</param>
		/// <returns>String created from the char specified.</returns>
		public static string FromChar(char val)
		{
			// The culture argument makes no difference for a single character.
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts short to string.
		/// </summary>
		/// <param name="val"> Short value to convert.</param>
		/// <returns>String created from the short specified.</returns>
		public static string FromInt16(short val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts int to string.
		/// </summary>
		/// <param name="val"> Int value to convert.</param>
		/// <returns>String created from the int specified.</returns>
		public static string FromInt32(int val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts long to string.
		/// </summary>
		/// <param name="val"> Long value to convert.</param>
		/// <returns>String created from the long specified.</returns>
		public static string FromInt64(long val)
		{
			return val.ToString(invariantCulture);
		}

		/// <summary>
		/// Converts color to string.
		/// </summary>
		/// <param name="val"> Color value to convert.</param>
		/// <returns>String created from the color specified.</returns>
		public static string FromColor(System.Windows.Media.Color val)
		{
			return StringDecoder.GetString(29814) + val.A.ToString(StringDecoder.GetString(29812)) + val.R.ToString(StringDecoder.GetString(29812)) + val.G.ToString(StringDecoder.GetString(29812)) + val.B.ToString(StringDecoder.GetString(29812));
		}

		/// <summary>
		/// Converts color to string.
		/// </summary>
		/// <param name="val"> Color value to convert.</param>
		/// <returns>String created from the color specified.</returns>
		public static string FromColor2(System.Windows.Media.Color val)
		{
			return StringDecoder.GetString(29809) + val.R.ToString(StringDecoder.GetString(29823)) + val.G.ToString(StringDecoder.GetString(29823)) + val.B.ToString(StringDecoder.GetString(29823));
		}

		/// <summary>
		/// Converts color to string.
		/// </summary>
		/// <param name="val"> Color value to convert.</param>
		/// <returns>String created from the color specified.</returns>
		public static string FromColor3(System.Windows.Media.Color val)
		{
			return val.A.ToString(StringDecoder.GetString(29820)) + val.R.ToString(StringDecoder.GetString(29820)) + val.G.ToString(StringDecoder.GetString(29820)) + val.B.ToString(StringDecoder.GetString(29820));
		}

		/// <summary>
		/// Converts color to string.
		/// </summary>
		/// <param name="val"> Color value to convert.</param>
		/// <returns>String created from the color specified.</returns>
		public static string FromColor4(System.Windows.Media.Color val)
		{
			return val.R.ToString(StringDecoder.GetString(29817)) + val.G.ToString(StringDecoder.GetString(29817)) + val.B.ToString(StringDecoder.GetString(29817));
		}

		/// <summary>
		/// Converts image to string.
		/// </summary>
		/// <param name="val"> Image value to convert.</param>
		/// <returns>String created from the image specified.</returns>
		public static string FromImage(System.Windows.Media.Imaging.BitmapSource val)
		{
			// PNG encoding is lossless, so the pixels survive a round trip through ToImage.
			System.IO.MemoryStream imageStream = new System.IO.MemoryStream();
			System.Windows.Media.Imaging.BitmapFrame frame =
				System.Windows.Media.Imaging.BitmapFrame.Create(val);

			System.Windows.Media.Imaging.PngBitmapEncoder encoder =
				new System.Windows.Media.Imaging.PngBitmapEncoder();
			encoder.Frames.Add(frame);

			encoder.Save(imageStream);

			return System.Convert.ToBase64String(imageStream.ToArray());
		}

		/// <summary>
		/// Converts string to stream
		/// </summary>
		/// <param name="s"> String value to convert. </param>
		/// <returns>Stream created from the specified string.</returns> 
		public static System.IO.Stream ToStreamV4(string s)
		{
			// Each byte takes two hex characters, so "0AFF" gives {0x0A, 0xFF}. A trailing odd
			// character is ignored, and a non-hex pair throws.
			int n = s.Length / 2;
			byte[] data = new byte[n];
			for (int i = 0; i < n; ++i)
			{
				string substring = s.Substring(i * 2, 2);
				data[i] = byte.Parse(substring,
					System.Globalization.NumberStyles.HexNumber);
			}
			return new System.IO.MemoryStream(data);
		}

		/// <summary>
		/// Converts stream to string
		/// </summary>
		/// <param name="val"> MemoryStream value to convert.</param>
		/// <returns>String created from the specified stream.</returns>
		public static string FromStreamV4(System.IO.MemoryStream val)
		{
			// Only the stream's Length bytes are written, not any spare buffer capacity. The cast
			// assumes the length fits in an int.
			int length = (int)val.Length;
			byte[] data = val.ToArray();
			System.Text.StringBuilder builder =
				new System.Text.StringBuilder(2 * length + 1);
			// The builder is sized up front for two characters per byte.
			for (uint i = 0; i < length; ++i)
				builder.AppendFormat(StringDecoder.GetString(29702), data[i]);
			return builder.ToString();
		}

		/// <summary>
		/// Converts string to stream
		/// </summary>
		/// <param name="s"> String value to convert. </param>
		/// <returns>Created stream from the string specified.</returns> 
		public static System.IO.Stream ToStream(string s)
		{
			// The stream is read-only, so writes to it throw.
			return new System.IO.MemoryStream(
				System.Convert.FromBase64String(s), false);
		}

		/// <summary>
		/// Converts stream to string
		/// </summary>
		/// <param name="val"> Stream value to convert.</param>
		/// <returns>String created from the specified stream.</returns>
		public static string FromStream(System.IO.Stream val)
		{
			int length = (int)val.Length;
			byte[] data = new byte[length];
			// The stream is rewound so its whole content is encoded whatever its current position.
			// This requires a seekable stream.
			val.Seek(0, System.IO.SeekOrigin.Begin);
			val.Read(data, 0, length);
			return System.Convert.ToBase64String(data);
		}

		/// <summary>
		/// Converts enum to string.
		/// </summary>
		/// <param name="val"> Enum value to convert.</param>
		/// <returns>String created from the specified enum value.</returns>
		public static string FromEnum(object val)
		{
			return val.ToString();
		}

		/// <summary>
		/// Converts a string to an enum value.
		/// </summary>
		/// <param name="type"> Type of the enum to be converted.</param>
		/// <param name="s"> String value to convert.</param>
		/// <returns>Enum value.</returns>
		public static object ToEnum(Type type, string s)
		{
			try
			{
				// The name match is case-sensitive. Null input throws here and is caught, after
				// which the fallbacks below also throw for null.
				return Enum.Parse(type, s, false);
			}
			catch
			{
				try
				{
					// Numeric text maps to a value only if that value is defined. Iterating as int
					// needs an int-based enum; any other base type throws, and the catch skips to
					// the next fallback.
					int val = ToInt32(s);
					foreach (int current in Enum.GetValues(type))
						if (current == val)
							return Enum.Parse(type,
								Enum.GetName(type, val), false);
				}
				catch
				{
				}
				// Characters before the first uppercase letter are dropped, so "xxRed" is tried as
				// "Red". With no uppercase letter, pos stays 0 and the whole text is tried.
				int pos = 0;
				for (int i = 0; i < s.Length; i++)
				{
					if (s[i] >= 'A' && s[i] <= 'Z')
					{
						pos = i;
						break;
					}
				}
				string str = s.Substring(pos);
				if (Enum.IsDefined(type, str))
					return Enum.Parse(type, str, false);

				// Null is returned when no fallback finds a defined member.
				return null;
			}
		}
		#endregion
	}
}
