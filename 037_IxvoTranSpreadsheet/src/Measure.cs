using System;
using System.ComponentModel;
using System.Globalization;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// A length: an amount in a unit of measure, such as 1.5pt or 64px.
	/// </summary>
	/// <remarks>
	/// The text form (ToString, the string constructor) is the invariant number followed by the
	/// unit's suffix (px, pt, in, mm, cm: the CSS units that ODF files use too); a bare number is
	/// in pixels.
	/// </remarks>
	[TypeConverter(typeof(MeasureConverter))]
	public class Measure : IEquatable<Measure>
	{
		private static readonly string[] suffixes = { "px", "pt", "in", "mm", "cm" };
		private static readonly MeasureUnit[] suffixUnits =
			{ MeasureUnit.Pixel, MeasureUnit.Point, MeasureUnit.Inch, MeasureUnit.Millimeter, MeasureUnit.Centimeter };

		private readonly double amount;
		private readonly MeasureUnit unit;

		/// <summary>
		/// Initializes a new instance of the Measure class with an amount of pixels.
		/// </summary>
		public Measure(double amount)
			: this(amount, MeasureUnit.Pixel)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Measure class with the specified amount and unit.
		/// </summary>
		public Measure(double amount, MeasureUnit unit)
		{
			if (unit == null)
				throw new ArgumentNullException("unit");

			this.amount = amount;
			this.unit = unit;
		}

		/// <summary>
		/// Initializes a new instance of the Measure class from its text form, e.g. 10px or 2.5cm.
		/// </summary>
		public Measure(string value)
			: this(value, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the Measure class from its text form, with the number
		/// read in the specified culture (invariant when null).
		/// </summary>
		public Measure(string value, IFormatProvider provider)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			if (provider == null)
				provider = CultureInfo.InvariantCulture;

			value = value.Trim();
			MeasureUnit parsedUnit = MeasureUnit.Pixel;
			for (int i = 0; i < suffixes.Length; i++)
			{
				if (value.EndsWith(suffixes[i], StringComparison.OrdinalIgnoreCase))
				{
					value = value.Substring(0, value.Length - suffixes[i].Length).Trim();
					parsedUnit = suffixUnits[i];
					break;
				}
			}

			if (!double.TryParse(value, NumberStyles.Float, provider, out amount))
				throw new FormatException("Invalid measure: " + value);
			unit = parsedUnit;
		}

		/// <summary>
		/// Creates a measure of the specified amount of pixels.
		/// </summary>
		public static Measure Pixel(double amount)
		{
			return new Measure(amount, MeasureUnit.Pixel);
		}

		/// <summary>
		/// Gets the amount of units.
		/// </summary>
		public double Amount
		{
			get { return amount; }
		}

		/// <summary>
		/// Gets the unit of measure.
		/// </summary>
		public MeasureUnit Unit
		{
			get { return unit; }
		}

		/// <summary>
		/// Returns this measure converted to the specified unit; device units are measured on
		/// <paramref name="context"/> (a Graphics, IGraphics or resolution; 96 dpi when null).
		/// </summary>
		public Measure ConvertTo(MeasureUnit targetUnit, object context)
		{
			return new Measure(unit.Convert(amount, targetUnit, context), targetUnit);
		}

		/// <summary>
		/// Returns this measure converted to the specified unit, device units at 96 dpi.
		/// </summary>
		public Measure ConvertTo(MeasureUnit targetUnit)
		{
			return ConvertTo(targetUnit, null);
		}

		/// <summary>
		/// Converts an amount of pixels to a measure.
		/// </summary>
		public static implicit operator Measure(double pixels)
		{
			return new Measure(pixels, MeasureUnit.Pixel);
		}

		/// <summary>
		/// Returns the text form of this measure.
		/// </summary>
		public override string ToString()
		{
			return Format(null);
		}

		/// <summary>
		/// Returns the text form of this measure, with the number written in the specified
		/// culture (invariant when null).
		/// </summary>
		public string Format(IFormatProvider provider)
		{
			if (provider == null)
				provider = CultureInfo.InvariantCulture;

			string suffix = "";
			for (int i = 0; i < suffixUnits.Length; i++)
			{
				if (suffixUnits[i] == unit)
				{
					suffix = suffixes[i];
					break;
				}
			}
			return amount.ToString("R", provider) + suffix;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as Measure);
		}

		public bool Equals(Measure other)
		{
			if ((object)other == null)
				return false;
			return amount == other.amount && unit == other.unit;
		}

		public override int GetHashCode()
		{
			return amount.GetHashCode() ^ unit.GetHashCode();
		}
	}
}
