/*
 * Converts measurements for the diagram: text values are read as inches and converted to WPF
 * points. GraphicsUnit.World is replaced by a fallback unit before the conversion. Visio unit
 * codes are mapped to GraphicsUnit values.
 */
namespace IxvoTran.Diagramming.Wpf.Import;

using System;
using System.Globalization;

static class Tools
{
	public static GraphicsUnit DiagramUnit = GraphicsUnit.WpfPoint;
	public static GraphicsUnit DefaultUnit = GraphicsUnit.Inch;

	public static double Unit2Unit(string ValueToBeConverted)
	{
		// Parsing uses the invariant culture, so "1.5" reads the same under any locale, and
		// non-numeric text throws FormatException.
		return Unit2Unit(Convert.ToDouble(ValueToBeConverted, CultureInfo.InvariantCulture), DefaultUnit, DiagramUnit, DiagramUnit);
	}

	public static double Unit2Unit(double ValueToBeConverted,
	  GraphicsUnit UnitFrom, GraphicsUnit UnitTo, GraphicsUnit UnitDef)
	{
		// World has no fixed size, so the caller's fallback unit stands in for it on either side.
		UnitFrom = UnitFrom == GraphicsUnit.World ? UnitDef : UnitFrom;
		UnitTo = UnitTo == GraphicsUnit.World ? UnitDef : UnitTo;

		return UnitFrom.Convert(ValueToBeConverted, UnitTo);
	}

	public static float GetUnitsScale(GraphicsUnit guSource, GraphicsUnit guTarget)
	{
		if (guSource != guTarget)
		{
			// Converting 1.0 gives the multiplier, and here World resolves to Pixel.
			return (float)Unit2Unit(1.0, guSource, guTarget, GraphicsUnit.Pixel);
		}
		else
		{
			return 1f;
		}
	}

	public static GraphicsUnit ToGu(string VisioUnit)
	{
		GraphicsUnit Result = GraphicsUnit.Pixel;
		// ToUpper makes the match case-insensitive, so "mm" and "MM" both map to Millimeter.
		switch (VisioUnit.ToUpper())
		{
            // Document default units
            //
            case "DL": Result = DefaultUnit; break;

            // Real units
            //
            case "IN": Result = GraphicsUnit.Inch; break;        // inches
            case "IN_F": Result = GraphicsUnit.Inch; break;      // feet and inches
            case "MM": Result = GraphicsUnit.Millimeter; break;  // millimeters
            case "PT": Result = GraphicsUnit.Point; break;       // points

            // We don't care much about these units
            //
            case "P": Result = GraphicsUnit.Pixel; break;        // pixels
            // Any unlisted code gives WpfPoint, so the initial Pixel value is overwritten in every
            // case except "P".
            default: Result = GraphicsUnit.WpfPoint; break;      // Other units
        }
		return Result;
	}
}
