using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using IxvoTran.Drawing;
#if !MAUI
using Graphics = System.Drawing.Graphics;
#endif

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Describes a unit of measure.
    /// </summary>
    [TypeConverter(typeof(MeasureUnitConverter))]
    public class MeasureUnit
    {
        /// <summary>
        /// Detected once by looking up a type by name. When the Blazor drawing assembly is loaded,
        /// ApplyTo always scales through a transform instead of setting PageUnit or PageScale
        /// directly.
        /// </summary>
        static readonly bool isBlazorClient =
            System.Type.GetType("BlazorJSRuntime.JSRuntime, IxvoTran.Drawing.Multiplatform.Blazor") != null;

        /// <summary>
        /// Set only for units that map directly onto a GDI+ GraphicsUnit. When null, ApplyTo uses
        /// pixel units with a computed scale, and ToGraphicsUnit reports Pixel.
        /// </summary>
        private GraphicsUnit? mSystemUnit = null;

        /// <summary>
        /// Registry of the built-in units, keyed by id. Only the id-taking constructor adds
        /// entries. Reusing an id throws from Dictionary.Add.
        /// </summary>
        private static Dictionary<int, MeasureUnit> _measureUnits;
        private int _id;
        private string _name;
        private MeasureUnitType _type;
        private double _amount;
        private IMeasureUnitConverter _converter;
        private int _standardDivisions;

        /// <summary>
        /// Measure unit with millimeter units.
        /// </summary>
        public readonly static MeasureUnit Millimeter = new(
            id: (int)GraphicsUnit.Millimeter,
            name: "Millimeter",
            type: MeasureUnitType.Logical,
            unitsPerInch: 25.4,
            standardDivisions: 10)
        { mSystemUnit = GraphicsUnit.Millimeter };

        /// <summary>
        /// Measure unit with inch units.
        /// </summary>
        public readonly static MeasureUnit Inch = new(
            id: (int)GraphicsUnit.Inch,
            name: "Inch",
            type: MeasureUnitType.Logical,
            unitsPerInch: 1,
            standardDivisions: 8)
        { mSystemUnit = GraphicsUnit.Inch };

        /// <summary>
        /// Measure unit with point units.
        /// </summary>
        public readonly static MeasureUnit Point = new(
            id: (int)GraphicsUnit.Point,
            name: "Point",
            type: MeasureUnitType.Logical,
            unitsPerInch: 72,
            standardDivisions: 10)
        { mSystemUnit = GraphicsUnit.Point };

        /// <summary>
        /// Measure unit with pixel units.
        /// </summary>
        public readonly static MeasureUnit Pixel = new(
            id: (int)GraphicsUnit.Pixel,
            name: "Pixel",
            type: MeasureUnitType.Device,
            unitsPerInch: 1,
            standardDivisions: 10,
            converter: new DpiUnitConverter())
        { mSystemUnit = GraphicsUnit.Pixel };

        /// <summary>
        /// Measure unit with 1/300 inch units.
        /// </summary>
        public readonly static MeasureUnit Document = new(
            id: (int)GraphicsUnit.Document,
            name: "Document",
            type: MeasureUnitType.Logical,
            unitsPerInch: 300,
            standardDivisions: 10)
        { mSystemUnit = GraphicsUnit.Document };

        /// <summary>
        /// Measure unit with WPF point units.
        /// </summary>
        public readonly static MeasureUnit WpfPoint = new(
            id: Math.Max((int)GraphicsUnit.Document, (int)GraphicsUnit.Millimeter) + 1,
            name: "WPF Point",
            type: MeasureUnitType.Logical,
            unitsPerInch: 96,
            standardDivisions: 10);

        /// <summary>
        /// Measure unit with percent units.
        /// </summary>
        public readonly static MeasureUnit Percent = new(
            id: Math.Max((int)GraphicsUnit.Document, (int)GraphicsUnit.Millimeter) + 2,
            name: "Percent",
            type: MeasureUnitType.Special,
            unitsPerInch: 1,
            standardDivisions: 10,
            converter: new PercentUnitConverter());

        /// <summary>
        /// Measure unit with centimeter units.
        /// </summary>
        public readonly static MeasureUnit Centimeter = new(
            id: Math.Max((int)GraphicsUnit.Document, (int)GraphicsUnit.Millimeter) + 3,
            name: "Centimeter",
            type: MeasureUnitType.Logical,
            unitsPerInch: 2.54,
            standardDivisions: 10);

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        /// <param name="name">Display name.</param>
        /// <param name="type">Type of this unit.</param>
        /// <param name="unitsPerInch">How many units contain an inch.</param>
        /// <param name="standardDivisions">Default number of divisions.</param>
        public MeasureUnit(int id, string name, MeasureUnitType type, double unitsPerInch, int standardDivisions) :
            this(id, name, type, unitsPerInch, standardDivisions, null)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class.
        /// </summary>
        /// <param name="id">Unique identifier.</param>
        /// <param name="name">Display name.</param>
        /// <param name="type">Type of this unit.</param>
        /// <param name="unitsPerInch">How many units contain an inch.</param>
        /// <param name="standardDivisions">Default number of divisions.</param>
        /// <param name="converter">Unit converter component, or <b>null</b>.</param>
        public MeasureUnit(
            int id,
            string name,
            MeasureUnitType type,
            double unitsPerInch,
            int standardDivisions,
            IMeasureUnitConverter converter)
        {
            // Amount is the size of one unit in inches. For example, Millimeter is 1 / 25.4 ≈
            // 0.03937 and Point is 1 / 72.
            _name = name;
            _id = id;
            _type = type;
            _amount = 1 / unitsPerInch;
            _converter = converter;
            _standardDivisions = standardDivisions;

            // Static fields are initialised in order, and the first unit created also creates the
            // dictionary. The lock serialises the lazy creation and the Add calls.
            lock (typeof(MeasureUnit))
            {
                if (_measureUnits == null)
                    _measureUnits = new Dictionary<int, MeasureUnit>();
                _measureUnits.Add(id, this);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class, with
        /// user-defined unit of measure, derived from another unit.
        /// </summary>
        /// <param name="name">Display name.</param>
        /// <param name="baseUnit">Unit of measure to derive from.</param>
        /// <param name="scale">How many base units contain this unit.</param>
        /// <remarks>The resulting unit has as many divisions as the base one.</remarks>
        public MeasureUnit(string name, MeasureUnit baseUnit, double scale) :
            this(name, baseUnit, scale, baseUnit.StandardDivisions)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class, with
        /// user-defined unit of measure, derived from another unit.
        /// </summary>
        /// <param name="name">Display name.</param>
        /// <param name="baseUnit">Unit of measure to derive from.</param>
        /// <param name="scale">How many base units contain this unit.</param>
        /// <param name="standardDivisions">Default number of divisions.</param>
        public MeasureUnit(string name, MeasureUnit baseUnit, double scale, int standardDivisions)
        {
            // Zero or negative scales are rejected, since Amount feeds divisions in Convert.
            if (scale <= 0)
                throw new ArgumentException(MeasureUnitResources.RM.GetString("NegativeScale"));

            // Derived units get id -1 and are not registered. Equality for them compares type and
            // Amount instead of id.
            _id = -1;
            _name = name;
            _type = baseUnit._type;
            // A scale of 10 on Millimeter gives Amount 10 / 25.4 inch, one centimetre.
            _amount = baseUnit._amount * scale;
            _converter = baseUnit._converter;
            _standardDivisions = standardDivisions;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class,
        /// with logical units expressed in units per inch.
        /// </summary>
        /// <param name="name">Display name.</param>
        /// <param name="unitsPerInch">How many units contain an inch.</param>
        public MeasureUnit(string name, double unitsPerInch) : this(name, unitsPerInch, 10)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureUnit"/> class,
        /// with logical units expressed in units per inch.
        /// </summary>
        /// <param name="name">Display name.</param>
        /// <param name="unitsPerInch">How many units contain an inch.</param>
        /// <param name="standardDivisions">Default number of divisions.</param>
        public MeasureUnit(string name, double unitsPerInch, int standardDivisions)
        {
            // Zero or negative values are rejected before 1 / unitsPerInch is computed.
            if (unitsPerInch <= 0)
                throw new ArgumentException(MeasureUnitResources.RM.GetString("NegativeCoefficient"));

            _id = -1;
            _name = name;
            _type = MeasureUnitType.Logical;
            // No converter is set, so these units convert only to other units of the same type, by
            // Amount ratio.
            _amount = 1 / unitsPerInch;
            _standardDivisions = standardDivisions;
        }

        /// <summary>
        /// Sets this unit as page unit of the specified graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to configure.</param>
        public void ApplyTo(IGraphics graphics)
        {
            // Units with a GDI+ equivalent are applied natively. The transform is reset to
            // identity scale.
            if (mSystemUnit != null && !isBlazorClient)
            {
                graphics.PageUnit = mSystemUnit.Value;
                graphics.PageScale = 1;
                graphics.ScaleTransform(1, 1);
            }
            else
            {
                // The scale is pixels per one of this unit, taken from the target's DPI. For
                // example, WPF Point at 96 dpi gives 1.0, and at 120 dpi gives 1.25.
                float scale = (float)Convert(1, Pixel, graphics);
                graphics.PageUnit = GraphicsUnit.Pixel;

                if (isBlazorClient)
                {
                    // Blazor uses a transform here instead of PageScale.
                    graphics.ScaleTransform(scale, scale);
                }
                else
                {
                    graphics.PageScale = scale;
                    graphics.ScaleTransform(1, 1);
                }
            }
        }

#if !MAUI
        /// <summary>
        /// Sets this unit as page unit of the specified graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to configure.</param>
        public void ApplyTo(Graphics graphics)
        {
            // Same logic as the IGraphics overload. Keep the two in step.
            if (mSystemUnit != null && !isBlazorClient)
            {
                graphics.PageUnit = mSystemUnit.Value;
                graphics.PageScale = 1;
                graphics.ScaleTransform(1, 1);
            }
            else
            {
                float scale = (float)Convert(1, Pixel, graphics);
                graphics.PageUnit = GraphicsUnit.Pixel;

                if (isBlazorClient)
                {
                    graphics.ScaleTransform(scale, scale);
                }
                else
                {
                    graphics.PageScale = scale;
                    graphics.ScaleTransform(1, 1);
                }
            }
        }
#endif

        /// <summary>
        /// Returns the name of the measure unit.
        /// </summary>
        /// <returns>String representation of this object.</returns>
        public override string ToString()
        {
            return _name;
        }

        /// <summary>
        /// Equal units produce equal hashes only when they also share an id. Two id -1 units that
        /// are equal also share type and Amount, so they hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return _id ^
                _type.GetHashCode() ^
                _amount.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(this, obj as MeasureUnit);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="unit">The object to compare with the current object.</param>
        /// <returns>True if the specified object is equal to this instance; otherwise, False.</returns>
        public bool Equals(MeasureUnit unit)
        {
            return Equals(this, unit);
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="a">Object to compare.</param>
        /// <param name="b">Object to compare.</param>
        /// <returns>True if the specified objects are equal; otherwise, False.</returns>
        static bool Equals(MeasureUnit a, MeasureUnit b)
        {
            // The object casts avoid calling the overloaded == and recursing.
            if ((object)a == (object)b)
                return true;
            if (a is null || b is null)
                return false;

            // Registered units compare by id alone. A derived unit never equals a registered one,
            // even if its Amount matches.
            if (a._id == -1 && b._id == -1)
            {
                if (a._type != b._type)
                    return false;
                return a._amount == b._amount;
            }

            return a._id == b._id;
        }

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="a">Object to compare.</param>
        /// <param name="b">Object to compare.</param>
        /// <returns>True if the specified objects are equal; otherwise, False.</returns>
        public static bool operator ==(MeasureUnit a, MeasureUnit b)
        {
            return Equals(a, b);
        }

        /// <summary>
        /// Determines whether the specified objects are not equal.
        /// </summary>
        /// <param name="a">Object to compare.</param>
        /// <param name="b">Object to compare.</param>
        /// <returns>True if the specified objects are not equal; otherwise, False.</returns>
        public static bool operator !=(MeasureUnit a, MeasureUnit b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Converts a value to a specified unit of measure, without a conversion context (device
        /// units then assume 96 dpi).
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetUnit">Unit of measure to convert to.</param>
        /// <returns>Converted value.</returns>
        public double Convert(double value, MeasureUnit targetUnit)
        {
            // Added for the callers in Constants.cs, which convert fixed sizes without a context.
            return Convert(value, targetUnit, null, Axis.X);
        }

        /// <summary>
        /// Converts a value to a specified unit of measure.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetUnit">Unit of measure to convert to.</param>
        /// <param name="context">An object that provides context for the conversion.</param>
        /// <returns>Converted value.</returns>
        public double Convert(double value, MeasureUnit targetUnit, object context)
        {
            return Convert(value, targetUnit, context, Axis.X);
        }

        /// <summary>
        /// Converts a value to a specified unit of measure.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="targetUnit">Unit of measure to convert to.</param>
        /// <param name="context">An object that provides context for the conversion.</param>
        /// <param name="axis">For converters that support unit axis.</param>
        /// <returns>Converted value.</returns>
        public double Convert(double value, MeasureUnit targetUnit, object context, Axis axis)
        {
            // Same-type units convert by Amount ratio. For example, 1 Inch to Millimeter is (1 /
            // (1 / 25.4)) × 1 = 25.4.
            if (_type == targetUnit._type)
                return _amount / targetUnit._amount * value;
            else if (_converter != null)
            {
                if (_converter.CanConvertTo(this, targetUnit))
                    return _converter.ConvertTo(this, targetUnit, value, axis, context);
            }
            // If this unit's converter cannot handle the pair, the target's converter is tried in
            // reverse.
            if (targetUnit._converter != null)
            {
                if (targetUnit._converter.CanConvertFrom(targetUnit, this))
                    return targetUnit._converter.ConvertFrom(targetUnit, this, value, axis, context);
            }
            // When no path exists, the value comes back unchanged instead of throwing.
            return value;
        }

        /// <summary>
        /// Converts a PointF from a specified unit of measure to another.
        /// </summary>
        /// <param name="p">PointF to convert.</param>
        /// <param name="targetUnit">Unit of measure whose values to convert to.</param>
        /// <param name="context">An object that provides context for the conversion.</param>
        /// <returns>PointF that contains the converted values.</returns>
        public PointF Convert(PointF p, MeasureUnit targetUnit, object context)
        {
            return new PointF(
                (float)Convert(p.X, targetUnit, context, Axis.X),
                (float)Convert(p.Y, targetUnit, context, Axis.Y));
        }

        /// <summary>
        /// Converts a RectangleF from a specified unit of measure to another.
        /// </summary>
        /// <param name="r">RectangleF to convert.</param>
        /// <param name="targetUnit">Unit of measure whose values to convert to.</param>
        /// <param name="context">An object that provides context for the conversion.</param>
        /// <returns>RectangleF that contains the converted values.</returns>
        public RectangleF Convert(RectangleF r, MeasureUnit targetUnit, object context)
        {
            // Width uses the X axis and Height the Y axis, so DPI or diagram size can differ per
            // axis.
            return new RectangleF(
                (float)Convert(r.X, targetUnit, context, Axis.X),
                (float)Convert(r.Y, targetUnit, context, Axis.Y),
                (float)Convert(r.Width, targetUnit, context, Axis.X),
                (float)Convert(r.Height, targetUnit, context, Axis.Y));
        }

        /// <summary>
        /// Retrieves a measure unit by its identifier.
        /// </summary>
        /// <param name="id">An integer that identifies the measure unit to retrieve.</param>
        /// <returns>The measure unit object with specified identifier.</returns>
        public static MeasureUnit FromId(int id)
        {
            // Only registered ids resolve. Derived units (-1) and unknown ids return null.
            if (_measureUnits.TryGetValue(id, out MeasureUnit result))
                return result;
            else
                return null;
        }

        /// <summary>
        /// Retrieves a measure unit by its GDI+ graphics unit enumeration member.
        /// </summary>
        /// <param name="unit">A graphics unit enumeration member.</param>
        /// <returns>The measure unit object with specified graphics unit identifier.</returns>
        public static MeasureUnit FromGraphicsUnit(GraphicsUnit unit)
        {
            switch (unit)
            {
                // Display is treated as Pixel.
                case GraphicsUnit.Display: return Pixel;
                case GraphicsUnit.Document: return Document;
                case GraphicsUnit.Inch: return Inch;
                case GraphicsUnit.Millimeter: return Millimeter;
                case GraphicsUnit.Pixel: return Pixel;
                case GraphicsUnit.Point: return Point;
                default: return null;
            }
        }

        /// <summary>
        /// Converts a measure unit object to its GDI+ graphics unit enumeration member.
        /// </summary>
        /// <returns>Graphics unit with corresponding identifier.</returns>
        public GraphicsUnit ToGraphicsUnit()
        {
            if (mSystemUnit == null)
                return GraphicsUnit.Pixel;
            else
                return mSystemUnit.Value;
        }

        /// <summary>
        /// Gets system registered measure units.
        /// </summary>
        internal static ICollection DefaultUnits
        {
            get { return _measureUnits.Values; }
        }

        /// <summary>
        /// Gets the identifier of this unit.
        /// </summary>
        public int Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the name of this unit.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the type of this unit.
        /// </summary>
        internal MeasureUnitType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the amount of measure, represented by this unit.
        /// </summary>
        public double Amount
        {
            get { return _amount; }
        }

        /// <summary>
        /// Gets the default number of divisions of this unit.
        /// </summary>
        public int StandardDivisions
        {
            get { return _standardDivisions; }
        }

        /// <summary>
        /// Gets or set the standard graphics unit, represented by this one.
        /// </summary>
        internal GraphicsUnit? SystemUnit
        {
            get { return mSystemUnit; }
            set { mSystemUnit = value; }
        }
    }

    class DpiUnitConverter : IMeasureUnitConverter
    {
        public bool CanConvertTo(MeasureUnit a, MeasureUnit b)
        {
            return b.Type == MeasureUnitType.Logical;
        }

        public double ConvertTo(MeasureUnit a, MeasureUnit b, double value,
            Axis axis, object context)
        {
            if (b.Type != MeasureUnitType.Logical)
                throw new InvalidOperationException(MeasureUnitResources.RM.GetString("WrongConvert"));

            // Pixels to logical: a.Amount / dpi gives inches per pixel. For example, 96 px at 96
            // dpi to Inch is 1 / 96 × 96 / 1 = 1.
            double dpi = (axis == Axis.X) ? GetDpiX(context) : GetDpiY(context);
            return (a.Amount / dpi * value / b.Amount);
        }

        public bool CanConvertFrom(MeasureUnit a, MeasureUnit b)
        {
            return b.Type == MeasureUnitType.Logical;
        }

        public double ConvertFrom(MeasureUnit a, MeasureUnit b, double value,
            Axis axis, object context)
        {
            if (b.Type != MeasureUnitType.Logical)
                throw new InvalidOperationException(MeasureUnitResources.RM.GetString("WrongConvert"));

            double dpi = (axis == Axis.X) ? GetDpiX(context) : GetDpiY(context);
            // The inverse of ConvertTo. For example, 1 Inch at 96 dpi gives 96 px.
            return (value * dpi * b.Amount / a.Amount);
        }

        private double GetDpiX(object context)
        {
#if !MAUI
            if (context is Graphics dc_graphics)
                return dc_graphics.DpiX;
#endif
            if (context is IGraphics dc_igraphics)
                return dc_igraphics.DpiX;
            else if (context is IResolution res)
                return res.DpiX;

            // Without a Graphics, IGraphics or IResolution context, 96 dpi is assumed.
            return 96;
        }

        private double GetDpiY(object context)
        {
#if !MAUI
            if (context is Graphics dc_graphics)
                return dc_graphics.DpiY;
#endif
            if (context is IGraphics dc_igraphics)
                return dc_igraphics.DpiY;
            else if (context is IResolution res)
                return res.DpiY;

            return 96;
        }
    }

    class PercentUnitConverter : IMeasureUnitConverter
    {
        public bool CanConvertTo(MeasureUnit a, MeasureUnit b)
        {
            return b.Type != MeasureUnitType.Special;
        }

        public double ConvertTo(MeasureUnit a, MeasureUnit b, double value,
            Axis axis, object context)
        {
            // Percent only means something relative to a diagram. Without a view, or a diagram
            // unit, the value passes through unchanged.
            IDiagramView view = context as IDiagramView;
            if (view == null)
                return value;

            if (b.Type == MeasureUnitType.Special)
                throw new InvalidOperationException(
                    MeasureUnitResources.RM.GetString("WrongConvert"));

            Diagram diagram = view.Diagram;
            MeasureUnit units = diagram.MeasureUnit;

            // Can always pass pixels, because there is no
            // case where pixel is not a simple measure unit.
            MeasureUnit pixel = MeasureUnit.Pixel;

            if (units == null)
                return value;
            else
            {
                // The percentage is taken of the diagram width on the X axis and its height on the
                // Y axis, measured in pixels.
                double size = (axis == Axis.X ?
                    diagram.Bounds.Width :
                    diagram.Bounds.Height);

                size = units.Convert(size, pixel, view, axis);

                // For example, with a diagram 800 px wide, 50 % gives 800 / 100 × 50 = 400 px,
                // then converted to the target unit. Percent Amount is 1, so the multiplication by
                // a.Amount has no effect for it.
                return pixel.Convert(size / 100 * a.Amount * value, b, view, axis);
            }
        }

        public bool CanConvertFrom(MeasureUnit a, MeasureUnit b)
        {
            return b.Type != MeasureUnitType.Special;
        }

        public double ConvertFrom(MeasureUnit a, MeasureUnit b, double value,
            Axis axis, object context)
        {
            IDiagramView view = context as IDiagramView;
            if (view == null)
                return value;

            if (b.Type == MeasureUnitType.Special)
                throw new InvalidOperationException(
                    MeasureUnitResources.RM.GetString("WrongConvert"));

            Diagram diagram = view.Diagram;
            MeasureUnit units = diagram.MeasureUnit;

            // Can always pass pixels, because there is no
            // case where pixel is not a simple measure unit.
            MeasureUnit pixel = MeasureUnit.Pixel;

            if (units == null)
                return value;
            else
            {
                double size = (axis == Axis.X ?
                    diagram.Bounds.Width :
                    diagram.Bounds.Height);

                size = units.Convert(size, pixel, view, axis);

                // The inverse: the value becomes pixels, then a share of the diagram size. For
                // example, 400 px of 800 gives 50.
                return b.Convert(value, pixel, view, axis) / size * 100 / a.Amount;
            }
        }
    }
}
