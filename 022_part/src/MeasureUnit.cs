using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.ComponentModel;
using System.Windows.Media;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

/// <summary>
/// Represents a measuring unit.
/// </summary>
/// <remarks>
/// Each MeasureUnit knows how to convert measures between its own units and
/// those of the supported MeasureUnits: pixel, inch, point, millimeter, centimeter.
/// </remarks>
[TypeConverter(typeof(MeasureUnitConverter))]
internal class MeasureUnit
{
    private static Dictionary<int, MeasureUnit> defaultUnits;
    private int id;
    private string name;
    private UnitCategory type;
    private double amount;
    private UnitConverter unitConversion;

    private int standardDivisions;

    private MeasureUnit(int id, string name, UnitCategory unitType, double amount, int standardDivisions)
        : this(id, name, unitType, amount, standardDivisions, null)
    {
    }

    private MeasureUnit(int id, string name, UnitCategory unitType, double amount, int standardDivisions, UnitConverter customConversion)
    {
        this.name = name;
        this.id = id;
        this.type = unitType;
        this.amount = 1d / amount;
        this.unitConversion = customConversion;
        this.standardDivisions = standardDivisions;

        lock (typeof(MeasureUnit))
        {
            if (MeasureUnit.defaultUnits == null)
                MeasureUnit.defaultUnits = new Dictionary<int, MeasureUnit>();

            MeasureUnit.defaultUnits.Add(id, this);
        }
    }

    /// <param name='name'>
    /// The display name of the new unit.
    /// </param>
    /// <param name='baseUnit'>
    /// A unit such as pixel, inch, point, millimeter or centimeter.
    /// </param>
    /// <param name='unitsPerUnit'>
    /// The new unit size in base unit.
    /// </param>
    public MeasureUnit(string name, MeasureUnit baseUnit, double unitsPerUnit)
        : this(name, baseUnit, unitsPerUnit, baseUnit.StandardDivisions)
    {
    }

    /// <param name='name'>
    /// The display name of the new unit.
    /// </param>
    /// <param name='baseUnit'>
    /// A unit such as pixel, inch, point, millimeter or centimeter.
    /// </param>
    /// <param name='unitsPerUnit'>
    /// The new unit size in base unit.
    /// </param>
    /// <param name='standardDivisions'>
    /// The default number of subdivisions of the unit. For example, an inch has 8 subdivisions.
    /// </param>
    public MeasureUnit(string name, MeasureUnit baseUnit, double unitsPerUnit, int standardDivisions)
    {
        if (unitsPerUnit <= 0)
            throw new ArgumentException(StringResources.GetString(22225));

        this.id = -1;
        this.name = name;
        this.type = baseUnit.type;
        this.amount = baseUnit.amount * unitsPerUnit;
        this.unitConversion = baseUnit.unitConversion;
        this.standardDivisions = standardDivisions;
    }

    public MeasureUnit(string name, double unitsPerInch)
        : this(name, unitsPerInch, 10)
    {
    }

    /// <param name='name'>
    /// The display name of the new unit.
    /// </param>
    /// <param name='unitsPerInch'>
    /// How many of the new units make one inch.
    /// </param>
    /// <param name='standardDivisions'>
    /// The default number of subdivisions of the unit. For example, an inch has 8 subdivisions.
    /// </param>
    public MeasureUnit(string name, double unitsPerInch, int standardDivisions)
    {
        if (unitsPerInch <= 0)
            throw new ArgumentException(StringResources.GetString(22096));

        this.id = -1;
        this.name = name;

        this.type = UnitCategory.Absolute;
        this.amount = 1 / unitsPerInch;

        this.standardDivisions = standardDivisions;
    }

    public override string ToString()
    {
        return this.name;
    }

    public override int GetHashCode()
    {
        return this.id ^ this.type.GetHashCode() ^ this.amount.GetHashCode();
    }

    /// <summary>
    /// Checks if two units are equal.
    /// </summary>
    public override bool Equals(object obj)
    {
        return MeasureUnit.Equals(this, obj as MeasureUnit);
    }

    /// <summary>
    /// Checks if two units are equal.
    /// </summary>
    public bool IsEqualTo(MeasureUnit other)
    {
        return MeasureUnit.Equals(this, other);
    }

    private static bool Equals(MeasureUnit left, MeasureUnit right)
    {
        if (object.ReferenceEquals(left, right))
            return true;

        if ((object)left != null &&
            (object)right != null)
        {
            if (left.id == -1 && right.id == -1)
            {
                if (left.type != right.type)
                    return false;

                return left.amount == right.amount;
            }
            else
            {
                return left.id == right.id;
            }
        }

        return false;
    }

    public static bool operator ==(MeasureUnit left, MeasureUnit right)
    {
        return MeasureUnit.Equals(left, right);
    }

    public static bool operator !=(MeasureUnit left, MeasureUnit right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Converts a distance from this unit to the specified unit.
    /// </summary>
    /// <param name='amount'>
    /// The distance expressed in the units of this instance.
    /// </param>
    /// <param name='unit'>
    /// The measure unit to convert the distance to.
    /// </param>
    /// <param name='drawingSurface'>
    /// Drawing surface for obtaining additional information about
    /// the measurement units in advanced unit conversions.
    /// </param>
    public double Convert(double amount, MeasureUnit unit, object drawingSurface)
    {
        return this.ConvertValue(amount, unit, drawingSurface, Axis.Horizontal);
    }

    internal double ConvertValue(double amount, MeasureUnit unit, object drawingSurface, Axis orientation)
    {
        if (this.type == unit.type)
            return ((this.amount / unit.amount) * amount);
        else
        {
            if (this.unitConversion != null && this.unitConversion.CanConvertTo(this, unit))
                return this.unitConversion.ConvertTo(this, unit, amount, orientation, drawingSurface);
            else if (unit.unitConversion != null && unit.unitConversion.CanConvertFrom(unit, this))
                return unit.unitConversion.ConvertFrom(unit, this, amount, orientation, drawingSurface);
            else
                return amount;
        }
    }

    public Point ConvertPoint(Point p, MeasureUnit newUnits, object drawingSurface)
    {
        return new Point(
            (float)this.ConvertValue(p.X, newUnits, drawingSurface, Axis.Horizontal),
            (float)this.ConvertValue(p.Y, newUnits, drawingSurface, Axis.Vertical));
    }

    public Rect ConvertRect(Rect rect, MeasureUnit newUnits, object drawingSurface)
    {
        return new Rect(
            (float)this.ConvertValue(rect.X, newUnits, drawingSurface, Axis.Horizontal),
            (float)this.ConvertValue(rect.Y, newUnits, drawingSurface, Axis.Vertical),
            (float)this.ConvertValue(rect.Width, newUnits, drawingSurface, Axis.Horizontal),
            (float)this.ConvertValue(rect.Height, newUnits, drawingSurface, Axis.Vertical));
    }

    public static MeasureUnit FromId(int id)
    {
        MeasureUnit result = null;
        if (MeasureUnit.defaultUnits.TryGetValue(id, out result))
        {
            return result;
        }
        else
            return null;
    }

    public static MeasureUnit FromGraphicsUnit(IxvoTran.Diagramming.Wpf.GraphicsUnit graphicsUnit)
    {
        if ((object)graphicsUnit == (object)IxvoTran.Diagramming.Wpf.GraphicsUnit.Inch)
            return MeasureUnit.Inch;
        else if ((object)graphicsUnit == (object)IxvoTran.Diagramming.Wpf.GraphicsUnit.Millimeter)
            return MeasureUnit.Millimeter;
        else if ((object)graphicsUnit == (object)IxvoTran.Diagramming.Wpf.GraphicsUnit.Pixel)
            return MeasureUnit.Pixel;
        else if ((object)graphicsUnit == (object)IxvoTran.Diagramming.Wpf.GraphicsUnit.Point)
            return MeasureUnit.Point;

        return null;
    }

    /// <summary>
    /// Gets a list of the supported measurement units.
    /// </summary>
    internal static ICollection DefaultUnits
    {
        get
        {
            return MeasureUnit.defaultUnits.Values;
        }
    }

    /// <summary>
    /// Gets a unit id.
    /// </summary>
    public int Id
    {
        get { return id; }
    }

    /// <summary>
    /// Gets the display name of the unit.
    /// </summary>
    public string Name
    {
        get { return name; }
    }

    internal UnitCategory Type
    {
        get { return type; }
    }

    /// <summary>
    /// Gets the distance in Inch units equivalent to
    /// 1 unit of this instance.
    /// </summary>
    internal double Amount
    {
        get { return amount; }
    }

    internal int StandardDivisions
    {
        get { return standardDivisions; }
    }

    public static readonly MeasureUnit Millimeter = new MeasureUnit(6, StringResources.GetString(22434), UnitCategory.Absolute, 25.4, 10);
    public static readonly MeasureUnit Inch = new MeasureUnit(4, StringResources.GetString(22448), UnitCategory.Absolute, 1, 8);
    public static readonly MeasureUnit Point = new MeasureUnit(3, StringResources.GetString(22459), UnitCategory.Absolute, 72, 10);
    public static readonly MeasureUnit Pixel = new MeasureUnit(2, StringResources.GetString(22473), UnitCategory.Device, 1, 10, new DpiUnitConverter());
    public static readonly MeasureUnit Dpi300 = new MeasureUnit(5, StringResources.GetString(22483), UnitCategory.Absolute, 300, 10);

    public static readonly MeasureUnit Dpi96 = new MeasureUnit(7, StringResources.GetString(22499), UnitCategory.Absolute, 96, 10);

    public static readonly MeasureUnit Centimeter = new MeasureUnit(8, StringResources.GetString(22523), UnitCategory.Absolute, 2.54, 10);
}

/// <summary>
/// Convert pixels to/from inches. Pixels are display resolution dependent.
/// If no information is supplied from the drawing surface, pixels are
/// converted as screen pixels (assuming 96 resolution).
/// </summary>
internal class DpiUnitConverter : UnitConverter
{
    public bool CanConvertTo(MeasureUnit sourceUnit, MeasureUnit destinationUnit)
    {
        return destinationUnit.Type == UnitCategory.Absolute;
    }

    public double ConvertTo(MeasureUnit sourceUnit, MeasureUnit destinationUnit, double amount, Axis orientation, object drawingSurface)
    {
        if (destinationUnit.Type != UnitCategory.Absolute)
            throw new InvalidOperationException(StringResources.GetString(22029));

        double dpi = orientation == Axis.Horizontal
            ? GetHDpi(drawingSurface)
            : GetVDpi(drawingSurface);

        return (sourceUnit.Amount / dpi) * amount / destinationUnit.Amount;
    }

    public bool CanConvertFrom(MeasureUnit sourceUnit, MeasureUnit destinationUnit)
    {
        return destinationUnit.Type == UnitCategory.Absolute;
    }

    public double ConvertFrom(MeasureUnit sourceUnit, MeasureUnit destinationUnit, double amount, Axis orientation, object drawingSurface)
    {
        if (destinationUnit.Type != UnitCategory.Absolute)
            throw new InvalidOperationException(StringResources.GetString(22129));

        double dpi = orientation == Axis.Horizontal
            ? GetHDpi(drawingSurface)
            : GetVDpi(drawingSurface);

        return (amount * dpi * destinationUnit.Amount / sourceUnit.Amount);
    }

    private double GetHDpi(object drawingSurface)
    {
        if (drawingSurface is DpiProvider)
            return ((DpiProvider)drawingSurface).DpiX;
        else
            return 96;
    }

    private double GetVDpi(object drawingSurface)
    {
        if (drawingSurface is DpiProvider)
            return ((DpiProvider)drawingSurface).DpiY;
        else
            return 96;
    }
}

internal class MeasureUnitConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType == typeof(string);
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        if (destinationType == typeof(string))
            return true;

        if (destinationType == typeof(InstanceDescriptor))
            return true;

        return false;
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        string unitName = value as string;
        if (unitName == null)
            return value;

        unitName = unitName.Trim();

        FieldInfo predefinedField = typeof(MeasureUnit).GetField(
            unitName, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);

        if (predefinedField != null)
        {
            return predefinedField.GetValue(null);
        }

        return value;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        MeasureUnit measureUnit = value as MeasureUnit;
        if (measureUnit == null)
            return value;

        if (destinationType == typeof(string))
        {
            return measureUnit.Name;
        }
        else if (destinationType == typeof(InstanceDescriptor))
        {
            FieldInfo predefinedField = typeof(MeasureUnit).GetField(
                measureUnit.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.IgnoreCase);

            if (predefinedField != null)
            {
                return new InstanceDescriptor(predefinedField, null);
            }
        }

        return value;
    }

    public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
    {
        return true;
    }

    public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
    {
        return new StandardValuesCollection(MeasureUnit.DefaultUnits);
    }
}
