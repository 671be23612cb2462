using System.Drawing;
using IxvoTran.Reporting;

/// <summary>
/// Provides helper methods for converting values from different graphics units.
/// </summary>
static class UnitConverter
{
    /// <summary>
    /// Converts a value between different graphics units.
    /// </summary>
    public static double ConvertUnits(
        double value, GraphicsUnit source, GraphicsUnit destination)
    {
        if (source == destination)
            return value;

        // Every conversion goes through inches, so 10 millimetres to points is 10 / 25.4 * 72,
        // about 28.35.
        double inch = 0;

        // convert to inch
        switch (source)
        {
            case GraphicsUnit.Display:
            case GraphicsUnit.Document:
                inch = value / 300;
                break;

            case GraphicsUnit.Inch:
                inch = value;
                break;

            case GraphicsUnit.Millimeter:
                inch = value / 25.4;
                break;

            case GraphicsUnit.Point:
                inch = value / 72;
                break;

            case GraphicsUnit.Pixel:
                // Pixels are taken as 96 per inch regardless of the actual device.
                inch = value / 96;
                break;
        }

        // convert from inch
        switch (destination)
        {
            case GraphicsUnit.Display:
            case GraphicsUnit.Document:
                return inch * 300;

            case GraphicsUnit.Inch:
                return inch;

            case GraphicsUnit.Millimeter:
                return inch * 25.4;

            case GraphicsUnit.Point:
                return inch * 72;

            case GraphicsUnit.Pixel:
                return inch * 96;
        }

        // Units not listed, such as World, return the input unchanged as a destination,
        // and as a source they give zero inches, so the result is then zero.
        return value;
    }

    /// <summary>
    /// Converts border width from one <see cref="GraphicsUnit"/> to another.
    /// </summary>
    public static void ConvertBorderUnits(
        Border border, GraphicsUnit source, GraphicsUnit destination)
    {
        if (border == null) return;

        border.LeftWidth = ConvertLength(border.LeftWidth, source, destination);
        border.TopWidth = ConvertLength(border.TopWidth, source, destination);
        border.RightWidth = ConvertLength(border.RightWidth, source, destination);
        border.BottomWidth = ConvertLength(border.BottomWidth, source, destination);
    }

    /// <summary>
    /// Converts margins from one <see cref="GraphicsUnit"/> to another.
    /// </summary>
    public static void ConvertMarginUnits(
        Margins margins, GraphicsUnit source, GraphicsUnit destination)
    {
        if (margins == null) return;

        margins.Left = ConvertLength(margins.Left, source, destination);
        margins.Top = ConvertLength(margins.Top, source, destination);
        margins.Right = ConvertLength(margins.Right, source, destination);
        margins.Bottom = ConvertLength(margins.Bottom, source, destination);
    }

    /// <summary>
    /// Converts float value from one <see cref="GraphicsUnit"/> to another.
    /// </summary>
    public static float ConvertLength(
        float value, GraphicsUnit source, GraphicsUnit destination)
    {
        return (float)ConvertUnits(value, source, destination);
    }

    /// <summary>
    /// Converts report element dimension unit to another <see cref="GraphicsUnit"/>.
    /// </summary>
    public static Dimension ConvertDimensionUnits(
        Dimension value, GraphicsUnit source, GraphicsUnit destination)
    {
        // Only Document-unit parts are converted; other units are kept as set.
        if (value.WidthUnit == MeasureUnit.Document)
            value.Width = ConvertLength(value.Width, source, destination);

        if (value.HeightUnit == MeasureUnit.Document)
            value.Height = ConvertLength(value.Height, source, destination);

        return value;
    }

    /// <summary>
    /// Converts report element location unit to another <see cref="GraphicsUnit"/>.
    /// </summary>
    public static Location ConvertLocationUnits(
        Location value, GraphicsUnit source, GraphicsUnit destination)
    {
        if (value.XUnit == MeasureUnit.Document)
            value.X = ConvertLength(value.X, source, destination);

        if (value.YUnit == MeasureUnit.Document)
            value.Y = ConvertLength(value.Y, source, destination);

        return value;
    }
}
