using System;
using System.Windows;
using System.ComponentModel;

// Stands in no WPF copy; ported from 139's Silverlight GraphicsUnit (the same System.Windows
// types), with GetStandardValues, which the WPF GraphicsUnitConverter offers to property editors,
// and the screen resolution read from WPF.
namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Defines standard units of measurement that are used
	/// when measuring, compositing, and rendering.
	/// </summary>
	[TypeConverter(typeof(GraphicsUnitConverter))]
	public class GraphicsUnit
	{
		/// <summary>
		/// All conversions divide by this value, so a unit with NaN makes every conversion NaN.
		/// </summary>
		private double unitsPerInch;
		private int id;
		private string name;

		/// <summary>
		/// Millimeter unit of measurement. One point is equal to 0.353 millimeter.
		/// </summary>
		public static readonly GraphicsUnit Millimeter = new GraphicsUnit(25.4, "Millimeter");

		/// <summary>
		/// Inch unit of measurement. One point is equal to 1/72 inch.
		/// </summary>
		public static readonly GraphicsUnit Inch = new GraphicsUnit(1, "Inch");

		/// <summary>
		/// Point unit of measurement. One point is equal to 1/72 inch.
		/// </summary>
		public static readonly GraphicsUnit Point = new GraphicsUnit(72, "Point");

		/// <summary>
		/// WPF Point unit of measurement. One point is equal to 1/96 inch.
		/// </summary>
		public static readonly GraphicsUnit WpfPoint = new GraphicsUnit(96, "WpfPoint");

		/// <summary>
		/// Device pixel unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit Pixel = new GraphicsUnit(ScreenDpi(), "Pixel");

		/// <summary>
		/// World coordinate unit of measurement.
		/// </summary>
		public static readonly GraphicsUnit World = new GraphicsUnit(double.NaN, "World");

		/// <summary>
		/// Display unit of measurement. One point is equal to 1/96 inch.
		/// </summary>
		public static readonly GraphicsUnit Display = new GraphicsUnit(96, "Display");

		/// <summary>
		/// Document unit of measurement. One point is equal to 1/300 inch.
		/// </summary>
		public static readonly GraphicsUnit Document = new GraphicsUnit(300, "Document");

		/// <summary>
		/// The array position is each unit's Id and the persisted identifier; slot 0 is reserved
		/// for the diagram's own measure unit, so reordering entries changes saved files.
		/// </summary>
		private static readonly GraphicsUnit[] units = new GraphicsUnit[]
		{
			null, Display, Pixel, Point, Inch, Document, Millimeter, WpfPoint
		};

		private static readonly GraphicsUnit[] standardValues = new GraphicsUnit[]
		{
			Millimeter, Inch, Point, WpfPoint, Pixel
		};

		/// <summary>
		/// Runs after the static field initializers above, so the array entries are already created
		/// when ids are assigned.
		/// </summary>
		static GraphicsUnit()
		{
			for (int i = units.Length - 1; i >= 0; i--)
				if (units[i] != null)
					units[i].id = i;
		}

		/// <summary>
		/// Initializes a new instance of the GraphicsUnit class.
		/// </summary>
		/// <param name="unitsPerInch">
		/// Number of units per inch in a container, the other units
		/// are converted against.
		/// </param>
		/// <param name="name">
		/// Name of the graphics unit.
		/// </param>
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
			get { return unitsPerInch; }
		}

		/// <summary>
		/// Converts a specific value to another unit.
		/// </summary>
		public double Convert(double amount, GraphicsUnit targetUnit)
		{
			// Scales by the ratio of units per inch, for example 1 inch to Point gives (72 / 1) *
			// 1 = 72, and 25.4 millimeters to Inch gives (1 / 25.4) * 25.4 = 1.
			return (targetUnit.UnitsPerInch / UnitsPerInch) * amount;
		}

		/// <summary>
		/// Converts a point to another coordinate system.
		/// </summary>
		public Point Convert(Point p, GraphicsUnit targetUnit)
		{
			double c = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Point(c * p.X, c * p.Y);
		}

		/// <summary>
		/// Converts a rectangle to another coordinate system.
		/// </summary>
		public Rect Convert(Rect r, GraphicsUnit targetUnit)
		{
			double c = targetUnit.UnitsPerInch / UnitsPerInch;
			return new Rect(c * r.X, c * r.Y, c * r.Width, c * r.Height);
		}

		/// <summary>
		/// Gets a <see cref="GraphicsUnit"/> by its identification number.
		/// </summary>
		public static GraphicsUnit FromId(int id, Diagram diagram)
		{
			// Id 0 stands for "the diagram's current unit"; other ids index the units table and
			// throw if out of range.
			if (id == 0)
				return diagram.MeasureUnit;
			else
				return units[id];
		}

		/// <summary>
		/// Gets a <see cref="GraphicsUnit"/> by its identification number.
		/// </summary>
		public static GraphicsUnit FromId(int id, GraphicsUnit measureUnit)
		{
			if (id == 0)
				return measureUnit;
			else
				return units[id];
		}

		/// <summary>
		/// Gets a graphics unit identification number.
		/// </summary>
		public int Id
		{
			get { return this.id; }
		}

		/// <summary>
		/// Gets a graphics unit name.
		/// </summary>
		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// Returns a string represenation of the graphics unit.
		/// </summary>
		/// <returns>Returns the graphics unit's name.</returns>
		public override string ToString()
		{
			return this.name;
		}

		/// <summary>
		/// Pixel depends on screen DPI, so it is re-read when the display density may have changed.
		/// </summary>
		internal static void UpdatePixelSize()
		{
			Pixel.unitsPerInch = ScreenDpi();
		}

		/// <summary>
		/// Returns the units offered in property editors.
		/// </summary>
		internal static TypeConverter.StandardValuesCollection GetStandardValues()
		{
			return new TypeConverter.StandardValuesCollection(standardValues);
		}

		/// <summary>
		/// Returns the horizontal resolution of the screen in pixels per inch, or 96 where WPF
		/// reports none.
		/// </summary>
		private static double ScreenDpi()
		{
			try
			{
				double dpi = System.Windows.Media.VisualTreeHelper.GetDpi(
					new System.Windows.Controls.Border()).PixelsPerInchX;
				return dpi > 0 ? dpi : 96;
			}
			catch (Exception)
			{
				return 96;
			}
		}
	}
}
