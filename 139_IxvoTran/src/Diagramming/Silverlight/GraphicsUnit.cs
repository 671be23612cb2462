namespace IxvoTran.Diagramming.Silverlight
{
	using System;
    using System.ComponentModel;
    using System.Windows;

	/// <summary>
	/// Defines units of measurement used by the framework.
	/// </summary>
    [TypeConverter(typeof(GraphicsUnitConverter))]
	public class GraphicsUnit
	{
        double unitsPerInch;
        int id;
        string name;

        public static readonly GraphicsUnit Millimeter;
        public static readonly GraphicsUnit Inch;
        public static readonly GraphicsUnit Point;
        public static readonly GraphicsUnit WpfPoint;
        public static readonly GraphicsUnit Pixel;
        public static readonly GraphicsUnit World;

        static readonly GraphicsUnit[] units;
        static readonly GraphicsUnit[] standardValues;

        static GraphicsUnit()
        {
            // Each value is the number of units per inch. For example, 25.4 millimeters make one
            // inch.
            Millimeter = new GraphicsUnit(25.4, "Millimeter");
            Inch = new GraphicsUnit(1, "Inch");
            Point = new GraphicsUnit(72, "Point");
            WpfPoint = new GraphicsUnit(96, "WpfPoint");
            Pixel = new GraphicsUnit(Utilities.GetScreenDpi(), "Pixel");
            // World has no fixed size (NaN), so any conversion to or from it yields NaN.
            World = new GraphicsUnit(double.NaN, "World");

            // An array position is a unit's Id. Null slots are ids with no unit here, and id 0
            // means the diagram's own unit in FromId.
            units = new GraphicsUnit[] { 
                null, null, Pixel, Point, Inch, null, Millimeter, WpfPoint };

            standardValues = new GraphicsUnit[] { 
                Millimeter, Inch, Point, WpfPoint, Pixel };

            // Units outside this array, World included, keep Id 0.
            for (int i = units.Length - 1; i >= 0; i--)
                if (units[i] != null)
                    units[i].id = i;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicsUnit"/> class.
        /// </summary>
        /// <param name="unitsPerInch">Number of units per inch.</param>
        /// <param name="name">Name of the unit.</param>
        public GraphicsUnit(double unitsPerInch, string name)
        {
            this.unitsPerInch = unitsPerInch;
            this.name = name;
        }

        /// <summary>
        /// Gets the number of units per inch.
        /// </summary>
        protected virtual double UnitsPerInch
        {
            get
            {
                return unitsPerInch;
            }
        }

        /// <summary>
        /// Converts a value to another unit.
        /// </summary>
        /// <param name="amount">The value to convert.</param>
        /// <param name="targetUnit">The unit to convert into.</param>
        /// <returns>Returns the converted unit.</returns>
        public double Convert(double amount, GraphicsUnit targetUnit)
        {
            // Scales by the ratio of units per inch. Example: 2 inches to Millimeter gives 25.4 /
            // 1 * 2 = 50.8.
            return
                targetUnit.UnitsPerInch /
                UnitsPerInch * amount;
        }

        /// <summary>
        /// Converts a point to another unit.
        /// </summary>
        /// <param name="p">The point to convert.</param>
        /// <param name="targetUnit">The unit to convert into.</param>
        /// <returns>Returns the converted unit.</returns>
        public Point Convert(Point p, GraphicsUnit targetUnit)
        {
            double scale = targetUnit.UnitsPerInch / UnitsPerInch;
            return new Point(scale * p.X, scale * p.Y);
        }

        /// <summary>
        /// Converts a rectangle to another unit.
        /// </summary>
        /// <param name="r">The rectangle to convert.</param>
        /// <param name="targetUnit">The unit to convert into.</param>
        /// <returns>Returns the converted unit.</returns>
        public Rect Convert(Rect r, GraphicsUnit targetUnit)
        {
            double scale = targetUnit.UnitsPerInch / UnitsPerInch;
            return new Rect(scale * r.X, scale * r.Y,
                scale * r.Width, scale * r.Height);
        }

        /// <summary>
        /// Gets the GraphicsUnit object from its integer Id.
        /// </summary>
        /// <param name="id">The id of the graphics unit, or 0 for diagram units.</param>
        /// <param name="diagram">The diagram to get the unit from.</param>
        /// <returns>The specified graphics unit.</returns>
        public static GraphicsUnit FromId(int id, Diagram diagram)
        {
            if (id == 0)
                return diagram.MeasureUnit;

            // id must lie within the array. A null slot returns null.
            return units[id];
        }

        public static GraphicsUnit FromId(int id, GraphicsUnit measureUnit)
        {
            if (id == 0)
                return measureUnit;

            return units[id];
        }

        /// <summary>
        /// Gets the id of the unit.
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
        }
        
        /// <summary>
        /// Gets the unit's name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Converts the value of the current instance to its equivalent string representation.
        /// </summary>
        /// <returns>The name of the measurement unit.</returns>
        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Updates the pixel unit from the current screen DPI.
        /// </summary>
        internal static void UpdatePixelSize()
        {
            // Pixel is changed in place, so every later conversion involving Pixel uses the new
            // DPI.
            Pixel.unitsPerInch = Utilities.GetScreenDpi();
        }
	}

    class GraphicsUnitConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string sValue = (string)value;
            // The string must match the name of a public static field, such as "Inch".
            System.Reflection.FieldInfo pi = typeof(GraphicsUnit).GetField(value.ToString());
            if (pi == null)
                throw new FormatException("'" + sValue + "' is not a valid GraphicsUnit name.");
            object result = pi.GetValue(null);

            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Writes the unit's Name, which ConvertFrom maps back to the same-named static field.
            return ((GraphicsUnit)value).Name;
        }
    }
}
