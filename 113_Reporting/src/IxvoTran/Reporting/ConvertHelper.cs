/*
 * Converts lengths between GraphicsUnit values by going through inches. It also applies that
 * conversion to each side of a Border or Margins, and to the document-measured parts of a
 * Dimension or Location. The double overload does the arithmetic, and every other overload calls
 * it.
 */
using System;
using System.Drawing;

namespace IxvoTran.Reporting
{
	/// <summary>
	/// Contains methods for conversion between <see cref="GraphicsUnit"/>s.
	/// </summary>
	internal static class ConvertHelper
	{
		#region GraphicsUnit conversion

		public static double Convert(double value, GraphicsUnit from, GraphicsUnit to)
		{
			if (from == to)
				return value; // no conversion needed

			double inch = 0;

			// The source value is first turned into inches, at 300 document units, 25.4 mm, 72
			// points or 96 pixels per inch. For example, 150 document units become 0.5 inch, which
			// the second switch turns into 36 points.
			switch (from)
			{
				case GraphicsUnit.Document: inch = value / 300; break;
				case GraphicsUnit.Inch: inch = value; break;
				case GraphicsUnit.Millimeter: inch = value / 25.4; break;
				case GraphicsUnit.Point: inch = value / 72; break;
				case GraphicsUnit.Pixel: inch = value / 96; break;
			}

			switch (to)
			{
				case GraphicsUnit.Document: return inch * 300;
				case GraphicsUnit.Inch: return inch;
				case GraphicsUnit.Millimeter: return inch * 25.4;
				case GraphicsUnit.Point: return inch * 72;
				case GraphicsUnit.Pixel: return inch * 96;
			}

			// Reached only when the target unit matches none of the cases. A source unit that
			// matches none leaves inch at 0 before the second switch.
			return value; // unsupported conversion
		}

		public static void Convert(Border border, GraphicsUnit from, GraphicsUnit to)
		{
			if (border == null)
				return;

			border.LeftWidth = Convert(border.LeftWidth, from, to);
			border.TopWidth = Convert(border.TopWidth, from, to);
			border.RightWidth = Convert(border.RightWidth, from, to);
			border.BottomWidth = Convert(border.BottomWidth, from, to);
		}

		public static void Convert(Margins margin, GraphicsUnit from, GraphicsUnit to)
		{
			if (margin == null)
				return;

			margin.Left = Convert(margin.Left, from, to);
			margin.Top = Convert(margin.Top, from, to);
			margin.Right = Convert(margin.Right, from, to);
			margin.Bottom = Convert(margin.Bottom, from, to);
		}

		public static float Convert(float value, GraphicsUnit from, GraphicsUnit to)
		{
			return (float)Convert((double)value, from, to);
		}

		/// <summary>
		/// Only the parts whose measure unit is MeasureUnit.Document are scaled; parts in any other
		/// measure unit keep their values.
		/// </summary>
		public static Dimension Convert(Dimension value, GraphicsUnit from, GraphicsUnit to)
		{
			if (value.WidthUnit == MeasureUnit.Document)
				value.Width = Convert(value.Width, from, to);
			if (value.HeightUnit == MeasureUnit.Document)
				value.Height = Convert(value.Height, from, to);

			return value;
		}

		public static Location Convert(Location value, GraphicsUnit from, GraphicsUnit to)
		{
			if (value.XUnit == MeasureUnit.Document)
				value.X = Convert(value.X, from, to);
			if (value.YUnit == MeasureUnit.Document)
				value.Y = Convert(value.Y, from, to);

			return value;
		}

		#endregion
	}
}
