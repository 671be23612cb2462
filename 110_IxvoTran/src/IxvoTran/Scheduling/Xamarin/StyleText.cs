#if XAMARIN
using System;
using System.ComponentModel;
using System.Globalization;
using IxvoTran.Drawing;
using Color = Xamarin.Forms.Color;
using Font = Xamarin.Forms.Font;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// The Xamarin.Forms forms of the members that Style calls on its GDI+ colors, fonts and
	/// brushes: the unset color, and the text forms that its definition string (Clone, Equals)
	/// is made of.
	/// </summary>
	internal static class StyleText
	{
		extension(Color)
		{
			/// <summary>
			/// The unset color: the Xamarin.Forms flavour marks it by Colors.Empty.
			/// </summary>
			public static Color Empty => Colors.Empty;
		}

		extension(Brush)
		{
			/// <summary>
			/// The text form of a brush, its type name, a colon and its data, as the GDI+
			/// brushes write it; null gives an empty string.
			/// </summary>
			public static string Serialize(Brush brush)
			{
				if (brush == null)
					return string.Empty;
				if (brush is SolidBrush solid)
					return "SolidBrush:" + solid.Color.ToHex();
				LinearGradientBrush linear = (LinearGradientBrush)brush;
				return "LinearGradientBrush:" + linear.Colors[0].ToHex() + " " +
					linear.Colors[linear.Colors.Length - 1].ToHex() + " " + Convert.FromDouble(linear.Angle);
			}

			/// <summary>
			/// Makes a brush from its text form; an empty text gives null.
			/// </summary>
			public static Brush Deserialize(string representation)
			{
				if (string.IsNullOrEmpty(representation))
					return null;

				int colon = representation.IndexOf(':');
				string[] data = representation.Substring(colon + 1).Split(' ');
				if (representation.StartsWith("SolidBrush:"))
					return new SolidBrush(Color.FromHex(data[0]));
				return new LinearGradientBrush(Color.FromHex(data[0]), Color.FromHex(data[1]), Convert.ToDouble(data[2]));
			}
		}
	}

	/// <summary>
	/// Converts a Xamarin.Forms color to and from its "#AARRGGBB" text.
	/// </summary>
	internal sealed class StyleColorConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return ((Color)value).ToHex();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			return Color.FromHex((string)value);
		}
	}

	/// <summary>
	/// Converts a Xamarin.Forms font to and from its "family, size, attributes" text.
	/// </summary>
	internal sealed class StyleFontConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			Font font = (Font)value;
			return string.Join(", ", font.FontFamily, font.FontSize.ToString(culture), font.FontAttributes);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// The system font has no family name: it is written as an empty segment.
			string[] parts = ((string)value).Split(',');
			string family = parts[0].Trim();
			Font font = Font.OfSize(family.Length == 0 ? null : family, double.Parse(parts[1], culture));
			return font.WithAttributes((Xamarin.Forms.FontAttributes)Enum.Parse(typeof(Xamarin.Forms.FontAttributes), parts[2]));
		}
	}
}
#endif
