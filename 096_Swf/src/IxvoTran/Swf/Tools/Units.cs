namespace IxvoTran.Swf.Tools;

using System;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
///    Converts lengths to twips (20 to the pixel) and object kinds to tag codes.
/// </summary>
internal static class Units
{
	/// <summary>
	///    Converts a rectangle given in pixels to twips.
	/// </summary>
	public static RectangleF toTwips(RectangleF rect)
	{
		return new RectangleF(rect.X * 20, rect.Y * 20, rect.Width * 20, rect.Height * 20);
	}

	/// <summary>
	///    Converts a rectangle given in the surface's world units to twips.
	/// </summary>
	public static RectangleF Convert(RectangleF rect)
	{
		float f = Settings.GraphicsFactor * 20;
		return new RectangleF(rect.X * f, rect.Y * f, rect.Width * f, rect.Height * f);
	}

	/// <summary>
	///    Returns a copy of a path given in the surface's world units, in twips.
	/// </summary>
	public static GraphicsPath Convert(GraphicsPath path)
	{
		GraphicsPath result = (GraphicsPath)path.Clone();
		using (Matrix matrix = new Matrix())
		{
			float f = Settings.GraphicsFactor * 20;
			matrix.Scale(f, f);
			result.Transform(matrix);
		}
		return result;
	}

	/// <summary>
	///    Converts a length between units at the given resolution.
	/// </summary>
	public static float Convert(float value, GraphicsUnit from, GraphicsUnit to, float dpi)
	{
		return value * UnitsPerInch(to, dpi) / UnitsPerInch(from, dpi);
	}

	private static float UnitsPerInch(GraphicsUnit unit, float dpi)
	{
		switch (unit)
		{
			case GraphicsUnit.Point:
				return 72;
			case GraphicsUnit.Inch:
				return 1;
			case GraphicsUnit.Document:
				return 300;
			case GraphicsUnit.Millimeter:
				return 25.4f;
			default:
				// Pixel, and World and Display as a screen surface takes them.
				return dpi;
		}
	}

	/// <summary>
	///    Gets the SWF tag code written for a kind of object.
	/// </summary>
	public static ushort toTag(SwfObjectTypeEnum type)
	{
		switch (type)
		{
			case SwfObjectTypeEnum.Font:
				return 48;
			case SwfObjectTypeEnum.Bitmap:
				return 35;
			case SwfObjectTypeEnum.Shape:
				return 32;
			case SwfObjectTypeEnum.Static:
				return 11;
			case SwfObjectTypeEnum.Morph:
				return 37;
			case SwfObjectTypeEnum.Place:
				return 26;
			default:
				throw new ArgumentOutOfRangeException("type");
		}
	}
}
