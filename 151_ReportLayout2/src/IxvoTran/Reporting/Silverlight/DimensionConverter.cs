using System.ComponentModel;
using System.Globalization;
using System;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// During design-time editing, converts between dimensions in
	/// string and numeric representation and vice versa.
	/// </summary>
	internal class DimensionConverter : TypeConverter
	{
		/// <summary>
		/// Digits mark the end of the numeric part; the text after the last digit is taken as the
		/// unit suffix.
		/// </summary>
		private static char[] numbers = new char[] {
			'0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

		/// <summary>
		/// Checks if this converter can convert from specified type.
		/// </summary>
		/// <param name="context"> An object that
		/// provides a format context. </param>
		/// <param name="sourceType">The Type from which to convert. </param>
		/// <returns> <b>True</b> if this converter can convert from the
		/// provided type, <b>false</b> if not. </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Checks if this converter can convert to specified type.
		/// </summary>
		/// <param name="context"> An object that
		/// provides a format context. </param>
		/// <param name="destinationType">The Type to which to convert. </param>
		/// <returns> <b>True</b> if this converter can convert to the
		/// provided type, <b>false</b> if not. </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts from localized string to dimension.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string str = value as string;
			if (str == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			str = str.Trim();
			if (str.Length == 0) return null;
			if (culture == null) culture = CultureInfo.InvariantCulture;

			// The first character of the culture's list separator splits the width from the
			// height.
			char sep = culture.TextInfo.ListSeparator[0];
			string[] tokens = str.Split(sep);
			double[] values = new double[tokens.Length];
			MeasureUnit[] units = new MeasureUnit[tokens.Length];
			for (int i = 0; i < values.Length; ++i)
			{
				string tok = tokens[i].Trim();
				// For "10mm" the last digit is at index 1, giving value "10" and unit "mm". With
				// no digit the index is -1 and the whole token becomes the unit.
				int unitPos = tok.LastIndexOfAny(numbers);
				string unitTok = "";
				// A token ending in a digit has no suffix, so its unit is Document.
				if (unitPos != tok.Length - 1)
				{
					unitTok = tok.Substring(unitPos + 1).Trim();
					tok = tok.Substring(0, unitPos + 1).Trim();
				}

				// The same culture as the separator decides the decimal mark, so separator and
				// decimal mark must differ in that culture.
				values[i] = Convert.ToDouble(tok, culture);
				units[i] = ParseMeasureUnit(unitTok);
			}

			// Checked only after parsing, so an unparsable number throws a format error first.
			if (values.Length != 2 && units.Length != 2)
			{
				throw new ArgumentException("Location and LocationUnit properties must be empty " +
					"or each containing 2 comma separated tokens");
			}

			return new Dimension(values[0], units[0], values[1], units[1]);
		}

		/// <summary>
		/// Converts from dimension to localized string.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (value is Dimension)
			{
				if (destinationType == typeof(string))
				{
					Dimension loc = (Dimension)value;
					if (culture == null) culture = CultureInfo.InvariantCulture;
					// The space after the separator only affects appearance, because ConvertFrom
					// trims each token.
					string sep = culture.TextInfo.ListSeparator + " ";
					string[] tokens = new string[2];
					int curr = 0;
					// Width comes first and height second; ConvertFrom relies on the same order.
					tokens[curr++] = string.Format("{0} {1}",
						Convert.ToString(loc.Width, culture),
						GetMeasureUnitAbbrev(context != null ? context.Container : null, loc.WidthUnit));
					tokens[curr++] = string.Format("{0} {1}",
						Convert.ToString(loc.Height, culture),
						GetMeasureUnitAbbrev(context != null ? context.Container : null, loc.HeightUnit));
					return string.Join(sep, tokens);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

		private static string GetMeasureUnitAbbrev(IContainer container, MeasureUnit unit)
		{
			switch (unit)
			{
				case MeasureUnit.Inch:
					return "in";
				case MeasureUnit.Millimeter:
					return "mm";
				case MeasureUnit.Point:
					return "pt";
				case MeasureUnit.Document:
					return "";
				case MeasureUnit.Percent:
					return "%";
				case MeasureUnit.PercentRemainder:
					return "%r";
				case MeasureUnit.WpfPoint:
					return "px";
			}

			return "";
		}

		private static MeasureUnit ParseMeasureUnit(string unit)
		{
			switch (unit)
			{
				case "in":
					return MeasureUnit.Inch;
				case "mm":
					return MeasureUnit.Millimeter;
				case "pt":
					return MeasureUnit.Point;
				case "":
					return MeasureUnit.Document;
				case "%":
					return MeasureUnit.Percent;
				case "%r":
					return MeasureUnit.PercentRemainder;
			}

			// Unrecognised suffixes map to WpfPoint without raising an error; matching is
			// case-sensitive.
			return MeasureUnit.WpfPoint;
		}
	}
}
