using System;
using System.Windows;
using System.Windows.Controls;
using ReportLayout2;
using System.ComponentModel;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Defines the measurement units used by a Graphics object.
	/// </summary>
	/// <see cref="Document.Unit"/>
	[TypeConverter(typeof(GraphicsUnitConverter))]
	public class GraphicsUnit
	{
		double unitsPerInch;
		int index;
		string name;
		static readonly GraphicsUnit[] units;

		/// <summary>
		/// The predefined units are created here instead of in their field initializers, so the
		/// units array can list them after they exist.
		/// </summary>
		static GraphicsUnit() 
		{
			Millimeter = new GraphicsUnit(25.4, StringResources.ReadString(3543));
			Inch = new GraphicsUnit(1, StringResources.ReadString(3564));
			Point = new GraphicsUnit(72, StringResources.ReadString(3573));
			WpfPoint = new GraphicsUnit(96, StringResources.ReadString(3584));

			units = new GraphicsUnit[]
			{
				null,
				Inch,
				Millimeter,
				WpfPoint,
				Point
			};

			// Each unit's index is its position in the array; index 0 is left empty.
			for (int i = units.Length - 1; i >= 0; i--)
			{
				if (units[i] != null)
					units[i].index = i;
			}
		} 

		/// <summary>
		/// Initializes a new instance of the GraphicsUnit class.
		/// </summary>
		/// <param name="unitsPerInch">Number of units in an inch.</param>
		/// <param name="name">The name of the unit.</param>
		public GraphicsUnit(double unitsPerInch, string name)
		{
			this.unitsPerInch = unitsPerInch;
			this.name = name;
		}

		#region Predefined units
		/// <summary>
		/// Represents millimeters (approximately 1/25.4 of a unit).
		/// </summary>
		public static readonly GraphicsUnit Millimeter = null;

		/// <summary>
		/// Represents inches (one unit).
		/// </summary>
		public static readonly GraphicsUnit Inch;

		/// <summary>
		/// Represents postscript points (1/72 of an inch).
		/// </summary>
		public static readonly GraphicsUnit Point;
		
		/// <summary>
		/// Represents wpf points (1/96 of an inch).
		/// </summary>
		public static readonly GraphicsUnit WpfPoint;
		#endregion

		#region Conversion

		/// <summary>
		/// Gets the unit multiplier at which a measurement will be converted.
		/// </summary>
		protected virtual double UnitsPerInch
		{
			get
			{
				return unitsPerInch;
			}
		}

		/// <summary>
		/// Converts a measurement from this GraphicsUnit to the specified unit.
		/// </summary>
		/// <param name="amount">The amount of measurement to convert.</param>
		/// <param name="targetUnit">The unit to convert to.</param>
		public double Convert(double amount, GraphicsUnit targetUnit)
		{
			// The factor is the target's units per inch over this unit's; for example, 10
			// millimetres to points is 72 / 25.4 * 10, about 28.35.
			return (targetUnit.UnitsPerInch / UnitsPerInch) * amount;
		}

		/// <summary>
		/// Converts a measurement vector from this GraphicsUnit to the specified unit.
		/// </summary>
		/// <param name="p">A measurement vector to convert.</param>
		/// <param name="targetUnit">The unit to convert to.</param>
		public Point Convert(Point p, GraphicsUnit targetUnit)
		{
			// The same factor scales both coordinates, because every unit is linear with no
			// offset.
			double mul = (targetUnit.UnitsPerInch / UnitsPerInch);
			return new Point(mul * p.X, mul * p.Y);
		}

		/// <summary>
		/// Converts a measurement rectangle from this GraphicsUnit to the specified unit.
		/// </summary>
		/// <param name="r">A measurement rectangle to convert.</param>
		/// <param name="targetUnit">The unit to convert to.</param>
		public Rect Convert(Rect r, GraphicsUnit targetUnit)
		{
			// Position and size are both scaled, so the rectangle keeps its shape in the new unit.
			double mul = (targetUnit.UnitsPerInch / UnitsPerInch);
			return new Rect(mul * r.X, mul * r.Y, mul * r.Width, mul * r.Height);
		}

		internal static GraphicsUnit FromIndex(int index,
			GraphicsUnit defaultUnit)
		{
			// Index 0 means the caller's default unit.
			if (index == 0)
				return defaultUnit;
			else
				return units[index];
		}

		internal int Index
		{
			get
			{
				return index;
			}
		}
		#endregion

		#region Name property
		/// <summary>
		/// Gets the name of the unit.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Returns a string that represents this GraphicsUnit object.
		/// </summary>
		public override string ToString()
		{
			return name;
		}
		#endregion
	}
}
