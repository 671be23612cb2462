using System.ComponentModel;
using System.Globalization;
using System;
using System.Windows;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// During design-time editing, converts between locations in
	/// string and numeric representation and vice versa.
	/// </summary>
	internal class LocationConverter : TypeConverter
	{
		/// <summary>
		/// Used to find where the numeric part of a token ends; anything after the last digit is
		/// read as the unit suffix.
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
		/// Converts from localized string to location.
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

			// Only the first character of the list separator is used, so a multi-character
			// separator splits on its first character alone.
			char sep = culture.TextInfo.ListSeparator[0];
			string[] tokens = str.Split(sep);
			double[] values = new double[tokens.Length];
			MeasureUnit[] units = new MeasureUnit[tokens.Length];
			for (int i = 0; i < values.Length; ++i)
			{
				string tok = tokens[i].Trim();
				// For "2.5 in" the last digit is at index 2, so the value is "2.5" and the unit is
				// "in". A token with no digit gives -1, so the whole token becomes the unit and
				// the value is empty.
				int unitPos = tok.LastIndexOfAny(numbers);
				string unitTok = "";
				// When the token ends in a digit there is no suffix and the unit stays empty,
				// which parses as Document.
				if (unitPos != tok.Length - 1)
				{
					unitTok = tok.Substring(unitPos + 1).Trim();
					tok = tok.Substring(0, unitPos + 1).Trim();
				}

				// Parsed with the same culture that chose the separator, so "2,5" is read
				// correctly where the comma is the decimal mark and the list separator differs.
				values[i] = Convert.ToDouble(tok, culture);
				units[i] = ParseMeasureUnit(unitTok);
			}

			if (values.Length != 2 && units.Length != 2)
			{
				throw new ArgumentException("Location and LocationUnit properties must be empty "
					+ "or each containing 2 comma separated tokens");
			}

			return new Location(values[0], units[0], values[1], units[1]);
		}

		/// <summary>
		/// Converts from location to localized string.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}

			if (value is Location)
			{
				if (destinationType == typeof(string))
				{
					Location loc = (Location)value;
					if (culture == null) culture = CultureInfo.InvariantCulture;
					// A space follows the separator, for example "1 in; 2 mm". The trimming in
					// ConvertFrom accepts this form back.
					string sep = culture.TextInfo.ListSeparator + " ";
					string[] tokens = new string[2];
					int curr = 0;
					// The value and its abbreviation are always separated by a space, so Document
					// values end in a trailing space that ConvertFrom trims away.
					tokens[curr++] = string.Format("{0} {1}",
						Convert.ToString(loc.X, culture),
						GetMeasureUnitAbbrev(context != null ? context.Container : null, loc.XUnit));
					tokens[curr++] = string.Format("{0} {1}",
						Convert.ToString(loc.Y, culture),
						GetMeasureUnitAbbrev(context != null ? context.Container : null, loc.YUnit));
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

			// Any unlisted unit produces no suffix, which ConvertFrom reads back as Document.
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

			// Any suffix not matched above, including a different letter case such as "IN", falls
			// back to WpfPoint instead of throwing.
			return MeasureUnit.WpfPoint;
		}
	}
}
