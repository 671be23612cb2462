using System;
using System.ComponentModel;
using IxvoTran.Diagramming;

#region Measures

/// <summary>
/// Describes a measure, whose value has been expressed using a specific measure unit.
/// </summary>
/// <seealso cref="MeasureUnit"/>
[TypeConverter(typeof(MeasureConverter))]
internal class Measure : IEquatable<Measure>
{
	private MeasureUnit unit;
	private double value;

	/// <summary>
	/// Constructs a new instance of the <see cref="Measure"/> structure, defined by
	/// the specified in amount and <see cref="MeasureUnit.Pixel"/> pixel unit.
	/// </summary>
	/// <param name="amount">Amount in pixel units.</param>
	public Measure(double amount)
		: this(amount, MeasureUnit.Pixel)
	{ }

	/// <summary>
	/// Constructs a new instance of the <see cref="Measure"/> structure, defined by
	/// the specified amount and measure unit.
	/// </summary>
	/// <param name="amount">Amount in the specified <paramref name="measureUnit"/>.</param>
	/// <param name="measureUnit">The <see cref="MeasureUnit"/> that <paramref name="amount"/> has been expresed in.</param>
	public Measure(double amount, MeasureUnit measureUnit)
	{
		// Every instance holds a unit, so Format, Equals and GetHashCode can read unit.Id without
		// checking for null.
		if (measureUnit == null)
			throw new ArgumentNullException(
				"measureUnit");

		this.value = amount;
		this.unit = measureUnit;
	}

	/// <summary>
	/// Constructs a new instance of the <see cref="Measure"/> structure, defined by
	/// the specified unit and <see cref="MeasureUnit.Pixel"/> pixel unit in the 
	/// <see cref="System.Globalization.CultureInfo.InvariantCulture"/> culture info format.
	/// </summary>
	/// <param name="amount">A string defining a value and measure unit.</param>
	/// <remarks>The string is parsed using the <see cref="System.Globalization.CultureInfo.InvariantCulture"/>
	/// invariant culture.</remarks>
	public Measure(string amount)
		: this(amount, null)
	{ }

	/// <summary>
	/// Constructs a new instance of the <see cref="Measure"/> structure, defined by
	/// the specified value and <see cref="MeasureUnit.Pixel"/> pixel unit in the
	/// given culture info format.
	/// </summary>
	/// <param name="amount">A string defining a value and measure unit.</param>
	/// <param name="formatProvider">A <see cref="IFormatProvider"/> used to parse <paramref name="amount"/>.</param>
	/// <exception cref="ArithmeticException"><paramref name="amount"/> could not be parsed.</exception>
	public Measure(string amount, IFormatProvider formatProvider)
	{
		// A null provider falls back to the invariant culture, so "1.5cm" parses the same on every
		// machine. Trim also throws on a null amount before parsing begins.
		if (formatProvider == null)
			formatProvider = System.Globalization.CultureInfo.InvariantCulture;

		amount = amount.Trim();

		MeasureUnit unit = MeasureUnit.Pixel;
		// Suffixes are matched in array order and the first match wins, so a suffix that ends
		// another must come before it. Empty entries are skipped, and text with no known suffix
		// keeps the Pixel unit.
		for (int i = 0; i < suffixes.Length; i++)
		{
			string suffix = suffixes[i];
			if (!String.IsNullOrEmpty(suffix) &&
				amount.EndsWith(suffix, StringComparison.InvariantCultureIgnoreCase))
			{
				// Only the suffix is cut off and the rest is trimmed again, so "12 cm" and "12cm"
				// both parse to 12.
				amount = amount.
					Substring(0, amount.Length - suffix.Length).
					Trim();

				// The array index is taken as the unit id, so the order of suffixes must match the
				// MeasureUnit ids. For example, "12cm" matches index 9 and yields the unit with id
				// 9 (Centimeter) and amount 12.
				unit = MeasureUnit.FromId(i);

				break;
			}
		}

		// NumberStyles.Any accepts signs, thousands separators, currency symbols and exponents. If
		// parsing fails, an ArithmeticException is thrown rather than a FormatException.
		if (!double.TryParse(amount, System.Globalization.NumberStyles.Any, formatProvider, out this.value))
			throw new ArithmeticException("Failed to parse measure.");
		this.unit = unit;
	}

	/// <summary>
	/// Gets a string describing this <see cref="Measure"/> structure.
	/// </summary>
	/// <returns>A string describing this <see cref="Measure"/> structure instance.</returns>
	public override string ToString()
	{
		return Format(null);
	}

	/// <summary>
	/// Gets a string describing this <see cref="Measure"/> structure using the specified format provider.
	/// </summary>
	/// <param name="formatProvider">A <see cref="IFormatProvider"/> defining the format of amount.</param>
	/// <returns>A string describing this <see cref="Measure"/> structure instance.</returns>
	public string Format(IFormatProvider formatProvider)
	{
		// A null provider falls back to the invariant culture, so the output matches what the
		// string constructor parses by default.
		if (formatProvider == null)
			formatProvider = System.Globalization.CultureInfo.InvariantCulture;
		// An id of -1 formats the bare number. Units whose suffix is empty also format the bare
		// number, and that text parses back as pixels, so such units are lost in a
		// format-and-parse round trip.
		return String.Format(formatProvider, "{0}{1}", this.value, (this.unit.Id == -1 ? "" : suffixes[this.unit.Id]));
	}

	/// <summary>
	/// Determines whether the specified instance of <see cref="Object"/> is equal to this <see cref="Measure"/>.
	/// </summary>
	/// <param name="obj">An <see cref="Object"/> to compare.</param>
	/// <returns>true is <paramref name="obj"/> is <see cref="Measure"/> and its value is equal to this instance;
	/// otherwise false.</returns>
	/// <remarks>The method first checks if <paramref name="obj"/> is of type <see cref="Measure"/>.</remarks>
	public override bool Equals(object obj)
	{
		if (!(obj is Measure))
			return false;
		return Equals((Measure)obj);
	}

	/// <summary>
	/// Determines whether the specified <see cref="Measure"/> is equal to this <see cref="Measure"/>.
	/// </summary>
	/// <param name="other">A <see cref="Measure"/> to compare.</param>
	/// <returns>true is <paramref name="other"/> is equal to this instance; otherwise false.</returns>
	public bool Equals(Measure other)
	{
		// The cast to object avoids calling the overloaded == operator, which would recurse.
		if ((object)other == null)
			return false;
		// Units are compared by reference, not by content. The amounts must match exactly, so 1in
		// and 2.54cm are not equal, and a NaN amount never equals itself.
		return (this.unit == other.unit && this.value == other.value);
	}

	internal static bool AreEqual(Measure left, Measure right)
	{
		// Two nulls are equal. One null and one instance are not. The casts to object keep the
		// overloaded == from recursing.
		return (object)left == null ? (object)right == null : left.Equals(right);
	}

	/// <summary>
	/// The hash code for this instance.
	/// </summary>
	/// <returns>A hash code for this instance.</returns>
	public override int GetHashCode()
	{
		// Folds the unit into the upper bits and the amount into the lower bits. Equal measures
		// share the unit reference and the value, so they hash alike.
		return (unit.Id ^ unit.Amount.GetHashCode()) << 16 ^ value.GetHashCode();
	}

	/// <summary>
	/// Converts a <see cref="double"/> pixel value defining a <see cref="Measure"/> to its
	/// <see cref="Measure"/> equivalent.
	/// </summary>
	/// <param name="value">A <see cref="double"/> value in pixles.</param>
	/// <returns>A <see cref="Measure"/> structure in pixel units.</returns>
	public static implicit operator Measure(double value)
	{
		// A bare number always becomes a pixel measure.
		return new Measure(value);
	}

	/// <summary>
	/// Converts a <see cref="string"/> defining a <see cref="Measure"/> to its
	/// <see cref="Measure"/> equivalent.
	/// </summary>
	/// <param name="value">A <see cref="string"/> defining a <see cref="Measure"/>.</param>
	/// <returns>A <see cref="Measure"/> defined by <paramref name="value"/></returns>
	public static implicit operator Measure(string value)
	{
		// Parses with the invariant culture. Unparsable text throws ArithmeticException during the
		// implicit conversion.
		return new Measure(value);
	}

	/// <summary>
	/// Determines if two <see cref="Measure"/>s are equal.
	/// </summary>
	/// <param name="left">The first measure.</param>
	/// <param name="right">The second measure.</param>
	/// <returns>True if <paramref name="left"/> equals to <paramref name="right"/></returns>
	public static bool operator ==(Measure left, Measure right)
	{
		return AreEqual(left, right);
	}

	/// <summary>
	/// Determines if two <see cref="Measure"/>s are unequal.
	/// </summary>
	/// <param name="left">The first measure.</param>
	/// <param name="right">The second measure.</param>
	/// <returns>True if <paramref name="left"/> does not equal <paramref name="right"/></returns>
	public static bool operator !=(Measure left, Measure right)
	{
		return !AreEqual(left, right);
	}

	/// <summary>
	/// Offsets a measure value.
	/// </summary>
	/// <param name="measure">The value to offset.</param>
	/// <param name="value">The offset.</param>
	/// <returns>The offset measure.</returns>
	public static Measure operator +(Measure measure, double value)
	{
		// The offset is added in the measure's own unit, not in pixels. For example, 2cm + 1 gives
		// 3cm.
		return new Measure(measure.value + value, measure.unit);
	}

	/// <summary>
	/// Offsets a measure value.
	/// </summary>
	/// <param name="measure">The value to offset.</param>
	/// <param name="value">The offset.</param>
	/// <returns>The offset measure.</returns>
	public static Measure operator -(Measure measure, double value)
	{
		// The offset is subtracted in the measure's own unit, not in pixels. For example, 2cm - 1
		// gives 1cm.
		return new Measure(measure.value - value, measure.unit);
	}

	/// <summary>
	/// Converts the value of this <see cref="Measure"/> to the specified <see cref="MeasureUnit"/>.
	/// </summary>
	/// <param name="destination">The <see cref="MeasureUnit"/> to convert to.</param>
	/// <param name="destinationDevice">If necessary, a device context for display device
	/// information used in the conversion.</param>
	/// <returns>A <see cref="Measure"/> in the specified <see cref="MeasureUnit"/>.</returns>
	public Measure ConvertTo(MeasureUnit destination, object destinationDevice)
	{
		// The unit does the conversion. The device is passed through for units that depend on the
		// display.
		return new Measure(this.unit.Convert(this.value, destination, destinationDevice), destination);
	}

	/// <summary>
	/// Gets the measure unit in which the value of this <see cref="Measure"/> is expressed.
	/// </summary>
	public MeasureUnit Unit
	{
		get { return unit; }
	}

	/// <summary>
	/// Gets the value of this <see cref="Measure"/> expressed using <see cref="Unit"/> measure unit.
	/// </summary>
	public double Amount
	{
		get { return value; }
	}

	// Local cache for the textual representation of measure units.
	// Will always have an empty string as a first element (no unit suffix)
	// and should be synchronized with the public measure unit identifiers.
	private static string[] suffixes = new string[]
	{ 
		"", // ID_NONE
		"", // ID_CUSTOM
		"px", // ID_PIXEL
		"pt", // ID_POINT
		"in", // ID_INCH
		"" , // ID_DOCUMENT,
		"mm", // ID_MILIMETER
		"dip", // ID_WPF_POINT
		"" , // ID_PERCENTAGE
		"cm", // ID_CENTIMETER
	};
}

/// <summary>
/// Represents a <see cref="TypeConverter"/> that can convert between different 
/// culture formatted strings and <see cref="Measure"/> encoded strings.
/// </summary>
internal class MeasureConverter : TypeConverter
{
	/// <summary>
	/// Determines if a value can be converted from a given type.
	/// </summary>
	/// <param name="context">The context information.</param>
	/// <param name="sourceType">The source type.</param>
	/// <returns>True if a value can be converted from a string.</returns>
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if (sourceType == typeof(string))
			return true;
		return base.CanConvertFrom(context, sourceType);
	}

	/// <summary>
	/// Converts a value of a given <see cref="Type"/> to a <see cref="Measure"/>.
	/// </summary>
	/// <param name="context">The context information.</param>
	/// <param name="culture">The culture information.</param>
	/// <param name="source">The value of a source <see cref="Type"/>.</param>
	/// <returns>A <see cref="Measure"/> instance.</returns>
	public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object source)
	{
		if (source is string)
			return new Measure((string)source, culture);
		return base.ConvertFrom(context, culture, source);
	}

	/// <summary>
	/// Determines if a value can be converted to a given type.
	/// </summary>
	/// <param name="context">The context information.</param>
	/// <param name="destinationType">The destination type.</param>
	/// <returns>True if a value can be converted to a string.</returns>
	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(string))
			return true;
		return base.CanConvertTo(context, destinationType);
	}

	/// <summary>
	/// Converts a <see cref="Measure"/> to a value of a given <see cref="Type"/>.
	/// </summary>
	/// <param name="context">The context information.</param>
	/// <param name="culture">The culture information.</param>
	/// <param name="value">The <see cref="Measure"/> instance.</param>
	/// <param name="destinationType">The destination type.</param>
	/// <returns>A string instance.</returns>
	public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			// Any value that is not a Measure falls through to the base converter.
			if (value is Measure)
				return ((Measure)value).Format(culture);
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
}

#endregion
