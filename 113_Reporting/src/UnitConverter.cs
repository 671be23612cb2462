/*
 * Converts lengths between GraphicsUnit values by going through inches, with fixed factors: 300
 * per inch for Document, 25.4 for Millimeter, 72 for Point and 96 for Pixel. Pixel therefore
 * always means 96 per inch, whatever the device resolution. The other helpers apply the same
 * conversion in place to border widths and margins, or to the absolute parts of a Dimension or
 * Location.
 */
using System.Drawing;
using IxvoTran.Reporting;

internal static class UnitConverter
{
  /// <summary>
  /// Converts a length between graphics units, passing through inches.
  /// </summary>
  public static double ConvertUnits(double value, GraphicsUnit from, GraphicsUnit to)
  {
	if (from == to)
	  return value;

	// A source unit with no case, such as World or Display, leaves inches at 0, so it converts to
	// 0 in any target unit that has a case.
	double inches = 0;
	switch (from)
	{
	  case GraphicsUnit.Document:
		inches = value / 300;
		break;
	  case GraphicsUnit.Inch:
		inches = value;
		break;
	  case GraphicsUnit.Millimeter:
		inches = value / 25.4;
		break;
	  case GraphicsUnit.Point:
		inches = value / 72;
		break;
	  case GraphicsUnit.Pixel:
		inches = value / 96;
		break;
	}

	// For example, 10 Millimeter becomes 10 / 25.4 ≈ 0.3937 inches, which is ≈ 28.35 Point.
	switch (to)
	{
	  case GraphicsUnit.Document:
		return inches * 300;
	  case GraphicsUnit.Inch:
		return inches;
	  case GraphicsUnit.Millimeter:
		return inches * 25.4;
	  case GraphicsUnit.Point:
		return inches * 72;
	  case GraphicsUnit.Pixel:
		return inches * 96;
	}

	// Only reached when the target unit has no case; the input value is then returned unconverted.
	return value;
  }

  public static void ConvertBorderUnits(Border border, GraphicsUnit from, GraphicsUnit to)
  {
	if (border == null)
	  return;

	// The four widths are overwritten on the passed border; a null border is ignored.
	border.LeftWidth = ConvertSingle(border.LeftWidth, from, to);
	border.TopWidth = ConvertSingle(border.TopWidth, from, to);
	border.RightWidth = ConvertSingle(border.RightWidth, from, to);
	border.BottomWidth = ConvertSingle(border.BottomWidth, from, to);
  }

  public static void ConvertMarginUnits(Margins margins, GraphicsUnit from, GraphicsUnit to)
  {
	if (margins == null)
	  return;

	margins.Left = ConvertSingle(margins.Left, from, to);
	margins.Top = ConvertSingle(margins.Top, from, to);
	margins.Right = ConvertSingle(margins.Right, from, to);
	margins.Bottom = ConvertSingle(margins.Bottom, from, to);
  }

  public static float ConvertSingle(float value, GraphicsUnit from, GraphicsUnit to)
  {
	return (float)ConvertUnits(value, from, to);
  }

  /// <summary>
  /// Converts the absolute parts of a dimension; relative parts are left as they are.
  /// </summary>
  public static Dimension ConvertDimensionUnits(Dimension dimension, GraphicsUnit from, GraphicsUnit to)
  {
	// Only values marked MeasureUnit.Document are converted; values in any other MeasureUnit are
	// left unchanged.
	if (dimension.WidthUnit == MeasureUnit.Document)
	  dimension.Width = ConvertSingle(dimension.Width, from, to);
	if (dimension.HeightUnit == MeasureUnit.Document)
	  dimension.Height = ConvertSingle(dimension.Height, from, to);

	return dimension;
  }

  /// <summary>
  /// Converts the absolute coordinates of a location; relative ones are left as they are.
  /// </summary>
  public static Location ConvertLocationUnits(Location location, GraphicsUnit from, GraphicsUnit to)
  {
	if (location.XUnit == MeasureUnit.Document)
	  location.X = ConvertSingle(location.X, from, to);
	if (location.YUnit == MeasureUnit.Document)
	  location.Y = ConvertSingle(location.Y, from, to);

	return location;
  }
}
