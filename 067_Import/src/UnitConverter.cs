/*
 * Turns Visio number strings and unit codes into GraphicsUnit lengths, by default from inches to
 * WPF points; GraphicsUnit.World is resolved to a document unit before conversion.
 */
using System;
using System.Text;

using IxvoTran.Diagramming.Wpf;

internal static class UnitConverter
{
	/// <summary>
	/// Both fields are mutable and shared, so changing ImportUnit also changes ParseLength and what
	/// "PT" maps to.
	/// </summary>
	public static GraphicsUnit DefaultUnit = GraphicsUnit.WpfPoint;
	public static GraphicsUnit ImportUnit = GraphicsUnit.Inch;	

	public static double ParseLength(string value)
	{
		double d = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
		return ConvertLength(d, ImportUnit, DefaultUnit, DefaultUnit);
	}

	public static double ConvertLength(
		double value, GraphicsUnit from, GraphicsUnit to, GraphicsUnit documentUnit)
	{
		// World is replaced on both sides, so Convert never receives World.
		from = from == GraphicsUnit.World ? documentUnit : from;
		to = to == GraphicsUnit.World ? documentUnit : to;

		return from.Convert(value, to);
	}

	public static float GetConversionFactor(GraphicsUnit from, GraphicsUnit to)
	{
		if (to != from)
		{
			// Pixel applies only when either unit is World.
			return (float)ConvertLength(1.0f, from, to, GraphicsUnit.Pixel);
		}

		return 1.0f;
	}

	public static GraphicsUnit ParseUnit(string visioUnit)
	{
		GraphicsUnit unit = GraphicsUnit.Pixel;

		switch (visioUnit.ToUpper())
		{
			case "PT":
				unit = ImportUnit;
				break;

			case "IN":
			case "DI":
				unit = GraphicsUnit.Inch;
				break;

			case "MM":
				unit = GraphicsUnit.Millimeter;
				break;

			case "PT_UI":
				unit = GraphicsUnit.Point;
				break;

			case "PX":
				unit = GraphicsUnit.Pixel;
				break;

			// Unrecognised codes become WpfPoint; "PT" follows ImportUnit.
			default:
				unit = GraphicsUnit.WpfPoint;
				break;
		}

		return unit;
	}
}
