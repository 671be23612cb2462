using System;
using Windows.Foundation;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Specifies the unit of a Point, Rectangle, measure, etc.
	/// </summary>
	public class GraphicsUnit
	{
		/// <summary>
		/// Millimeters per inch.
		/// </summary>
		public static readonly GraphicsUnit Millimeter = 
			new GraphicsUnit (mm_inch, "millimeter");

		/// <summary>
		/// Inches per inch.
		/// </summary>
		public static readonly GraphicsUnit Inch = 
			new GraphicsUnit (1, "inch");

		/// <summary>
		/// Points per inch.
		/// </summary>
		public static readonly GraphicsUnit Point = 
			new GraphicsUnit (point_inch, "point");

		/// <summary>
		/// WPF points per inch.
		/// </summary>
		public static readonly GraphicsUnit WpfPoint =
			new GraphicsUnit (wpfPoint_inch, "pixel");

		/// <summary>
		/// Device pixels per inch.
		/// </summary>
		public static readonly GraphicsUnit Pixel =
			new GraphicsUnit(
				Utilities.QueryWin32Dpi(),
				"pixel" );

		/// <summary>
		/// World units.
		/// </summary>
		public static readonly GraphicsUnit World = 
			new GraphicsUnit (Double.NaN, "world");

		/// <summary>
		/// Display units (WPF device independent unit, 1/96 inch).
		/// </summary>
		public static readonly GraphicsUnit Display = 
			new GraphicsUnit (96, "display");

		/// <summary>
		/// Document units (300 DPI, 1/300 inch).
		/// </summary>
		public static readonly GraphicsUnit Document =
			new GraphicsUnit (300, "document");

		/// <summary>
		/// The array index is the unit's id; slot 0 is empty because id 0 means the diagram's own
		/// measure unit or a custom unit.
		/// </summary>
		private static readonly GraphicsUnit[] highNumIDunits =
			new GraphicsUnit[] { null, Display, Pixel, Point, Inch, Document, Millimeter, WpfPoint };

		private static readonly GraphicsUnit[] haveFactoryMethod =
			new GraphicsUnit[] { Millimeter, Inch, Point, WpfPoint, Pixel };

		static GraphicsUnit ()
		{
			// assign id's
			int n = highNumIDunits.Length - 1;
			// Walks downward so every non-null slot gets its index as id; units not listed, such
			// as World, keep id 0.
			while (n >= 0)
			{
				if (highNumIDunits [n] != null)
					highNumIDunits [n].id = n;
				--n;
			}
		}

		/// <summary>
		/// Updates the Pixel unit with the current system DPI.
		/// </summary>
		internal static void DiagramItemDeselected ()
		{
			// Pixel is a shared static, so a new DPI value changes every later conversion that
			// involves Pixel.
			Pixel.unitsPerInch = Utilities.QueryWin32Dpi ();
		}

		private double unitsPerInch;
		private int id;
		private string name;

		public GraphicsUnit (double unitsPerInch, string name)
		{
			this.unitsPerInch = unitsPerInch;
			this.name = name;
		}

		protected virtual double UnitsPerInch
		{
			get {
				return unitsPerInch;
			}
		}

		/// <summary>
		/// Converts a distance from this unit to another specified unit.
		/// </summary>
		/// <param name="amount">Length of measurement displacement measured in the 
		/// original <see cref="GraphicsUnit"/>.</param>
		/// <param name="targetUnit">The new unit of measurement for the displacement.</param>
		/// <returns>The displacement, measured in the target unit.</returns>
		public double Convert (double amount, GraphicsUnit targetUnit)
		{
			// Ratio of units per inch. For example, 2 inches to millimeters gives 25.4 / 1 * 2 =
			// 50.8; World's NaN makes any result NaN.
			double factor = targetUnit.UnitsPerInch / UnitsPerInch;
			return factor * amount ;
		}

		/// <summary>
		/// Converts a point to another unit of measurement.
		/// </summary>
		/// <param name="p">The point to convert.</param>
		/// <param name="targetUnit">The unit of measurement of the target point.</param>
		/// <returns>The displacement, measured in the target unit.</returns>
		public Point Convert (Point p, GraphicsUnit targetUnit)
		{
			double factor = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Point(factor * p.X, factor * p.Y);
		}

		/// <summary>
		/// Converts a rectangle to another unit of measurement.
		/// </summary>
		/// <param name="r">The rectangle to convert.</param>
		/// <param name="targetUnit">The unit of measurement of the target rectangle.</param>
		/// <returns>The rectangle, measured in the target unit.</returns>
		public Rect Convert (Rect r, GraphicsUnit targetUnit)
		{
			double factor = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Rect (
				factor * r.X, factor * r.Y,
				factor * r.Width, factor * r.Height);
		}

		/// <summary>
		/// Gets the unit whose name corresponds to the specified ID.
		/// </summary>
		/// <param name="id">An positive integer corresponding to a unit's name.</param>
		/// <param name="diagram">A diagram that will respond for MeasureUnit</param>
		/// <returns>The unit defined for the specified ID.</returns>
		public static GraphicsUnit FromId (int id, Diagram diagram)
		{
			// Id 0 resolves to the diagram's measure unit; ids above 7 or below 0 throw
			// IndexOutOfRangeException.
			if (id == 0)
				return diagram.MeasureUnit;
			return highNumIDunits [id];
		}

		/// <summary>
		/// Gets the unit whose name corresponds to the specified ID.
		/// </summary>
		/// <param name="id">An positive integer corresponding to a unit's name.</param>
		/// <param name="measureUnit">GraphicsUnit that will respond for MeasureUnit</param>
		/// <returns>The unit defined for the specified ID.</returns>
		public static GraphicsUnit FromId (int id, GraphicsUnit measureUnit)
		{
			// Id 0 resolves to the given unit; ids above 7 or below 0 throw
			// IndexOutOfRangeException.
			if (id == 0)
				return measureUnit;
			return highNumIDunits [id];
		}

		/// <summary>
		/// Gets the unique ID of this unit.
		/// </summary>
		/// <remarks>
		/// The id ranges from 0 to 7.
		/// Custom GraphicsUnits have an ID of 0.
		/// </remarks>
		public int Id { 
			get { return id; }
		}

		/// <summary>
		/// Gets the name of this unit.
		/// </summary>
		public string Name { 
			get { return name; }
		}

		public override string ToString ()
		{
			return name;
		}

		private const double mm_inch = 25.4;
		private const double point_inch = 72;
		private const double wpfPoint_inch = 96;
	}
}
