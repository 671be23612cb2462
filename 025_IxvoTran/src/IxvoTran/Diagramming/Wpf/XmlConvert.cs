using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Provides variety of methods that convert data types to and from strings.
	/// </summary>
	public static class XmlConvert
	{
		/// <summary>
		/// All From* methods write with this culture-neutral format, so saved files read back the
		/// same whatever the user's regional settings are.
		/// </summary>
		static CultureInfo invariantCulture;
		static Hashtable enumsErrCorr;

		static XmlConvert()
		{
			invariantCulture = new CultureInfo("");

			// Maps old or misspelled enum member names to current names. ToEnum looks here only
			// after the exact name and the prefix-stripped name have both failed.
			enumsErrCorr = new Hashtable();
			
			// Each chained assignment gives both keys the same target. A key may map to itself,
			// which keeps the lookup harmless.
			enumsErrCorr["MirrorHorizontal"] =
			enumsErrCorr["MirrorHV"] =
				"MirrorHorizontal";

			enumsErrCorr["MirrorVertical"] =
			enumsErrCorr["MirrorVH"] =
				"MirrorVertical";
		
			enumsErrCorr["HorizontalMirrorFlipped"] =
			enumsErrCorr["HorizontalMirrorFlip"] =
				"MirrorHorizontal";

			enumsErrCorr["VerticalMirrorFlipped"] =
			enumsErrCorr["VerticalMirrorFlip"] =
				"MirrorVertical";

			enumsErrCorr["BackwardDiagonal"] =
			enumsErrCorr["BckDiagonal"] =
				"BackwardDiagonal";
				
			enumsErrCorr["ForwardDiagonal"] =
			enumsErrCorr["FwdDiagonal"] =
				"ForwardDiagonal";
		}

		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a boolean value.</param>
		/// <returns>A boolean value.</returns>
		public static bool ToBoolean(string s)
		{
			// Any text bool.Parse rejects, null included, yields false instead of throwing.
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
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">Boolean value.</param>
		/// <returns>String representation of the boolean value.</returns>
		public static string FromBoolean(bool val)
		{
			return val.ToString();
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a float number.</param>
		/// <returns>An float value.</returns>
		public static float ToSingle(string s)
		{
			// "auto" in any letter case becomes NaN. This check runs outside the try, so s must
			// not be null.
			if (s.ToLower() == "auto")
				return float.NaN;

			try 
			{
				// The current culture is tried only when invariant parsing throws. Text that fits
				// neither culture yields 0.
				return float.Parse(s, invariantCulture);
			}
			catch 
			{
				try 
				{
					return float.Parse(s, CultureInfo.CurrentCulture);
				} 
				catch 
				{ 
					return 0.0f;
				} 
			}
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">A float value.</param>
		/// <returns>String representation of the float value.</returns>
		public static string FromSingle(float val)
		{
			// NaN is written as "NaN", not "auto", and ToSingle still reads it back as NaN.
			return val.ToString(invariantCulture);
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a double number.</param>
		/// <returns>A double value.</returns>
		public static double ToDouble(string s)
		{
			try 
			{
				// first try invariant culture, as it is the blindness here that we
				// are accounting for, and not the regional settings of the user's system
				return double.Parse(s, invariantCulture);
			}
			catch 
			{
				try 
				{
					return double.Parse(s, CultureInfo.CurrentCulture);
				} 
				catch 
				{ 
					// Failure in both cultures, including null input, yields 0 rather than an
					// exception.
					return 0.0;
				} 
			}
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">A double value.</param>
		/// <returns>String representation of the double value.</returns>
		public static string FromDouble(double val)
		{
			return val.ToString(invariantCulture);
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of an integer.</param>
		/// <returns>An integer value.</returns>
		public static short ToInt16(string s)
		{
			try 
			{
				return short.Parse(s, invariantCulture);
			}  
			catch 
			{ 
				// This fallback is not guarded, so text that fits neither culture throws from
				// here.
				return short.Parse(s, CultureInfo.CurrentCulture);
			} 
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">An integer value.</param>
		/// <returns>String representation of the integer value.</returns>
		public static string FromInt16(short val)
		{
			return val.ToString(invariantCulture);
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a 32-bit integer.</param>
		/// <returns>A 32-bit integer value.</returns>
		public static int ToInt32(string s)
		{
			try 
			{
				return int.Parse(s, invariantCulture);
			}  
			catch 
			{ 
				return int.Parse(s, CultureInfo.CurrentCulture);
			} 
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a 32-bit integer.</param>
		/// <param name="defaultValue">Value to return if parsing fails.</param>
		/// <returns>A 32-bit integer value.</returns>
		public static int ToInt32(string s, int defaultValue)
		{
			// Null or empty input returns the default without attempting to parse.
			if (s == null || s.Length == 0)
				return defaultValue;
			try 
			{
				return int.Parse(s, invariantCulture);
			}  
			catch 
			{ 
				try 
				{
					return int.Parse(s, CultureInfo.CurrentCulture);
				} 
				catch
				{
					return defaultValue;
				}
			} 
		}

		
		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">An integer value.</param>
		/// <returns>String representation of the integer value.</returns>
		public static string FromInt32(int val)
		{
			return val.ToString(invariantCulture);
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a 64-bit integer.</param>
		/// <returns>A 64-bit integer value.</returns>
		public static long ToInt64(string s)
		{
			try 
			{
				return long.Parse(s, invariantCulture);
			}  
			catch 
			{ 
				return long.Parse(s, CultureInfo.CurrentCulture);
			} 
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">An integer value.</param>
		/// <returns>String representation of the integer value.</returns>
		public static string FromInt64(long val)
		{
			return val.ToString(invariantCulture);
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a color.</param>
		/// <returns>A struct Color value.</returns>
		public static Color ToColor(string s)
		{
			// Only the exact "#AARRGGBB" form is accepted. Other lengths, including "#RRGGBB",
			// give opaque black. For example, "#80FF0000" gives A=128, R=255, G=0, B=0.
			if (s.Length != 9)
				return Colors.Black;

			if (s[0] != '#')
				return Colors.Black;

			int a, r, g, b;
			try
			{
				// Two hex digits per channel keep each value within 0-255.
				a = Int32.Parse(s.Substring(1,2), NumberStyles.AllowHexSpecifier);
				r = Int32.Parse(s.Substring(3,2), NumberStyles.AllowHexSpecifier);
				g = Int32.Parse(s.Substring(5,2), NumberStyles.AllowHexSpecifier);
				b = Int32.Parse(s.Substring(7,2), NumberStyles.AllowHexSpecifier);
			}
			catch
			{
				return Colors.Black;
			}

			return DrawingHelpers.ColorFromArgbInts(a,r,g,b);
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">Color value.</param>
		/// <returns>String representation of the color.</returns>
		public static string FromColor(Color val)
		{
			// Uppercase two-digit fields always produce 9 characters, the length ToColor requires.
			return "#" + 
				val.A.ToString("X2") + 
				val.R.ToString("X2") + 
				val.G.ToString("X2") + 
				val.B.ToString("X2");
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of an image.</param>
		/// <returns>An Image value.</returns>
		public static Image ImageFromString(string s)
		{
			int length = s.Length/2;
			byte[] pixels = new byte[length];
			
			for (int i = 0; i < length; i++)
			{
				string pixel = s.Substring(i*2, 2);
				pixels[i] = Byte.Parse(pixel, NumberStyles.HexNumber);
			}

			throw new InvalidOperationException("Not implemented");
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of an image.</param>
		/// <returns>An image value.</returns>
		public static Image ToImageV4(string s)
		{
            throw new InvalidOperationException("Not supported.");
        }


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">A image value.</param>
		/// <returns>String representation of the image.</returns>
		public static string FromImageV4(Image val)
		{
			throw new InvalidOperationException("Not supported.");
		}


        /// <summary>
        /// Converts a string representation to a value.
        /// </summary>
        /// <param name="s">String representation of an image.</param>
        /// <returns>An image value.</returns>
        public static Image ToImage(string s)
        {
            throw new InvalidOperationException("Not supported.");
        }


        /// <summary>
        /// Converts value to string representation.
        /// </summary>
        /// <param name="val">A image value.</param>
        /// <returns>String representation of the image.</returns>
        public static string FromImage(Image val)
        {
            throw new InvalidOperationException("Not supported.");
        }


        /// <summary>
        /// Converts a string representation to a value.
        /// </summary>
        /// <param name="s">String representation of an image.</param>
        /// <returns>A memory stream value.</returns>
        public static Stream ToStreamV4(string s)
		{
			// Two hex digits per byte, so "0AFF" gives {0x0A, 0xFF}. A trailing odd character is
			// ignored.
			int length = s.Length/2;
			byte[] pixels = new byte[length];
			
			for (int i = 0; i < length; i++)
			{
				string pixel = s.Substring(i*2, 2);
				pixels[i] = Byte.Parse(pixel, NumberStyles.HexNumber);
			}

			return new MemoryStream(pixels);
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">A memory stream value.</param>
		/// <returns>String representation of the image.</returns>
		public static string FromStreamV4(MemoryStream val)
		{
			// ToArray copies exactly the bytes the stream holds, so the loop stops at Length.
			int length = (int)val.Length;
			byte[] pixels = val.ToArray();

			System.Text.StringBuilder sb = new System.Text.StringBuilder(2 * length + 1);
			for (uint i = 0; i < length; i++)
			{
                sb.AppendFormat("{0:X2}", pixels[i]);
			}
			return sb.ToString();
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="s">String representation of a memory stream.</param>
		/// <returns>A stream value.</returns>
		public static Stream ToStream(string s)
		{
			// The stream is read-only and wraps the decoded bytes.
			return new MemoryStream(Convert.FromBase64String(s), false);
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">A memory stream value.</param>
		/// <returns>String representation of the stream.</returns>
		public static string FromStream(Stream val)
		{
			int length = (int) val.Length;  
			byte[] pixels = new byte[length];
			// Rewinding makes the whole content get encoded whatever the current position. The
			// stream must support Seek and Length.
			val.Seek(0, SeekOrigin.Begin);
			val.Read(pixels, 0, length);
			return Convert.ToBase64String(pixels);
		}


		/// <summary>
		/// Converts value to string representation.
		/// </summary>
		/// <param name="val">An enumeration.</param>
		/// <returns>String representation of the enum.</returns>
		public static string FromEnum(object val)
		{
			return val.ToString();
		}


		/// <summary>
		/// Converts a string representation to a value.
		/// </summary>
		/// <param name="type">An enumeration.</param>
		/// <param name="s">String representation of the enum.</param>
		/// <returns>An enum value or null.</returns>
		public static object ToEnum(Type type, string s)
		{
			try
			{
				// The exact member name is tried first, with case significant.
				return Enum.Parse(type, s, false);
			}
			catch
			{
				// try an integer conversion - happens if an enum has been renamed
				try
				{
					// The cast to int assumes an int-based enum. Any exception here is swallowed
					// and the name search continues.
					int val = ToInt32(s);

					foreach (int en in Enum.GetValues(type))
						if (en == val)
							return Enum.Parse(type, Enum.GetName(type, val), false);						
				}
				catch
				{
				}          

				// The enum was probably serialized with a different
				// prefix before its name, so search for the
				// enum's name starting at the first capital letter.
				int offset = 0;
				// Drops any lowercase prefix. For example, "afMirrorHV" becomes "MirrorHV", which
				// the correction table then turns into "MirrorHorizontal". With no capital letter
				// present, the whole string is kept.
				for(int i=0; i<s.Length; i++)
				{
					if(s[i]>='A' && s[i]<='Z')
					{
						offset = i;
						break;
					}
				}

				string shortName = s.Substring(offset);

				if (Enum.IsDefined(type, shortName))
					return Enum.Parse(type, shortName, false);

				// try an error correction
				if (enumsErrCorr.Contains(shortName))
					shortName = enumsErrCorr[shortName] as string;

				// A corrected name must still be a member of this type, since one table serves
				// every enum.
				if (Enum.IsDefined(type, shortName))
					return Enum.Parse(type, shortName, false);
			}
			// Callers must handle null when no form of the text matches.
			return null;
		}


		/// <summary>
		/// Converts a Point xml element to a Point value.
		/// </summary>
		/// <param name="point">A Point xml element to convert.</param>
		/// <returns>A Point struct corresponding to the passed point element.</returns>
		public static Point FromXmlElement(XmlElement point)
		{
			// GetAttribute returns an empty string for a missing attribute, so a missing or
			// unparsable X or Y becomes 0.
			return new Point(
				ToDouble(point.GetAttribute("X")), 
				ToDouble(point.GetAttribute("Y")));
		}
	}
}
