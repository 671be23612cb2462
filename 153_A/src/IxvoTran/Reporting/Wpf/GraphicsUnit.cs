using System;
using System.ComponentModel;
using System.Windows;


namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Defines different units of measurement.
	/// </summary>
	[TypeConverter(typeof(GraphicsUnitConverter))]
	public class GraphicsUnit
	{
		private double unitsPerInch;
		private int index;
		private string name;

		/// <summary>
		/// Represents the millimeter unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit Millimeter;

		/// <summary>
		/// Represents the inch unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit Inch;

		/// <summary>
		/// Represents the point unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit Point;

		/// <summary>
		/// Represents the WPF point unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit WpfPoint;

		/// <summary>
		/// Represents the pixel unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit Pixel;

		private static readonly GraphicsUnit[] m_GraphicsUnits;

		/// <summary>
		/// Runs once per app domain, so Pixel keeps the window DPI read at first use of the type,
		/// even if that DPI changes later.
		/// </summary>
		static GraphicsUnit()
		{
			Pixel = new GraphicsUnit(LayoutHelpers.GetWindowDpi(), "Pixel");
			Point = new GraphicsUnit(72, "Point");
			Inch = new GraphicsUnit(1, "Inch");
			Millimeter = new GraphicsUnit(25.4, "Millimeter");
			WpfPoint = new GraphicsUnit(96, "WpfPoint");

			// Array order sets each unit's Id (Pixel 0 to WpfPoint 4), what FromIndex returns and
			// the order of standard values, so reordering changes all three.
			m_GraphicsUnits = new GraphicsUnit[]
				{ Pixel, Point, Inch, Millimeter, WpfPoint};

			for (int i = m_GraphicsUnits.Length - 1; i >= 0; i--)
				if (m_GraphicsUnits[i] != null)
					m_GraphicsUnits[i].index = i;
		}

		/// <summary>
		/// Initializes a new instance of the GraphicsUnit class
		/// with the specified measurement unit and unit id.
		/// </summary>
		/// <param name="unitsPerInch">The number of units in an inch.</param>
		/// <param name="name">The name of the unit.</param>
		public GraphicsUnit(double unitsPerInch, string name)
		{
			this.unitsPerInch = unitsPerInch;
			this.name = name;
		}

		/// <summary>
		/// Gets the number of units in an inch.
		/// </summary>
		protected virtual double UnitsPerInch
		{
			get { return unitsPerInch; }
		}

		/// <summary>
		/// Converts a double from one unit to another.
		/// </summary>
		public double Convert(double amount, GraphicsUnit targetUnit)
		{
			// The ratio is target units per inch over source units per inch. For example, 2 inches
			// to points gives 72 / 1 * 2 = 144, and 25.4 millimetres to inches gives 1 / 25.4 *
			// 25.4 = 1.
			return targetUnit.UnitsPerInch / UnitsPerInch * amount;
		}

		/// <summary>
		/// Converts a Point from one unit to another.
		/// </summary>
		public Point Convert(Point p, GraphicsUnit targetUnit)
		{
			double ratio = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Point(ratio * p.X, ratio * p.Y);
		}

		/// <summary>
		/// Converts a Rect from one unit to another.
		/// </summary>
		public Rect Convert(Rect r, GraphicsUnit targetUnit)
		{
			double ratio = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Rect(
				ratio * r.X, ratio * r.Y,
				ratio * r.Width, ratio * r.Height);
		}

		/// <summary>
		/// Id 0 yields the caller's default, not the entry at index 0. Ids above 4 or below 0 throw
		/// IndexOutOfRangeException.
		/// </summary>
		internal static GraphicsUnit FromIndex(int id, GraphicsUnit defaultUnit)
		{
			if (id == 0)
				return defaultUnit;

			return m_GraphicsUnits[id];
		}

		internal int Id
		{
			get { return index; }
		}


		/// <summary>
		/// Gets the name of the unit.
		/// </summary>
		public string Name
		{
			get { return name; }
		}


		#region Object Methods

		/// <summary>
		/// Gets a string representation of the unit.
		/// </summary>
		public override string ToString()
		{
			return name;
		}


		#endregion


		internal static TypeConverter.StandardValuesCollection GetStandardValues()
		{
			return new TypeConverter.StandardValuesCollection(m_GraphicsUnits);
		}
	}
}
