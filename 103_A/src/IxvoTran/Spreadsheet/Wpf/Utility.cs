using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Contains constant values.
	/// </summary>
	internal static class Const
	{
		/// <summary>
		/// Maximum number of columns in a worksheet.
		/// </summary>
		public static readonly int ColumnLimit = 1024;

		/// <summary>
		/// Symbolic column identifier of the last column in a worksheet.
		/// </summary>
		public static readonly string EastmostColumn = CellIndex.GetColumnName(ColumnLimit - 1);

		/// <summary>
		/// Maximum number of rows in a worksheet.
		/// </summary>
		public static readonly int RowLimit = 1048576;

		/// <summary>
		/// Default height of a row.
		/// </summary>
		public static readonly int DefaultRowHeight = 64;

		/// <summary>
		/// Default width of a column in points.
		/// </summary>
		public static readonly Measure DefaultColumnWidth = new Measure(48, MeasureUnit.Point);

		/// <summary>
		/// Default font size in points.
		/// </summary>
		public static readonly Measure DefaultFontSize = new Measure(14.25, MeasureUnit.Point);

		/// <summary>
		/// Default font size as a plain number.
		/// </summary>
		public static readonly int DefaultFontSizeMillimeters = 18;

		/// <summary>
		/// Default width of a worksheet's row header column.
		/// </summary>
		public static readonly int DefaultRowHeaderWidth = 32;

		/// <summary>
		/// Default height of a worksheet's column header row.
		/// </summary>
		public static readonly int DefaultColumnListHeight = 20;

		/// <summary>
		/// Default height of the formula bar.
		/// </summary>
		public static readonly int DefaultFormulaBarHeight = 20;

		/// <summary>
		/// Default font size of a worksheet's column and row headers.
		/// </summary>
		public static readonly int DefaultHeaderFontSizeMillimeters = 4;

		/// <summary>
		/// Maximum outline level.
		/// </summary>
		public static int OutlineMaxLevel = 8;

		/// <summary>
		/// The size structure that holds the Infinity value for both width and height.
		/// </summary>
		public static Size InfinitySize = new Size(double.PositiveInfinity, double.PositiveInfinity);
    }

    /// <summary>
    /// Converts between a DashStyle and text. The five shared styles are written by name, and any
    /// other style as offset;dashes in the invariant culture.
    /// </summary>
    internal class DashStyleConvertUtility
    {
        // Converts a DashStyle to a string: the name of a predefined style, or the offset followed by a semicolon and the dash lengths.
        public static string ConvertFromDashStyle(DashStyle style)
        {
            // These are reference comparisons against the shared DashStyles instances. A separate
            // style with the same dashes still gets the numeric form.
            if (style == DashStyles.Solid)
                return "Solid";
            if (style == DashStyles.Dash)
                return "Dash";
            if (style == DashStyles.Dot)
                return "Dot";
            if (style == DashStyles.DashDot)
                return "DashDot";
            if (style == DashStyles.DashDotDot)
                return "DashDotDot";
            else
            {
                double tempOffset = style.Offset;
                // The invariant culture on both parts means the text reads back the same under any
                // locale.
                return tempOffset.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + new DoubleCollectionConverter().ConvertToInvariantString(style.Dashes);

            }
        }

        // Converts a string produced by ConvertFromDashStyle back to a DashStyle. A string that is neither a predefined style name
        // nor an offset and dash lengths separated by a semicolon gives a solid style.
        public static DashStyle ConvertFromString(string style)
        {
            if (style == "Solid")
                return DashStyles.Solid;
            if (style == "Dash")
                return DashStyles.Dash;
            if (style == "Dot")
                return DashStyles.Dot;
            if (style == "DashDot")
                return DashStyles.DashDot;
            if (style == "DashDotDot")
                return DashStyles.DashDotDot;
            else
            {
                // The style must not be null. Only the first two parts are read, and any further
                // segments are ignored.
                string[] formula = style.Split(';');
                // Only text with no semicolon falls back to Solid. A malformed offset makes
                // Double.Parse throw instead.
                if (formula.Length > 1)
                    return new DashStyle(new DoubleCollectionConverter().ConvertFromInvariantString(formula[1]) as DoubleCollection, Double.Parse(formula[0], System.Globalization.CultureInfo.InvariantCulture));
                else
                    return DashStyles.Solid;
            }
        }
    }
}
