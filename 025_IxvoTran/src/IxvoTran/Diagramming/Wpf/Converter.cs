using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The string conversions of the XML readers and writers under the name their callers use
	/// (the XML reader, the old deserializers, the element templates); the conversions themselves
	/// are XmlConvert's. Written from its callers.
	/// </summary>
	public static class Converter
	{
		/// <summary>Converts a string to a Boolean.</summary>
		public static bool ToBoolean(string s) { return XmlConvert.ToBoolean(s); }

		/// <summary>Converts a Boolean to a string.</summary>
		public static string FromBoolean(bool val) { return XmlConvert.FromBoolean(val); }

		/// <summary>Converts a string to a single-precision number.</summary>
		public static float ToSingle(string s) { return XmlConvert.ToSingle(s); }

		/// <summary>Converts a number to a string, with single precision.</summary>
		public static string FromSingle(double val) { return XmlConvert.FromSingle((float)val); }

		/// <summary>Converts a string to a double-precision number.</summary>
		public static double ToDouble(string s) { return XmlConvert.ToDouble(s); }

		/// <summary>Converts a number to a string.</summary>
		public static string FromDouble(double val) { return XmlConvert.FromDouble(val); }

		/// <summary>Converts a string to a 16-bit integer.</summary>
		public static short ToInt16(string s) { return XmlConvert.ToInt16(s); }

		/// <summary>Converts a string to an integer.</summary>
		public static int ToInt32(string s) { return XmlConvert.ToInt32(s); }

		/// <summary>Converts a string to an integer, with a value for empty or invalid text.</summary>
		public static int ToInt32(string s, int defaultValue) { return XmlConvert.ToInt32(s, defaultValue); }

		/// <summary>Converts an integer to a string.</summary>
		public static string FromInt32(int val) { return XmlConvert.FromInt32(val); }

		/// <summary>Converts a string to a 64-bit integer.</summary>
		public static long ToInt64(string s) { return XmlConvert.ToInt64(s); }

		/// <summary>Converts a string in the form #AARRGGBB to a color.</summary>
		public static Color ToColor(string s) { return XmlConvert.ToColor(s); }

		/// <summary>Converts a color to a string in the form #AARRGGBB.</summary>
		public static string FromColor(Color val) { return XmlConvert.FromColor(val); }

		/// <summary>Converts a string in the form #AARRGGBB to a solid brush.</summary>
		public static Brush ToBrush(string s) { return new SolidColorBrush(XmlConvert.ToColor(s)); }

		/// <summary>Converts a string to an enumeration value.</summary>
		public static object ToEnum(Type type, string s) { return XmlConvert.ToEnum(type, s); }

		/// <summary>Converts an enumeration value to a string.</summary>
		public static string FromEnum(object val) { return XmlConvert.FromEnum(val); }

		/// <summary>
		/// Converts a string to an image: the base-64 text of the encoded image file (PNG or
		/// any format WPF decodes), as FromImage writes it.
		/// </summary>
		public static ImageSource ToImage(string s)
		{
			if (String.IsNullOrEmpty(s))
				return null;
			return Decode(new MemoryStream(System.Convert.FromBase64String(s), false));
		}

		/// <summary>
		/// Converts a string of the version 4 format (two hex digits per byte of the encoded
		/// image file) to an image.
		/// </summary>
		public static ImageSource ToImageV4(string s)
		{
			if (String.IsNullOrEmpty(s))
				return null;
			return Decode(XmlConvert.ToStreamV4(s));
		}

		/// <summary>
		/// Converts a bitmap to a string: the base-64 text of its PNG encoding.
		/// </summary>
		public static string FromImage(BitmapSource val)
		{
			if (val == null)
				return null;
			PngBitmapEncoder encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(val));
			using (MemoryStream stream = new MemoryStream())
			{
				encoder.Save(stream);
				return System.Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Converts the bitmap an Image element shows to a string; other images give null.
		/// </summary>
		public static string FromImage(Image val)
		{
			return val == null ? null : FromImage(val.Source as BitmapSource);
		}

		private static ImageSource Decode(Stream stream)
		{
			BitmapImage image = new BitmapImage();
			image.BeginInit();
			image.CacheOption = BitmapCacheOption.OnLoad;
			image.StreamSource = stream;
			image.EndInit();
			image.Freeze();
			return image;
		}

		/// <summary>Converts a string to a stream.</summary>
		public static Stream ToStream(string s) { return XmlConvert.ToStream(s); }
	}
}
