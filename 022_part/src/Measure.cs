using System;
using System.Windows;
using System.ComponentModel;
using System.Text;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

/// <summary>
/// Represents a distance in a specific unit.
/// </summary>
[TypeConverter(typeof(MeasureConverter))]
internal class Measure : IEquatable<Measure>
{
    /// <param name='amount'>
    /// Distance in pixels.
    /// </param>
    public Measure(double amount)
        : this(amount, MeasureUnit.Pixel)
    {
    }

    /// <param name='amount'>
    /// Distance in the specified units.
    /// </param>
    /// <param name='unit'>
    /// Units of measure.
    /// </param>
    public Measure(double amount, MeasureUnit unit)
    {
        if (unit == null)
            throw new ArgumentNullException(StringResources.GetString(22222));

        this.amount = amount;
        this.unit = unit;
    }

    /// <setting>
    /// Expects a string in the form {amount}{unit}.
    /// </setting>
    public Measure(string amount)
        : this(amount, null)
    {
    }

    /// <setting>
    /// Expects a string in the form {amount}{unit}.
    /// </setting>
    public Measure(string amount, IFormatProvider provider)
    {
        if (provider == null)
            provider = CultureInfo.InvariantCulture;

        amount = amount.Trim();

        MeasureUnit unit = MeasureUnit.Pixel;
        for (int i = 0; i < Measure.UnitNames.Length; ++i)
        {
            string unitName = Measure.UnitNames[i];
            if (!string.IsNullOrEmpty(unitName) &&
                amount.EndsWith(unitName, StringComparison.InvariantCultureIgnoreCase))
            {
                amount = amount.Substring(0, amount.Length - unitName.Length);
                amount = amount.Trim();
                unit = MeasureUnit.FromId(i);
                break;
            }
        }

        if (!double.TryParse(amount, NumberStyles.Any, provider, out this.amount))
        {
            throw new ArithmeticException(StringResources.GetString(22060));
        }

        this.unit = unit;
    }

    public override string ToString()
    {
        return Format(null);
    }

    public string Format(IFormatProvider provider)
    {
        if (provider == null)
            provider = CultureInfo.InvariantCulture;

        return string.Format(
            provider,
            StringResources.GetString(22416),
            Amount,
            Unit.Id == -1 ? "" : Measure.UnitNames[Unit.Id]);
    }

    /// <summary>
    /// Compares two Measure instances for equality.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is Measure))
            return false;
        return this.Equals((Measure)obj);
    }

    /// <summary>
    /// Compares two Measure instances for equality.
    /// </summary>
    public bool Equals(Measure other)
    {
        if ((object)other == null)
            return false;
        return (this.Unit == other.Unit)
            && (this.Amount == other.Amount);
    }

    /// <summary>
    /// Static method exists in addition to the == operator override because
    /// that operator cannot be used in generic methods.
    /// </summary>
    internal static bool ValuesEqual(Measure left, Measure right)
    {
        if ((object)left == null)
            return ((object)right == null);
        else
            return left.Equals(right);
    }

    /// <summary>
    /// Gets the hash code for the Measure instance.
    /// </summary>
    public override int GetHashCode()
    {
        int combinedId = (Unit.Id ^ Unit.Amount.GetHashCode()) << 16;

        return combinedId ^ Amount.GetHashCode();
    }

    /// <summary>
    /// Implicit cast from double to Measure.
    /// </summary>
    public static implicit operator Measure(double value)
    {
        return new Measure(value);
    }

    /// <summary>
    /// Implicit cast from string to Measure.
    /// </summary>
    public static implicit operator Measure(string value)
    {
        return new Measure(value);
    }

    public static bool operator ==(Measure left, Measure right)
    {
        return Measure.ValuesEqual(left, right);
    }

    public static bool operator !=(Measure left, Measure right)
    {
        return !Measure.ValuesEqual(left, right);
    }

    /// <summary>
    /// Increments the measure's amount by the specified value.
    /// </summary>
    public static Measure operator +(Measure measure, double value)
    {
        return new Measure(measure.Amount + value, measure.Unit);
    }

    /// <summary>
    /// Decrements the measure's amount by the specified value.
    /// </summary>
    public static Measure operator -(Measure measure, double value)
    {
        return new Measure(measure.Amount - value, measure.Unit);
    }

    /// <summary>
    /// Changes the measure unit.
    /// </summary>
    /// <param name='newUnits'>
    /// New unit of measure.
    /// </param>
    /// <param name='drawingSurface'>
    /// Drawing surface for obtaining additional information about
    /// the measurement units in advanced unit conversions.
    /// </param>
    public Measure ConvertTo(MeasureUnit newUnits, object drawingSurface)
    {
        return new Measure(Unit.Convert(Amount, newUnits, drawingSurface), newUnits);
    }

    public MeasureUnit Unit
    {
        get { return unit; }
    }

    public double Amount
    {
        get { return amount; }
    }

    private static string[] UnitNames = new string[] {
        "",
        "",
        StringResources.GetString(21705),
        StringResources.GetString(21713),
        StringResources.GetString(21718),
        "",
        StringResources.GetString(21723),
        StringResources.GetString(21754),
        StringResources.GetString(21758)
        };

    private MeasureUnit unit;
    private double amount;
}

/// <summary>
/// Converts between Measure and string objects.
/// </summary>
internal class MeasureConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        if (sourceType == typeof(string))
            return true;

        return base.CanConvertFrom(context, sourceType);
    }

    public override object ConvertFrom(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value)
    {
        if (value is string)
        {
            return new Measure((string)value, culture);
        }

        return base.ConvertFrom(context, culture, value);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(string))
            return true;

        return base.CanConvertTo(context, destinationType);
    }

    public override object ConvertTo(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value,
        Type destinationType)
    {
        if (destinationType == typeof(string))
        {
            if (value is Measure)
            {
                return ((Measure)value).Format(culture);
            }
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }
}
