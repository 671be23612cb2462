/*
 * Converts Location values to and from text and gives designer support through TypeConverter.
 * ConvertFrom splits a string on the culture's list separator and cuts a unit suffix off each part
 * after its last digit. It then parses the number with the culture and builds a Location from the
 * first two parts. ConvertTo writes each coordinate with its unit suffix, or for serialization
 * picks a Location constructor to describe. ParseUnit and GetUnitSuffix share one set of suffix
 * strings, and CreateInstance and GetProperties use the same four property keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using IxvoTran.Reporting.Wpf;

namespace A
{
	class LocationConverter : TypeConverter
	{
		/// <summary>
		/// LastIndexOfAny uses these to find where the numeric part of a coordinate ends.
		/// </summary>
		private static char[] Digits = new char[]
		{
			'0',
			'1',
			'2',
			'3',
			'4',
			'5',
			'6',
			'7',
			'8',
			'9'
		};

		/// <summary>
		/// Built on the first ParseUnit call. It maps suffix text to an index, and the switch in
		/// ParseUnit turns that index into a MeasureUnit.
		/// </summary>
		private static Dictionary<string, int> unitNames;

		public LocationConverter()
		{
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof(string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}
			// Surrounding whitespace is dropped, and a blank string converts to null rather than
			// to a Location.
			text = text.Trim();
			if (text.Length == 0)
			{
				return null;
			}
			if (culture == null)
			{
				culture = CultureInfo.InvariantCulture;
			}
			// Only the first character of the list separator is used. Under the invariant culture
			// this is a comma.
			char separator = culture.TextInfo.ListSeparator[0];
			string[] parts = text.Split(new char[]
			{
				separator
			});
			double[] values = new double[parts.Length];
			MeasureUnit[] units = new MeasureUnit[parts.Length];
			for (int i = 0; i < values.Length; i++)
			{
				string part = parts[i].Trim();
				int lastDigit = part.LastIndexOfAny(LocationConverter.Digits);
				string unitText = "";
				// When the part ends in a digit, nothing is split off and unitText stays empty,
				// which ParseUnit maps to Document.
				if (lastDigit != part.Length - 1)
				{
					unitText = part.Substring(lastDigit + 1).Trim();
					part = part.Substring(0, lastDigit + 1).Trim();
				}
				// Throws a FormatException when the remaining text is not a number in this
				// culture's format.
				values[i] = Convert.ToDouble(part, culture);
				units[i] = LocationConverter.ParseUnit(unitText);
			}
			if (values.Length != 2 && units.Length != 2)
			{
				throw new ArgumentException(HZY.I(2791));
			}
			return new Location(values[0], units[0], values[1], units[1]);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == null)
			{
				throw new ArgumentNullException(HZY.I(1470));
			}
			if (value is Location)
			{
				if (destinationType == typeof(string))
				{
					Location location = (Location)value;
					if (culture == null)
					{
						culture = CultureInfo.InvariantCulture;
					}
					// The two coordinates are joined with the culture's list separator plus a
					// fixed string. Each coordinate is formatted by the same template from its
					// number and its unit suffix.
					string text = culture.TextInfo.ListSeparator + HZY.I(1501);
					string[] array = new string[2];
					int num = 0;
					// When there is no context, null is passed as the container; GetUnitSuffix
					// does not use the container in any case.
					array[num++] = string.Format(HZY.I(1504), Convert.ToString(location.X, culture), LocationConverter.GetUnitSuffix((context != null) ? context.Container : null, location.XUnit));
					array[num++] = string.Format(HZY.I(1504), Convert.ToString(location.Y, culture), LocationConverter.GetUnitSuffix((context != null) ? context.Container : null, location.YUnit));
					return string.Join(text, array);
				}
				if (destinationType == typeof(InstanceDescriptor))
				{
					Location location = (Location)value;
					// Pixel on both axes selects the two-argument constructor, so serialized code
					// leaves out the units. Any other unit needs the four-argument form.
					if (location.XUnit != MeasureUnit.Pixel || location.YUnit != MeasureUnit.Pixel)
					{
						ConstructorInfo unitConstructor = typeof(Location).GetConstructor(new Type[]
						{
							typeof(double),
							typeof(MeasureUnit),
							typeof(double),
							typeof(MeasureUnit)
						});
						// If the constructor lookup returns null, control falls through to
						// base.ConvertTo.
						if (unitConstructor != null)
						{
							return new InstanceDescriptor(unitConstructor, new object[]
							{
								location.X,
								location.XUnit,
								location.Y,
								location.YUnit
							});
						}
					}
					else
					{
						ConstructorInfo pixelConstructor = typeof(Location).GetConstructor(new Type[]
						{
							typeof(double),
							typeof(double)
						});
						if (pixelConstructor != null)
						{
							return new InstanceDescriptor(pixelConstructor, new object[]
							{
								location.X,
								location.Y
							});
						}
					}
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		private static string GetUnitSuffix(IContainer container, MeasureUnit unit)
		{
			// Document has no suffix, matching the empty key in ParseUnit, so a bare number
			// round-trips as Document. Values not listed also get no suffix.
			MeasureUnit measureUnit = unit;
			switch (measureUnit)
			{
			case MeasureUnit.Pixel:
				return HZY.I(1517);
			case MeasureUnit.Inch:
				return HZY.I(1522);
			case MeasureUnit.Millimeter:
				return HZY.I(1527);
			case MeasureUnit.Point:
				return HZY.I(1532);
			case MeasureUnit.Document:
				return "";
			case MeasureUnit.Percent:
				return HZY.I(1537);
			case MeasureUnit.PercentRemainder:
				return HZY.I(1540);
			default:
				return "";
			}
		}

		private static MeasureUnit ParseUnit(string suffix)
		{
			string text = suffix;
			// A null suffix and any text missing from the table both give Pixel. Dictionary
			// lookups use the default comparer, so they are exact and case-sensitive.
			if (text != null)
			{
				// The table is created once and reused by later calls.
				if (unitNames == null)
				{
					Dictionary<string, int> dictionary = new Dictionary<string, int>(7);
					dictionary.Add(HZY.I(1517), 0);
					dictionary.Add(HZY.I(1522), 1);
					dictionary.Add(HZY.I(1527), 2);
					dictionary.Add(HZY.I(1532), 3);
					dictionary.Add("", 4);
					dictionary.Add(HZY.I(1537), 5);
					dictionary.Add(HZY.I(1540), 6);
					unitNames = dictionary;
				}
				int unitIndex;
				if (unitNames.TryGetValue(text, out unitIndex))
				{
					switch (unitIndex)
					{
					case 0:
						return MeasureUnit.Pixel;
					case 1:
						return MeasureUnit.Inch;
					case 2:
						return MeasureUnit.Millimeter;
					case 3:
						return MeasureUnit.Point;
					case 4:
						return MeasureUnit.Document;
					case 5:
						return MeasureUnit.Percent;
					case 6:
						return MeasureUnit.PercentRemainder;
					}
				}
			}
			return MeasureUnit.Pixel;
		}

		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			if (propertyValues == null)
			{
				throw new ArgumentNullException(HZY.I(1543));
			}
			object obj = propertyValues[HZY.I(2842)];
			object obj2 = propertyValues[HZY.I(2845)];
			object obj3 = propertyValues[HZY.I(2856)];
			object obj4 = propertyValues[HZY.I(2859)];
			// All four entries must be present and be exactly double or MeasureUnit. A boxed int
			// in a coordinate slot, for example, fails the double check and throws.
			if (obj == null || obj3 == null || !(obj is double) || !(obj3 is double) || obj2 == null || obj4 == null || !(obj2 is MeasureUnit) || !(obj4 is MeasureUnit))
			{
				throw new ArgumentException(HZY.I(1636));
			}
			return new Location((double)obj, (MeasureUnit)obj2, (double)obj3, (MeasureUnit)obj4);
		}

		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(typeof(Location), attributes);
			// The properties are put in the same key order that CreateInstance reads: first
			// coordinate and its unit, then second coordinate and its unit.
			return properties.Sort(new string[]
			{
				HZY.I(2842),
				HZY.I(2845),
				HZY.I(2856),
				HZY.I(2859)
			});
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
