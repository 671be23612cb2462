using System;
using System.Globalization;
using System.ComponentModel;

/// <summary>
/// Defines a measurement as a value and a unit.
/// </summary>
[TypeConverter(typeof(MeasureTypeConverter))]
internal class Measure : IEquatable<Measure>
{
    private IxvoTran.Diagramming.MeasureUnit unit;
    private double distance;

    /// <summary>
    /// Construct a measure in pixels.
    /// </summary>
    /// <param name="value"></param>
    public Measure(double value) : this(value, IxvoTran.Diagramming.MeasureUnit.Pixel)
    { }

    /// <summary>
    /// Construct a measure using the specified
    /// unit and value pair.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="unit"></param>
    public Measure(double value, IxvoTran.Diagramming.MeasureUnit unit)
    {
        if (unit == null)
            throw new ArgumentNullException("unit");

        this.unit = unit;
        distance = value;
    }

    static string[] units = { "", "", "px", "pt", "in", "", "mm", "dip", "", "cm" };

    /// <summary>
    /// Construct a measure from a string.
    /// </summary>
    /// <param name="value"></param>
    /// <remarks>
    /// The string must hold a number, optionally
    /// followed by a unit suffix.
    /// </remarks>
    public Measure(string value) : this(value, null)
    { }

    /// <summary>
    /// Construct a measure from a string.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="provider"></param>
    /// <remarks>
    /// The string must hold a number, optionally
    /// followed by a unit suffix.
    /// </remarks>
    public Measure(string value, IFormatProvider provider)
    {
        if (provider == null)
            provider = CultureInfo.InvariantCulture;

        value = value.Trim();

        var unit = IxvoTran.Diagramming.MeasureUnit.Pixel;
        for (int i = 0; i < units.Length; i++)
        {
            string unitString = units[i];
            if (string.IsNullOrEmpty(unitString))
                continue;

            if (value.EndsWith(unitString, StringComparison.InvariantCultureIgnoreCase))
            {
                value = value.Substring(0, value.Length - unitString.Length).Trim();
                unit = IxvoTran.Diagramming.MeasureUnit.FromId(i);
                break;
            }
        }

        if (!double.TryParse(value, NumberStyles.Any, provider, out distance))
            throw new ArithmeticException("The 'value' parameter is not valid.");

        this.unit = unit;
    }

    /// <summary>
    /// Returns a string representation of the measure.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Format(null);
    }

    /// <summary>
    /// Returns a string representation of the measure.
    /// </summary>
    /// <returns></returns>
    public string Format(IFormatProvider provider)
    {
        if (provider == null)
            provider = CultureInfo.InvariantCulture;
        
        return string.Format(
            provider, "{0:0.####}{1}", 
            distance, 
            unit.Id == -1
            ? "" : units[unit.Id]);
    }

    /// <summary>
    /// Whether an object is equal to this instance. 
    /// </summary>
    /// <param name="obj">The object to compare with this instance.</param>
    /// <returns>True if the specified object is equal to 
    /// the current object; otherwise, false.</returns>
    public override bool Equals(object obj)
    {
        if (!(obj is Measure))
            return false;
        return Equals((Measure)obj);
    }

    /// <summary>
    /// Whether a measure is equal to this instance. 
    /// </summary>
    /// <param name="that">The measure to compare with this instance.</param>
    /// <returns>True if the specified measure is equal to 
    /// the current object; otherwise, false.</returns>
    public bool Equals(Measure that)
    {
        if (ReferenceEquals(that, null))
            return false;
        return unit == that.unit &&
            distance == that.distance;
    }

    /// <summary>
    /// Whether two measures are equal. 
    /// </summary>
    /// <param name="one">The first measure.</param>
    /// <param name="that">The second measure.</param>
    /// <returns>True if the measures are equal; otherwise, false.</returns>
    static internal bool AreEqual(Measure one, Measure that)
    {
        if (ReferenceEquals(one, null))
            return ReferenceEquals(that, null);
        return one.Equals(that);
    }

    /// <summary>
    /// Whether two measures are equal. 
    /// </summary>
    public static bool operator ==(Measure one, Measure that)
    {
        return AreEqual(one, that);
    }

    /// <summary>
    /// Whether two measures are not equal. 
    /// </summary>
    public static bool operator !=(Measure one, Measure that)
    {
        return !AreEqual(one, that);
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        return (unit.Id ^ unit.Amount.GetHashCode()) << 0x10 ^ distance.GetHashCode();
    }

    /// <summary>
    /// Creates a new measure with the specified double value and 
    /// the pixel unit.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static implicit operator Measure(double value)
    {
        return new Measure(value);
    }


    /// <summary>
    /// Creates a new measure with the specified string value.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public static implicit operator Measure(string value)
    {
        return new Measure(value);
    }

    /// <summary>
    /// Converts this measure to another unit.
    /// </summary>
    /// <param name="destination"></param>
    /// <param name="context"></param>
    public Measure ConvertTo(IxvoTran.Diagramming.MeasureUnit destination, object context)
    {
        return new Measure(unit.Convert(distance, destination, context), destination);
    }

    /// <summary>
    /// Adds a value to a measure, keeping its unit.
    /// </summary>
    /// <param name="measure"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Measure operator +(Measure measure, double value)
    {
        return new Measure(measure.distance + value, measure.unit);
    }

    /// <summary>
    /// Subtracts a value from a measure, keeping its unit.
    /// </summary>
    /// <param name="measure"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public static Measure operator -(Measure measure, double value)
    {
        return new Measure(measure.distance - value, measure.unit);
    }

    /// <summary>
    /// Gets the units for this measurement.
    /// </summary>
    public IxvoTran.Diagramming.MeasureUnit Unit
    {
        get { return unit; }
    }

    /// <summary>
    /// Gets the value in the measure.
    /// </summary>
    public double Value
    {
        get { return distance; }
    }
}
