using System;
using System.ComponentModel;
using System.Globalization;
using IxvoTran.Diagramming;

#pragma warning disable CA1416
/// <summary> 
/// Measure inline type
/// </summary>
[TypeConverter(typeof(MeasureTypeConverter))]
internal class Measure : IEquatable<Measure>
{
	#region Private fields

	// The used extension
	private MeasureUnit measureUnit;

	// The amount of the extension
	private double amount;

	/// <summary>
	/// Each suffix's position in this array is the unit id passed to MeasureUnit.FromId, and Format
	/// looks up by that id, so the order must match the unit ids. The empty entry leaves a bare
	/// number as pixels.
	/// </summary>
	private static string[] pixelEnds = {"", "px", ResourceStrings.GetString(7974), ResourceStrings.GetString(7963),
		ResourceStrings.GetString(7960), "ex", ResourceStrings.GetString(7965), ResourceStrings.GetString(7954),
		"mm", ResourceStrings.GetString(7958) };

	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the Measure class.
	/// </summary>
	/// <param name="amount">The amount of units.</param>
	public Measure(double amount)
		: this(amount, MeasureUnit.Pixel)
	{
	}

	/// <summary>
	/// Initializes a new instance of the Measure class with the specified value and unit.
	/// </summary>
	/// <param name="amount">The amount of units.</param>
	/// <param name="measureUnit">Type of unit used</param>
	public Measure(double amount, MeasureUnit measureUnit)
	{
		if (measureUnit == null)
			throw new ArgumentNullException(ResourceStrings.GetString(8162));

		this.amount = amount;
		this.measureUnit = measureUnit;
	}

	/// <summary>
	/// Initializes a new instance of the Measure class with the specified value and unit.
	/// </summary>
	/// <param name="value">
	/// <para>String representation of a Measure includes value and unit symbol</para>
	/// <para>e.g. 10px</para>
	/// </param>
	public Measure(string value)
		: this(value, null)
	{
	}

	/// <summary>
	/// Initializes a new instance of the Measure class with the specified value and unit.
	/// </summary>
	/// <param name="value">
	/// <para>String representation of a Measure includes value and unit symbol</para>
	/// <para>e.g. 10px</para>
	/// </param>
	/// <param name="provider">
	/// <para>An IFormatProvider interface implementation that supplies culture-specific separators information about value.</para>
	/// <para>if provider is null, CultureInfo.InvariantCulture is used</para>
	/// </param>
	public Measure(string value, IFormatProvider provider)
	{
		if (provider == null)
			provider = CultureInfo.InvariantCulture;

		value = value.Trim();
		var final = MeasureUnit.Pixel;

		// Find unit type
		for (int i = 0; i < pixelEnds.Length; i++)
		{
			var mt = pixelEnds[i];

			if (string.IsNullOrEmpty(mt))
				continue;

			// The first suffix that matches, in array order, wins. Parsing stops there, so a
			// suffix that ends another must come after it.
			if (value.EndsWith(mt, StringComparison.InvariantCultureIgnoreCase))
			{
				// The suffix and any space before it are removed, so "10 mm" leaves "10" to parse.
				value = value[..^mt.Length].Trim();
				final = MeasureUnit.FromId(i);
				break;
			}
		}

		// NumberStyles.Any also accepts group separators, signs and currency symbols. A failed
		// parse throws ArithmeticException, not FormatException.
		if (!double.TryParse(value, NumberStyles.Any, provider, out amount))
			throw new ArithmeticException(ResourceStrings.GetString(8159));

		measureUnit = final;
	}
	#endregion

	#region Overrides

	/// <summary>
	/// Returns a String representation of this Measure.
	/// </summary>
	/// <returns></returns>
	public override string ToString()
	{
		return Format(null);
	}

	/// <summary>
	/// Returns a String representation of this Measure.
	/// </summary>
	/// <param name="provider">
	/// <para>An IFormatProvider interface implementation that supplies culture-specific separators information about value.</para>
	/// <para>if provider is null, CultureInfo.InvariantCulture is used</para>
	/// </param>
	/// <returns></returns>
	public string Format(IFormatProvider provider)
	{
		if (provider == null)
			provider = CultureInfo.InvariantCulture;

		// A unit id of -1 has no suffix, so only the number is written.
		return string.Format(provider, ResourceStrings.GetString(7988), amount, measureUnit.Id == -1 ? "" : pixelEnds[measureUnit.Id]);
	}

	public override bool Equals(object obj)
	{
		return obj is not Measure ? false : Equals((Measure)obj);
	}
	#endregion

	#region IEquatable<Measure>

	public bool Equals(Measure l)
	{
		// The amounts are compared as exact doubles, so values that differ only by rounding are
		// not equal.
		return ((object)l != null) && (measureUnit == l.measureUnit) && (amount == l.amount);
	}

	#endregion

	#region Override operators

	internal static bool AreEqual(Measure l1, Measure l2)
	{
		return ((object)l1 == null) ? ((object)l2 == null) : l1.Equals(l2);
	}

	public override int GetHashCode()
	{
		// The unit's id and amount go in the high bits and this amount in the low bits. Measures
		// that are equal under Equals get the same hash when their units agree.
		return (measureUnit.Id ^ measureUnit.Amount.GetHashCode()) << 16 ^ amount.GetHashCode();
	}

	#endregion

	#region Implicit usage

	public static implicit operator Measure(double value)
	{
		return new Measure(value);
	}

	/// <summary>
	/// This parses with the invariant culture and throws on text that is not a number.
	/// </summary>
	public static implicit operator Measure(string value)
	{
		return new Measure(value);
	}

	#endregion

	#region Equality operators

	public static bool operator ==(Measure l1, Measure l2)
	{
		return AreEqual(l1, l2);
	}

	public static bool operator !=(Measure l1, Measure l2)
	{
		return !AreEqual(l1, l2);
	}
	#endregion

	#region Operators

	/// <summary>
	/// The result keeps the same unit. Only the amount changes.
	/// </summary>
	public static Measure operator +(Measure measure, double value)
	{
		return new Measure(measure.amount + value, measure.measureUnit);
	}

	public static Measure operator -(Measure measure, double value)
	{
		return new Measure(measure.amount - value, measure.measureUnit);
	}

	// Convert to specific unit type
	public Measure ConvertTo(MeasureUnit unitType, object parameters)
	{
		// parameters is passed to MeasureUnit.Convert unchanged, and the result is in the target
		// unit.
		var amount = measureUnit.Convert(this.amount, unitType, parameters);
		return new Measure(amount, unitType);
	}
	#endregion

	#region Properties

	/// <summary>
	/// Returns used unit
	/// </summary>
	public MeasureUnit Unit
	{
		get { return measureUnit; }
	}

	/// <summary>
	/// Returns the amount of units
	/// </summary>
	public double Amount
	{
		get { return amount; }
	}
	#endregion
}

/// <summary>
/// Measure type converter
/// </summary>
internal class MeasureTypeConverter : TypeConverter
{
	public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
	{
		if (sourceType == typeof(string)) return true;
		return base.CanConvertFrom(context, sourceType);
	}

	public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
	{
		if (value is string)
		{
			// A null culture falls back to the invariant culture in the Measure constructor.
			return new Measure((string)value, culture);
		}
		return base.ConvertFrom(context, culture, value);
	}

	public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
	{
		if (destinationType == typeof(string)) return true;
		return base.CanConvertTo(context, destinationType);
	}

	public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	{
		if (destinationType == typeof(string))
		{
			if (value is Measure l)
			{
				return l.Format(culture);
			}
		}
		return base.ConvertTo(context, culture, value, destinationType);
	}
}
#pragma warning restore CA1416
