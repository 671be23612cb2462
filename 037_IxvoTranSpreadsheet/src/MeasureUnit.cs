using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Describes a unit of measure.
	/// </summary>
	/// <remarks>
	/// Joined from 099's Diagramming MeasureUnit (same design: ids of the GDI+ units, Amount in
	/// inches, converters for device units); the pixel converter is 037's PixelConverter. The
	/// diagram-relative percent unit is left out.
	/// </remarks>
	public class MeasureUnit
	{
		/// <summary>
		/// Registry of the built-in units, keyed by id; only the id-taking constructor adds entries.
		/// </summary>
		private static Dictionary<int, MeasureUnit> measureUnits;

		private GraphicsUnit? systemUnit;
		private int id;
		private string name;
		private MeasureUnitType type;
		private double amount;
		private IMeasureUnitConverter converter;

		/// <summary>
		/// Measure unit with millimeter units.
		/// </summary>
		public static readonly MeasureUnit Millimeter = new MeasureUnit(
			(int)GraphicsUnit.Millimeter, "Millimeter", MeasureUnitType.Logical, 25.4, null) { systemUnit = GraphicsUnit.Millimeter };

		/// <summary>
		/// Measure unit with inch units.
		/// </summary>
		public static readonly MeasureUnit Inch = new MeasureUnit(
			(int)GraphicsUnit.Inch, "Inch", MeasureUnitType.Logical, 1, null) { systemUnit = GraphicsUnit.Inch };

		/// <summary>
		/// Measure unit with point units (1/72 inch).
		/// </summary>
		public static readonly MeasureUnit Point = new MeasureUnit(
			(int)GraphicsUnit.Point, "Point", MeasureUnitType.Logical, 72, null) { systemUnit = GraphicsUnit.Point };

		/// <summary>
		/// Measure unit with pixel units; their size depends on the resolution of the device.
		/// </summary>
		public static readonly MeasureUnit Pixel = new MeasureUnit(
			(int)GraphicsUnit.Pixel, "Pixel", MeasureUnitType.Device, 1, new PixelConverter()) { systemUnit = GraphicsUnit.Pixel };

		/// <summary>
		/// Measure unit with centimeter units.
		/// </summary>
		public static readonly MeasureUnit Centimeter = new MeasureUnit(
			(int)GraphicsUnit.Millimeter + 3, "Centimeter", MeasureUnitType.Logical, 2.54, null);

		internal MeasureUnit(int id, string name, MeasureUnitType type, double unitsPerInch, IMeasureUnitConverter converter)
		{
			// Amount is the size of one unit in inches: Point is 1 / 72.
			this.id = id;
			this.name = name;
			this.type = type;
			this.amount = 1 / unitsPerInch;
			this.converter = converter;

			lock (typeof(MeasureUnit))
			{
				if (measureUnits == null)
					measureUnits = new Dictionary<int, MeasureUnit>();
				measureUnits.Add(id, this);
			}
		}

		/// <summary>
		/// Returns the name of the measure unit.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		public override int GetHashCode()
		{
			return id;
		}

		public override bool Equals(object obj)
		{
			return Equals(this, obj as MeasureUnit);
		}

		private static bool Equals(MeasureUnit a, MeasureUnit b)
		{
			if ((object)a == (object)b)
				return true;
			if ((object)a == null || (object)b == null)
				return false;
			return a.id == b.id;
		}

		public static bool operator ==(MeasureUnit a, MeasureUnit b)
		{
			return Equals(a, b);
		}

		public static bool operator !=(MeasureUnit a, MeasureUnit b)
		{
			return !Equals(a, b);
		}

		/// <summary>
		/// Converts a value to a specified unit of measure.
		/// </summary>
		/// <param name="value">Value to convert.</param>
		/// <param name="targetUnit">Unit of measure to convert to.</param>
		/// <param name="context">A Graphics, IGraphics or resolution that device units are measured on.</param>
		public double Convert(double value, MeasureUnit targetUnit, object context)
		{
			return Convert(value, targetUnit, context, Axis.X);
		}

		/// <summary>
		/// Converts a value to a specified unit of measure along the specified axis.
		/// </summary>
		public double Convert(double value, MeasureUnit targetUnit, object context, Axis axis)
		{
			// Same-type units convert by their Amount ratio: 1 Inch is 72 Point.
			if (type == targetUnit.type)
				return amount / targetUnit.amount * value;
			if (converter != null && converter.CanConvertTo(this, targetUnit))
				return converter.ConvertTo(this, targetUnit, value, axis, context);
			if (targetUnit.converter != null && targetUnit.converter.CanConvertFrom(targetUnit, this))
				return targetUnit.converter.ConvertFrom(targetUnit, this, value, axis, context);
			// When no path exists the value comes back unchanged.
			return value;
		}

		/// <summary>
		/// Retrieves a measure unit by its identifier; null for an unknown id.
		/// </summary>
		public static MeasureUnit FromId(int id)
		{
			MeasureUnit result;
			if (measureUnits.TryGetValue(id, out result))
				return result;
			return null;
		}

		/// <summary>
		/// Retrieves a measure unit by its GDI+ graphics unit.
		/// </summary>
		public static MeasureUnit FromGraphicsUnit(GraphicsUnit unit)
		{
			switch (unit)
			{
				case GraphicsUnit.Display: return Pixel;
				case GraphicsUnit.Inch: return Inch;
				case GraphicsUnit.Millimeter: return Millimeter;
				case GraphicsUnit.Pixel: return Pixel;
				case GraphicsUnit.Point: return Point;
				default: return null;
			}
		}

		/// <summary>
		/// Converts this unit to its GDI+ graphics unit; units without one map to Pixel.
		/// </summary>
		public GraphicsUnit ToGraphicsUnit()
		{
			return systemUnit ?? GraphicsUnit.Pixel;
		}

		/// <summary>
		/// Gets the identifier of this unit.
		/// </summary>
		public int Id
		{
			get { return id; }
		}

		/// <summary>
		/// Gets the name of this unit.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets the type of this unit.
		/// </summary>
		internal MeasureUnitType Type
		{
			get { return type; }
		}

		/// <summary>
		/// Gets the size of this unit in inches.
		/// </summary>
		public double Amount
		{
			get { return amount; }
		}
	}
}
